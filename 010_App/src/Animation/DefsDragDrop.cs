/*
 * Declares the shared drag-and-drop and edit-menu contracts: handler delegates for drag enter,
 * over, leave and drop, a file drop target interface, and flag enums for edit actions and column
 * data types.
 */
using System;
using System.Windows.Forms;

namespace Animation
{
	public interface EditTarget
	{
		EditMenuChoice GetAvailableActions();

		void ExecuteAction(EditMenuChoice iItem);
	}

	public delegate DragDropEffects SmartDragOverHandler (object sender, DragDropEffects effects);

	public delegate void FilenameDroppedHandler (object sender, string[] filenames, DragDropEffects effects);

	public delegate void StorageDroppedHandler (object sender, string filename, ShellDragNative.IDataStorage storage, DragDropEffects effects);

	public interface IFileDropTarget
	{
		void DragEnter(string filename);

		void DragLeave();

		void DragOver();

		void DragDrop();
	}

	public enum VerticalAlignment
	{
		Top = 0,
		Middle = 1,
		Bottom = 2,
	}

	public delegate DragDropEffects SmartDragEnterHandler (object sender, string[] filenames);

	public delegate void SmartDragLeaveHandler (object sender);

	public delegate void StreamDroppedHandler (object sender, string filename, ShellDragNative.IDataStream stream, DragDropEffects effects);

	public delegate void SmartDragDropHandler (object sender, string[] filenames, DragDropEffects effects);

	[Flags]
	public enum EditMenuChoice
	{
		None = 0x00,
		Cut = 0x01,
		Copy = 0x02,
		Paste = 0x04,
		Undo = 0x08,
		Clear = 0x10,
		SelectAll = 0x20,
		/// <summary>
		/// Undefined sets all sixteen low bits, so it includes every other choice, and HasFlag on
		/// it tests true for Cut through SelectAll.
		/// </summary>
		Undefined = 0xFFFF,
	}

	[Flags]
	public enum ColumnDataType
	{
		Text = 0x01,
		Number = 0x02,
		DateTime = 0x04,
		/// <summary>
		/// Tag sits far above the other bits, so it can be combined with any one type, e.g. Number
		/// | Tag = 0x10002.
		/// </summary>
		Tag = 0x10000,
	}
}
