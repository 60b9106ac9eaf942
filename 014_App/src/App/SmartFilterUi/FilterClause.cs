namespace App.SmartFilterUi
{
	/// <summary>
	/// One rule of a smart filter: a contact field, an operator and the value it is compared with.
	/// </summary>
	public class FilterClause
	{
		private ContactField field;
		private FilterOperator rule;
		private string value = "";

		public ContactField Field
		{
			get { return field; }
			set { field = value; }
		}

		public FilterOperator Rule
		{
			get { return rule; }
			set { rule = value; }
		}

		public string Value
		{
			get { return this.value; }
			set { this.value = value ?? ""; }
		}
	}
}
