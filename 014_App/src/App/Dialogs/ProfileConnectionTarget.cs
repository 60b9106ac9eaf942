/*
 * Connection setup built around a saved connection profile, plus an operator name, a phone book
 * and a phone. Name mirrors the profile's name and is null when there is no profile. The
 * constructor runs Import, which clears the profile, book and phone but leaves the operator name
 * untouched.
 */
using B;

using App.CallLists;
using Drivers;
namespace App.Dialogs
{
	public sealed partial class ProfileConnectionTarget : IConnectionSetup
	{
		private string operatorName;
		private Quasato.Connection.ConnectionProfile profile;
		private string book;
		private M.ConnectionInfo connectionInfo;
		private PhoneBase phone;

		public string Operator
		{
			get
			{
				return this.operatorName;
			}
			set
			{
				this.operatorName = value;
			}
		}

		public Quasato.Connection.ConnectionProfile ProfileToConnect
		{
			get
			{
				return this.profile;
			}
			set
			{
				this.profile = value;
				// Assigning a non-null profile calls CancelImport; assigning null only clears the
				// field.
				if (this.profile != null)
				{
					this.CancelImport();
				}
			}
		}

		public string Book
		{
			get
			{
				return this.book;
			}
			set
			{
				this.book = value;
			}
		}

		public bool IsDirectSyncCompliant
		{
			get;
		}

		public IDevice Device
		{
			get
			{
				return this.phone;
			}
		}

		public string Name
		{
			get
			{
				if (this.profile != null)
				{
					return this.profile.Name;
				}
				return null;
			}
		}

		public ProfileConnectionTarget()
		{
			this.Import();
		}

		public void Import()
		{
			this.profile = null;
			this.book = null;
			this.phone = null;
		}
	}
}
