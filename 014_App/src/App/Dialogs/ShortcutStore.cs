/*
 * Keeps one shared list of Shortcut entries, serialized to XML under the root element
 * shortcut-list. GetInstance creates that instance on first use through Load while holding a lock
 * on the type, so concurrent first calls load only once. If Load throws, GetInstance returns null
 * and leaves the instance unset, so a later call tries again. The ShortcutList property is what
 * the XML serializer reads and writes, and the file name and extension fields together give
 * shortcutList.xml.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;

namespace App.Dialogs
{
	[XmlRoot("shortcut-list")]
	public sealed partial class ShortcutStore
	{
		/// <summary>
		/// The shared instance, set only by a successful Load in GetInstance.
		/// </summary>
		private static ShortcutStore current;
		private string fileName = "shortcutList";
		private string fileExtension = ".xml";
		private ArrayList shortcuts = new ArrayList();

		private ShortcutStore()
		{
		}

        public static ShortcutStore GetInstance()
        {
            ShortcutStore instance;
            Type type;
            // Equivalent to a lock on typeof(ShortcutStore); the finally block releases it on the
            // early returns below as well.
            System.Threading.Monitor.Enter(type = typeof(ShortcutStore));
            try
            {
                if (current == null)
                {
                    try
                    {
                        current = ShortcutStore.Load();
                    }
                    catch (NullReferenceException ex)
                    {
                        instance = null;
                        return instance;
                    }
                    catch (Exception ex2)
                    {
                        instance = null;
                        return instance;
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(type);
            }
            return ShortcutStore.current;
        }

		private string ShortcutsPath
		{
			get
			{
				// The folder named Shortcuts under the directory returned by i.AppPaths.b().
				return Path.Combine(i.AppPaths.b(), "Shortcuts");
			}
		}

		[XmlArray, XmlArrayItem("Shortcut")]
		public Shortcut[] ShortcutList
		{
			get
			{
				// Each read copies the list into a new array, so replacing slots in that array
				// leaves the store unchanged.
				return (Shortcut[])this.shortcuts.ToArray(typeof(Shortcut));
			}
			set
			{
				// Appends instead of replacing, so two assignments keep both sets of entries.
				this.shortcuts.AddRange(value);
			}
		}

		/// <summary>
		/// Builds the whole array on each access and then indexes it; an index outside 0 to count
		/// minus one throws.
		/// </summary>
		[XmlIgnore]
		public Shortcut this[int index]
		{
			get
			{
				return this.ShortcutList[index];
			}
		}
	}
}
