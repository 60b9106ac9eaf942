using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace App.Configuration
{
	/// <summary>
	/// Provides methods to handle the single instance creation of an application.
	/// </summary>
	public class SingleInstance : object
	{
		#region Constants

        /// <summary> ShowWindow command to show the specified window </summary>
		private const int SW_SHOWNORMAL = 1;
        /// <summary> ShowWindow command to restore a window </summary>
		private const int SW_RESTORE		= 9;
		#endregion

		#region Static members

		[DllImport("user32.dll")]
		private static extern int ShowWindow (IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern int SetForegroundWindow (IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern int IsIconic (IntPtr hWnd);

		[DllImport("user32.dll", CharSet=CharSet.Unicode)]
		private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
		#endregion

		#region Constructor
        /// <summary>
        /// Constructor of SingleInstance
        /// </summary>
        /// <param name="internalPath"></param>
		protected SingleInstance(string internalPath)
		{
			m_regPath = internalPath ;
		}
	
		/// <summary>
		/// Create the instance of the SingleInstance
		/// </summary>
		/// <param name="internalPath">internal application path</param>
		public static SingleInstance Initialize(string internalPath)
		{
			if (ms_instance == null)
			{
				ms_instance = new SingleInstance(internalPath);
			}
			return ms_instance;
		}

		/// <summary>
		/// Returns an instance of the SingleInstance
		/// </summary>
		public static SingleInstance Instance
		{
			get
			{
				return ms_instance;
			}
		}
	
		#endregion

		#region Private helpers

		/// <summary>
		/// Returns the window handle of the main window of the application
		/// </summary>
		private IntPtr FindApplicationWindow()
		{
			IntPtr hWnd = IntPtr.Zero ;
			Process currentProc = Process.GetCurrentProcess() ;

			// Matching the executable path as well as the process name skips unrelated programs
			// with the same name. Reading MainModule can throw for processes the caller cannot
			// access.
			Process[] procesi = Process.GetProcessesByName (currentProc.ProcessName) ;
			foreach (Process p in procesi)
			{		
				try
				{
					if (p.MainWindowHandle != IntPtr.Zero &&
						p.MainModule.FileName == currentProc.MainModule.FileName &&
						p.Id != currentProc.Id)
					{
						hWnd = p.MainWindowHandle ;
						break;
					}
				}
				catch (System.ComponentModel.Win32Exception) {}
				catch (InvalidOperationException) {}
			}
			
			return hWnd ;
		}
		#endregion

		#region Public members
		/// <summary>
		/// Restores and activates a window with particular title and likewise a
		/// process with particular name
		/// </summary>
		public void ActivateExistingInstance()
		{
			//find the process ...
			IntPtr hWnd = FindApplicationWindow() ;

			if (hWnd != IntPtr.Zero)
			{
				// Only a minimized window is restored, so a maximized window keeps its state.
				if (IsIconic(hWnd) != 0)
				{
					ShowWindow(hWnd, SW_RESTORE) ;
				}
				SetForegroundWindow(hWnd) ;
			}
			else
			{
				//look for previous instances of the application
				string classNm ;
				string appTitle ;
				// Fallback for when no process match has a main window: use the class name and
				// title saved by SaveWindowInfo.
				GetApplicationData(out classNm, out appTitle) ;
			
				if (!String.IsNullOrEmpty(classNm) && !String.IsNullOrEmpty(appTitle))
				{
					hWnd = FindWindow(classNm, appTitle) ;
					if (hWnd != IntPtr.Zero)
					{
						ShowWindow(hWnd, SW_RESTORE) ;
						SetForegroundWindow(hWnd) ;
					}
				}
			}
		}

		/// <summary>
		/// Retrieves application class name and title from registry settings
		/// </summary>
		private void GetApplicationData(out string className, out string appTitle)
		{
			try
			{
				// Disposing Registry.CurrentUser is allowed. Any registry failure yields null for
				// both values.
				using(RegistryKey regKey = Registry.CurrentUser)
				{
					using( RegistryKey subKey = regKey.OpenSubKey( String.Format("SOFTWARE\\{0}",m_regPath), true) )
					{
						if (subKey != null)
						{
							className = subKey.GetValue("ClassName") as string ;
							appTitle = subKey.GetValue("Title") as string ;
						}
						else
						{
							className = null ;
							appTitle = null ;
						}
					}
				}
			}
			catch{className = null ; appTitle = null ;}
		}

		/// <summary>
		/// Creates the instance mutex on first call
		/// </summary>
		/// <returns>true if the mutex already existed (another instance is running)</returns>
		public bool TryAcquireMutex()
		{
			if (m_appMutex == null)
			{
				// The name is lower-cased so that paths differing only in case share one mutex.
				// The "Local\" prefix limits the mutex to the current session.
				string exepath = Application.ExecutablePath.ToLower();
				
				exepath = @"Local\" + Path.GetFileName(exepath) + "_" + exepath.GetHashCode();
			
				// The mutex is kept in a field so that it is not collected while the application
				// runs.
				m_appMutex = new Mutex(false, exepath , out m_firstInstance);
				// The out value is inverted, so the stored field ends up true when another
				// instance already owns the mutex.
				m_firstInstance = !m_firstInstance ;
			}
			return m_firstInstance;
		}

		/// <summary>
		/// Store information about an instance of the application in registry
		/// </summary>
		public void SaveWindowInfo(string className, string appTitle)
		{
			if (String.IsNullOrEmpty(className) || String.IsNullOrEmpty(appTitle))
			{
				return ;
			}
			try
			{
				using(RegistryKey regKey = Registry.CurrentUser)
				{
					using( RegistryKey subKey = regKey.CreateSubKey( String.Format("SOFTWARE\\{0}", m_regPath)) )
					{
						if (subKey != null)
						{
							subKey.SetValue("ClassName", className);
							subKey.SetValue("Title", appTitle);
						}
					}
				}
			}
			catch{}
		}

		/// <summary>
		/// Remove registration of an instance of the application from registry
		/// </summary>
		public void ClearWindowInfo()
		{
			try
			{
				using(RegistryKey regKey = Registry.CurrentUser)
				{
					using ( RegistryKey subKey = regKey.OpenSubKey( String.Format( "SOFTWARE\\{0}",m_regPath), true) )
					{
						if (subKey != null)
						{
							// Passing false makes a missing value a no-op instead of an exception.
							subKey.DeleteValue("ClassName", false);
							subKey.DeleteValue("Title", false);
						}
					}
				}
			}
			catch {}
		}
		#endregion

		#region Private data
		private static SingleInstance ms_instance;		//application instance

		private string m_regPath;			//application registry path
		private Mutex m_appMutex;			//instance mutex
		private bool m_firstInstance;		//first instance
		#endregion
	}
}
