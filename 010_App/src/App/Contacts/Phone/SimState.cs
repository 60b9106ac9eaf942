namespace App.Contacts.Phone {
    /// <summary>
    /// Values are explicit and run from 0 to 17, so code that casts an integer into this enum must
    /// check the range; anything above 17 is not a named member. Keep the numbers unchanged when
    /// adding members, because integer casts depend on them.
    /// </summary>
    public enum SimState {
        /// <summary>
        /// SimReady = 0
        /// </summary>
        SimReady = 0,
        
        /// <summary>
        /// SimPin = 1
        /// </summary>
        SimPin = 1,
        
        /// <summary>
        /// SimPuk = 2
        /// </summary>
        SimPuk = 2,
        
        /// <summary>
        /// PhSimPin = 3
        /// </summary>
        PhSimPin = 3,
        
        /// <summary>
        /// PhFSimPin = 4
        /// </summary>
        PhFSimPin = 4,
        
        /// <summary>
        /// PhFSimPuk = 5
        /// </summary>
        PhFSimPuk = 5,
        
        /// <summary>
        /// SimPin2 = 6
        /// </summary>
        SimPin2 = 6,
        
        /// <summary>
        /// SimPuk2 = 7
        /// </summary>
        SimPuk2 = 7,
        
        /// <summary>
        /// PhNetPin = 8
        /// </summary>
        PhNetPin = 8,
        
        /// <summary>
        /// PhNetPuk = 9
        /// </summary>
        PhNetPuk = 9,
        
        /// <summary>
        /// PhNetSubPin = 10
        /// </summary>
        PhNetSubPin = 10,
        
        /// <summary>
        /// PhNetSubPuk = 11
        /// </summary>
        PhNetSubPuk = 11,
        
        /// <summary>
        /// PhSpPin = 12
        /// </summary>
        PhSpPin = 12,
        
        /// <summary>
        /// PhSpPuk = 13
        /// </summary>
        PhSpPuk = 13,
        
        /// <summary>
        /// PhCorpPin = 14
        /// </summary>
        PhCorpPin = 14,
        
        /// <summary>
        /// PhCorpPuk = 15
        /// </summary>
        PhCorpPuk = 15,
        
        /// <summary>
        /// SimBlocked = 16
        /// </summary>
        SimBlocked = 16,
        
        /// <summary>
        /// SimUnknow = 17
        /// </summary>
        SimUnknow = 17,
    }
}
