namespace DORRITIX.Software.SystemTools.Log
{
    /// <summary>
    /// The severity of a log item. Writers index seven-slot arrays by its value (0 to 6), in
    /// this order, and compare severities by it.
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>Very low level debugging messages.</summary>
        DebugError = 0,
        /// <summary>Debug messages.</summary>
        Debug = 1,
        /// <summary>Informative messages.</summary>
        Info = 2,
        /// <summary>Same as <see cref="Info"/>.</summary>
        Information = Info,
        /// <summary>Warnings and errors that are not critical.</summary>
        Warning = 3,
        /// <summary>Critical errors.</summary>
        Error = 4,
        /// <summary>Exception handling and failed assertions.</summary>
        Failure = 5,
        /// <summary>Extremely important application messages, such as attached configuration files.</summary>
        Command = 6
    }
}
