/*
 * Option enums and delegates for connection and messaging settings. The MMS and cache option enums
 * are numbered positions, not quantities: Mms10Ko is 3 and MmsDelay10Sec is 5, so the amount
 * appears only in the member name.
 */
namespace ConnectionParameters
{
    public enum CacheRetention
    {
        Maximale = 0,
        OneWeek = 1,
        OneDay = 2,
        SixHours = 3
    }
    
    public enum MmsFileCountLimit
    {
        Mms5Files = 0,
        Mms10Files = 1,
        Mms20Files = 2
    }
    
    public enum ConnectionSpeed
    {
        Standard = 0,
        Fast = 1,
        Network = 2
    }
    
    public enum ConnectionChoice
    {
        UsePredefined = 0,
        NewConnectionFast = 1,
        NewConnectionStandard = 2,
        NewConnectionNetwork = 3,
        CopyAndModifyPredefined = 4,
        Modify = 5,
        ExiteFromStandard = 6
    }
    
    public enum MmsDelay
    {
        MmsDelay1Sec = 0,
        MmsDelay2Sec = 1,
        MmsDelay3Sec = 2,
        MmsDelay4Sec = 3,
        MmsDelay5Sec = 4,
        MmsDelay10Sec = 5
    }

    public enum SettingsPage
    {
        ConnectionSelector = 0,
        ProfilesSelector = 1,
        ConnectionParameters = 2
    }

    public enum StorageLocation
    {
        Screen = 0,
        Memory = 1,
        SIMCard = 2,
        Default = 3,
        NoClass = 4
    }

    public enum VerticalAlignment
    {
        Top = 0,
        Middle = 1,
        Bottom = 2
    }

    public enum ConfirmationMode
    {
        Automatic = 0,
        AskUser = 1,
        Manual = 2
    }

    /// <summary>
    /// The page argument has the nested type SettingsForm.SettingsPage, not the SettingsPage enum
    /// declared in this namespace.
    /// </summary>
    public delegate void PageChangedHandler(ConfirmationMode mode, SettingsForm.SettingsPage pageName);

    public enum MmsSizeLimit
    {
        Mms1Ko = 0,
        Mms2Ko = 1,
        Mms5Ko = 2,
        Mms10Ko = 3,
        Mms20Ko = 4,
        Mms30Ko = 5,
        Mms100Ko = 6
    }

    public delegate void VoidAction();
    
    public enum ViewSize
    {
        Mini = 0,
        Maxi = 1
    }

    /// <summary>
    /// The last two members take the implicit values 2 and 3.
    /// </summary>
    public enum DateSyncMode
    {
        NeverSynchronize = 0,
        AskSynchronize = 1,
        ChangeComputerDateTime,
        ChangeMobileDateTime
    }
}
