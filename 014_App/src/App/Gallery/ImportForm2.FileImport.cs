using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

namespace App.Gallery
{
	public partial class ImportForm2
	{
		private ActionHandler importDone;

		/// <summary>
		/// The import to iPhone of the files given to ShowImportDialog, into the folder that
		/// iDriver names; iCloseMode is how the importer was asked to close (kept), iDone runs on
		/// the window's thread once the files are in.
		/// </summary>
		public ImportForm2(global::App.CallLists.PhoneBase iPhone, int iCloseMode, ActionHandler iDone, global::M.PhoneDriver iDriver)
			: this()
		{
			keyPrincipal = iPhone;
			i_ferme = iCloseMode;
			importDone = iDone;
			aMessageW = iDriver;
			_delegateRefresh = new ActionHandler(this.OnImportDone);
		}

		/// <summary>
		/// Copies each file to the phone's picture folder (or, on a phone without a file
		/// system, to its cache folder), noting each name imported, then closes the dialog.
		/// </summary>
		private void ThreadExec()
		{
			_ImportedList = new ArrayList();
			ImportationResultat = ResultPending;
			K.FileSystemAccess fileSystem = keyPrincipal != null && keyPrincipal.HasFileSystem ? keyPrincipal.FileSystem : null;
			try
			{
				Invoke(new MethodInvoker(delegate { ResetProgress(); SetProgressMaximum(_tree.Count); }));
				Connections.FileFolder folder = null;
				if (fileSystem != null)
				{
					fileSystem.Open();
					folder = FindFolder(fileSystem.Root, aMessageW != null ? aMessageW.Folder : "");
				}
				try
				{
					int index = 0;
					foreach (ProgressDialog.ImportedFile file in _tree)
					{
						currentName = file.GetPhoneName();
						int position = index;
						Invoke(new MethodInvoker(delegate { Label = currentName; SetProgressValue(position); }));
						if (folder != null)
						{
							using (FileStream stream = new FileStream(file.GetPath(), FileMode.Open, FileAccess.Read))
							{
								folder.AddFile(file.GetPhoneName(), stream);
							}
						}
						else
						{
							LastFileName = Path.Combine(keyPrincipal.CacheFolder, file.GetPhoneName());
							if (!CopyVMimeFile(file.GetPath(), LastFileName))
							{
								throw new IOException(file.GetPath());
							}
						}
						ImportName name;
						name.Name = file.GetPhoneName();
						_ImportedList.Add(name);
						index++;
					}
					Invoke(new MethodInvoker(delegate { SetProgressValue(_tree.Count); }));
				}
				finally
				{
					if (fileSystem != null)
					{
						fileSystem.Close();
					}
				}
				ImportationResultat = ResultSuccess;
			}
			catch (Exception ex)
			{
				global::k.Logger.a("Import failed: " + ex.Message);
				ImportationResultat = ResultFailed;
			}
			CLOSE();
		}

		/// <summary>
		/// The folder named iName under iRoot (the root itself when none is named or found).
		/// </summary>
		private static Connections.FileFolder FindFolder(Connections.FileFolder iRoot, string iName)
		{
			if (iRoot == null || string.IsNullOrEmpty(iName))
			{
				return iRoot;
			}
			foreach (Connections.FileFolder folder in iRoot.Folders)
			{
				if (string.Compare(folder.Name, iName, StringComparison.OrdinalIgnoreCase) == 0)
				{
					return folder;
				}
			}
			return iRoot;
		}

		private void OnImportDone()
		{
			if (importDone != null)
			{
				importDone();
			}
			CloseWithResult();
		}
	}
}
