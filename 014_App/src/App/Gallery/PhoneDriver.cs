using System.IO;

/// <summary>
/// What a phone takes in its messages, as its driver file gives it (section "MMS"): the picture
/// and sound types, the size of a message, and whether a file fits.
/// </summary>
public class PhoneDriver
{
    /// <summary>
    /// Whether a file fits in a message: a (1 when it fits, 0 when not) and A (why not: 1 type, 2
    /// size).
    /// </summary>
    public struct ValidationResult
    {
        public int Fits;
        public int Reason;
    }

    private readonly global::Connections.DriverFile section;

    /// <summary>
    /// The MMS section of iPhone's driver file; a phone without one takes the usual types.
    /// </summary>
    public PhoneDriver(global::App.CallLists.PhoneBase iPhone)
    {
        if (iPhone != null && iPhone.DriverFile != null)
        {
            section = iPhone.DriverFile.GetCapabilitySection("MMS");
        }
    }

    private string Get(string iKey, string iDefault)
    {
        return section != null ? section.GetAttribute(iKey, iDefault) : iDefault;
    }

    /// <summary>
    /// The picture types, "*.jpg;*.gif".
    /// </summary>
    public string GetPictureTypes()
    {
        return Get("PICTURE_TYPES", "*.jpg;*.jpeg;*.gif;*.png;*.bmp");
    }

    /// <summary>
    /// The sound types, "*.amr;*.mid".
    /// </summary>
    public string GetSoundTypes()
    {
        return Get("SOUND_TYPES", "*.amr;*.mid;*.wav;*.mp3");
    }

    /// <summary>
    /// The size a message may reach, in bytes.
    /// </summary>
    public long MaxMessageSize
    {
        get { return section != null ? section.GetIntAttribute("MAX_SIZE", 102400) : 102400; }
    }

    /// <summary>
    /// Whether the file iPath fits in a message.
    /// </summary>
    public ValidationResult Validate(string iPath)
    {
        ValidationResult result = new ValidationResult();
        string ext = "*" + Path.GetExtension(iPath).ToLowerInvariant();
        if ((GetPictureTypes() + ";" + GetSoundTypes()).ToLowerInvariant().IndexOf(ext) < 0)
        {
            result.Reason = 1;
        }
        else if (new FileInfo(iPath).Length > MaxMessageSize)
        {
            result.Reason = 2;
        }
        else
        {
            result.Fits = 1;
        }
        return result;
    }
}

/// <summary>
/// The kind and size of a media file.
/// </summary>
public class MediaInfo
{
    public string Type = "";
    public long Size;
}
