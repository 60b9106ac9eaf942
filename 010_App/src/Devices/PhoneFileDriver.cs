/*
 * Builds on the AT driver to reach a phone's files and phonebooks. After the base start-up,
 * InitChannel switches off the SMS, texto, dial, MMS-send, date and contact APIs. It then mounts a
 * file system and two phonebook stores, leaving each null if its start-up check fails. Only AT
 * ports get a channel, and that channel is marked as offering files and vCards.
 */
using App.Configuration;
using App.Contacts;
using App.Contacts.Phone;
using App.Contacts2;
using App.Core;
using App.Modem;
using App.Phonebook;
using ConnectionModel;
using CountedFields;

namespace Devices {
	public class PhoneFileDriver : AtDriver
	{
		protected IFileSystem fileSystemApi;

		protected IPhonebookStore phoneVCardApi2;
		protected IPhonebookStore simVCardApi;
		protected IPhonebookStore mmsVCardApi;

        public PhoneFileDriver(IniFile iDrvFile) : base(iDrvFile)
        {
            
        }

		protected override void InitChannel(Channel iChannel)
		{
			base.InitChannel(iChannel);

			// These are cleared after base.InitChannel has started them, so this driver never
			// exposes them, whatever the ini flags say.
			smsApi = null;
			textoApi = null;
			dialApi = null;

            mmsSendApi = null;
            dateApi = null;


            fileSystemApi = new MultimediaFileSystem(this);
            if (!fileSystemApi.Mount(iChannel)) fileSystemApi = null;

            phoneVCardApi2 = new LgMeDriver(this);
            if (!phoneVCardApi2.Initialize(iChannel)) phoneVCardApi2 = null;

            simVCardApi = new LgSimDriver(this);
            if (!simVCardApi.Initialize(iChannel)) simVCardApi = null;

            mmsVCardApi = null;
            contactApi = null;
		}

		#region APIs

		public override IPhonebookStore PhoneVCardApi
		{
			get { return phoneVCardApi2; }
		}

		public override IPhonebookStore SimVCardApi
		{
			get { return simVCardApi; }
		}

		public override IFileSystem FileSystemApi
		{
			get { return fileSystemApi; }
		}

		public override IPhonebookStore MmsVCardApi
		{
			get { return mmsVCardApi; }
		}

		#endregion

		protected override Channel CreateChannel(DeviceCatalog.Port iPortInfo)
		{
			Channel channel = null;

			if (iPortInfo.Protocol == DeviceCatalog.ProtocolKind.AT)
			{
				channel = new ConnectionHandle(this, iPortInfo);
				// The Files and VCards feature flags are added to the port info. Ports of any
				// other protocol get no channel at all, and the method returns null for them.
				channel.PortInfo.Features |= DeviceCatalog.PortFeatures.Files | DeviceCatalog.PortFeatures.VCards;
			}

			return channel;
		}

	}
}
