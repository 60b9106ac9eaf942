namespace M
{
    using System.Drawing;

    /// <summary>
    /// What a phone takes in the pictures copied to it, as its driver file gives it (section
    /// "PICTURES"): the size and file of a picture, its miniature, the folder it goes to and the
    /// names its files may have. A phone without the section keeps the pictures as they are.
    /// </summary>
    public class PhoneDriver
    {
        /// <summary>
        /// How a picture is made for the phone: Extension of its file (".jpg"), HasPreview whether
        /// a miniature goes with it, MaxSize the largest file in bytes (0: the picture is not made
        /// again), Width x Height.
        /// </summary>
        public struct PictureSettings
        {
            public string Extension;
            public bool HasPreview;
            public int MaxSize;
            public int Width;
            public int Height;
        }

        private readonly global::Connections.DriverFile section;
        private readonly global::App.CallLists.PhoneBase phone;

        /// <summary>
        /// The PICTURES section of iPhone's driver file.
        /// </summary>
        public PhoneDriver(global::App.CallLists.PhoneBase iPhone)
        {
            phone = iPhone;
            if (iPhone != null && iPhone.DriverFile != null)
            {
                section = iPhone.DriverFile.GetCapabilitySection("PICTURES");
            }
        }

        private int GetInt(string iKey, int iDefault)
        {
            return section != null ? section.GetIntAttribute(iKey, iDefault) : iDefault;
        }

        /// <summary>
        /// How a picture is made for the phone.
        /// </summary>
        public PictureSettings GetPictureSettings()
        {
            PictureSettings settings = new PictureSettings();
            settings.Extension = section != null ? section.GetAttribute("EXTENSION", ".jpg") : ".jpg";
            settings.HasPreview = section != null && section.GetBoolAttribute("PREVIEW", false);
            settings.MaxSize = GetInt("MAX_SIZE", 0);
            settings.Width = GetInt("WIDTH", 0);
            settings.Height = GetInt("HEIGHT", 0);
            return settings;
        }

        /// <summary>
        /// Size of the miniature of the picture kind iKind (0 for a picture).
        /// </summary>
        public Size GetPreviewSize(int iKind)
        {
            return new Size(GetInt("PREVIEW_WIDTH", 128), GetInt("PREVIEW_HEIGHT", 160));
        }

        /// <summary>
        /// Longest file name the phone takes; 0 for no limit.
        /// </summary>
        public int GetMaxFileNameLength()
        {
            if (phone != null && phone.HasFileSystem && phone.FileSystem != null)
            {
                return phone.FileSystem.MaxFileNameLen;
            }
            return GetInt("MAX_FILENAME", 0);
        }

        /// <summary>
        /// True when the phone takes only plain characters in file names.
        /// </summary>
        public bool UsesPlainFileNames()
        {
            return section != null && section.GetBoolAttribute("SYSTEM_FILENAMES", false);
        }

        /// <summary>
        /// The folder of the phone's file system the pictures go to.
        /// </summary>
        public string Folder
        {
            get { return section != null ? section.GetAttribute("FOLDER", "Pictures") : "Pictures"; }
        }

        /// <summary>
        /// The kind of the file iPath as the phone takes it: 1 a picture, 3 an animated picture,
        /// 0 a file the phone does not take.
        /// </summary>
        public int Kind(string iPath)
        {
            switch (System.IO.Path.GetExtension(iPath ?? "").ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".bmp":
                    return 1;
                case ".gif":
                    return 3;
                default:
                    return 0;
            }
        }
    }
}
