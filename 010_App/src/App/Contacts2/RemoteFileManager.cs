using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using App.Contacts.Simulator;
using App.Hotspots;
using App.Obex;
using App.Obex2;
using App.Storage;
using CellBroadcast;
using DriveSwitching;


namespace App.Contacts2
{
    /// <summary>
    /// Operations on files of the remote device. Every method calls the Rapi functions directly, so
    /// a Rapi session must be open first.
    /// </summary>
    public class RemoteFileManager
    {
        public RemoteFileManager(IChannelPort rapiSession)
        {
            m_rapiSession = rapiSession;
        }

        private IChannelPort m_rapiSession;

        #region Base functions to read/write remote files

        /// <summary>
        /// Gets the length, in bytes, of the specified remote file
        /// </summary>
        /// <param name="hFile">File handle to a remote file</param>
        /// <returns>Unsigned integer value of bytes on low-part, and high-part 
        /// as UInt64 of the specified file.
        /// </returns>
        internal static ulong GetFileSize(int hFile)
        {
            uint lowPart;
            uint highPart;
            // get the file size
            lowPart = RapiNativeMethods.CeGetFileSize(hFile, out highPart);
       
            // 0xFFFFFFFF in the low part is treated as failure. Otherwise the halves combine as
            // high * 2^32 + low, so high 1 and low 16 give 4294967312 bytes.
            if (lowPart == 0xFFFFFFFF)
            {
                throw new RapiException();
            }

            //Build and return length of file big enough to hold highest possible value
            return (ulong)lowPart + (((ulong)highPart) << 32);
        }

		/// <summary>
		/// Transfers specified file from device to local stream
		/// </summary>
		/// <param name="hFile">Filehandle to a remote file</param>
		/// <param name="data">Byte array to place remote file byte contents into</param>
		/// <returns>Actual number of bytes read</returns>
		internal uint ReadFileData(int hFile, byte[] data)
		{
		    // The handle number serves as the file id in progress notifications.
		    string sHandle = hFile.ToString();
			
		    #region Constant defines
			// Data is moved in chunks of at most 16384 bytes.
			uint BUFFER_SIZE   = 16384;
			#endregion


			//Grab size of file to transfer
			uint dwTotalFileSize = (uint)data.Length;
			uint dwTotalBytesTransferred = 0;
			byte[] data2 = new byte[BUFFER_SIZE];
			uint dwBytesRead = 0;

			// Update a possible progress listener
        	if (FileCopyOnProgress != null)
		        FileCopyOnProgress(sHandle, (int)dwTotalFileSize, (int)dwTotalBytesTransferred);
		        
			
			// This is a do-while loop, so an empty array still makes one native call with a
			// zero-length buffer.
			do
			{
				//Limit buffer size if we are near EOF on source file
				if ((dwTotalFileSize - dwTotalBytesTransferred) <= BUFFER_SIZE)
				{
					// The last chunk shrinks to the remainder. For 40000 bytes the chunks are
					// 16384, 16384 and 7232. BUFFER_SIZE keeps the reduced value after that.
					BUFFER_SIZE = (dwTotalFileSize - dwTotalBytesTransferred);
					data2 = new byte[BUFFER_SIZE];
				}

                // Asks for the whole chunk; dwBytesRead receives the count actually read.
                int iResult = RapiNativeMethods.CeReadFile(hFile, data2, (uint)data2.Length, ref dwBytesRead, IntPtr.Zero);
                // Zero means failure. The inner RapiException carries the error text.
                if (iResult == 0)
                {
                    throw new FieldAccessException("Rapi.CeReadFile raise ERROR!", new RapiException());
                }
			
			
				// put data2 in data
				Array.Copy(data2, 0, data, dwTotalBytesTransferred, (int)BUFFER_SIZE);
				
				//Increment our total transfer byte counter
				dwTotalBytesTransferred += dwBytesRead ;
			
				// Update a possible progress listener
				if (FileCopyOnProgress != null)
				    FileCopyOnProgress(sHandle, (int)dwTotalFileSize, (int)dwTotalBytesTransferred);

			} while (dwTotalBytesTransferred < dwTotalFileSize);
				
			// This is the sum of the byte counts reported by the native reads.
			return dwTotalBytesTransferred;
		}

