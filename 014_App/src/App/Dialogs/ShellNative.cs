/*
 * Static helpers over Windows shell, user and kernel functions: finding the program registered to
 * open a file, finding a window by class name, checking whether a window is minimized, and listing
 * the files that match a pattern. The nested NativeMethods class holds the platform-invoke
 * declarations, which use Unicode wherever strings are passed, and the FindFileData record they
 * fill. The LinkDemand on both classes requires unrestricted environment permission from direct
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Text;

using Marshal = System.Runtime.InteropServices.Marshal;

namespace App.Dialogs 
{
	[EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
	public class ShellNative
	{
		/// <summary>
		/// A zero handle, which FindAllFiles treats as a failed search, as it does -1.
		/// </summary>
		public readonly static IntPtr InvalidHandle = NativeMethods.NullHandle;

		public readonly static int DefaultFlags = 2;

		public readonly static int MaxFiles = 5;

		/// <summary>
		/// Protected, so the class cannot be created from outside but can still be derived from.
		/// </summary>
		protected ShellNative()
		{
		}

		public static bool TryExecute(string processToExecute, string arguments)
		{
			return false;
		}

		/// <summary>
		/// Looks up a top-level window whose class name equals fileName,
		/// with any title. It returns IntPtr.Zero when none exists.
		/// </summary>
		public static IntPtr FindWindowByClassName(string fileName)
		{
			return NativeMethods.FindWindow(fileName, null);
		}

		/// <summary>
		/// The program the shell opens fileName with; null when there is none, or no shell to
		/// tell it.
		/// </summary>
		public static string FindExecutable(string fileName)
		{
			// 260 characters, the classic Windows path length limit, to hold the path the call
			// writes.
			StringBuilder program = new StringBuilder(260);
			try
			{
				// The shell call signals success with a value above 32; 32 or less means no
				// association or some other error, and null is returned.
				return NativeMethods.FindExecutable(fileName, null, program) > 32 ? program.ToString() : null;
			}
			catch (DllNotFoundException)
			{
				// When shell32 cannot be loaded, the method returns null instead of throwing.
				return null;
			}
		}

		/// <summary>
		/// True when the window is minimized.
		/// </summary>
		public static bool IsWindowIconic(IntPtr hWnd)
		{
			return NativeMethods.IsIconic(hWnd);
		}

		/// <summary>
		/// Returns every file name matching a pattern such as a path ending in *.txt, or null when
		/// nothing matches or the search fails; it never returns an empty list. The first name
		/// comes from FindFirstFile and the rest from FindNextFile until that returns false, after
		/// which the search handle is closed. Entries are bare names without the directory.
		/// Example: a folder holding a.txt and b.txt gives a two-entry list.
		/// </summary>
		public static List<string> FindAllFiles(string name)
		{
			NativeMethods.FindFileData findFileData = new NativeMethods.FindFileData();
			findFileData.FileName = name;
			IntPtr ptr = NativeMethods.FindFirstFile(name, findFileData);
			// Both zero and -1 count as a failed search; -1 is the value the kernel uses for an
			// invalid handle.
			if (ptr == ShellNative.InvalidHandle || ptr == new IntPtr(-1))
			{
				return null;
			}
			List<string> list = new List<string>();
			list.Add(findFileData.FileName);
			while (NativeMethods.FindNextFile(ptr, findFileData))
			{
				list.Add(findFileData.FileName);
			}
			NativeMethods.FindClose(ptr);
			return list;
		}



		[EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
		public class NativeMethods
		{
			public static readonly IntPtr NullHandle = IntPtr.Zero;

			/// <summary>
			/// The field order and the fixed string sizes, 260 and 14, must match the native record
			/// exactly, or the file names come back corrupted.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public class FindFileData
			{
				public int FileAttributes;

				/// <summary>
				/// Each time stamp is one 64-bit value split into low and high 32-bit halves.
				/// </summary>
				public int CreationTimeLow;

				public int CreationTimeHigh;

				public int LastAccessTimeLow;

				public int LastAccessTimeHigh;

				public int LastWriteTimeLow;

				public int LastWriteTimeHigh;

				/// <summary>
				/// The size is split into two 32-bit halves: size = FileSizeHigh × 4294967296 +
				/// FileSizeLow, with each half read as unsigned. Example: High 1 and Low 0 give
				/// 4294967296 bytes.
				/// </summary>
				public int FileSizeHigh;

				public int FileSizeLow;

				public int Reserved0;

				public int Reserved1;

				[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 260)]
				public string FileName;

				[System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValTStr, SizeConst = 14)]
				public string AlternateFileName;
			}

			/// <summary>
			/// Writes the found program's path into lpResult, which must already have room for it.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "FindExecutable", 
				CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern uint FindExecutable(string lpFile, string lpDirectory, 
				System.Text.StringBuilder lpResult);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", 
				CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

			[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "IsIconic")]
			public static extern bool IsIconic(IntPtr hWnd);

			/// <summary>
			/// The record is marshalled both in and out, so the native call fills FileName and the
			/// other fields on return.
			/// </summary>
			[System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "FindFirstFile", 
				CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern IntPtr FindFirstFile(string fileName, 
				[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Out] FindFileData findFileData);

			[System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "FindNextFile", 
				CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern bool FindNextFile(IntPtr handle, 
				[System.Runtime.InteropServices.In][System.Runtime.InteropServices.Out] FindFileData findFileData);

			[System.Runtime.InteropServices.DllImport("Kernel32.dll", EntryPoint = "FindClose", 
				CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
			public static extern bool FindClose(IntPtr handle);
		}
	}
}
