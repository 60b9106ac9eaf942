/*
 * Runs a SyncML session over an AT channel that is switched into OBEX mode. StartSession adds
 * checks on the SYNCML section and on the AT2OBEX_CMD entry before handing over to the base
 * session setup. The OnOpen and OnClose overrides send the configured switch commands; the base
 * Connect and Disconnect call them around the first and last client. mainSection is set in
 * StartSession and read by both overrides, so StartSession must run first.
 */
using System;
using System.Text.RegularExpressions;
using App.Contacts2;
using App.Core;
using App.Device;
using App.Obex2;
using CountedFields;
using SmartConnect;

namespace App.Contacts
{
    internal class ObexSyncDriver : SyncMlDriver
    {
        public override bool StartSession(PhoneDriver iDriver, Channel iChannel)
        {

            // Only AT channels are accepted, since the OBEX switch is sent as an AT command.
            if (!(typeof(AtChannel).IsAssignableFrom(iChannel.GetType()))) { return false; }
        
            mainSection     = iDriver.IniFile.MainSection;

            syncIni = iDriver.IniFile.GetSection("SYNCML");
            if (syncIni == null || !syncIni.IsTrue("SUPPORTED")) { return false; }

            // An empty AT2OBEX_CMD refuses the session before the base class registers anything.
            if (String.IsNullOrEmpty(mainSection.GetRawString("AT2OBEX_CMD"))) { return false; }

            return base.StartSession(iDriver,iChannel);

        }


        protected override void OnOpen(Channel iChannel)
        {
            if( ! (typeof(AtChannel).IsAssignableFrom(iChannel.GetType())) )                { throw new UnknownException(FileErrorCode.EINVAL , ""); }

            // base.OnOpen stores the channel first, because every step below goes through the
            // channel field.
            base.OnOpen(iChannel);

            try
            {
                if (mainSection.GetBoolOrDefault("AT2OBEX_REQUIRE_RESET", false))
                    ((AtChannel)channel).ResetConnection(false);

                string txt2 = mainSection.GetRawString("AT2OBEX_CMD");
                string txt = ((AtChannel)channel).Query(txt2);
                if (!Regex.Match(txt, mainSection.GetStringOrDefault("AT2OBEX_REP", "CONNECT")).Success)
                {
                    throw ((AtChannel)channel).CreateErrorFromReply(txt);
                }
            }
            catch
            {
                // On any failure the stored channel is cleared through base.OnClose and the
                // exception is rethrown. The derived OnClose and its OBEX-to-AT commands are not
                // run.
                base.OnClose();
                throw;
            }

        }


        protected override void OnClose()
        {
            // reset irda obex to at
            try 
            {
                if( mainSection.IsTrue("OBEX2AT_NEED_RESET") )
                    ((AtChannel)channel).ResetConnection(false);
        
                string txt2 = mainSection.GetRawString("OBEX2AT_CMD");
                if (!String.IsNullOrEmpty(txt2))
                {
                    string txt = ((AtChannel)channel).Query(txt2);

                    // A reply not matching OBEX2AT_REP (default CONNECT) throws, but the finally
                    // block still clears the channel.
                    if (!Regex.Match(txt, mainSection.GetStringOrDefault("OBEX2AT_REP", "CONNECT")).Success)
                    {
                        throw ((AtChannel)channel).CreateErrorFromReply(txt);
                    }
                }

                // OBEX2AT_FLUSH is in seconds; for example, 2 drains pending input for 2000 ms.
                // This goes through a cast that requires the channel to be a ModemPort.
                int flushSec = mainSection.GetIntOrDefault( "OBEX2AT_FLUSH" , 0 );
                if( flushSec > 0 )
                    ((ModemPort)channel).Port.DrainInput(flushSec * 1000);
            }
            finally 
            {
                base.OnClose();
            }
        }

    }
}
