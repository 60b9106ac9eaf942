namespace App.Telephony
{
    using System;
    using App.Sims;
    using App.CallLists;
    using App.CallLog;
    using System.Xml.Serialization;

//    Classe gérant l'historique des téléphones : appels émis, appels reçus et appels manqués.
    
    
    public class CallLog2
    {
        /*--------------------------------- VARIABLES -------------------------*/

        DeviceController phoneDevice;
        
        /// <summary>
        /// Each per-kind list is null until loaded, and stays null when the phone reports that kind
        /// of history as unavailable.
        /// </summary>
        CallRecordList rgCompDialedCalls;
        CallRecordList rgCompMissedCalls;
        CallRecordList rgCompReceivedCalls;
        /// <summary>
        /// Merged history of every call kind, loaded lazily on first read of FullCalls.
        /// </summary>
        CallRecordList rgCompFullCalls;
        
        /// <summary>
        /// currentVal runs from 0 to maxVal; maxVal is always 3, one step per call kind plus a
        /// final step reported with AllCalls.
        /// </summary>
        public delegate void ProgressHandler(ProgressAction action, int currentVal, int maxVal, CallRecordList.CallStorage storage);
        public event ProgressHandler Progress;
        public enum ProgressAction
        {
            /// <summary>
            /// L'action est une lecture de la mémoire du téléphone
            /// </summary>
            Read,
            /// <summary>
            ///	L'action est une écriture dans la mémoire du téléphone
            /// </summary>
            Write,
        }


        /*--------------------------------- CONSTRUCTEUR -------------------------*/
        public CallLog2(DeviceController phoneDevice)
        {
            this.phoneDevice = phoneDevice;

            // All lists start null, so IsSynchronized is true and the per-kind properties return
            // null until a load runs.
            rgCompDialedCalls = null;
            rgCompMissedCalls = null;
            rgCompReceivedCalls = null;
            rgCompFullCalls = null;
        }


        /// <summary>
        /// Destructeur. Supprime les références sur les collections.
        /// </summary>
        ~CallLog2()
        {
            // Each reference is dropped only if it was ever loaded, since any of them may still be
            // null here; the lists are not emptied because callers may still hold them.
            if (rgCompDialedCalls != null)
            {
                rgCompDialedCalls = null;
            }
            if (rgCompMissedCalls != null)
            {
                rgCompMissedCalls = null;
            }
            if (rgCompReceivedCalls != null)
            {
                rgCompReceivedCalls = null;
            }
            if (rgCompFullCalls != null)
            {
                rgCompFullCalls = null;
            }
            phoneDevice = null;
        }

        /// <summary>
        /// Collection avec l'historique des appels émis du dernier au premier.
        /// </summary>
        public CallRecordList DialedCalls
        {
            get
            {
                return rgCompDialedCalls;
            }
        }

        /// <summary>
        /// Collection avec l'historique des appels manqués du dernier au premier.
        /// </summary>
        public CallRecordList MissedCalls
        {
            get
            {
                return rgCompMissedCalls;
            }
        }

        /// <summary>
        /// Collection avec l'historique des appels reçus du dernier au premier.
        /// </summary>
        public CallRecordList ReceivedCalls
        {
            get
            {
                return rgCompReceivedCalls;
            }
        }

        /// <summary>
        /// Collection avec l'ensemble des appels du dernier au premier.
        /// </summary>
        public CallRecordList FullCalls
        {
            get
            {
                // The first read goes to the phone; later reads return the cached list, even if it
                // is empty.
                if (rgCompFullCalls == null) LoadFullCalls();
                return rgCompFullCalls;
            }
        }

        public bool CanBeSynchronized 
        {
            get
            {
                return phoneDevice.IsConnected;
            }
        }

        public bool IsSynchronized 
        {
            get
            {
                // The class counts as synchronized only when no loaded list needs an update; lists
                // never loaded are ignored.
                bool res = false;

                if (rgCompDialedCalls != null)
                    res |= rgCompDialedCalls.NeedToBeUpdated;
                if (rgCompMissedCalls != null)
                    res |= rgCompMissedCalls.NeedToBeUpdated;
                if (rgCompReceivedCalls != null)
                    res |= rgCompReceivedCalls.NeedToBeUpdated;
                if (rgCompFullCalls != null)
                    res |= rgCompFullCalls.NeedToBeUpdated;

                return(!res);
            }
        }

        public bool DeviceDialedCallsHistoryIsAvailable
        {
            get
            {
                return phoneDevice.HasDialedCallsHistory;
            }
        }

        public bool DeviceMissedCallsHistoryIsAvailable
        {
            get
            {
                return phoneDevice.HasMissedCallsHistory;
            }
        }

        public bool DeviceReceivedCallsHistoryIsAvailable
        {
            get
            {
                return phoneDevice.HasReceivedCallsHistory;
            }
        }

        /// <summary>
        /// Permet de récupérer l'historique complet du téléphone.
        /// </summary>
        public void ReloadAll()
        {
            // Progress is reported before each load, so a step counter of N means N kinds are done
            // and the next one is being read.
            if (Progress != null)
                Progress(ProgressAction.Read, 0, 3, CallRecordList.CallStorage.DialledCalls);
            LoadDialedCalls();
            if (Progress != null)
                Progress(ProgressAction.Read, 1, 3, CallRecordList.CallStorage.ReceivedCalls);
            LoadReceivedCalls();
            if (Progress != null)
                Progress(ProgressAction.Read, 2, 3, CallRecordList.CallStorage.MissedCalls);
            LoadMissedCalls();
        	if (Progress != null)
				Progress(ProgressAction.Read, 3, 3, CallRecordList.CallStorage.AllCalls);
        }

        /// <summary>
        /// Récupération d'une des 3 collections d'appels à partir du téléphone.
        /// </summary>
        /// <param name="storage">Indique la collection d'appels à récupérer (dialedCalls, receivedCalls ou missedCalls).</param>
        public void LoadStorage(CallRecordList.CallStorage storage)
        {
            // A storage value of zero means load all three kinds in turn.
            if (storage == CallRecordList.CallStorage.DialledCalls || storage == 0)
            {
                if (Progress != null)
                    Progress(ProgressAction.Read, 0, 3, CallRecordList.CallStorage.DialledCalls);
                rgCompDialedCalls = phoneDevice.LoadCallsHistory(CallRecordList.CallStorage.DialledCalls);
            }
            if (storage == CallRecordList.CallStorage.MissedCalls || storage == 0)
            {
                if (Progress != null)
                    Progress(ProgressAction.Read, 1, 3, CallRecordList.CallStorage.MissedCalls);
                rgCompMissedCalls = phoneDevice.LoadCallsHistory(CallRecordList.CallStorage.MissedCalls);
            }
            if (storage == CallRecordList.CallStorage.ReceivedCalls || storage == 0)
            {
                if (Progress != null)
                    Progress(ProgressAction.Read, 2, 3, CallRecordList.CallStorage.ReceivedCalls);
                rgCompReceivedCalls = phoneDevice.LoadCallsHistory(CallRecordList.CallStorage.ReceivedCalls);
            }
			// The closing 3-of-3 notice is sent even when only one kind was requested.
			if (Progress != null)
				Progress(ProgressAction.Read, 3, 3, CallRecordList.CallStorage.AllCalls);
        }

        #region Gestion de la collection d'objet Call TheFullCalls

        /// <summary>
        /// Récupération de la collection d'objet Call TheFullCalls
        /// </summary>
        public void LoadFullCalls()
        {
            rgCompFullCalls = phoneDevice.LoadCallsHistory(CallRecordList.CallStorage.AllCalls);
            // If the phone returns nothing, an empty oldest-first list is used, so FullCalls is
            // never null after a load.
            if (rgCompFullCalls == null)
            {
                rgCompFullCalls = new CallRecordList(CallRecordList.CallStorage.AllCalls, CallRecordList.CallSortOrder.OldestFirst);
            }
        }
        #endregion //Collection d'objet Call TheFullCalls


        #region Gestion des objets Call TheDialedCalls

        /// <summary>
        /// Met à jour les informations de la collection d'objet Call TheCalls
        /// </summary>
        public void LoadDialedCalls()
        {
            // When the phone has no such history the list is reset to null, not emptied, and the
            // getters in GetLastCalls rely on that null.
            if (!DeviceDialedCallsHistoryIsAvailable)
                rgCompDialedCalls = null;
            else
            {
                rgCompDialedCalls = phoneDevice.LogCallsHistory(CallRecordList.CallStorage.DialledCalls);
                // The list just read is written back only while the phone is still connected.
                if (phoneDevice.IsConnected)
                    phoneDevice.SaveCallsHistory(rgCompDialedCalls);
            }
        }

        #endregion //Collection d'objet Call TheDialedCalls


        #region Gestion des objets Call TheMissedCalls

        /// <summary>
        /// Met à jour les informations de la collection d'objet Call TheMissedCalls
        /// </summary>
        public void LoadMissedCalls()
        {
            if (!DeviceMissedCallsHistoryIsAvailable)
                rgCompMissedCalls = null;
            else
            {
                rgCompMissedCalls = phoneDevice.LogCallsHistory(CallRecordList.CallStorage.MissedCalls);
                if (phoneDevice.IsConnected)
                    phoneDevice.SaveCallsHistory(rgCompMissedCalls);
            }
        }

        #endregion //Collection d'objet Call TheMissedCalls


        #region Gestion des objets Call TheReceivedCalls

        /// <summary>
        /// Met à jour les informations de la collection d'objet Call TheReceivedCalls
        /// </summary>
        public void LoadReceivedCalls()
        {
            if (!DeviceReceivedCallsHistoryIsAvailable)
                rgCompReceivedCalls = null;
            else
            {
                rgCompReceivedCalls = phoneDevice.LogCallsHistory(CallRecordList.CallStorage.ReceivedCalls);
                if (phoneDevice.IsConnected)
                    phoneDevice.SaveCallsHistory(rgCompReceivedCalls);
            }
        }

        #endregion //Gestion des objets Call TheReceivedCalls
		
		
        #region Gestion de l'objet Call TheCall

        public void HandleCall(CallRecord aCall)
        {
        }

        public void Flush()
        {
        }

        #endregion //Gestion de l'objet Call TheCall

        /// <summary>
        /// Récupère les appels passés.
        /// </summary>
        /// <param name="numberOfCalls">Nombre max d'appels à retourner.</param>
        /// <returns>Tableau avec les différents appels. Peut être vide.</returns>
        public CallRecord[] GetLastCalls(int numberOfCalls)
        {
            // Per-kind lists are merged first; FullCalls only fills the gaps for kinds that have
            // no list of their own.
            CallRecordList compResult = new CallRecordList(CallRecordList.CallStorage.AllCalls, CallRecordList.CallSortOrder.NewestFirst);

            // Ajout des appels émis
            if (DeviceDialedCallsHistoryIsAvailable && DialedCalls != null)
            {
                // This sorts the shared DialedCalls list in place, so callers will see it
                // newest-first afterwards.
                DialedCalls.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
                compResult.AddCalls(DialedCalls);
            }

            // Ajout des appels reçus
            if (DeviceReceivedCallsHistoryIsAvailable && ReceivedCalls != null)
            {
                ReceivedCalls.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
                compResult.AddCalls(ReceivedCalls);
            }

            // Ajout des appels manqués
            if (DeviceMissedCallsHistoryIsAvailable && MissedCalls != null)
            {
                MissedCalls.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
                compResult.AddCalls(MissedCalls);
            }

            // Historique complet
			if (FullCalls != null && FullCalls.Count > 0)
			{
			    // A copy is sorted so that the cached FullCalls keeps its own order.
			    CallRecordList rgCompOrder = new CallRecordList(FullCalls);
			    rgCompOrder.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
			    foreach (CallRecord aCall in rgCompOrder)
			    {
			        // Calls with no number are skipped, and fallback entries stop being added once
			        // the limit is reached.
			        if (compResult.Count < numberOfCalls && !String.IsNullOrEmpty(aCall.Number))
			        {
			            switch (aCall.CallState)
			            {
			                case CallRecord.CallStatus.IncomingReplied:
			                case CallRecord.CallStatus.IncomingRejected:
			                    // Entries from the full history are taken only for kinds that have
			                    // no list of their own, so no call appears twice.
			                    if (!DeviceReceivedCallsHistoryIsAvailable || ReceivedCalls == null)
			                        compResult.AddCall(aCall);
			                    break;
			                case CallRecord.CallStatus.IncomingMissed:
			                    if (!DeviceMissedCallsHistoryIsAvailable || MissedCalls == null)
			                        compResult.AddCall(aCall);
			                    break;
			                case CallRecord.CallStatus.OutgoingAborted:
			                case CallRecord.CallStatus.OutgoingTerminated:
			                    if (!DeviceDialedCallsHistoryIsAvailable || DialedCalls == null)
			                        compResult.AddCall(aCall);
			                    break;
			            }
			        }
			    }
			}

            // Merged lists are not trimmed, so the count can exceed numberOfCalls; the copy below
            // caps it. A limit of zero or less gives an empty array.
            int numElements = Math.Min(compResult.Count, numberOfCalls);
            CallRecord[] tabResult = new CallRecord[numElements];
            // The result is read backwards from the last kept entry of compResult, so the order of
            // the array is the reverse of the merged list's order.
            int p = numElements - 1;
            for (int i = 0; i < numElements; i++)
            {
                tabResult[i] = compResult[p];
                p--;
            }
            return tabResult;
        }

        /// <summary>
        /// Récupère le dernier appel émis.
        /// </summary>
        /// <returns>Le derniel appel passé</returns>
        public CallRecord TheLastDialedCall
        {
            get
            {
                CallRecordList compCalls;
                if (DeviceDialedCallsHistoryIsAvailable)
                {
                    if (DialedCalls != null && DialedCalls.Count > 0)
                    {
                        // A copy is sorted so that the order of DialedCalls itself is left
                        // unchanged.
                        compCalls = new CallRecordList(DialedCalls);
                        compCalls.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
                        if (compCalls.Count > 0)
                        {
                            return compCalls[0];
                        }
                    }
                }
                else
                {
                    // With no dialed history on the phone, outgoing calls are picked out of the
                    // full history instead.
                    if (FullCalls != null && FullCalls.Count > 0)
                    {
                        compCalls = new CallRecordList(CallRecordList.CallStorage.DialledCalls, FullCalls.Caps_ListOrder);
                        foreach (CallRecord aCall in FullCalls)
                        {
                            if (aCall.CallState == CallRecord.CallStatus.OutgoingAborted || aCall.CallState == CallRecord.CallStatus.OutgoingTerminated)
                            {
                                compCalls.AddCall(aCall);
                            }
                        }
                        compCalls.ApplySortOrder(CallRecordList.CallSortOrder.NewestFirst);
                        if (compCalls.Count > 0)
                        {
                            return compCalls[0];
                        }
                    }
                }

                // Null when no dialed call can be found by either route.
                return null;
            }
        }
    }
}