		/// <summary>
		/// Writes contents of local stream to a file specified by remote file handle
		/// </summary>
		/// <param name="hFile">Remote file handle to destination file</param>
		/// <param name="data">Source stream to local file</param>
		/// <returns>How many bytes have been written.</returns>
		internal uint WriteFileData(int hFile, byte[] data)
		{
		    // The handle number serves as the file id in progress notifications.
		    string sHandle = hFile.ToString();
			#region Constant defines
			// Data is moved in chunks of at most 16384 bytes.
			uint BUFFER_SIZE   = 16384;
			#endregion


			//Grab size of file to transfer
			uint dwTotalFileSize = (uint)data.Length;
			uint dwTotalBytesTransferred = 0;
			byte[] data2 = new byte[BUFFER_SIZE];
			uint dwBytesWritten = 0;

			// Update a possible progress listener
			if (FileCopyOnProgress != null)
			    FileCopyOnProgress(sHandle, (int)dwTotalFileSize,(int)dwTotalBytesTransferred);

			
			// This is a do-while loop, so an empty array still makes one native call with a
			// zero-length buffer.
			do
			{
				//Limit buffer size if we are near EOF on source file
				if ((dwTotalFileSize - dwTotalBytesTransferred) <= BUFFER_SIZE)
				{
					// The last chunk shrinks to the remainder. For 40000 bytes the chunks are
					// 16384, 16384 and 7232.
					BUFFER_SIZE = (dwTotalFileSize - dwTotalBytesTransferred);
					data2 = new byte[BUFFER_SIZE];
				}
				
				// take from data and pass to data2
				Array.Copy(data, dwTotalBytesTransferred, data2, 0, (int)BUFFER_SIZE);

                // The whole chunk is passed; dwBytesWritten receives the count the device
                // accepted, and the offset advances by that count.
                int iResult = RapiNativeMethods.CeWriteFile(hFile, data2, (uint)data2.Length, ref dwBytesWritten, IntPtr.Zero);

                // Zero means failure. The inner RapiException carries the error text.
                if (iResult == 0)
                {
                    throw new FieldAccessException("Rapi.CeWriteFile raise ERROR!", new RapiException());
                }

				//Increment our total transfer byte counter
				dwTotalBytesTransferred += dwBytesWritten;
			
				// Update a possible progress listener
				if (FileCopyOnProgress != null)
				    FileCopyOnProgress(sHandle, (int)dwTotalFileSize, (int)dwTotalBytesTransferred);
				
			} while (dwTotalBytesTransferred < dwTotalFileSize);

			return dwTotalBytesTransferred;
		}
		#endregion

		#region File manipulation functions

		#region Overloaded file existence functions

		/// <summary>
		/// Tests if a remote file exists.
		/// </summary>
		/// <param name="filePath">path of the remote file to check</param>
		/// <returns>True if file exists; otherwise...false.</returns>
		public bool Exists(String filePath)
		{
			// Directories also have attributes, so this is true for them as well.
			uint hResult = RapiNativeMethods.CeGetFileAttributes(filePath);
	
			// 0xFFFFFFFF is returned on any failure, so every error, not only a missing file,
			// reports false.
			return (hResult == 0xFFFFFFFF) ? false : true;
		}

		#endregion

