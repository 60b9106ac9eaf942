/*
 * Configures AT-command modems on top of the OBEX driver. After the base channel setup it sends
 * modem setup commands and ignores any failures. When OutphoneSupported is set, it tries to attach
 * a calendar and, if none exists yet, a phonebook, and drops either one that fails to open.
 */
using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Obex2;
using App.Phonebook;

namespace App.Modem {
	public class ModemDriver : ObexDriver {
        protected ModemDriver(IniFile iDrvFile) : base(iDrvFile) {}

		protected override void InitChannel(Channel iChannel) {
			base.InitChannel(iChannel);
			AtChannel st = (AtChannel)iChannel;
			try {
				// This command has its own try block, so if the modem rejects it the setup
				// commands below still run.
				st.Query("AT+MDBL=0");
			} catch {
			}
			try {
				st.Query("ATS0=0");
				st.Query("ATX4&C1");
				st.Query("ATE0+FCLASS=0");
				st.Query("AT+CRC=0");
			} catch {
			}

			if(OutphoneSupported) {
				try {
					veventApi = new ModemCalendar(this,iniFile.MainSection,"VEVENT");
					if(!veventApi.Open(iChannel))
						veventApi = null;
				} catch {
					veventApi = null;
				}

				if(phoneVCardApi == null) {
					try {
						phoneVCardApi = new PhonebookAdapter(this,iniFile.MainSection);
						if(!phoneVCardApi.Initialize(iChannel))
							phoneVCardApi = null;
					} catch {
						phoneVCardApi = null;
					}
				}
			}
		}
	}
}
