using System;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using Quasato.Connection;

namespace App.Ndis
{
	/// <summary>
	/// Holds information related to a book of connection profiles.
	/// </summary>
	[XmlRoot("connection-profiles-book")]
	public class ConnectionProfileBook
	{
		/// <summary>Initializes a new instance of the ConnectionProfileBook class.</summary>
		public ConnectionProfileBook()
		{ }

		/// <summary>Initializes a new instance of <see cref="ConnectionProfileBook" />.</summary>
		/// <param name="name">The name of the connection book.</param>
		public ConnectionProfileBook(string name)
		{
			_Name = name;
		}

		/// <summary>
		/// Loads the connection profile book from the specified folder with the specified name.
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		/// <param name="bookName">Name of the book.</param>
		/// <returns>An instance if the connection profile book, or null if it does not exist.</returns>
		public static ConnectionProfileBook Load(string folderPath, string bookName)
		{
			// The file name is formed as bookName + ".cpf" inside folderPath. Save, LoadOrCreate
			// and DeleteFile build the same path.
			string completeFilePath = Path.Combine(folderPath, bookName + "." + CpbExtension);
			if (File.Exists(completeFilePath)) {
				XmlReader reader = null;
                Stream fileStream = null;
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ConnectionProfileBook));
                    fileStream = new FileStream(completeFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					XmlTextReader textReader = new XmlTextReader(fileStream);
					// DTD processing is prohibited and no resolver is set, so the book file cannot
					// pull in external entities while it is deserialized.
					textReader.ProhibitDtd = true;
					textReader.XmlResolver = null;
					reader = textReader;
					ConnectionProfileBook connectionBook = (ConnectionProfileBook)serializer.Deserialize(reader);

					if (connectionBook != null) {
						// The statistics manager is not serialized, so it is attached after
						// loading. The log shares the book's base name, with a ".log" extension.
						connectionBook._ConnectionStatisticsManager = new ConnectionStatisticsManager(folderPath, bookName);
					}
					return connectionBook;
				}
				catch (Quasato.Connection.InvalidOperationException ioe)
				{
					if (ConnectionManager.Logger != null)
					{
						ConnectionManager.Logger.Debug( ioe.Message + ioe.StackTrace );
					}
					return null;
				}
				catch (System.ArgumentException ae)
				{
					if (ConnectionManager.Logger != null)
					{
						ConnectionManager.Logger.Debug( ae.Message + ae.StackTrace );
					}
					return null;
				}
				catch (CellBroadcast.LoadFailureException lfe)
				{
					if (ConnectionManager.Logger != null)
					{
						ConnectionManager.Logger.Debug( lfe.Message + lfe.StackTrace );
					}
					return null;
				}
				catch (OutOfMemoryException oom)
				{
					if (ConnectionManager.Logger != null)
					{
						ConnectionManager.Logger.Debug( oom.Message + oom.StackTrace );
					}
					return null;
				}
				catch (Exception ex)
				{
					if (ConnectionManager.Logger != null)
					{
						ConnectionManager.Logger.Debug( ex.Message + ex.StackTrace );
					}
					return null;
				}
				finally
				{
					if (reader != null) { reader.Close(); }
                    if (fileStream != null) { fileStream.Dispose(); }
				}
			} else {
				return null;
			}
		}

		/// <summary>
		/// Loads or creates the connection book specified by the folderPath and bookName parameters.
		/// </summary>
		/// <param name="folderPath">The path of the folder.</param>
		/// <param name="bookName">Name of the book.</param>
		/// <returns>An instance to a <see cref="ConnectionProfileBook" /> class.</returns>
		/// <exception cref="Quasato.Connection.IOException">Thrown if a new connection book could not be created.</exception>
		public static ConnectionProfileBook LoadOrCreate(string folderPath, string bookName)
		{
			string completeFilePath = Path.Combine(folderPath, bookName + "." + CpbExtension);

			// The file already exists. Attempt to load it.
			if (File.Exists(completeFilePath)) {
				ConnectionProfileBook book = Load(folderPath, bookName);

				if (book != null) {
					return book;
				} else {
					// A file that cannot be opened right now is not treated as corrupt.
					try {
						using (new FileStream(completeFilePath, FileMode.Open, FileAccess.Read, FileShare.Read)) { }
					} catch {
						throw new Quasato.Connection.IOException();
					}
					// Delete the corrupt file.
					try {
                        File.Delete(completeFilePath);
                    } catch {
					    throw new Quasato.Connection.IOException();
					}
				}
			}

			// The book does not exist, we need to create it.
			ConnectionProfileBook newBook = new ConnectionProfileBook(bookName);
			if (newBook != null) {
				newBook._ConnectionStatisticsManager = new ConnectionStatisticsManager(folderPath, bookName);
				// The new empty book is written to disk immediately, so it exists for a later Load
				// or LoadAll.
				newBook.Save(folderPath);
			}

			return newBook;
		}

		/// <summary>Searches and loads all connection profile books that are in the specified folder.</summary>
		/// <param name="folderPath">The path.</param>
		/// <returns>An instance of <see cref="ConnectionProfileBook" /> for the retrieved connection books.</returns>
		public static List<ConnectionProfileBook> LoadAll(string folderPath)
		{
			List<ConnectionProfileBook> books = new List<ConnectionProfileBook>();

			if (Directory.Exists(folderPath))
			{
				string[] matchingFiles = Directory.GetFiles(folderPath, "*." + CpbExtension);

				foreach (string book in matchingFiles)
				{
					// Each file is loaded again by its base name, and books that fail to load are
					// skipped silently.
					ConnectionProfileBook loadedBook = Load(folderPath, Path.GetFileNameWithoutExtension(book));
					if (loadedBook != null)
					{
						books.Add(loadedBook);
					}
				}
			}

			return books;
		}

		/// <summary>Gets the logger identifier.</summary>
		/// <value>Logger id.</value>
		public static int LoggerIdentifier { get { return LoggerId; } }
		
		/// <summary>
		/// Gets the statistics manager.
		/// </summary>
		/// <value>
		/// The statistics manager.
		/// </value>
		[XmlIgnore]
		public ConnectionStatisticsManager StatisticsManager
		{
			get { return _ConnectionStatisticsManager; }
		}
		
		/// <summary>
		/// Gets or sets the default connection profile.
		/// </summary>
		/// <value>
		/// The default connection profile.
		/// </value>
		[XmlIgnore]
		public ConnectionProfile DefaultConnectionProfile
		{
			// This resolves the stored name on each read, so it is null when no profile has that
			// name. Assigning null leaves the current name unchanged.
			get { return FindConnectionProfile(_DefaultConnectionProfileName); }
			set {
				if (value != null)
				{
					_DefaultConnectionProfileName = value.Name;
				}
			}
		}

		/// <summary>Gets or sets the default name of the connection profile.</summary>
		/// <value>The default name of the connection profile.</value>
		[XmlAttribute("default-profile-name")]
		public string DefaultConnectionProfileName
		{
			get { return _DefaultConnectionProfileName; }
			set { _DefaultConnectionProfileName = value; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>
		/// The name.
		/// </value>
		[XmlAttribute("name")]
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// Gets or sets the connection profiles.
		/// </summary>
		/// <value>
		/// The connection profiles.
		/// </value>
		[XmlArray]
		public List<ConnectionProfile> ConnectionProfiles
		{
			get { return _ConnectionProfiles; }
			// The XML serializer fills the list through this setter, and the setter appends to the
			// existing list instead of replacing it.
			set { _ConnectionProfiles.AddRange(value); }
		}

		/// <summary>
		/// Gets the <see cref="Quasato.Connection.ConnectionProfile" /> with the specified index.
		/// </summary>
		/// <value>
		/// The <see cref="Quasato.Connection.ConnectionProfile" />.
		/// </value>
		[XmlIgnore]
		public ConnectionProfile this[int index]
		{
			get { return ConnectionProfiles[index]; }
		}

		/// <summary>
		/// Adds the connection profile to the connection book.
		/// </summary>
		/// <param name="profileToAdd">The profile to add.</param>
		/// <returns>The newly added connection profile.</returns>
		/// <exception cref="Quasato.Connection.InvalidNameException">Thrown when the new profile has an invalid name.</exception>
		public ConnectionProfile AddConnectionProfile(ConnectionProfile profileToAdd)
		{
			if (profileToAdd == null) { return null; }
			if ((profileToAdd.Name == null) || (profileToAdd.Name.Length <= 0)) {
                throw new InvalidNameException(profileToAdd.Name);
            }

			// The result of this lookup is discarded, so a profile whose name is already present
			// is still added.
			FindConnectionProfile(profileToAdd.Name);

			_ConnectionProfiles.Add(profileToAdd);

			return profileToAdd;
		}

		/// <summary>
		/// Removes the connection profile.
		/// </summary>
		/// <param name="profileToDelete">The profile to delete.</param>
		public void RemoveConnectionProfile(ConnectionProfile profileToDelete)
		{
			_ConnectionProfiles.Remove(profileToDelete);
		}

		/// <summary>
		/// Finds the connection profile with the specified name.
		/// </summary>
		/// <param name="connectionProfileName">Name of the connection profile.</param>
		/// <returns>An instance of the connection profile or null if it does not exist.</returns>
		public ConnectionProfile FindConnectionProfile(string connectionProfileName)
		{
			for (int index = 0; index < _ConnectionProfiles.Count; index++)
			{
				ConnectionProfile currentProfile = _ConnectionProfiles[index];

				if (currentProfile != null)
				{
					// Names are matched case-insensitively with the invariant culture, and the
					// first match wins.
					if (string.Compare(currentProfile.Name, connectionProfileName, true, CultureInfo.InvariantCulture) == 0)
					{
						return currentProfile;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the name of the connection book.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String" /> representing this instance.
		/// </returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Deletes the connection profile connection book file.
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		/// <exception cref="Quasato.Connection.IOException">Thrown when a i/o operation failed.</exception>
		public void DeleteFile(string folderPath)
		{
			try {
				string completeFilePath = Path.Combine(folderPath, _Name + "." + CpbExtension);
				if (ConnectionManager.Logger != null)
				{
					ConnectionManager.Logger.WarningFormat( "Deleting file: {0}", new object[] { completeFilePath } );
				}
				File.Delete(completeFilePath);
			} catch(Exception e) {
				if (ConnectionManager.Logger != null)
				{
			        ConnectionManager.Logger.Debug( e.Message + e.StackTrace );
                }
				throw new Quasato.Connection.IOException();
			}
		}

		/// <summary>
		/// Saves the connection profile book to a file.
		/// </summary>
		/// <param name="folderPath">The folder path.</param>
		/// <exception cref="Quasato.Connection.IOException">Thrown when a I/O error occurred.</exception>
		/// <exception cref="Quasato.Connection.InvalidCharsException">Thrown when the connection profile name contains invalid chars.</exception>
		public void Save(string folderPath)
		{
            Stream fileStream = null;
            XmlTextWriter xmlWriter = null;

            try
            {
                XmlSerializer serializer = new XmlSerializer(GetType());
                // FileMode.Create truncates any existing file, so a failed serialization can leave
                // a partial book on disk.
                fileStream = new FileStream(Path.Combine(folderPath, _Name + "." +
                    CpbExtension), FileMode.Create);
                xmlWriter = new XmlTextWriter(fileStream, new UTF8Encoding());
                xmlWriter.Formatting = Formatting.Indented;
                serializer.Serialize(xmlWriter, this);
            }
            catch (System.ArgumentNullException ne)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug(ne.Message + ne.StackTrace);
                }
                // Argument errors here come from a null, empty or invalid book name in the path,
                // and they are reported as invalid characters.
                throw new InvalidCharsException();
            }
            catch (System.ArgumentException ae)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug(ae.Message + ae.StackTrace);
                }
                throw new InvalidCharsException();
            }
            catch (System.SystemException e)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug(e.Message + e.StackTrace);
                }
                throw new Quasato.Connection.IOException();
            }
            catch (Exception e)
            {
                if (ConnectionManager.Logger != null)
                {
                    ConnectionManager.Logger.Debug(e.Message + e.StackTrace);
                }
                throw new Quasato.Connection.IOException();
            }
            finally
            {
                if (xmlWriter != null) { xmlWriter.Close(); }
                if (fileStream != null) { fileStream.Dispose(); }
            }
		}

		private string _DefaultConnectionProfileName;
		private ConnectionStatisticsManager _ConnectionStatisticsManager;
		private string _Name = "";
		private List<ConnectionProfile> _ConnectionProfiles = new List<ConnectionProfile>();

		private static string CpbExtension = "cpf";
		private static int LoggerId = 103;
	}
}
