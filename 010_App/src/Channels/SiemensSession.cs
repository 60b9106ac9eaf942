using System;
using System.Threading;
using System.Diagnostics;
using System.Text.RegularExpressions;

using App.Storage;
using App.Contacts;
using App.Contacts.Sim;
using App.Contacts2;
using App.Modem;

namespace Channels
{
	public class SiemensSession : SyncObex
	{
		public SiemensSession( AtDriver iDriver ) : base( iDriver )
		{
		}

		public override void ConnectWithTimeout( Channel iChannel, string iService, int iTimeout )
		{
			Thread.Sleep(100);

			for(int r=0; r<3; r++)
			{
				try
				{
					string s = ((AtChannel)iChannel).SendCommand("AT^SQWE=0",6000);
					if( System.Text.RegularExpressions.Regex.Match(s,"OK").Success )
					{
						((AtChannel)iChannel).SendCommand("AT^SQWE=3",6000);
						break;
					}
				}
				catch(DeviceNotFoundException)
				{
					if( r>=2)
					{
						Trace.WriteLine("SiemensObex.Connect -> Failed");
						throw;
					}
				
					Trace.WriteLine("SiemensObex.ResetConnection");
					((AtChannel)iChannel).DropDtr();
					((AtChannel)iChannel).DropDtr();	// On change le cfg du port serie 2 fois
											// la premiere fois ne change peut-etre pas le CD flag.
				}
			}

			Thread.Sleep(100);
			ConnectInternal( iChannel, (iService==null) ? "IRMC-SYNC" : iService, iTimeout, false );

			ObexSession.ResetConnection();
			// Certains téléphones ne sont pas en mode PhoBook et Agenda, on y force le mode !
			ObexSession.MarkSingleResponse();
			ObexSession.UseGetForBody();
		}

		public override void Disconnect()
		{
			lock( Channel.SyncRoot )
			{
				try
				{
					if( ObexSession.Disconnect() )
						((AtChannel)Channel).ResetAndInitialize();	// On y va directement avec le reset, autant envoyer un OBEX Abort avant.
											// Par contre si la liaison n'est pas en Obex, l'abort ca ne va pas passer !
				}
				catch(Exception)
				{
					// ATTENTION : Certains téléphones lorsqu'ils sont en AtoO, fontent la gueule au reset => exception
					// mais ils sont bien repasses en AT.
					Trace.WriteLine("SiemensObex.Disconnect() Error");
				}
				((AtChannel)Channel).DropDtr();
				ObexSession = null;
			}
		}
		

	}

}
