/*
 * Tags each message with a category and writes it, with a severity level, through one
 * ConfigurableLogger that all instances share. The format overloads build the text with
 * string.Format before writing, so a bad format string throws before anything is logged.
 */
using System;
using DORRITIX.Software.SystemTools.Log;
using System.Drawing;

namespace App.Logging
{
    public partial class CategoryLogger : global::App.Obex.ILogger
    {
        /// <summary>
        /// Static, so every category writes through this same logger; it must be set before any
        /// Info, Debug or Error call.
        /// </summary>
        static ConfigurableLogger logger;

        private static global::App.Obex.ILogger CreateLogger(System.String iCategory)
        {
            return new CategoryLogger(iCategory);
        }
        private string category;

        /// <summary>
        /// Runs the one-argument constructor first, then registers this colour for the category
        /// name with the log client writer.
        /// </summary>
        public CategoryLogger(string iCategory, Color iColor) : this(iCategory)
        {
            DORRITIX.Software.SystemTools.Log.DORRITIXLogClientWriter.DeclareCategoryColor(iCategory, iColor);
        }

        public void Info(string iStr)
        {
            logger.Write(category, SeverityLevel.Information, iStr);
        }

        public void Info(string fmt, params object[] args)
        {
            logger.Write(category, SeverityLevel.Information, string.Format(fmt, args));
        }

        public void Debug(string iStr)
        {
            logger.Write(category, SeverityLevel.Warning, iStr);
        }

        public void Debug(string fmt, params object[] args)
        {
            logger.Write(category, SeverityLevel.Warning, string.Format(fmt, args));
        }

        public void Error(string iStr)
        {
            logger.Write(category, SeverityLevel.Error, iStr);
        }

        public void Error(string fmt, params object[] args)
        {
            logger.Write(category, SeverityLevel.Error, string.Format(fmt, args));
        }
    }
}
