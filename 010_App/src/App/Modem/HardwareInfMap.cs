/*
 * Holds a serializable set of lookup data: a string collection, a string-to-int dictionary, a
 * three-level nested dictionary keyed int, then int, then string, and two active ids. Nothing in
 * the class adds entries. The getters return the stored instances rather than copies, so anything
 * added through them lands in this object. Reset empties all three containers in place and sets
 * both ids back to -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections;

namespace App.Modem
{
    [Serializable]
    public class HardwareInfMap
    {
        
        private StringCollection _infFilesList;
        private IDictionary<int/*PlateformID*/, IDictionary<int/*OS_IDH*/, IDictionary<string/*infFileName*/,int/*ProfileID*/>>> _GlobalMapHIDtoInf;
        private IDictionary<string/*HID Name*/,int/*PackageID*/> _MapHIDtoInfFilesList;
        private int _activeDeviceID;
        private int _activeOsID;

      

        /// <summary>
        /// list of inf files for the current platformID + OSId
        /// </summary>
        public StringCollection InfFilesList
        {
            get
            {
                return this._infFilesList;
            }
        }

        public IDictionary<string, int> MapHIDtoInfFilesList
        {
            get
            {
                return this._MapHIDtoInfFilesList;
            }
        }

        /// <summary>
        /// full global data structure with hash/tree of plateformID, OSId, infFile name
        /// </summary>
        public IDictionary<int, IDictionary<int, IDictionary<string,int>>> GlobalMapHIDtoInf
        {
            get
            {
                return this._GlobalMapHIDtoInf;
            }
        }

        /// <summary>
        /// Reads and writes _activeDeviceID. A value of -1 is what the constructor and Reset leave.
        /// </summary>
        public int PlateformID
        {
            get
            {
                return this._activeDeviceID;
            }
            set
            {
                this._activeDeviceID = value;
            }
        }

        public int OSId
        {
            get
            {
                return this._activeOsID;
            }
            set
            {
                this._activeOsID = value;
            }
        }



        /// <summary>
        /// Clears the containers instead of replacing them, so references already taken through the
        /// getters stay valid but now see empty data.
        /// </summary>
        public void Reset()
        {
            _activeDeviceID = -1;
            _activeOsID = -1;
            _MapHIDtoInfFilesList.Clear();
            _infFilesList.Clear();
            _GlobalMapHIDtoInf.Clear();
        }

       
       
        /// <summary>
        /// Creates empty containers, so the getters never return null, and starts both ids at -1.
        /// </summary>
        public HardwareInfMap()
        {
            _infFilesList = new StringCollection();
            _MapHIDtoInfFilesList = new Dictionary<string, int>();
            _GlobalMapHIDtoInf = new Dictionary<int, IDictionary<int, IDictionary<string, int>>>();
            _activeDeviceID = -1;
            _activeOsID = -1;
        }


    }
}
