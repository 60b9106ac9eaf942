using App.Configuration;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts2;
using App.Modem;

namespace DriveSwitching
{
    /// <summary>
    /// Sends the multiplexer initialization commands on an AT channel.
    /// </summary>
    public class MuxInitializer : IChannelCapabilities
    {
        private AtDriver     m_Driver;
        private IConfigStore m_Config;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="iDriver"></param>
        /// <param name="iCfg"></param>
        public MuxInitializer(AtDriver iDriver, IConfigStore iCfg)
        {
            m_Driver = iDriver;
            m_Config = iCfg;
        }

        public bool InitializeMux(Channel iChannel)
        {
            // The result of SendMuxInitCommands is ignored, so the mux commands are sent here but this
            // always reports true even when they fail.
            SendMuxInitCommands(iChannel);
            return true;
        }

        public bool SendMuxInitCommands(Channel iChannel)
        {
            AtChannel atChannel = (AtChannel)iChannel;

            // The channel lock keeps the init query and its OK check from interleaving with other
            // commands on the same channel.
            lock (atChannel.SyncRoot)
            {
                // An empty or missing INIT_MUX_CMDS means nothing is sent and the channel is
                // reported as not receiving.
                string initCmds = m_Config.GetStringOrDefault("INIT_MUX_CMDS", "");
                if (!string.IsNullOrEmpty(initCmds))
                {
                    string reply = atChannel.Query(initCmds);
                    int error;
                    // A parsed error code means failure; CheckOk is only consumed on the success
                    // path.
                    if (!atChannel.TryParseError(reply, out error))
                    {
                        atChannel.CheckOk();
                        return true;
                    }
                }
                return false;
            }
        }

        public bool CanStore(Channel iChannel)
        {
            AtChannel atChannel = (AtChannel)iChannel;

            lock (atChannel.SyncRoot)
            {
                return false;
            }
        }
    }
}
