/*
 * Reports the radio access technology of a modem reached over an AT channel, with every command
 * and pattern taken from configuration keys. GetNetworkTechnology sends NETWORK_Q_CMD and matches
 * the reply against NETWORK_Q_REP. It can skip lines and parse a further line, then converts the
 * captured network text into a NetworkTechnology through MapNetworkType. An optional second
 * command can override the result with Hsdpa. The result is cached in Network, and the whole
 * exchange holds the channel's SyncRoot so other users cannot interleave commands.
 */
using App.Contacts;
using App.Contacts2;
using App.Configuration;
using App.Hotspots;
using App.Modem;
using ActiveSync;

namespace App.SyncAt
{
	public class NetworkStatus : IHotspotService
	{
		private AtDriver driver;
		private IConfigStore config;
		private NetworkTechnology network;

		public NetworkTechnology Network
		{
			get
			{
				return this.network;
			}
		}

		public NetworkStatus(AtDriver iDriver, IConfigStore iCfg)
		{
			this.driver = iDriver;
			this.config = iCfg;
		}

		public bool IsHotspotEnabled(Channel iChannel)
		{
			AtChannel r = (AtChannel)iChannel;
			// This returns true for any AtChannel.
			return true;
		}

		public NetworkTechnology MapNetworkType(string val)
		{
			// NETWORK_MAP is a list of {reply text, category} pairs. For example, "{GSM + GPRS,
			// GPRS}" captures val "GSM + GPRS" and cat "GPRS".
			System.Text.RegularExpressions.Match r = System.Text.RegularExpressions.Regex.Match(this.config.GetStringOrDefault("NETWORK_MAP",
					"{NOT DETERMINED, UNKNOWN}, {UMTS, UMTS}, {WCDMA, WCDMA}, {WCDMA + HSDPA, HSDPA}, {WCDMA + HSUPA, HSUPA}, {WCDMA + HSDPA + HSUPA, HSUPA}, {HSDPA, HSDPA}, {GSM + EDGE, EDGE}, {EDGE, EDGE}, {GSM, GSM}, {GSM + GPRS, GPRS}, {GPRS, GPRS}"),
				"{(?<val>[^,]*)\\s*,\\s*(?<cat>[^,]*)}");
			System.Collections.Generic.Dictionary<string, NetworkTechnology> s = new System.Collections.Generic.Dictionary<string, NetworkTechnology>();
			for (; r.Success; r = r.NextMatch())
			{
				string t = r.Groups["cat"].Value;
				string u = r.Groups["val"].Value;
				NetworkTechnology v = NetworkTechnology.NotDetermined;
				// Category names not handled by the switch map to NotDetermined.
				if ((t != null) && (t.Length > 0))
				{
					switch (t)
					{
						case "NO SERVICE":
							v = NetworkTechnology.NoService;
							break;
						case "UNKNOWN":
							v = NetworkTechnology.NotDetermined;
							break;
						case "GSM":
							v = NetworkTechnology.Gsm;
							break;
						case "GPRS":
							v = NetworkTechnology.Gprs;
							break;
						case "EDGE":
							v = NetworkTechnology.Edge;
							break;
						case "WCDMA":
							v = NetworkTechnology.Wcdma;
							break;
						case "UMTS":
							v = NetworkTechnology.Umts;
							break;
						case "HSDPA":
							v = NetworkTechnology.Hsdpa;
							break;
						case "HSUPA":
							v = NetworkTechnology.Hsupa;
							break;
						case "HSDPA-HSUPA":
							v = NetworkTechnology.Hsdpa_hsupa;
							break;
						case "3G":
							v = NetworkTechnology.ThreeG;
							break;
					}
				}

				// Pairs with an empty reply text are dropped. Dictionary.Add throws
				// ArgumentException if the same reply text appears twice.
				if ((u != null) && (u.Length > 0))
				{
					s.Add(u, v);
				}

			}

			// The lookup is exact and case-sensitive. With the default map, unknown text such as
			// the "0" set for a -1 signal yields NotDetermined.
			if (s.ContainsKey(val))
			{
				return s[val];
			}

			return NetworkTechnology.NotDetermined;
		}

		public NetworkTechnology GetNetworkTechnology(Channel iChannel)
		{
			AtChannel r = (AtChannel)iChannel;
			lock (r.SyncRoot)
			{
				string s = this.config.GetStringOrDefault("NETWORK_Q_CMD", "");
				if (!string.IsNullOrEmpty(s))
				{
					string t = r.Query(s);
					int u;
					// An error reply sets NotDetermined, and no OK is read afterwards.
					if (!r.TryParseError(t, out u))
					{
						System.Text.RegularExpressions.Match v = System.Text.RegularExpressions.Regex.Match(t,
							this.config.GetStringOrDefault("NETWORK_Q_REP", ""));
						if (v.Success)
						{
							// NETWORK_LINE_SKIP further reply lines are read and discarded before
							// parsing.
							int w = this.config.ReadInt("NETWORK_LINE_SKIP", 0);
							for (int x = 0; x < w; x++)
							{
								t = r.ReadDefaultReply();
							}
							string y = "NOT DETERMINED";
							string z = this.config.GetStringOrDefault("NETWORK_PARSING_REP", "");
							// When NETWORK_PARSING_REP is set, one more line is read and matched
							// with it, and its network group is used only if that match succeeds.
							// Otherwise the network group comes from the first reply's match.
							if (!string.IsNullOrEmpty(z))
							{
								t = r.ReadDefaultReply();
								v = System.Text.RegularExpressions.Regex.Match(t, z);
								if (v.Success)
								{
									y = v.Groups["network"].Value;
								}

							}
							else
							{
								y = v.Groups["network"].Value;
							}

							// A signal group equal to "-1" replaces the network text with "0".
							if ((v.Groups["signal"] != null) && (v.Groups["signal"].Value == "-1"))
							{
								y = "0";
							}

							this.network = this.MapNetworkType(y);
							s = this.config.GetStringOrDefault("NETWORK_Q_ADD_CMD", "");
							if (!string.IsNullOrEmpty(s))
							{
								if (Log.IsDebug)
								{
									Log.LogDebug(string.Format("NetworkCmd: Process additionnal network command:{0}.", s));
								}
								// The OK ending the first command is consumed before the
								// additional command is sent.
								r.CheckOk();
								t = r.Query(s);
								if (!r.TryParseError(t, out u))
								{
									v = System.Text.RegularExpressions.Regex.Match(t, this.config.GetStringOrDefault("NETWORK_Q_ADD_REP", ""));
									if (v.Success)
									{
										y = v.Groups["hspda_in_progress"].Value;
										if (Log.IsDebug)
										{
											Log.LogDebug(string.Format("NetworkCmd: hspda_in_progress:{0}.", y));
										}
										// Only the exact value "1" upgrades the result to Hsdpa;
										// any other value keeps the mapped technology.
										if (y == "1")
										{
											this.network = NetworkTechnology.Hsdpa;
										}

									}
								}
								else
								{
									Log.LogError("NetworkCmd: Invalid response.");
								}
							}
						}
						else
						{
							this.network = NetworkTechnology.NotDetermined;
						}

						// This reads the OK that closes the last command sent, whether that was
						// the main query or the additional one.
						r.CheckOk();
					}
					else
					{
						this.network = NetworkTechnology.NotDetermined;
					}

				}
				else
				{
					// With no query command configured, Unsupported is cached and returned.
					this.network = NetworkTechnology.Unsupported;
				}

				return this.network;
			}
		}
	}
}
