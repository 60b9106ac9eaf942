/*
 * Reads and sets a device's real-time clock over an AT channel. Each command, timeout and reply
 * pattern comes from the config store, with a built-in default used when a key is absent.
 * GetDeviceTime parses the reply through named regex groups and keeps the zone text, which
 * SetDeviceTime later puts into the set command. TryMeasureOffset uses GetDeviceTime to record the
 * device-minus-host difference in whole seconds, which InitialTimeDifferenceInSecs returns.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using App.Configuration;
using App.Contacts;
using App.Contacts2;
using App.Modem;
using CountedFields;

namespace App.Contacts.Phone
{
  public class ClockSync : IDeviceClock
  {
    protected AtDriver driver;
    protected IConfigStore config;
    protected string zone;
    /// <summary>
    /// Device time minus host time in whole seconds, positive when the device clock is ahead; zero
    /// until TryMeasureOffset succeeds.
    /// </summary>
    protected long initialTimeDifference;

    public ClockSync(AtDriver iDriver, IConfigStore iCfg)
    {
      driver = iDriver;
      config = iCfg;
    }

    public bool TryMeasureOffset(Channel iChannel)
    {
      // An empty set-clock command is taken to mean the clock feature is unavailable, so no query
      // is sent.
      if (config.GetStringOrDefault("CCLK_CMD", "") == "")
      {
        return false;
      }

      try
      {
        // Ticks are 100 ns units, so dividing by 10,000,000 gives seconds: a device 90 s ahead
        // gives 900,000,000 ticks / 10,000,000 = 90, truncated toward zero.
        initialTimeDifference = (GetDeviceTime(iChannel).Ticks - DateTime.Now.Ticks) / 10000000;
        return true;
      }
      catch (Exception) { }
      // Any failure while querying or parsing, including a reply that does not match, ends here as
      // false.
      return false;
    }

    public DateTime GetDeviceTime(Channel iChannel)
    {
      AtChannel c = (AtChannel)iChannel;
      int timeout = int.Parse(config.GetStringOrDefault("CCLK_Q_TO", "10000"));
      string reply = c.SendCommand(config.GetStringOrDefault("CCLK_Q_CMD", @"AT+CCLK?"), timeout);
      // The default pattern matches only an empty reply, so CCLK_Q_REP must supply groups y, m, d,
      // H, M, S and optionally Z.
      Match m = Regex.Match(reply, config.GetStringOrDefault("CCLK_Q_REP", @"^$"));
      if (m.Success)
      {
        c.CheckOk();
        zone = m.Groups["Z"].Value;
        // A four-digit year is used as is; any other length is added to 2000, so a two-digit 31
        // becomes 2031.
        return new DateTime(
          m.Groups["y"].Length == 4 ?
            int.Parse(m.Groups["y"].Value) : int.Parse(m.Groups["y"].Value) + 2000,
          int.Parse(m.Groups["m"].Value),
          int.Parse(m.Groups["d"].Value),
          int.Parse(m.Groups["H"].Value),
          int.Parse(m.Groups["M"].Value),
          int.Parse(m.Groups["S"].Value)
        );
      }
      else
      {
        throw c.CreateErrorFromReply(reply);
      }
    }

    public void SetDeviceTime(Channel iChannel, DateTime iDate)
    {
      AtChannel c = (AtChannel)iChannel;

      string format = config.GetStringOrDefault("CCLK_FORMAT", @"yy/MM/dd,HH:mm:ss");
      // iDate is formatted. Each non-digit character is then replaced
      // by the matching character of the format.
      string sdate = iDate.ToString(format);
      StringBuilder sd = new StringBuilder("");
      if (sdate.Length == format.Length)
      {
        for (int i = 0; i < format.Length; i++)
        {
          // Digits come from the formatted date, and every other position takes the format's own
          // character, so a culture that renders '/' as '.' still sends '/'. When the lengths
          // differ, nothing is appended and {date} becomes empty.
          sd.Append((sdate[i] >= '0' && sdate[i] <= '9') ? sdate[i] : format[i]);
        }
      }

      sdate = sd.ToString();
      // {Z} is the zone from the latest GetDeviceTime call, so reading the clock first keeps the
      // device's zone.
      string at = config.GetStringOrDefault("CCLK_CMD", "{date}{Z}").Replace("{date}", sdate).Replace("{Z}", zone);
      
      int timeout = int.Parse(config.GetStringOrDefault("CCLK_TO", "10000"));
      string reply = c.SendCommand(at, timeout);
      Match m = Regex.Match(reply, config.GetStringOrDefault("CCLK_REP", @"^OK$"));
      if (!m.Success)
      {
        throw c.CreateErrorFromReply(reply);
      }
    }

    public long InitialTimeDifferenceInSecs
    {
      get { return initialTimeDifference; }
    }
  }
}
