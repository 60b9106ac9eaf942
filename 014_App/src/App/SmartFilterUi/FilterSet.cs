using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace App.SmartFilterUi
{
	/// <summary>
	/// A named smart filter: its rules (clauses) and whether a contact must pass all of them or
	/// one (MatchRule). A new set gets an id of its own, under which the SmartSync contact settings
	/// select it.
	/// </summary>
	public class FilterSet
	{
		private string id;
		private string name = "";
		private ItemScope matchRule = ItemScope.All;
		private List<FilterClause> items = new List<FilterClause>();

		public FilterSet()
		{
			id = Guid.NewGuid().ToString("N");
		}

		[XmlAttribute("Id")]
		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		[XmlAttribute("Name")]
		public string Name
		{
			get { return name; }
			set { name = value ?? ""; }
		}

		[XmlAttribute("Match")]
		public ItemScope MatchRule
		{
			get { return matchRule; }
			set { matchRule = value; }
		}

		[XmlElement("Clause")]
		public FilterClause[] Items
		{
			get { return items.ToArray(); }
			set { items = new List<FilterClause>(value ?? new FilterClause[0]); }
		}

		public void Clear()
		{
			items.Clear();
		}

		public void AddFilterItem(FilterClause iItem)
		{
			items.Add(iItem);
		}

		/// <summary>
		/// True when the set holds its rules as clauses; a set without any (a new one) is edited
		/// from a single empty rule.
		/// </summary>
		public bool IsUsingNewFormat()
		{
			return items.Count > 0;
		}
	}
}
