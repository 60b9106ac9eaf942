/*
 * Decides whether a contact passes a saved filter set, and supplies localized labels for the
 * filter's match modes, fields and operators. The constructor looks up one filter set by id in the
 * catalog singleton. Matches then walks that set's clauses: for each one it asks GetFieldValues
 * for the contact's values of the clause's field and tests each value with MatchesValue. The
 * multi-valued fields (addresses, phones, e-mails, URLs, messengers) are gathered by helper
 * collectors that drop null and empty entries. The static text methods need no instance, and two
 * of them supply the drop-down labels in FilterItemControl.
 */
using System;
using System.Text;
using App.Export;
using Configuration;

namespace App.SmartFilterUi
{
	class FilterEvaluator
	{
		private FilterSetCatalog catalog;
		/// <summary>
		/// The filter set that Matches evaluates. It is null when the catalog is null or returned
		/// none for the id, which makes HasActiveSet false and every Matches call return false.
		/// </summary>
		private FilterSet filterSet;

		/// <summary>
		/// The id is resolved only here, and the evaluator keeps the resulting set for its whole
		/// lifetime.
		/// </summary>
		public FilterEvaluator(string iFilterId)
		{
			this.catalog = FilterSetCatalog.GetInstance();
			if (this.catalog != null)
				this.filterSet = this.catalog.GetFilterSet(iFilterId);
		}

		/// <summary>
		/// Returns the localized label for a match mode; any value other than All and One yields an
		/// empty string.
		/// </summary>
		public static string GetMatchModeText(ItemScope iMatch)
		{
			switch (iMatch)
			{
				case ItemScope.All:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULES_ALL");

				case ItemScope.One:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULES_ONE");

				default:
					return "";
			}
		}

		/// <summary>
		/// Maps each field offered in the editor to its localized label; Undefined or any unlisted
		/// value gives an empty string, so such an item would show blank.
		/// </summary>
		public static string GetFieldText(ContactField iField)
		{
			switch (iField)
			{
				case ContactField.Name:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_NAME");

				case ContactField.FirstName:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_FIRSTNAME");

				case ContactField.AddressPOBox:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_POBOX");

				case ContactField.AddressStreet:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_STREET");

				case ContactField.AddressLocality:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_LOCALITY");

				case ContactField.AddressRegion:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_REGION");

				case ContactField.AddressPostal:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_POSTALCODE");

				case ContactField.AddressCountry:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_COUNTRY");

				case ContactField.Telephone:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_PHONE_NUMBERS");

				case ContactField.eMail:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_EMAIL_ADDRS");

				case ContactField.URL:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_URL");

				case ContactField.Org:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_COMPANY");

				case ContactField.FullName:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_FULLNAME");

				case ContactField.Title:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_JOB_TITLE");

				case ContactField.Group:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_GROUP");

				case ContactField.IM:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_FIELD_ADDR_INSTANT_MESSENGERS");

				default:
					return "";
			}
		}

		/// <summary>
		/// Same mapping for operators; an unlisted operator such as Undefined gets an empty label.
		/// </summary>
		public static string GetRuleText(FilterOperator iRule)
		{
			switch (iRule)
			{
				case FilterOperator.IsEmpty:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_ISEMPTY");

				case FilterOperator.IsNotEmpty:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_ISNOTEMPTY");

				case FilterOperator.Has:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_HAS");

				case FilterOperator.HasNot:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_HASNOT");

				case FilterOperator.Is:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_IS");

				case FilterOperator.IsNot:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_ISNOT");

				case FilterOperator.StartsWith:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_BEGINSWITH");

				case FilterOperator.EndsWith:
					return App.Logging.Localizer2.GetString("LB_SMARTSYNC2_SMARTFILTER_RULE_ENDSWITH");

				default:
					return "";
			}
		}

		#region Public methods

		public bool HasActiveSet()
		{
			return this.filterSet != null;
		}

