using MapiLibrary;
using MapiModule;
using Xunit;

namespace MapiModule.Tests
{
    public class ITSMapiTests
    {
        /// <summary>
        /// ITSMapi loads the back-end that the settings name, through the class factory, and a
        /// contact created in its folder is read back through the PIM model.
        /// </summary>
        [Fact]
        public void LoadsTheBackEndByNameAndRunsThePimModelThroughIt()
        {
            using (ITSMapi mapi = new ITSMapi("WPII-Memory-Component"))
            {
                Assert.True(mapi.IsValid());
                Assert.Equal(MapiErrorLevel.Successful, mapi.Initialize());
                Assert.True(mapi.EnumerateFolders((int)Folders.Restrict.Contacts));
                Component folder = (Component)Assert.Single(mapi.GetFolderCollection);

                ContactItem contact = new ContactItem();
                contact.Firstname = "Ada";
                contact.Lastname = "Lovelace";
                Assert.True(mapi.CreateContact(contact, folder));
                Assert.True(mapi.GetContents(folder));

                ContactItem read = (ContactItem)Assert.Single(((ItemsCol)folder.ItemsList).GetCollection);
                Assert.Equal("Lovelace", read.Lastname);
            }
        }

        /// <summary>
        /// A component name missing from the settings gives an invalid facade whose calls fail.
        /// </summary>
        [Fact]
        public void AComponentNameNotInTheSettingsLoadsNothing()
        {
            using (ITSMapi mapi = new ITSMapi("WPII-Absent-Component"))
            {
                Assert.False(mapi.IsValid());
                Assert.Equal(MapiErrorLevel.Unknown, mapi.Initialize());
            }
        }

        /// <summary>
        /// Disposing one facade twice leaves the call thread to the facades still open.
        /// </summary>
        [Fact]
        public void ASecondDisposeLeavesTheOtherFacadesWorking()
        {
            using (ITSMapi mapi = new ITSMapi("WPII-Memory-Component"))
            {
                ITSMapi other = new ITSMapi("WPII-Memory-Component");
                other.Dispose();
                other.Dispose();

                Assert.Equal(MapiErrorLevel.Successful, mapi.Initialize());
            }
        }
    }
}
