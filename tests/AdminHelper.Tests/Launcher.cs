using System;
using System.Collections.Generic;
using System.Windows.Forms;
using App.CallHistory;
using App.Ndis;
using App.Obex;
using Configuration;
using JaldeVel;

namespace AdminHelper.Tests
{
    /// <summary>
    /// Runs AdminHelper.Main in this process, with the logs on standard output. "--product" first
    /// sets the test product the way a successful ProductSettings.TryLoadProduct would: this is the
    /// test's own call, products.xml does not ship.
    /// </summary>
    public static class Launcher
    {
        public const string ProductFlag = "--product";

        public const string InternalPath = @"QUASATO\AdminHelperTests";

        public const string ExitLine = "[Launcher] exit ";

        public const int ProductId = 7;

        public static int Main(string[] args)
        {
            List<string> rest = new List<string>(args);
            if (rest.Count > 0 && rest[0] == ProductFlag)
            {
                rest.RemoveAt(0);
                TestProduct.Use();
            }
            App.Contacts2.Log.LogFactory += category => new ConsoleLog(category);
            App.Contacts2.Log.Logger = new ConsoleLog("Log");
            // Main ends the process itself (Environment.Exit): the code is printed on the way out.
            AppDomain.CurrentDomain.ProcessExit += delegate { Console.Out.WriteLine(ExitLine + Environment.ExitCode); };
            Timer user = new Timer();
            user.Interval = 100;
            user.Tick += PlayLiveUpdateUser;
            user.Start();
            return AdminTool.AdminHelper.Main(rest.ToArray());
        }

        private static bool updateStarted;

        /// <summary>
        /// Plays the user of the live update dialog: starts the update once the dialog shows the
        /// files found, and closes the dialog once the update is activated.
        /// </summary>
        private static void PlayLiveUpdateUser(object sender, EventArgs e)
        {
            for (int i = 0; i < Application.OpenForms.Count; i++)
            {
                Branding.LiveUpdateForm dialog = Application.OpenForms[i] as Branding.LiveUpdateForm;
                if (dialog == null)
                {
                    continue;
                }
                if (dialog.UpdateCompleted)
                {
                    dialog.CancelButton.PerformClick();
                }
                else if (!updateStarted && dialog.Controls.Find("_updateFiles", true)[0].Text != "-")
                {
                    updateStarted = true;
                    dialog.AcceptButton.PerformClick();
                }
            }
        }

        /// <summary>
        /// One product with one sub-product that supports DirectSync and live update.
        /// </summary>
        private class TestProduct : ProductSettings
        {
            public static void Use()
            {
                SubProduct sub = new SubProduct();
                sub.Id = 0;
                sub.SyncMLDirectSync = true;
                sub.LiveUpdate = true;
                Product product = new Product();
                product.Id = Launcher.ProductId;
                product.InternalPath = Launcher.InternalPath;
                product.SubProducts = new SubProduct[] { sub };
                CurrentProduct = product;
                AddProfile(product.Id, 0);
            }
        }

        private class ConsoleLog : ILogger
        {
            private readonly string category;

            public ConsoleLog(string category)
            {
                this.category = category;
            }

            public LogLevel2 Severity { get { return LogLevel2.Debug; } }

            public bool IsDebug { get { return true; } }

            private void Write(string level, string text)
            {
                lock (typeof(ConsoleLog))
                {
                    Console.Out.WriteLine("[{0}] {1} {2}", category, level, text);
                    Console.Out.Flush();
                }
            }

            public void Info(string iStr) { Write("INFO", iStr); }

            public void InfoFormat(string fmt, params object[] args) { Write("INFO", string.Format(fmt, args)); }

            public void Warning(string iStr) { Write("WARN", iStr); }

            public void WarningFormat(string fmt, params object[] args) { Write("WARN", string.Format(fmt, args)); }

            public void Error(string iStr) { Write("ERROR", iStr); }

            public void ErrorFormat(string fmt, params object[] args) { Write("ERROR", string.Format(fmt, args)); }

            public void Debug(string iStr) { Write("DEBUG", iStr); }

            public void DebugFormat(string fmt, params object[] args) { Write("DEBUG", string.Format(fmt, args)); }
        }
    }
}