        /// <summary>
        /// Provide a list of files in specified remote directory.<br/>
        /// (Without recursive searching!)<br/>
		/// </summary>
		/// <param name="remoteDirectoryPath">Remote directory to be listed</param>
        /// <returns>A list of files in the specified remote directory.</returns>
        public List<RemoteFileInfo> ListDirectory(String remoteDirectoryPath)
        {
            List<RemoteFileInfo> files = new List<RemoteFileInfo>();

            FindFileData fd;
            string pattern;
            if (remoteDirectoryPath.EndsWith("/") || remoteDirectoryPath.EndsWith(@"\"))
            {
                pattern = remoteDirectoryPath + "*.*";
            }
            else
            {
                pattern = remoteDirectoryPath + @"/*.*";
            }

            int hDevFindFile = RapiNativeMethods.CeFindFirstFile(pattern, out fd);
            // -1 is the invalid handle. Error 18 means the directory had no match, and an empty
            // list is returned; any other error throws.
            if (hDevFindFile == -1)
            {
                // 18 = ERROR_NO_MORE_FILES
                if (RapiNativeMethods.CeGetLastError() != 18)
                {
                    throw new App.VCardMessaging.RapiException2("Unable to find files with pattern '" + pattern + "'.", new RapiException());                
                }
            }
            else
            {
                // CeFindFirstFile already filled fd with the first entry, so it is added before
                // the first CeFindNextFile. Subdirectories are listed too.
                do
                {
                    files.Add(new RemoteFileInfo(fd));
                }
                while (RapiNativeMethods.CeFindNextFile(hDevFindFile, ref fd));

                // Closed only when the search handle was valid.
                RapiNativeMethods.CeFindClose(hDevFindFile);
            }

            return files;
        }

        /// <summary>
        /// Handler for file copy progress events.<br/>
        /// A GUI app can use this for example to show a progress bar.
        /// </summary>
        public event FileCopyProgressHandler FileCopyOnProgress;


        /// <summary>
        /// [WARNING] Stream must be instantiated, this writes the whole stream to the remote file.
        /// Write a stream to a new remote file.<br/>
        /// Fails if the remote file already exists.<br/>
        /// If the transfer fails, the remote file is deleted.
        /// </summary>
        /// <param name="fromLocalStream">Data source stream, to be copied to the destination.</param>
        /// <param name="toRemoteFile">Remote destination filename.</param>
		public void CopyToDevice(Stream fromLocalStream, String toRemoteFile)
		{
            int hFile = 0;
            bool bClose = false;
            bool bClosed = false;

			int dwTotalFileSize = 0;


			//open file
			hFile = RapiNativeMethods.CeCreateFile(toRemoteFile,
				                0x40000000u,   // GENERIC_WRITE
								2u,            // FILE_SHARE_WRITE
								IntPtr.Zero, 
								1u,            // CREATE_NEW
								128u,          // FILE_ATTRIBUTE_NORMAL
								0);

			// CREATE_NEW makes the open fail when the file already exists. -1 is the invalid
			// handle.
			if (hFile == -1)
			{
				throw new RapiException();
			}

			// The handle number serves as the file id in progress notifications.
			string sHandle = hFile.ToString();
			try
			{
				// The buffer is sized from Length, so the stream must support Length, and the
				// whole content is held in memory at once.
				byte[] data = new byte[fromLocalStream.Length];
			
				#region Begin our transfer cycle
			
				// read the *whole* stream data into memory
				int iRead;
				while (dwTotalFileSize < data.Length && (iRead = fromLocalStream.Read(data, dwTotalFileSize, data.Length - dwTotalFileSize)) > 0)
					dwTotalFileSize += iRead;
				if (dwTotalFileSize < data.Length)
					Array.Resize(ref data, dwTotalFileSize);

				// Update a possible progress listener
				if (FileCopyOnProgress != null)
					FileCopyOnProgress(sHandle, dwTotalFileSize, 0);

				#region Transmit using CERapi

				// Only the bytes actually read are written.
				WriteFileData(hFile, data);
			
				#endregion
				
				#endregion //Begin our transfer cycle
				

			} 
			catch (Exception  e)
			{
				// The handle is closed before DeleteFile, because a file that is still open cannot
				// be deleted. bClosed keeps the finally block from closing it a second time.
				bClose = RapiNativeMethods.CeCloseHandle(hFile);
				bClosed = true;
                Log.LogError(e.ToString());
                if (Log.IsDebug)
                {
                    Log.LogDebug("Delete the file '" + toRemoteFile + "' as we are not sure of it integrity ...");
                }
                // Delete errors are only logged, so the exception rethrown is the original one.
                try
                {
                    DeleteFile(toRemoteFile);
                }
                catch (Exception ex)
                {
                    Log.LogError(ex.ToString());
                }
				//Re-throw
				throw;
			}
			finally
			{
				// Update a possible progress listener
				if (FileCopyOnProgress != null)
					FileCopyOnProgress(sHandle, dwTotalFileSize, dwTotalFileSize);
			
				// Reached only when no exception occurred. A failed close throws here, even though
				// the data was written.
				if (!bClosed)
				{
					bClose = RapiNativeMethods.CeCloseHandle(hFile);

					if (bClose == false)
					{
						throw new RapiException();
					}
				}
			}
		}

        /// <summary>
        /// Read a remote file and write it's contents to a stream.
        /// </summary>
        /// <param name="fromRemoteFile">Remote source filename.</param>
        /// <param name="toLocalStream">Data destination stream, the data from the remote file is written to it.</param>
		public void CopyFromDevice(String fromRemoteFile, Stream toLocalStream)
		{
            int hFile = 0;
            bool bClose = false;

			int dwTotalFileSize = 0;
			 

			// OPEN_EXISTING makes the open fail for a missing file instead of creating one.
			hFile = RapiNativeMethods.CeCreateFile(fromRemoteFile,
                0x80000000u,   // GENERIC_READ
                1u,            // FILE_SHARE_READ
				IntPtr.Zero, 
                3u,            // OPEN_EXISTING
                128u,          // FILE_ATTRIBUTE_NORMAL
				0);

			if (hFile == -1)
			{
				throw new RapiException();
			}

			string sHandle = hFile.ToString();
			try
			{
				// get the file size
				dwTotalFileSize = (int) GetFileSize(hFile);
				
				// Update a possible progress listener
				if (FileCopyOnProgress != null)
					FileCopyOnProgress(sHandle, dwTotalFileSize, 0);

				// The whole file is held in memory. The size was cast to int above, so files must
				// stay below 2 GB.
				byte[] data = new byte[dwTotalFileSize];
					
				ReadFileData(hFile, data);
					
				// Writes at the stream's current position.
				toLocalStream.Write(data, 0, dwTotalFileSize);

			}
			catch (Exception  e)
			{
                // Logged here and rethrown unchanged.
                Log.LogError(e.ToString());
				//Re-throw
				throw;
			}
			finally
			{
				// Update a possible progress listener
				if (FileCopyOnProgress != null)
					FileCopyOnProgress(sHandle, dwTotalFileSize, dwTotalFileSize);

                // Runs on every path. A failed close throws from finally, and that replaces any
                // exception already on its way out.
                bClose = RapiNativeMethods.CeCloseHandle(hFile);

                if (bClose == false)
                {
                    throw new RapiException();
                }
			}
		}

		/// <summary>
		/// Deletes the specified remote file.
		/// </summary>
		/// <param name="path">The path of the remote file to delete.</param>
		public void DeleteFile(String path)
		{
			// Both argument checks run before any device call: null gives ArgumentNullException,
			// and blank or whitespace gives ArgumentException.
			if (path == null)
			{
				throw new System.ArgumentNullException();
			}
			if(path.Trim() == "")
			{
                throw new System.ArgumentException();
			}
            bool bResult = RapiNativeMethods.CeDeleteFile(path);

			if (!bResult)
			{
                // Logged at info level, then thrown with the error text.
                Log.LogInfo("CEFS: Failed to delete file " + path);
                throw new RapiException();
			}
		}

		/// <summary>
		/// Reads a remote file into a stream.
		/// </summary>
		/// <param name="path">The path of the remote file to read.</param>
        /// <param name="dataStream">An initialized data stream which receives the file contents.</param>
		/// <returns>The number of bytes the stream has grown, or -1.</returns>
		public long DownloadToStream(String path, System.IO.Stream dataStream)
		{
            if (dataStream == null)
			{
				throw new InvalidArgumentException("The parameter 'dataStream' must be instanciated before calling this function!");
			}

			// The length is taken first, so the result is the growth: 100 before and 1124 after
			// returns 1024. The result is -1 only if the stream got shorter.
			long lReturn = dataStream.Length;
			this.CopyFromDevice(path, dataStream);
            // the new stream length - the old stream length
            lReturn = dataStream.Length >= lReturn ? dataStream.Length - lReturn : -1;
            return lReturn;
		}

       /// <summary>
       /// Reads the contents from a remote file.
       /// </summary>
       /// <param name="path">The remote path with filename to the data source file.</param>
       /// <returns>on success (File exists) returns the datastream contents.</returns>
		public byte[] DownloadBytes(String path)
		{
			// A fresh stream, so ToArray holds exactly the remote file contents.
			System.IO.MemoryStream dataStream = new System.IO.MemoryStream();
			this.CopyFromDevice(path, dataStream);
			
			byte[] dataValue = dataStream.ToArray();

			return dataValue;
		}

        /// <summary>
        /// Gets the file length of the remote file.
        /// </summary>
        /// <param name="sRemoteFileName">Name of remote file.</param>
        /// <returns>File length in bytes</returns>
        public ulong GetRemoteFileSize(String sRemoteFileName)
        {
	        ulong length = 0L;

            int nHandle = RapiNativeMethods.CeCreateFile(sRemoteFileName,
                0x80000000u,   // GENERIC_READ
                1u,            // FILE_SHARE_READ
                IntPtr.Zero,
                3u,            // OPEN_EXISTING
                128u,          // FILE_ATTRIBUTE_NORMAL
                0);


            // A failed open throws LoadFailureException here, unlike the copy methods, which throw
            // RapiException.
            if (nHandle == -1)
            {
                throw new LoadFailureException();
            }

            // The handle is closed on every path. A failed close throws from finally.
            try
            {
                // get the file size
                length = GetFileSize(nHandle);
            }
            finally
            {
                bool bClose = RapiNativeMethods.CeCloseHandle(nHandle);

                if (bClose == false)
                {
                    throw new RapiException();
                }
            }

            return length;
        }

        public string GetSpecialFolderPath(ShellFolder specialFolder)
        {
		    System.Text.UnicodeEncoding enc = new System.Text.UnicodeEncoding();

		    // The path comes back as UTF-16, two bytes per character.
		    byte[] devicePath = new byte[128 * 2];

		    int result;
		    // Temp has its own native call. Every other value is passed to CeGetSpecialFolderPath
		    // as its integer.
		    if (specialFolder == ShellFolder.Temp)
		    {
			    result = RapiNativeMethods.CeGetTempPath( 128, devicePath );
		    }
		    else
		    {
		        result = RapiNativeMethods.CeGetSpecialFolderPath((int)specialFolder, 128, devicePath);
		    }

		    // The result counts characters, so 10 characters decode 20 bytes. A result of 0 gives
		    // null.
		    string path = (result == 0) ? null : enc.GetString(devicePath, 0, result * 2);

            return path;
        }

		#endregion //File manipulation functions

        /// <summary>
        /// Result of a file copy progress notification.
        /// </summary>
        public enum FileCopyProgressResult : int
        {
            ProgressContinue = 0,
            ProgressCancel = 1,
            ProgressStop = 2,
            ProgressQuiet = 3,
        }

        /// <summary>
        /// Handler for file copy progress notifications.
        /// </summary>
        public delegate FileCopyProgressResult FileCopyProgressHandler(string FileId, int TotalFileSize, int TotalBytesTransferred);
    }
}
