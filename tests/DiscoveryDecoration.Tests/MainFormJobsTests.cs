using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace DiscoveryDecoration.Tests
{
    /// <summary>
    /// Each job of the editor, run in its window through its menus, buttons and dialogs.
    /// </summary>
    public class MainFormJobsTests
    {
        [Fact]
        public void NewStartsAnEmptyUnsavedFileAndOffersToSaveTheOpenOne()
        {
            Editor.Run(editor =>
            {
                Assert.False(editor.Get<Button>("f_btAdd").Enabled);

                editor.Click("newToolStripMenuItem");
                Assert.Equal("Discovery Decoration*", editor.Title);
                Assert.Empty(editor.Parser.Patterns.patterns);
                Assert.True(editor.Get<Button>("f_btAdd").Enabled);
                Assert.False(editor.Get<Button>("f_btRemove").Enabled);

                editor.Click("f_btAdd", Editor.Pattern("COM.*", "Modem.*"));
                editor.Click("newToolStripMenuItem", Editor.Button("No"));
                Assert.Equal("", editor.TreeText());
            });
        }

        [Fact]
        public void OpenShowsTheFilesPatternsInTheTree()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                FileParser parser = new FileParser();
                parser.AddPattern("COM.*", "Modem.*");
                parser.AddPattern("USB.*", "Huawei.*");
                parser.AddPattern("USB.*", "ZTE.*");
                parser.WriteFile(file);

                editor.Click("openToolStripMenuItem", Editor.FileName(file));
                Assert.Equal("COM.*(Modem.*) USB.*(Huawei.*,ZTE.*)", editor.TreeText());
                Assert.Equal("Discovery Decoration [rules.dyf]", editor.Title);
                Assert.True(editor.Get<ToolStripMenuItem>("saveToolStripMenuItem").Enabled);
            });
        }

        [Fact]
        public void OpenWithUnsavedChangesOffersToSaveThemFirst()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                string edits = Path.Combine(editor.Folder, "edits.dyf");
                new FileParser().WriteFile(file);
                editor.NewFile("COM.*", "Modem.*");

                editor.Click("openToolStripMenuItem", Editor.FileName(file), Editor.Button("Yes"), Editor.FileName(edits));

                FileParser saved = new FileParser();
                saved.ReadFile(edits);
                Assert.Equal("COM.*", saved.Patterns.patterns[0].szDevicePath);
                Assert.Equal("Discovery Decoration [rules.dyf]", editor.Title);
            });
        }

        [Fact]
        public void NewAfterOpenAsksForANameOnSaveAndKeepsTheOpenedFile()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                string other = Path.Combine(editor.Folder, "other.dyf");
                FileParser parser = new FileParser();
                parser.AddPattern("COM.*", "Modem.*");
                parser.WriteFile(file);
                editor.Click("openToolStripMenuItem", Editor.FileName(file));

                editor.Click("newToolStripMenuItem", Editor.Button("No"));
                Assert.Equal("Discovery Decoration*", editor.Title);
                editor.Click("f_btAdd", Editor.Pattern("USB.*", "Huawei.*"));
                editor.Click("saveToolStripMenuItem", Editor.FileName(other));

                parser.ReadFile(file);
                Assert.Equal("COM.*", parser.Patterns.patterns[0].szDevicePath);
                Assert.Equal("Discovery Decoration [other.dyf]", editor.Title);
            });
        }

        [Fact]
        public void SaveAsWritesTheFileAndSaveWritesItAgainUnderItsName()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                editor.NewFile("COM.*", "Modem.*");

                // With no name yet Save asks for one.
                editor.Click("saveToolStripMenuItem", Editor.FileName(file));
                Assert.Equal("Discovery Decoration [rules.dyf]", editor.Title);
                FileParser saved = new FileParser();
                saved.ReadFile(file);
                Assert.Equal("Modem.*", saved.Patterns.patterns[0].subPatternContainer.subPatterns[0].szDeviceName);

                editor.Click("f_btIncreaseVersion");
                Assert.Equal("Discovery Decoration [rules.dyf*]", editor.Title);
                editor.Click("saveToolStripMenuItem");
                Assert.Equal("Discovery Decoration [rules.dyf]", editor.Title);
                saved.ReadFile(file);
                Assert.Equal(2, saved.GetVersion());

                string copy = Path.Combine(editor.Folder, "copy.dyf");
                editor.Click("saveAsToolStripMenuItem", Editor.FileName(copy));
                Assert.Equal("Discovery Decoration [copy.dyf]", editor.Title);
                Assert.Equal(File.ReadAllText(file), File.ReadAllText(copy));
            });
        }

        [Fact]
        public void AddPutsTheNameUnderTheSelectedPathOrANewOne()
        {
            Editor.Run(editor =>
            {
                editor.NewFile();
                editor.Click("f_btAdd", Editor.Pattern("COM.*", "Modem.*"));
                Assert.Equal("Discovery Decoration*", editor.Title);

                // The dialog starts with the selected name's path.
                editor.Select("COM.*", "Modem.*");
                editor.Click("addToolStripMenuItem", Editor.Pattern(null, "Nokia.*"));
                editor.Click("f_btAdd", Editor.Pattern("USB.*", "Huawei.*"));
                Assert.Equal("COM.*(Modem.*,Nokia.*) USB.*(Huawei.*)", editor.TreeText());
            });
        }

        [Fact]
        public void AddWithAnEmptyFieldKeepsOkDisabledAndAddsNothing()
        {
            Editor.Run(editor =>
            {
                editor.NewFile();
                bool okEnabled = true;
                editor.Click("f_btAdd", dialog =>
                {
                    Editor.Pattern("COM.*", null)(dialog);
                    okEnabled = Editor.Child<Button>(dialog, "f_btOK").Enabled;
                    Assert.True(dialog.Visible);
                    Editor.Button("Cancel")(dialog);
                });
                Assert.False(okEnabled);
                Assert.Empty(editor.Parser.Patterns.patterns);
                Assert.Equal("", editor.TreeText());
            });
        }

        [Fact]
        public void UpdateRenamesTheSelectedPairAndKeepsItsPortInfo()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM.*", "Modem.*", "COM.*", "Nokia.*");
                editor.Select("COM.*", "Modem.*");
                ((PortInfo)editor.Get<PropertyGrid>("f_pgPortInfo").SelectedObject).Model = "E169";

                editor.Click("f_btUpdate", Editor.Pattern("USB.*", "Modem[0-9]"));
                Assert.Equal("COM.*(Nokia.*) USB.*(Modem[0-9])", editor.TreeText());
                Assert.Equal("E169", editor.Parser.Patterns.patterns[1].subPatternContainer.subPatterns[0].portInfo.Model);

                // A path node edits the pair of that path and its first name.
                editor.Select("COM.*");
                editor.Click("updateToolStripMenuItem", Editor.Pattern("COM[0-9]+", null));
                Assert.Equal("COM[0-9]+(Nokia.*) USB.*(Modem[0-9])", editor.TreeText());
                Assert.Equal("Discovery Decoration*", editor.Title);
            });
        }

        [Fact]
        public void UpdateOfAPathWithNoNameLeftOpensTheDialog()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM.*", "Modem.*");
                editor.Select("COM.*", "Modem.*");
                editor.Click("f_btRemove");

                editor.Select("COM.*");
                editor.Click("f_btUpdate", Editor.Button("Cancel"));
                Assert.Equal("COM.*()", editor.TreeText());
            });
        }

        [Fact]
        public void RemoveButtonDeleteMenuAndDelKeyDeleteTheSelection()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM.*", "Modem.*", "COM.*", "Nokia.*", "USB.*", "Huawei.*", "IR.*", "Irda");

                editor.Select("COM.*", "Nokia.*");
                editor.Click("f_btRemove");
                editor.Select("USB.*");
                editor.Click("deleteToolStripMenuItem");
                editor.Select("IR.*", "Irda");
                editor.Press(Keys.Delete);

                // A path keeps its place when its last name goes.
                Assert.Equal("COM.*(Modem.*) IR.*()", editor.TreeText());
                Assert.Equal(2, editor.Parser.Patterns.patterns.Count);
            });
        }

        [Fact]
        public void MoveUpAndDownReorderPathsAndNamesAndKeepTheSelection()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM.*", "Modem.*", "COM.*", "Nokia.*", "USB.*", "Huawei.*");

                editor.Select("USB.*");
                editor.Click("f_btMoveUp");
                Assert.Equal("USB.*", editor.Tree.SelectedNode.Text);
                editor.Select("COM.*", "Modem.*");
                editor.Click("f_btMoveDown");
                Assert.Equal("Modem.*", editor.Tree.SelectedNode.Text);

                Assert.Equal("USB.*(Huawei.*) COM.*(Nokia.*,Modem.*)", editor.TreeText());
                Assert.Equal("USB.*", editor.Parser.Patterns.patterns[0].szDevicePath);
            });
        }

        [Fact]
        public void FindSelectsTheFirstMatchingNameOrSaysNoneMatched()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM[0-9]", "Modem", "COM[0-9]", "Nokia 6[0-9]+", "COM3", "Nokia.*");

                editor.Click("findToolStripMenuItem", Editor.Find(@"\\.\COM3", "My Nokia 6230 phone"));
                Assert.Equal("Nokia 6[0-9]+", editor.Tree.SelectedNode.Text);
                Assert.Equal("COM[0-9]", editor.Tree.SelectedNode.Parent.Text);

                editor.Click("findToolStripMenuItem", Editor.Find("LPT1", "Nokia 6230"), Editor.Button("OK"));
                Assert.Equal("Nokia 6[0-9]+", editor.Tree.SelectedNode.Text);
            });
        }

        [Fact]
        public void PropertyGridEditsTheSelectedNamesPortInfo()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                editor.NewFile("COM.*", "Modem.*", "USB.*", "Huawei.*");
                editor.Select("USB.*", "Huawei.*");

                PropertyGrid grid = editor.Get<PropertyGrid>("f_pgPortInfo");
                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(grid.SelectedObject);
                properties["Manufacturer"].SetValue(grid.SelectedObject, "Huawei");
                properties["Transport"].SetValue(grid.SelectedObject, PortTransport.PortTransportUsb);
                editor.Click("saveToolStripMenuItem", Editor.FileName(file));

                FileParser saved = new FileParser();
                saved.ReadFile(file);
                PortInfo portInfo = saved.Patterns.patterns[1].subPatternContainer.subPatterns[0].portInfo;
                Assert.Equal("Huawei", portInfo.Manufacturer);
                Assert.Equal(PortTransport.PortTransportUsb, portInfo.Transport);
                Assert.Equal("", saved.Patterns.patterns[0].subPatternContainer.subPatterns[0].portInfo.Manufacturer);

                editor.Select("USB.*");
                Assert.Null(grid.SelectedObject);
            });
        }

        [Fact]
        public void IncreaseVersionCountsUpAndMarksTheFileUnsaved()
        {
            Editor.Run(editor =>
            {
                editor.NewFile();
                Button increase = editor.Get<Button>("f_btIncreaseVersion");
                Assert.Equal("Increase version to 2", increase.Text);

                editor.Click("f_btIncreaseVersion");
                editor.Click("f_btIncreaseVersion");
                Assert.Equal(3, editor.Parser.GetVersion());
                Assert.Equal("Increase version to 4", increase.Text);
            });
        }

        [Fact]
        public void ExportWritesOneLinePerNameToTheTextFile()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.txt");
                File.WriteAllText(file, "before\r\n");
                editor.NewFile("COM.*", "Modem.*", "USB.*", "Huawei.*");
                editor.Select("USB.*", "Huawei.*");
                ((PortInfo)editor.Get<PropertyGrid>("f_pgPortInfo").SelectedObject).Mac = new byte[] { 0, 1, 2, 3, 4, 255 };
                editor.Click("updateToolStripMenuItem", Editor.Pattern("USB.*", "Huawei é"));

                // The save dialog asks before it names a file that is there.
                editor.Click("btnExport", Editor.FileName(file), Editor.Button("OK"));

                Assert.Equal("COM.*:Modem.*::0:0:::PortCapsAll:PortCapsNone:PortTransportUnknow:PortProtocolAT:False:0.0.0.0.0.0:False:DriverHackNone:0:PortSpeedUnknow:BtStackTypeNone:\r\n"
                    + "USB.*:Huawei é::0:0:::PortCapsAll:PortCapsNone:PortTransportUnknow:PortProtocolAT:False:0.1.2.3.4.255:False:DriverHackNone:0:PortSpeedUnknow:BtStackTypeNone:\r\n",
                    File.ReadAllText(file, new UTF8Encoding(false)));
            });
        }

        [Fact]
        public void QuitWithUnsavedChangesAsksAndSavesOnYes()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                editor.NewFile("COM.*", "Modem.*");

                editor.Click("quitToolStripMenuItem", Editor.Button("Yes"), Editor.FileName(file));

                FileParser saved = new FileParser();
                saved.ReadFile(file);
                Assert.Equal("COM.*", saved.Patterns.patterns[0].szDevicePath);
            });
        }

        [Fact]
        public void QuitWithUnsavedChangesStaysOpenWhenTheSaveIsCancelled()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM.*", "Modem.*");

                editor.Click("quitToolStripMenuItem", Editor.Button("Yes"), Editor.Button("Cancel"));

                Assert.True(editor.Form.Visible);
                Assert.Equal("Discovery Decoration*", editor.Title);
            });
        }
    }
}
