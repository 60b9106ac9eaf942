// Stand-in for the manifests of the Updater Application Block, as LiveUpdateComponent reads them.
// A manifests document (the URI given to CheckForUpdates) lists the updates of an application:
//   <manifests>
//     <manifest id="{guid}" version="1.2.0.0" base="http://host/updates/">
//       <file source="Program.exe" filesize="12345"/>
//     </manifest>
//   </manifests>
// "base" is optional (the document's own location by default); each file is fetched from base + source.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Microsoft.ApplicationBlocks.Updater
{
    /// <summary>
    /// One update: its id, the version it brings and its files.
    /// </summary>
    public class Manifest
    {
        private readonly Guid manifestId;
        private readonly Version version;
        private readonly Uri baseUri;
        private readonly List<FileManifest> files = new List<FileManifest>();

        /// <summary>
        /// Reads a manifest element; relative file sources resolve against iDocumentUri.
        /// </summary>
        public Manifest(XmlElement iManifest, Uri iDocumentUri)
        {
            manifestId = new Guid(iManifest.GetAttribute("id"));
            version = new Version(iManifest.GetAttribute("version"));
            string baseText = iManifest.GetAttribute("base");
            baseUri = baseText.Length == 0 ? iDocumentUri : new Uri(iDocumentUri, baseText);
            foreach (XmlNode node in iManifest.ChildNodes)
            {
                XmlElement file = node as XmlElement;
                if (file != null && file.Name == "file")
                {
                    files.Add(new FileManifest(file));
                }
            }
        }

        public Guid ManifestId
        {
            get { return manifestId; }
        }

        public Version Version
        {
            get { return version; }
        }

        public Uri BaseUri
        {
            get { return baseUri; }
        }

        public IList<FileManifest> Files
        {
            get { return files; }
        }

        /// <summary>
        /// Whether the update is to be applied once downloaded.
        /// </summary>
        public bool Apply { get; set; }

        /// <summary>
        /// Files and bytes of the manifest that are not downloaded; nothing here excludes files.
        /// </summary>
        public int FilesExcluded { get; set; }

        public long BytesExcluded { get; set; }
    }

    /// <summary>
    /// One file of a manifest: its attributes (source, filesize, ...).
    /// </summary>
    public class FileManifest
    {
        private readonly XmlElement element;

        public FileManifest(XmlElement iFile)
        {
            element = iFile;
        }

        public string Source
        {
            get { return element.GetAttribute("source"); }
        }

        public XmlAttributeCollection Attributes
        {
            get { return element.Attributes; }
        }
    }
}
