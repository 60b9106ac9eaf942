/*
 * Computes field-by-field differences between two versions of a contact as a list of ChangeRecord
 * entries. Single-valued fields give at most one record each, marked Created, Deleted or Modified
 * by whether the old or new value is empty, and they carry no value. List fields compare entries
 * by value and type and give one Deleted or Created record per entry, carrying the value.
 * CancelOutCommon removes records that appear in both of two change sets.
 */
using System;
using System.Collections.Generic;

using Configuration;

namespace ChangeTracking
{
	public class ContactChanges
	{
		private List<ChangeRecord> records = new List<ChangeRecord>();
		public ChangeRecord[] Fields { get { return records.ToArray(); } }

		#region Constructors
		public ContactChanges(Contact iPrev, Contact iNew)
		{
			AddChange(ChangeField.Name, iPrev.Name, iNew.Name);
			AddChange(ChangeField.Note, iPrev.Note, iNew.Note);
			AddChange(ChangeField.FirstName, iPrev.FirstName, iNew.FirstName);
			AddChange(ChangeField.FullName, iPrev.RawFulName, iNew.RawFulName);
			AddChange(ChangeField.JobTitle, iPrev.JobTitle, iNew.JobTitle);
			AddChange(ChangeField.Company, iPrev.Company, iNew.Company);
			AddChange(ChangeField.Group, iPrev.Group, iNew.Group);
			AddChange(ChangeField.Birthday, iPrev.Birthday, iNew.Birthday);
			AddChange(ChangeField.Picture, iPrev.PictureCS, iNew.PictureCS);
			AddChange(ChangeField.Logo, iPrev.LogoCS, iNew.LogoCS);
			AddChange(ChangeField.EMail, iPrev.EMails, iNew.EMails);
			AddChange(ChangeField.PhoneNumber, iPrev.PhoneNumbers, iNew.PhoneNumbers);
			AddChange(ChangeField.Url, iPrev.Urls, iNew.Urls);
			AddChange(ChangeField.IM, iPrev.IMs, iNew.IMs);
			AddChange(ChangeField.MailAddress, iPrev.MailAddresses, iNew.MailAddresses);
		}
		#endregion

