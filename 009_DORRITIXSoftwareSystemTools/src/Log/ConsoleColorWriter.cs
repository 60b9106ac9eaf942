namespace DORRITIX.Software.SystemTools.Log
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;

    /// <summary>
    /// The ConsoleColorWriter class provides methods and properties that enable you to write colored messages to the
    /// Standard Output stream or Standard Error stream when it belongs to a console application.
    /// </summary>
    public class ConsoleColorWriter : ConsoleWriter
    {
        /// <summary>
        /// Static, so category colors are shared by every ConsoleColorWriter in the process. Both
        /// the static and the instance members lock on this dictionary.
        /// </summary>
        private static Dictionary<string, ConsoleColor> categoryColorList = new Dictionary<string, ConsoleColor>();

        /// <summary>
        /// Array that holds colors used to tag log items' severity 
        /// </summary>
        ConsoleColor[]  severityLevelColors = 
        {
            ConsoleColor.DarkGreen,	// This severity level is for very low level debugging purposes.
            ConsoleColor.Black,		// Debug messages.
            ConsoleColor.DarkYellow,	// Informative messages.
            ConsoleColor.DarkRed,	// Warning not-critical errors.
            ConsoleColor.Red,		// Critical Errors.
            ConsoleColor.Magenta,	// Exception handling.
            ConsoleColor.DarkCyan	// Extremely important applications messages.
        };

        private const ConsoleColor defaultBackGroundColor = ConsoleColor.Gray;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConsoleColorWriter()
        {
            // Setting the background clears the whole console. Every new ConsoleColorWriter
            // therefore wipes what is already on screen.
            this.SetBackGroundColor(defaultBackGroundColor);
        }

        /// <summary>
        /// Gets the color of the severity level.
        /// </summary>
        /// <param name="severityLevel">The severity level.</param>
        /// <returns></returns>
        public ConsoleColor GetSeverityColor(SeverityLevel severityLevel)
        {
            // Casting the level directly to an index throws IndexOutOfRangeException for any value
            // outside 0 to 6. Inside Write, that exception is wrapped as a LogWriterException.
            lock(this.severityLevelColors)
            {
                return this.severityLevelColors[(int)severityLevel];
            }
        }

        /// <summary>
        /// Sets the color of the severity level.
        /// </summary>
        /// <param name="severityLevel">The severity level.</param>
        /// <param name="color">The color.</param>
        public void SetSeverityColor(SeverityLevel severityLevel, ConsoleColor color)
        {
            lock(this.severityLevelColors)
            {
                this.severityLevelColors[(int)severityLevel] = color;
            }
        }

        /// <summary>
        /// Sets the color of the background for the console
        /// </summary>
        /// <param name="color">The color.</param>
        public void SetBackGroundColor(ConsoleColor color)
        {
            Console.BackgroundColor = color;
            // Clear is needed so that the new background fills the whole window, not only the text
            // written afterwards.
            try
            {
                Console.Clear();
            }
            catch (System.IO.IOException)
            {
                // No console window to clear when the output is redirected.
            }
        }

        /// <summary>
        /// This function is called by <see cref="LogWriter"/> everytime a log item should be Written to
        /// the output.
        /// </summary>
        /// <param name="logItem">The <see cref="LogWriter.LogItem">log item</see> that is being Written.</param>
        protected internal override void Write(ref LogItem logItem)
        {
            try
            {
                if (this.ShouldWrite(ref logItem))
                {
                    ConsoleColor severityForegroundColor;

                    // SeverityLevel.Info indicates to use it as the
                    // 'category' property.
                    if (logItem.Severity == SeverityLevel.Info)
                    {
                        // A category lookup happens only for Info items. A declared category color
                        // has no effect on any other severity.
                        lock(categoryColorList)
                        {
                            // A null Category falls back to the Info severity color.
                            if (logItem.Category == null || !categoryColorList.TryGetValue(logItem.Category, 
                                out severityForegroundColor))
                            {
                                severityForegroundColor = GetSeverityColor(SeverityLevel.Info);
                            }
                        }
                    }
                    else
                    {
                        severityForegroundColor = GetSeverityColor(logItem.Severity);
                    }

                    // The foreground color is set but never restored afterwards, so it stays on
                    // the console for later output.
                    Console.ForegroundColor = severityForegroundColor;

                    // The stream choice is the same as in ConsoleWriter, so the color applies to
                    // both stdout and stderr.
                    if (logItem.Severity > SeverityLevel.Debug)
                        Console.Error.WriteLine(this.LogItemToString(ref logItem));
                    else
                        Console.Out.WriteLine(this.LogItemToString(ref logItem));
                }
            }
            catch(LogWriterException)
            {
                throw;
            }
            catch(Exception ex)
            {
                throw new LogWriterException(this, LogWriterException.ExceptionSeverity.High,
                    "Error writting the log item to the console standard or error output stream", ex);
            }
        }

        /// <summary>
        /// Declares a string resource's category with a determined color.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The declared category will be used when the console just to provide
        /// a different output color for it.
        /// </para>
        /// <para>
        /// If the resource being outputted doesn't contains a defined category,
        /// or if a category wasn't declared, then it used the color defined
        /// by the severity level.
        /// </para>
        /// </remarks>
        /// <param name="category">The category.</param>
        /// <param name="color">The color.</param>
        public static void DeclareCategoryColor(string category, ConsoleColor color)
        {
            lock(categoryColorList)
            {
                // Redeclaring an existing category overwrites its color, so duplicate declarations
                // never throw.
                if (categoryColorList.ContainsKey(category))
                {
                    categoryColorList[category] = color;
                }
                else
                {
                    categoryColorList.Add(category, color);
                }
            }
        }

        /// <summary>
        /// Clears categories declared in <see cref="DeclareCategoryColor"/>
        /// </summary>
        public void ClearCategoryColors()
        {
            // Although this is an instance method, it clears the shared static table, which
            // affects all instances.
            lock(categoryColorList)
            {
                categoryColorList.Clear();
            }
        }
    }
}
