/*
 * Keeps one shared registry of SIM cards keyed by SIM number, built from the per-SIM folders in
 * the global SIM cache folder and extended as phones connect. LoadSims creates the instance on its
 * first call and has to run before Instance is used, since Instance returns null until then. All
 * dictionary access happens under the dictionary's own lock.
 */
namespace App.Sims
{
    using App.CallLists;
    using App.Printing;
    using App.Telephony;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;

    public class SimRegistry
    {
        protected Dictionary<string, ISimCard> simsByNumber;
        private static SimRegistry instance;

        protected SimRegistry()
        {
            this.simsByNumber = new Dictionary<string, ISimCard>();
        }

        public static void LoadSims()
        {
            if (instance == null)
            {
                instance = new SimRegistry();
            }
            lock (instance.simsByNumber)
            {
                // Reloading drops every card in the registry and rebuilds the set from disk.
                instance.simsByNumber.Clear();
                string[] directories = Directory.GetDirectories(SimCard2.GlobalSimCacheFolder);
                foreach (string path in directories)
                {
                    string fileName = Path.GetFileName(path);
                    // Only all-digit folder names become cards, so the TMP folder used for SIMs
                    // without a number is skipped. Folder names are unique and the dictionary was
                    // just cleared, so Add meets no duplicate.
                    if (Regex.Match(fileName, @"^\d+$").Success)
                    {
                        ISimCard phone = new SimCard2(fileName);
                        instance.simsByNumber.Add(phone.SimNumber, phone);
                    }
                }
            }
        }

        public ISimCard FindSim(string imsi)
        {
            ISimCard phone = null;
            lock (this.simsByNumber)
            {
                // A null imsi makes TryGetValue throw ArgumentNullException.
                this.simsByNumber.TryGetValue(imsi, out phone);
            }
            return phone;
        }

        public ISimCard GetSimForPhone(PhoneBase phone)
        {
            if (phone == null)
            {
                throw new ArgumentNullException("Argument must not be null");
            }
            if (phone.Driver == null)
            {
                throw new ArgumentException("Driver must not be null");
            }
            // A phone that reports no IMSI gets no card.
            if (phone.Driver.GetImsi() == null)
            {
                return null;
            }
            ISimCard sim = null;
            lock (this.simsByNumber)
            {
                // A known card is attached to the phone and reconnected to refresh its capability
                // flags. An unknown IMSI creates a new card, whose constructor already connects,
                // and registers it.
                if (this.simsByNumber.TryGetValue(phone.Driver.GetImsi(), out sim))
                {
                    ((SimCard2) sim).Phone = phone;
                    sim.Connect();
                }
                else
                {
                    sim = new SimCard2(phone);
                    this.simsByNumber.Add(sim.SimNumber, sim);
                }
            }
            return sim;
        }

        public void AssignPhoneToSim(string simNumber, PhoneBase phone)
        {
            if (simNumber == null)
            {
                throw new ArgumentException("Argument must not be null");
            }
            lock (this.simsByNumber)
            {
                // Detaching first keeps a phone on at most one card; an unknown simNumber leaves
                // the phone on none.
                foreach (SimCard2 sim2 in this.simsByNumber.Values)
                {
                    if (sim2.Phone == phone)
                    {
                        sim2.Phone = null;
                    }
                }
                ISimCard sim = null;
                if (this.simsByNumber.TryGetValue(simNumber, out sim))
                {
                    ((SimCard2) sim).Phone = phone;
                }
            }
        }
        public static SimRegistry Instance
        {
            get
            {
                return instance;
            }
        }
    }
}