		/// <summary>
		/// Evaluates the clauses in list order and may return before reaching the last one,
		/// depending on the set's match mode.
		/// </summary>
		public bool Matches(Contact iContact)
		{
			if (this.filterSet == null)
				return false;

			FilterClause clause;
			string[] values;
			bool[] results;
			int index;
			bool matched, result;

			foreach (FilterClause clause_loopVariable in this.filterSet.Items)
			{
				clause = clause_loopVariable;

				// Multi-valued fields yield one entry per non-empty value; single-valued fields
				// yield exactly one entry, which may be null.
				values = this.GetFieldValues(clause.Field, iContact);

				results = new bool[values.Length];

				// Each value is tested on its own; for example, phones 0123 and 555 with Has "55"
				// give the results false, true.
				for (index = 0; index < values.Length; index++)
					results[index] = this.MatchesValue(values[index], clause.Rule, clause.Value);

				matched = false;

				// A field with no values at all, such as no e-mail addresses or only empty ones,
				// never reaches MatchesValue. So the negative rules IsEmpty, HasNot and IsNot are
				// treated as satisfied here, and all other rules stay unmatched.
				if (values.Length == 0)
				{
					switch (clause.Rule)
					{
						case FilterOperator.IsEmpty:
						case FilterOperator.HasNot:
						case FilterOperator.IsNot:
							matched = true;
							break;
					}
				}

				// The clause counts as matched as soon as any single value satisfies the rule.
				// With the phones above, HasNot "55" also matches, because 0123 lacks "55".
				foreach (bool result_loopVariable in results)
				{
					result = result_loopVariable;

					if (result)
					{
						matched = result;
						break;
					}
				}

				switch (this.filterSet.MatchRule)
				{
					case ItemScope.All:
						if (!(matched))
							return true;
						break;

					case ItemScope.One:
						if (matched)
							return false;
						break;
				}
			}

			if (this.filterSet.MatchRule != ItemScope.One)
				return false;
			else
				return true;
		}

		#endregion

		/// <summary>
		/// Tests one field value against one operator. Both sides are lowered first, so Has,
		/// HasNot, StartsWith and EndsWith ignore case: field "Berlin" with Has "BER" becomes
		/// "berlin" containing "ber" and passes.
		/// </summary>
		private bool MatchesValue(string iFieldValue, FilterOperator iRule, string iValue)
		{
			// A missing filter value fails every rule, including IsEmpty and IsNotEmpty. A missing
			// field value counts as empty.
			if (iValue == null)
				return false;

			if (iFieldValue == null)
				iFieldValue = "";

			string fieldValue = iFieldValue.ToLower();
			string value = iValue.ToLower();

			switch (iRule)
			{
				case FilterOperator.IsEmpty:
					return string.IsNullOrEmpty(fieldValue);
					
				case FilterOperator.IsNotEmpty:
					return !(string.IsNullOrEmpty(fieldValue));

				case FilterOperator.Has:
					return fieldValue.Contains(value);

				case FilterOperator.HasNot:
					return !(fieldValue.Contains(value));

				case FilterOperator.Is:
					return string.Equals(fieldValue, value, StringComparison.CurrentCultureIgnoreCase);

				case FilterOperator.IsNot:
					return !(string.Equals(fieldValue, value, StringComparison.CurrentCultureIgnoreCase));

				case FilterOperator.StartsWith:
					return fieldValue.StartsWith(value);

				case FilterOperator.EndsWith:
					return fieldValue.EndsWith(value);

				// An operator outside the listed ones, such as Undefined, passes every value.
				default:
					return true;
			}
		}

