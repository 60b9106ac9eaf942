namespace App.Device 
{
    /// <summary>
    /// Values 0 to 3 follow the Win32 VER_PLATFORM constants the names copy, so keep them
    /// unchanged.
    /// </summary>
    public enum PlatformId
    {
        VER_PLATFORM_WIN32s				= 0,
        VER_PLATFORM_WIN32_WINDOWS		= 1,
        VER_PLATFORM_WIN32_NT			= 2,
        VER_PLATFORM_WIN32_CE			= 3,
    }
}
