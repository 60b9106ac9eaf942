using System;
using System.IO;
using System.Linq;
using Xunit;

namespace DiscoveryDecoration.Tests
{
    /// <summary>
    /// The rules the editor's jobs rest on: the order of paths and names, how Find matches, the
    /// version and the .dyf round trip.
    /// </summary>
    public class FileParserRulesTests
    {
        private static string Text(FileParser parser)
        {
            return string.Join(" ", parser.Patterns.patterns.Select(pattern => pattern.szDevicePath + "("
                + string.Join(",", pattern.subPatternContainer.subPatterns.Select(subPattern => subPattern.szDeviceName)) + ")"));
        }

        private static FileParser Parser(params string[] pairs)
        {
            FileParser parser = new FileParser();
            for (int i = 0; i < pairs.Length; i += 2)
                parser.AddPattern(pairs[i], pairs[i + 1]);
            return parser;
        }

        [Fact]
        public void PathsAndNamesKeepTheOrderTheyAreAddedAndMovedIn()
        {
            FileParser parser = Parser("COM.*", "Modem.*", "USB.*", "Huawei.*", "COM.*", "Nokia.*", "COM.*", "Modem.*");
            Assert.Equal("COM.*(Modem.*,Nokia.*) USB.*(Huawei.*)", Text(parser));

            DecorationFilePattern com = parser.Patterns.patterns[0];
            parser.MovePatternUp(com);
            parser.MovePatternDown(parser.Patterns.patterns[1]);
            parser.MovePatternUp(com, com.subPatternContainer.subPatterns[0]);
            parser.MovePatternDown(com, com.subPatternContainer.subPatterns[1]);
            Assert.Equal("COM.*(Modem.*,Nokia.*) USB.*(Huawei.*)", Text(parser));

            parser.MovePatternDown(com);
            parser.MovePatternDown(com, com.subPatternContainer.subPatterns[0]);
            Assert.Equal("USB.*(Huawei.*) COM.*(Nokia.*,Modem.*)", Text(parser));
        }

        [Fact]
        public void UpdateMovesANameToItsNewPathAndDropsAnEmptiedPath()
        {
            FileParser parser = Parser("COM.*", "Modem.*", "COM.*", "Nokia.*", "USB.*", "Huawei.*", "IR.*", "Irda");
            parser.Patterns.patterns[0].subPatternContainer.subPatterns[0].portInfo.IMEI = 42;

            // To a new path: it comes right after the old one, which keeps its other names.
            parser.UpdatePattern("COM.*", "COM[0-9]", "Modem.*", "Modem");
            Assert.Equal("COM.*(Nokia.*) COM[0-9](Modem) USB.*(Huawei.*) IR.*(Irda)", Text(parser));
            Assert.Equal(42UL, parser.Patterns.patterns[1].subPatternContainer.subPatterns[0].portInfo.IMEI);

            // To an existing path: it goes last there, and a path left empty goes.
            parser.UpdatePattern("COM[0-9]", "USB.*", "Modem", "Modem");
            Assert.Equal("COM.*(Nokia.*) USB.*(Huawei.*,Modem) IR.*(Irda)", Text(parser));

            // A path with one name keeps its place when renamed.
            parser.UpdatePattern("COM.*", "Serial.*", "Nokia.*", "Nokia.*");
            Assert.Equal("Serial.*(Nokia.*) USB.*(Huawei.*,Modem) IR.*(Irda)", Text(parser));
        }

        [Fact]
        public void FindTakesTheStoredPatternsAsUnanchoredRegexesAndGoesOnPastAPathWithNoMatchingName()
        {
            Editor.Run(editor =>
            {
                editor.NewFile("COM", "Nokia", "COM1[0-9]", "Modem", "USB", "Modem");

                // "COM" matches inside the typed path, but no name under it does; the next path
                // whose pattern matches supplies the name.
                editor.Click("findToolStripMenuItem", Editor.Find(@"\\.\COM12", "Generic Modem"));
                Assert.Equal("COM1[0-9]", editor.Tree.SelectedNode.Parent.Text);

                // A name that matches under a path that does not is no match.
                editor.Click("findToolStripMenuItem", Editor.Find("LPT1", "Nokia 6230"), Editor.Button("OK"));
                Assert.Equal("COM1[0-9]", editor.Tree.SelectedNode.Parent.Text);
            });
        }

        [Fact]
        public void VersionStartsAtOneAndIsSavedWithTheFile()
        {
            string file = Path.GetTempFileName();
            try
            {
                FileParser parser = new FileParser();
                Assert.Equal(1, parser.GetVersion());
                parser.IncreaseVersion();
                parser.IncreaseVersion();
                parser.WriteFile(file);

                FileParser read = new FileParser();
                read.ReadFile(file);
                Assert.Equal(3, read.GetVersion());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AFileWrittenReadsBackTheSame()
        {
            string file = Path.GetTempFileName();
            string again = Path.GetTempFileName();
            try
            {
                FileParser parser = Parser(@"USB\\VID_12D1&PID_1001.*", "<Huawei> é \"E169\"", @"USB\\VID_12D1&PID_1001.*", "Modem", "COM[0-9]+", ".*");
                PortInfo portInfo = parser.Patterns.patterns[0].subPatternContainer.subPatterns[0].portInfo;
                portInfo.IMEI = 354123456789012;
                portInfo.IMSI = 208011234567890;
                portInfo.Manufacturer = "Huawei";
                portInfo.Model = "E169";
                portInfo.Caps = PortCaps.PortCapsRAS | PortCaps.PortCapsNdis;
                portInfo.ApplicationCaps = PortCaps.PortCapsATCmds;
                portInfo.Transport = PortTransport.PortTransportUsb;
                portInfo.Protocol = PortProtocol.PortProtocolObex;
                portInfo.PowerPort = true;
                portInfo.SingleThreadedChecking = true;
                portInfo.HiddenBy = 7;
                portInfo.Mac = new byte[] { 0, 1, 2, 3, 4, 255 };
                parser.IncreaseVersion();
                parser.WriteFile(file);

                FileParser read = new FileParser();
                read.ReadFile(file);
                Assert.Equal(Text(parser), Text(read));
                Assert.Equal(portInfo.ToString(), read.Patterns.patterns[0].subPatternContainer.subPatterns[0].portInfo.ToString());
                Assert.Equal(new PortInfo().ToString(), read.Patterns.patterns[1].subPatternContainer.subPatterns[0].portInfo.ToString());
                read.WriteFile(again);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(again));
            }
            finally
            {
                File.Delete(file);
                File.Delete(again);
            }
        }

        [Fact]
        public void AFileThatDoesNotReadLeavesTheOpenFileAsItWas()
        {
            Editor.Run(editor =>
            {
                string file = Path.Combine(editor.Folder, "rules.dyf");
                string broken = Path.Combine(editor.Folder, "broken.dyf");
                File.WriteAllText(broken, "COM.*:Modem.*");
                editor.NewFile("COM.*", "Modem.*");
                editor.Click("saveToolStripMenuItem", Editor.FileName(file));

                // The error is shown in a message box.
                editor.Click("openToolStripMenuItem", Editor.FileName(broken), Editor.Button("OK"));
                Assert.Equal("COM.*(Modem.*)", editor.TreeText());
                Assert.Equal("Discovery Decoration [rules.dyf]", editor.Title);
            });
        }
    }
}
