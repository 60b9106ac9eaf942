using System;
using System.IO;
using System.Text;
using System.Threading;
using DORRITIX.Software.SystemTools.Log;
using Xunit;

namespace DORRITIX.Software.SystemTools.Tests
{
    public class ConfigurableLoggerTests
    {
        /// <summary>
        /// Stands in for the console's error stream: keeps the text and the thread that wrote it.
        /// </summary>
        private class ThreadRecordingWriter : TextWriter
        {
            private readonly StringBuilder text = new StringBuilder();

            public Thread WritingThread { get; private set; }

            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }

            public override void Write(char value)
            {
                lock (text)
                {
                    text.Append(value);
                    WritingThread = Thread.CurrentThread;
                }
            }

            public override string ToString()
            {
                lock (text)
                    return text.ToString();
            }
        }

        /// <summary>
        /// The test assembly's .config enables the console writer and a text file writer whose
        /// minimal severity is Info: a warning reaches both, a debug message only the console,
        /// and disposing the logger ends the thread that wrote them.
        /// </summary>
        [Fact]
        public void MessagesReachTheConfiguredWritersAndTheLoggerThreadEndsOnDispose()
        {
            ThreadRecordingWriter console = new ThreadRecordingWriter();
            TextWriter standardError = Console.Error;
            Console.SetError(console);
            try
            {
                ConfigurableLogger logger = new ConfigurableLogger(7);
                logger.Write("Disk", SeverityLevel.Warning, "almost full");
                logger.Write("Disk", SeverityLevel.Debug, "sector read");
                logger.Dispose();

                Assert.Contains("|Disk|almost full", console.ToString());
                Assert.False(console.WritingThread.IsAlive);
                string[] lines = File.ReadAllLines("ConfigurableLoggerTests.log");
                Assert.Single(lines);
                Assert.EndsWith("|Disk|almost full", lines[0]);
            }
            finally
            {
                Console.SetError(standardError);
            }
        }

        /// <summary>
        /// A log file that can't be written is reported once on the other writers, and the queue
        /// empties: the logger goes on with the next items.
        /// </summary>
        [Fact]
        public void AFileThatCannotBeWrittenIsReportedOnceAndTheQueueEmpties()
        {
            ThreadRecordingWriter console = new ThreadRecordingWriter();
            TextWriter standardError = Console.Error;
            Console.SetError(console);
            Logger.RemoveWriter();
            SimpleTextFileWriter file = new SimpleTextFileWriter(Path.Combine("no-such-folder", "disk.log"), false);
            file.TimeoutIOException = 0;
            Logger logger = new Logger(8, file);
            Logger.AddWriter(new ConsoleWriter());
            logger.Write("Disk", SeverityLevel.Warning, "almost full");
            Logger.Flush(5000, 500);

            // Removing the writers waits for the item in hand; the file writer is turned off first.
            file.Enabled = false;
            Logger.RemoveWriter();
            logger.Dispose();
            Console.SetError(standardError);

            Assert.Contains("|Disk|almost full", console.ToString());
            Assert.Single(Array.FindAll(console.ToString().Split('\n'), line => line.Contains("|LogWriterException|")));
        }
    }
}
