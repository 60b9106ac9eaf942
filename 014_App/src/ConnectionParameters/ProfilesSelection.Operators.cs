using System;
using App.CallLog;
using Quasato.Connection;

namespace ConnectionParameters {
	public partial class ProfilesSelection {
		/// <summary>
		/// The predefined profiles of the operators, as the program ships them (its Operators and
		/// Profiles folders); null when it ships none.
		/// </summary>
		private static IOperatorManager Operators {
			get {
				return OperatorManagerHolder.GetOperatorManager();
			}
		}

		/// <summary>
		/// Lists the countries that have predefined profiles, sorted by name, and shows the first.
		/// </summary>
		private void BuildCountriesAndOperatorList() {
			countryProfiles.Clear();
			comboBoxCountries.Items.Clear();
			if( Operators == null ) {
				return;
			}
			foreach( string countryCode in Operators.GetCountryList ) {
				countryProfiles.Add( new ProfileEntry( countryCode, countryCode ) );
			}
			countryProfiles.Sort( new NameComparer() );
			comboBoxCountries.Items.AddRange( countryProfiles.ToArray() );
			if( comboBoxCountries.Items.Count > 0 ) {
				comboBoxCountries.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lists the operators of the selected country and shows the first one's profiles.
		/// </summary>
		private void ShowSelectedCountry() {
			operatorProfiles.Clear();
			comboBoxOperators.Items.Clear();
			listBoxProfiles.Items.Clear();
			ProfileEntry country = comboBoxCountries.SelectedItem as ProfileEntry;
			if( country == null || Operators == null ) {
				return;
			}
			foreach( OperatorProfile operatorProfile in Operators.GetOperatorsByCountry( country.Code ) ) {
				ProfileEntry entry = new ProfileEntry( operatorProfile.Name, operatorProfile.OperatorNetworkCode );
				entry.CountryCode = operatorProfile.CountryNetworkCode;
				operatorProfiles.Add( entry );
			}
			operatorProfiles.Sort( new NameComparer() );
			comboBoxOperators.Items.AddRange( operatorProfiles.ToArray() );
			if( comboBoxOperators.Items.Count > 0 ) {
				comboBoxOperators.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Lists the predefined profiles of the country and mobile codes given; an empty code
		/// matches every country or operator.
		/// </summary>
		private void FillOperatorsList( string countryCode, string mobileCode ) {
			predefinedProfiles.Clear();
			listBoxProfiles.Items.Clear();
			if( Operators == null ) {
				return;
			}
			foreach( ConnectionProfileIdx index in Operators.GetProfileIndexesByOperator( countryCode, mobileCode ) ) {
				ProfileEntry entry = new ProfileEntry( index.Name, index.OperatorNetworkCode );
				entry.ProfileName = index.FileName;
				entry.CountryCode = index.CountryNetworkCode;
				predefinedProfiles.Add( entry );
			}
			listBoxProfiles.Items.AddRange( predefinedProfiles.ToArray() );
		}

		/// <summary>
		/// A copy of the predefined profile an entry of the list stands for; null when it cannot
		/// be read.
		/// </summary>
		public static ConnectionProfile LoadProfile( ProfileEntry entry ) {
			if( entry == null || Operators == null ) {
				return null;
			}
			foreach( ConnectionProfileIdx index in Operators.GetProfileIndexesByOperator( entry.CountryCode, entry.Code ) ) {
				if( index.FileName == entry.ProfileName ) {
					ConnectionProfile profile = Operators.GetProfileByIndex( index );
					return profile != null ? (ConnectionProfile) profile.Clone() : null;
				}
			}
			return null;
		}
	}
}
