using System;
using System.Collections;
using System.IO;

namespace App.Hotspots
{
    /// <summary>
    /// Base of the recognizers that tell what a media file holds: each one lists the file types it
    /// supports and fills a RecognitionResult for a file.
    /// </summary>
    public abstract class RecognizerBase
    {
        /// <summary>
        /// The result of the last Recognize.
        /// </summary>
        protected RecognitionResult IMelodyInfo;

        /// <summary>
        /// The supported types, as MelodyEntry items, in the order they were added.
        /// </summary>
        protected ArrayList types;

        public abstract RecognitionResult Recognize(string fullFileName);

        /// <summary>
        /// A result of the given type with nothing recognized yet.
        /// </summary>
        protected RecognitionResult CreateInitializePresentValue(int iTypeId)
        {
            RecognitionResult result = new RecognitionResult();
            result.TypeId = iTypeId;
            result.Title = string.Empty;
            result.Description = string.Empty;
            return result;
        }

        /// <summary>
        /// Adds a supported type: its code and its file extension.
        /// </summary>
        protected void AddTypeSupport(int iTypeCode, string iExtension)
        {
            MelodyEntry entry = new MelodyEntry();
            entry.TypeCode = iTypeCode;
            entry.Extension = iExtension;
            entry.Introduce = iExtension.TrimStart('.').ToUpperInvariant();
            types.Add(entry);
        }

        /// <summary>
        /// The file's name without its folder and extension.
        /// </summary>
        protected static string GetShortFileName(string fullFileName)
        {
            return Path.GetFileNameWithoutExtension(fullFileName);
        }

        /// <summary>
        /// The playing time of a file, in seconds; 0 when this recognizer cannot tell it.
        /// </summary>
        protected virtual int GetDurationByFile(string fullFileName)
        {
            return 0;
        }

        /// <summary>
        /// What a recognizer found in a file.
        /// </summary>
        public class RecognitionResult
        {
            public int TypeId;
            public string Title;
            public int Count;
            public string Description;
            public int Duration;
            public object Version;
        }

        /// <summary>
        /// A supported file type: its code, its extension and the text that describes it.
        /// </summary>
        public class MelodyEntry
        {
            public int TypeCode;
            public string Extension;
            public string Introduce;
        }
    }
}
