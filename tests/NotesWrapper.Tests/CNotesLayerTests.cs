using System.Collections.Generic;
using MapiLibrary;
using MapiModule;
using Xunit;

namespace NotesWrapper.Tests
{
    public class CNotesLayerTests
    {
        /// <summary>
        /// Without a Notes client the back-end loads but fails to initialize, says why in the
        /// host's log, and offers nothing, so that the host unloads it and goes on.
        /// </summary>
        [Fact]
        public void WithoutNotesTheBackEndFailsToInitializeAndSaysWhy()
        {
            using (ITSMapi mapi = new ITSMapi("WPII-Notes-Component"))
            {
                List<string> logs = new List<string>();
                mapi.AddLogStatus((category, severity, text) => logs.Add(category + ": " + text));
                Assert.True(mapi.IsValid());

                Assert.NotEqual(MapiErrorLevel.Successful, mapi.Initialize());
                Assert.False(mapi.IsInitialized);
                Assert.Equal(Folders.Pim.Unknown, mapi.ClientVersion);
                Assert.False(mapi.EnumerateFolders((int)Folders.Restrict.Contacts));
                Assert.Contains(logs, line => line.StartsWith("Notes: Lotus Notes is not available"));
            }
        }
    }
}
