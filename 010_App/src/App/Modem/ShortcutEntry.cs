/*
 * Holds the path, link, name, description and options of one device tag and provides a display
 * text through INameProvider. Two entries are equal when Path, Name and Link match; Description
 * and Options are ignored. GetHashCode mixes the same three fields, so equal entries hash alike.
 */
using System;
using App.Phonebook;

namespace App.Modem
{
    // Represents a device tag
    internal class ShortcutEntry : INameProvider
    {
        private string path;
        private string link;
        private string name;
        private string description;
        private string options;

        /// <summary>
        /// Builds a four-line, tab-aligned label of Path, Name, Link and Description; null fields
        /// appear as empty text, and Options is left out.
        /// </summary>
        public string GetName()
        {
            return "Path\t\t: " + path + 
                "\r\nName\t\t: " + name + 
                "\r\nLink\t\t: " + link + 
                "\r\nDescription\t: " + description;
        }

        /// <summary>
        /// Compares against the other object's property values using string equality, so a field
        /// that is null in both entries counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            return (obj is ShortcutEntry) && 
                (this.path == ((ShortcutEntry)obj).Path) &&
                (this.name == ((ShortcutEntry)obj).Name) && 
                (this.link == ((ShortcutEntry)obj).Link);
        }

        public override int GetHashCode()
        {
            // A null path, link or name contributes zero, matching how Equals tolerates nulls.
            return (path == null ? 0 : path.GetHashCode()) ^ 
                (link == null ? 0 : link.GetHashCode()) ^ 
                (name == null ? 0 : name.GetHashCode());
        }

        public String Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        public String Link
        {
            get
            {
                return link;
            }
            set
            {
                link = value;
            }
        }

        public String Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }
    
        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public String Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
            }
        }
    }
}
