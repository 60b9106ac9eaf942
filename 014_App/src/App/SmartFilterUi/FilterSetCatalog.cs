using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace App.SmartFilterUi
{
	/// <summary>
	/// The user's smart filters, kept in smartfilters.xml in the product's data folder. GetInstance
	/// reads the file once; Save writes it back.
	/// </summary>
	[XmlRoot("SmartFilters")]
	public class FilterSetCatalog
	{
		private const string FileName = "smartfilters.xml";
		private static FilterSetCatalog instance;
		private List<FilterSet> items = new List<FilterSet>();
		private string path;

		/// <summary>
		/// The catalog of the data folder; null when the folder cannot be read.
		/// </summary>
		public static FilterSetCatalog GetInstance()
		{
			lock (typeof(FilterSetCatalog))
			{
				if (instance == null)
				{
					try
					{
						instance = Load(Path.Combine(i.AppPaths.GetDataFolder(), FileName));
					}
					catch (IOException)
					{
						return null;
					}
					catch (UnauthorizedAccessException)
					{
						return null;
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// The catalog kept in iPath; empty when the file is missing or unreadable.
		/// </summary>
		public static FilterSetCatalog Load(string iPath)
		{
			FilterSetCatalog catalog = null;
			if (File.Exists(iPath))
			{
				try
				{
					using (FileStream stream = File.OpenRead(iPath))
					{
						catalog = (FilterSetCatalog)new XmlSerializer(typeof(FilterSetCatalog)).Deserialize(stream);
					}
				}
				catch (InvalidOperationException)
				{
					catalog = null;
				}
			}
			if (catalog == null)
			{
				catalog = new FilterSetCatalog();
			}
			catalog.path = iPath;
			return catalog;
		}

		[XmlElement("Filter")]
		public FilterSet[] Items
		{
			get { return items.ToArray(); }
			set { items = new List<FilterSet>(value ?? new FilterSet[0]); }
		}

		/// <summary>
		/// The set of id iId; null when there is none (an empty id selects none).
		/// </summary>
		public FilterSet GetFilterSet(string iId)
		{
			foreach (FilterSet item in items)
			{
				if (item.Id == iId)
				{
					return item;
				}
			}
			return null;
		}

		public void Add(FilterSet iSet)
		{
			items.Add(iSet);
		}

		public void Remove(FilterSet iSet)
		{
			items.Remove(iSet);
		}

		public void Save()
		{
			using (FileStream stream = File.Create(path))
			{
				new XmlSerializer(typeof(FilterSetCatalog)).Serialize(stream, this);
			}
		}
	}
}
