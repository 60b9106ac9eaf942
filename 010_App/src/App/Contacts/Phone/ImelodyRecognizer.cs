/*
 * Recognizes iMelody ringtone files with the .imy extension and fills a RecognitionResult for
 * them. Recognize first sets the fields every file gets (title, description from the registered
 * type entry, duration), then runs isValidPresentFile. That method opens the file and scans it
 * with the two SearchForString overloads sharing one StreamReader: first for a line containing
 * IMELODY, then for a VERSION: line whose number is parsed into the two version fields. Only when
 * both are found does the result get a version and a nonzero Count.
 */
using System;
using System.IO;

namespace App.Contacts.Phone
{
    public class ImelodyRecognizer : App.Hotspots.RecognizerBase
    {
        /// <summary>
        /// Filled as out arguments by the version search during validation, then copied into the
        /// result's Version by Recognize.
        /// </summary>
        private short _MajorVersion;
        private short _MinorVersion;

        public ImelodyRecognizer()
        {
            IMelodyInfo = new RecognitionResult();
            IMelodyInfo = CreateInitializePresentValue(2);

            // if we support more type.
            types = new System.Collections.ArrayList();
            // Recognize casts types[0] to MelodyEntry, so the entry registered here has to stay at
            // index 0.
            AddTypeSupport(13, ".imy");
        }

        #region public methods

        // return IMelodyInfo. a introduce struct contains all the message we need.
        public override RecognitionResult Recognize(string fullFileName)
        {
            // The result is replaced on every call before any field is set.
            IMelodyInfo = CreateInitializePresentValue(2);
            MelodyEntry tmpPresentValue = (MelodyEntry)types[0];

            IMelodyInfo.TypeId = 2;
            IMelodyInfo.Title = GetShortFileName(fullFileName);
            // Count stays 0 and Version is not set unless the validation below succeeds.
            IMelodyInfo.Count = 0;
            IMelodyInfo.Description = tmpPresentValue.Introduce;
            IMelodyInfo.Duration = GetDurationByFile(fullFileName);

            if (isValidPresentFile(fullFileName))
            {
                VersionPair version;
                version.Major = _MajorVersion;
                version.Minor = _MinorVersion;
                IMelodyInfo.Version = version;

                IMelodyInfo.Count = 34;
            }

            return IMelodyInfo;
        }
        #endregion

        #region private methods

        // whether the fullFileName is an I-melody File.
        private bool isValidPresentFile(string fullFileName)
        {
            // init
            bool isValidPresentFile = false;

            //open   and check the type

            if (File.Exists(fullFileName))
            {
                FileStream iMelodyFile = new FileStream(fullFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (iMelodyFile != null)
                {
                    StreamReader imelodyReader = new StreamReader(iMelodyFile);
                    if (imelodyReader != null)
                    {
                        //Read two line refer to the specification so that we can confirm he version number and the begin flag
                        //function return index of found string and minjor and minor version
                        if (SearchForString(imelodyReader, "IMELODY") > 0)
                        {
                            if (SearchForString(imelodyReader, "VERSION:", out _MajorVersion, out _MinorVersion))
                            {
                                isValidPresentFile = true;
                            }
                        }
                        imelodyReader.Close();
                    }
                    iMelodyFile.Close();
                }
            }
            return isValidPresentFile;
        }

        /// <summary>
        /// Reads line by line until a line contains theText or a null or empty line ends the scan,
        /// and returns the match position within that line, or -1. An empty line therefore stops
        /// the search early, and an IOException is swallowed.
        /// </summary>
        int SearchForString(StreamReader reader, string theText)
        {
            bool flag = false;
            int index = -1;

            // Search for text...
            try
            {
                while (!flag && index == -1)
                {
                    string line = reader.ReadLine();
                    if (line != null && line.Length > 0)
                    {
                        index = line.IndexOf(theText);
                    }
                    else
                        flag = true;
                }
            }
            catch (System.IO.IOException)
            { }
            return index;
        }

        /// <summary>
        /// Same scan as the other overload; on a match, the text after the first theText.Length
        /// characters of the line is split at the first dot. Example: VERSION:1.2 gives version
        /// text 1.2, num 1, major 1 and minor 2. The parse is outside the try, so a non-numeric
        /// part throws FormatException out of this method.
        /// </summary>
        bool SearchForString(StreamReader reader, string theText, out short majorVersion, out short minorVersion)
        {
            bool flag = false;
            int index = -1;
            bool know = false;
            string line = "";
            majorVersion = 0;
            minorVersion = 0;

            // Search for text...
            try
            {
                while (!flag && index == -1)
                {
                    line = reader.ReadLine();
                    if (line != null && line.Length > 0)
                    {
                        index = line.IndexOf(theText);
                    }
                    else
                        flag = true;
                }
            }
            catch (System.IO.IOException)
            { }
            if (index != -1 && line.Length > 0)
            {
                string version = line.Substring(theText.Length, line.Length - theText.Length);
                if (version.Length > 0)
                {
                    int num = version.IndexOf('.');
                    majorVersion = Int16.Parse(version.Substring(0, num >= 0 ? num : version.Length));
                    minorVersion = Int16.Parse(version.Substring(num + 1, version.Length - (num + 1)));
                    know = true;
                }
            }
            return know;
        }        

        #endregion

        #region public structure
        /// <summary>
        /// Carries the parsed major and minor numbers into RecognitionResult.Version.
        /// </summary>
        public struct VersionPair
        {
            public short Major;
            public short Minor;
        }

        #endregion
    }
}