		#region Static methods
		/// <summary>
		/// Searches from the end and removes one matching record, so duplicates are removed one per
		/// call.
		/// </summary>
		private bool RemoveChange(ChangeAction iAction, ChangeField iId, string iValue)
		{
			for (int i = records.Count - 1; i >= 0; i--)
			{
				if (records[i].Action == iAction && records[i].Id == iId && records[i].Value == iValue)
				{
					records.RemoveAt(i);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes each record of a that b also holds, one for one. Example: if a has Created EMail
		/// X twice and b has it once, a keeps one and b keeps none. Because single-valued records
		/// carry "", two Modified Note records cancel even if the notes changed to different text.
		/// </summary>
		public static void CancelOutCommon(ContactChanges a, ContactChanges b)
		{
			for (int i = a.records.Count - 1; i >= 0; i--)
			{
				if (b.RemoveChange(a.records[i].Action, a.records[i].Id, a.records[i].Value))
				{
					a.records.RemoveAt(i);
				}
			}
		}
		#endregion

		#region Public properties and methods
		public bool IsEmpty { get { return records.Count == 0; } }
		#endregion

		#region Private methods
		/// <summary>
		/// An empty new value counts as Deleted and an empty old value as Created. Example: "" to
		/// "Bob" is Created, and "Ann" to "Bob" is Modified.
		/// </summary>
		private void AddChange(ChangeField iId, string iPrevValue, string iNewValue)
		{
			if (iPrevValue != iNewValue)
			{
				if (iNewValue == "")
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, ""));
				}
				else if (iPrevValue == "")
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, ""));
				}
				else
				{
					records.Add(new ChangeRecord(ChangeAction.Modified, iId, ""));
				}
			}
		}
		private void AddChange(ChangeField iId, uint iPrevValue, uint iNewValue)
		{
			if (iPrevValue != iNewValue)
			{
				if (iNewValue == 0)
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, ""));
				}
				else if (iPrevValue == 0)
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, ""));
				}
				else
				{
					records.Add(new ChangeRecord(ChangeAction.Modified, iId, ""));
				}
			}
		}
		private void AddChange(ChangeField iId, DateTime iPrevValue, DateTime iNewValue)
		{
			if (iPrevValue != iNewValue)
			{
				if (iNewValue == DateTime.MinValue)
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, ""));
				}
				else if (iPrevValue == DateTime.MinValue)
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, ""));
				}
				else
				{
					records.Add(new ChangeRecord(ChangeAction.Modified, iId, ""));
				}
			}
		}
		/// <summary>
		/// A null array and an empty array are treated alike when choosing the action.
		/// </summary>
		private void AddChange(ChangeField iId, Byte[] iPrevValue, Byte[] iNewValue)
		{
			if (!Connections.ByteArrayComparer.A(iPrevValue, iNewValue))
			{
				if (iNewValue == null || iNewValue.Length == 0)
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, ""));
				}
				else if (iPrevValue == null || iPrevValue.Length == 0)
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, ""));
				}
				else
				{
					records.Add(new ChangeRecord(ChangeAction.Modified, iId, ""));
				}
			}
		}

		/// <summary>
		/// Bit 1 of the type is ignored. Example: types 2 and 3 match, but 2 and 4 do not.
		/// </summary>
		private static bool Contains(Contact.TypedValue[] iArray, string iValue, int iType)
		{
			foreach (Contact.TypedValue addr in iArray)
			{
				if (addr.Value == iValue && (addr.AddrType & ~1) == (iType & ~1))
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// An entry whose type changes, such as 2 to 4, gives both a Deleted and a Created record
		/// for the same value.
		/// </summary>
		private void AddChange(ChangeField iId, Contact.TypedValue[] iPrevValue, Contact.TypedValue[] iNewValue)
		{
			foreach (Contact.TypedValue addr in iPrevValue)
			{
				if (!Contains(iNewValue, addr.Value, addr.AddrType))
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, addr.Value));
				}
			}
			foreach (Contact.TypedValue addr in iNewValue)
			{
				if (!Contains(iPrevValue, addr.Value, addr.AddrType))
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, addr.Value));
				}
			}
		}

		/// <summary>
		/// Unlike the typed-value version, address types must match exactly.
		/// </summary>
		private static bool Contains(Contact.PostalAddress[] iArray, string iValue, int iType)
		{
			foreach (Contact.PostalAddress i in iArray)
			{
				if (i.Value == iValue && ((Contact.TypedValue)i).AddrType == iType)
				{
					return true;
				}
			}
			return false;
		}
		private void AddChange(ChangeField iId, Contact.PostalAddress[] iPrevValue, Contact.PostalAddress[] iNewValue)
		{
			foreach (Contact.PostalAddress i in iPrevValue)
			{
				if (!Contains(iNewValue, i.Value, ((Contact.TypedValue)i).AddrType))
				{
					records.Add(new ChangeRecord(ChangeAction.Deleted, iId, i.Value));
				}
			}
			foreach (Contact.PostalAddress i in iNewValue)
			{
				if (!Contains(iPrevValue, i.Value, ((Contact.TypedValue)i).AddrType))
				{
					records.Add(new ChangeRecord(ChangeAction.Created, iId, i.Value));
				}
			}
		}
		#endregion

		#region ChangeRecord class
		public class ChangeRecord
		{
			private ChangeAction action;
			public ChangeAction Action { get { return action; } }

			private ChangeField id;
			public ChangeField Id { get { return id; } }

			private string value;
			public string Value { get { return value; } }


			public ChangeRecord(ChangeAction iAction, ChangeField iId, string iValue)
			{
				action = iAction;
				id = iId;
				value = iValue;
			}
		}
		#endregion

		#region Public enumerations
		public enum ChangeField
		{
			Name, Note, FirstName, FullName, JobTitle, 
			Company, Group, Birthday, Picture, Logo, 
			EMail, PhoneNumber, Url, IM, MailAddress
		}
		public enum ChangeAction
		{
			Modified, Deleted, Created
		}
		#endregion
	}
}
