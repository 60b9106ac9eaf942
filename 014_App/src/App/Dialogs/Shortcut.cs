namespace App.Dialogs
{
	/// <summary>
	/// A dashboard shortcut: an application the user starts from the dashboard, with the
	/// connection it needs (AssociatedConnection, a profile or network name; its type 0 for a
	/// dial-up profile, 1 for a wireless one) or a SmartConnect choice.
	/// </summary>
	public class Shortcut
	{
		private string name = "";
		private ApplicationKind applicationType = ApplicationKind.StandardApplication;
		private string applicationName = "";
		private string associatedConnection = "";
		private int associatedConnectionType;
		private bool useAssociatedConnection;
		private bool useSmartConnect;

		public string Name
		{
			get { return name; }
			set { name = value ?? ""; }
		}

		public ApplicationKind ApplicationType
		{
			get { return applicationType; }
			set { applicationType = value; }
		}

		/// <summary>
		/// The program (path) the shortcut starts.
		/// </summary>
		public string ApplicationName
		{
			get { return applicationName; }
			set { applicationName = value ?? ""; }
		}

		public string AssociatedConnection
		{
			get { return associatedConnection; }
			set { associatedConnection = value ?? ""; }
		}

		public int AssociatedConnectionType
		{
			get { return associatedConnectionType; }
			set { associatedConnectionType = value; }
		}

		public bool UseAssociatedConnection
		{
			get { return useAssociatedConnection; }
			set { useAssociatedConnection = value; }
		}

		public bool UseSmartConnect
		{
			get { return useSmartConnect; }
			set { useSmartConnect = value; }
		}
	}
}