		/// <summary>
		/// Returns the values a clause on the given field is tested against. Address parts, phones,
		/// e-mails, URLs and messengers go to the collectors; each single-valued property is
		/// wrapped in a one-element array.
		/// </summary>
		private string[] GetFieldValues(ContactField iField, Contact iContact)
		{
			if (iContact == null)
				return null;

			switch (iField)
			{
				case ContactField.Name:
					return new string[] { iContact.Name };

				case ContactField.FirstName:
					return new string[] { iContact.FirstName };

				case ContactField.AddressPOBox:
					return this.GetAddressValues(ContactField.AddressPOBox, iContact);

				case ContactField.AddressStreet:
					return this.GetAddressValues(ContactField.AddressStreet, iContact);

				case ContactField.AddressLocality:
					return this.GetAddressValues(ContactField.AddressLocality, iContact);

				case ContactField.AddressRegion:
					return this.GetAddressValues(ContactField.AddressRegion, iContact);

				case ContactField.AddressPostal:
					return this.GetAddressValues(ContactField.AddressPostal, iContact);

				case ContactField.AddressCountry:
					return this.GetAddressValues(ContactField.AddressCountry, iContact);

				case ContactField.Telephone:
					return this.GetPhoneValues(iContact);

				case ContactField.eMail:
					return this.GetEmailValues(iContact);

				case ContactField.URL:
					return this.GetUrlValues(iContact);

				case ContactField.Org:
					return new string[] { iContact.Company };

				case ContactField.FullName:
					return new string[] { iContact.FullName };

				case ContactField.Title:
					return new string[] { iContact.JobTitle };

				case ContactField.Group:
					return new string[] { iContact.Group };

				case ContactField.IM:
					return this.GetMessengerValues(iContact);

				default:
					return null;
			}
		}

		/// <summary>
		/// Collects one address component from every non-null postal address, in address order.
		/// Empty components are skipped, so two addresses where only one has a street yield a
		/// single street value.
		/// </summary>
		private string[] GetAddressValues(ContactField iField, Contact iContact)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			// MailAddresses must be non-null, because its Length is read directly.
			for (int i = 0; i < iContact.MailAddresses.Length; i++)
			{
				Contact.PostalAddress address = iContact.MailAddresses[i];

				if (address == null)
					continue;

				switch (iField)
				{
					case ContactField.AddressPOBox:
						if (!(string.IsNullOrEmpty(address.PoBox)))
							list.Add(address.PoBox);
						break;

					case ContactField.AddressStreet:
						if (!(string.IsNullOrEmpty(address.Street)))
							list.Add(address.Street);
						break;

					case ContactField.AddressLocality:
						if (!(string.IsNullOrEmpty(address.Locality)))
							list.Add(address.Locality);
						break;

					case ContactField.AddressRegion:
						if (!(string.IsNullOrEmpty(address.Region)))
							list.Add(address.Region);
						break;

					case ContactField.AddressPostal:
						if (!(string.IsNullOrEmpty(address.PostalCode)))
							list.Add(address.PostalCode);
						break;

					case ContactField.AddressCountry:
						if (!(string.IsNullOrEmpty(address.Country)))
							list.Add(address.Country);
						break;
				}
			}

			// ToArray with typeof(string) produces a string[] rather than an object[], which the
			// cast requires.
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Gathers the non-empty e-mail values and skips null entries; an empty result makes
		/// Matches treat the field as having no values.
		/// </summary>
		private string[] GetEmailValues(Contact iContact)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for (int i = 0; i < iContact.EMails.Length; i++)
			{
				Contact.TypedValue value = iContact.EMails[i];

				if (value == null)
					continue;

				if (!(string.IsNullOrEmpty(value.Value)))
					list.Add(value.Value);
			}

			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Same collection as GetEmailValues, over PhoneNumbers.
		/// </summary>
		private string[] GetPhoneValues(Contact iContact)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for (int i = 0; i < iContact.PhoneNumbers.Length; i++)
			{
				Contact.TypedValue value = iContact.PhoneNumbers[i];

				if (value == null)
					continue;

				if (!(string.IsNullOrEmpty(value.Value)))
					list.Add(value.Value);
			}

			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Same collection as GetEmailValues, over Urls.
		/// </summary>
		private string[] GetUrlValues(Contact iContact)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for (int i = 0; i < iContact.Urls.Length; i++)
			{
				Contact.TypedValue value = iContact.Urls[i];

				if (value == null)
					continue;

				if (!(string.IsNullOrEmpty(value.Value)))
					list.Add(value.Value);
			}

			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>
		/// Same collection as GetEmailValues, over IMs.
		/// </summary>
		private string[] GetMessengerValues(Contact iContact)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			for (int i = 0; i < iContact.IMs.Length; i++)
			{
				Contact.TypedValue value = iContact.IMs[i];

				if (value == null)
					continue;

				if (!(string.IsNullOrEmpty(value.Value)))
					list.Add(value.Value);
			}

			return (string[])list.ToArray(typeof(string));
		}
    }
}
