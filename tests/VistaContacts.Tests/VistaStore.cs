using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using MapiLibrary;
using MapiModule;
using Xunit;

// The back-end is one instance per process (the class factory's cache), so the tests run one at
// a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VistaContacts.Tests
{
    /// <summary>
    /// Points the contact store and the calendars at a fresh folder of this run, as a user's
    /// profile "Ada" (%USERPROFILE%, and the local application data of XDG_DATA_HOME), and opens
    /// the back-end through ITSMapi as the program does.
    /// </summary>
    public abstract class VistaStore
    {
        protected const string Component = "WPII-Vista-Component";
        protected static readonly string ContactsDirectory;

        static VistaStore()
        {
            string home = Path.Combine(Path.GetTempPath(), "VistaContacts.Tests." + Guid.NewGuid().ToString("N"));
            string profile = Path.Combine(home, "Ada");
            Environment.SetEnvironmentVariable("USERPROFILE", profile);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(home, "data"));
            ContactsDirectory = Path.Combine(profile, "Contacts");
        }

        protected static ITSMapi Open()
        {
            ITSMapi mapi = new ITSMapi(Component);
            Assert.Equal(MapiErrorLevel.Successful, mapi.Initialize());
            return mapi;
        }

        /// <summary>
        /// The first folder of a kind (the contacts root, or the first calendar file).
        /// </summary>
        protected static Component FirstFolder(ITSMapi mapi, Folders.Restrict kind)
        {
            Assert.True(mapi.EnumerateFolders((int)kind));
            return (Component)mapi.GetFolderCollection[0];
        }

        protected static byte[] Picture(int width, int height)
        {
            using (Bitmap picture = new Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                picture.SetPixel(1, 1, Color.Red);
                picture.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Collects the back-end's status events, raised on its own threads.
        /// </summary>
        protected class EventLog
        {
            private readonly List<MapiEvent> events = new List<MapiEvent>();

            public void Add(MapiEvent evt)
            {
                lock (events)
                {
                    events.Add(evt);
                    Monitor.PulseAll(events);
                }
            }

            /// <summary>
            /// The first event that matches, waiting up to 10 s for it.
            /// </summary>
            public MapiEvent WaitFor(Predicate<MapiEvent> match)
            {
                DateTime end = DateTime.Now.AddSeconds(10);
                lock (events)
                {
                    while (true)
                    {
                        MapiEvent found = events.Find(match);
                        if (found != null || DateTime.Now > end)
                        {
                            return found;
                        }
                        Monitor.Wait(events, 200);
                    }
                }
            }
        }
    }
}
