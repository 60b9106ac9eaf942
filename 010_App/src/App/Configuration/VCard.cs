/*
 * Reads and writes vCard-style text blocks (BEGIN, lines of NAME;PARAMS:VALUE, END) and keeps each
 * block as an ordered list of VCardField objects. Reading runs Read, which calls ReadLine once per
 * logical line; ReadLine unfolds continuation lines, splits the parameters, decodes
 * quoted-printable or base64 payloads and turns the bytes into text using CHARSET, the card
 * version or the default v2 encoding. Read then moves the stream back by whatever its LineReader
 * buffered, so the next Read starts at the next card. Writing runs WriteCard, which calls
 * WriteField per field; WriteField picks parameters and encoding from EncoderSettings and folds
 * lines at MaxLineLength. Static helpers convert dates and durations, and ReadFrom/WriteTo give a
 * compact binary form.
 */
using System.Collections.Generic;

using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using DriveSwitching;
using App.Contacts2;

namespace App.Configuration
{
  ///<summary>
  ///Supported VCard 3.0
  ///</summary>
  public class VCard
  {
    /// <summary>
    /// Reads cards one after another until Read returns false. Any exception, including a missing
    /// file, ends the loop, and the cards gathered so far are returned, so a failure yields a
    /// shorter or empty array rather than a throw.
    /// </summary>
    public static VCard[] LoadFile(string iFilePath)
    {
      var cards = new List<VCard>();
      try
      {
        using (var fs = new FileStream(iFilePath,
          FileMode.Open,
          FileAccess.Read))
        {
          // A new VCard is made for each round because Read clears its fields; the last instance,
          // whose Read returned false, is dropped.
          for (VCard vcard = new VCard(); vcard.Read(fs); vcard = new VCard())
          {
            cards.Add(vcard);
          }
        }
      }
      catch (Exception)
      {
        return cards.ToArray();
      }
      return cards.ToArray();
    }
    public static string FormatDate(DateTime iDate)
    {
      return iDate.ToString("yyyyMMdd");
    }

    public static string FormatDateTime(DateTime iDate)
    {
      // The Kind of iDate is not examined: the digits are written as given and the "Z" suffix is
      // appended regardless.
      return iDate.ToString("yyyyMMdd") + "T" + iDate.ToString("HHmmss") + "Z";
    }

    /// <summary>
    /// Uses fixed 365-day years, 30-day months and 7-day weeks, the same lengths ParseDatePart adds
    /// back. Example: 400 days and 90 minutes gives 1Y (rest 35), 1M (rest 5), 5D, then T1H30M, so
    /// the result is "P1Y1M5DT1H30M". Zero and negative durations give just "P".
    /// </summary>
    public static string FormatDuration(TimeSpan iDuration)
    {
      string str = "P";
      int days = iDuration.Days;
      if (days >= 365)
      {
        str += days / 365 + "Y";
        days = days % 365;
      }

      if (days >= 30)
      {
        str += days / 30 + "M";
        days = days % 30;
      }

      if (days >= 7)
      {
        str += days / 7 + "W";
        days = days % 7;
      }

      if (days > 0)
        str += days + "D";

      // Keeps only the part below one whole day, which becomes the T section.
      TimeSpan t = iDuration.Subtract(new TimeSpan(iDuration.Days, 0, 0, 0, 0));
      if (t.TotalSeconds > 0)
      {
        str += "T";

        if (t.Hours > 0)
          str += t.Hours + "H";

        if (t.Minutes > 0)
          str += t.Minutes + "M";

        if (t.Seconds > 0)
          str += t.Seconds + "S";
      }

      return str;
    }

    /// <summary>
    /// Reads tokens such as "2H30M" from the text after 'T'. A repeated letter overwrites the
    /// earlier value, and empty text gives zero.
    /// </summary>
    private static TimeSpan ParseTimePart(string iDuration)
    {
      int hour = 0;
      int minute = 0;
      int second = 0;

      for (Match m = Regex.Match(iDuration, @"(?<val>\d+)(?<typ>[HMS])"); m.Success; m = m.NextMatch())
      {
        int num = int.Parse(m.Groups[@"val"].Value);
        switch (m.Groups[@"typ"].Value)
        {
          case "H":
            hour = num;
            break;
          case "M":
            minute = num;
            break;
          case "S":
            second = num;
            break;
        }
      }

      return new TimeSpan(hour, minute, second);
    }

    /// <summary>
    /// Sums the date tokens into days: "1Y1M5D" gives 365 + 30 + 5 = 400 days.
    /// </summary>
    private static TimeSpan ParseDatePart(string iDuration)
    {
      int day = 0;

      for (Match m = Regex.Match(iDuration, @"(?<val>\d+)(?<typ>[YMWD])"); m.Success; m = m.NextMatch())
      {
        int num = int.Parse(m.Groups[@"val"].Value);
        switch (m.Groups[@"typ"].Value)
        {
          case "Y":
            day += num * 365;
            break;
          case "M":
            day += num * 30;
            break;
          case "W":
            day += num * 7;
            break;
          case "D":
            day += num;
            break;
        }
      }

      return new TimeSpan(day, 0, 0, 0);
    }

    public static TimeSpan ParseDuration(string iDuration)
    {
      // The split at the first 'T' is needed because 'M' means months before it and minutes after
      // it. Example: "P1DT2H" gives "1D" and "2H", so the result is one day plus two hours. Text
      // without 'P' gives a zero TimeSpan.
      Match m = Regex.Match(iDuration, @"P(?<P>[^T]*)(T(?<T>.*))?");
      if (!m.Success) return new TimeSpan();
      return ParseDatePart(m.Groups["P"].Value).Add(ParseTimePart(m.Groups["T"].Value));
    }

    public static DateTime ParseDate(string iDate)
    {
      // Any non-digit run may separate the parts, so both compact and dash/colon-separated forms
      // match.
      Match m = Regex.Match(iDate,
        @"^(?<y>\d\d\d\d)[^\d]*(?<m>\d\d)[^\d]*(?<d>\d\d)T(?<H>\d\d)[^\d]*(?<M>\d\d)[^\d]*(?<S>\d\d)");
      if (m.Success)
      {
        try
        {
          // An all-zero date maps to DateTime.MinValue instead of throwing in the constructor.
          if (m.Groups["y"].Value == "0000" &&
              m.Groups["m"].Value == "00" &&
              m.Groups["d"].Value == "00")
            return DateTime.MinValue;

          DateTime d = new DateTime(int.Parse(m.Groups["y"].Value),
                                    int.Parse(m.Groups["m"].Value),
                                    int.Parse(m.Groups["d"].Value),
                                    int.Parse(m.Groups["H"].Value),
                                    int.Parse(m.Groups["M"].Value),
                                    int.Parse(m.Groups["S"].Value));

          // A value without 'Z' is read as local time and converted to UTC; a value with 'Z' is
          // returned unchanged.
          if (iDate.IndexOf('Z') == -1)
            return d.ToUniversalTime();
          else
            return d;
        }
        catch
        {
          // Out-of-range components throw in the DateTime constructor; the throw lands here, gets
          // logged, and the method falls through to MinValue.
          if (!String.IsNullOrEmpty(iDate))
            Log.LogWarning("Bad Date format in VCARD : {0}", new object[] { iDate });
        }
      }
      else
      {
        try
        {
          // This date-only form is returned as is, with no UTC conversion. An all-zero date here
          // throws, is logged, and gives MinValue.
          m = Regex.Match(iDate,
            @"^(?<y>\d\d\d\d)[^\d]*(?<m>\d\d)[^\d]*(?<d>\d\d)");
          if (m.Success)
          {
            return new DateTime(
              int.Parse(m.Groups["y"].Value),
              int.Parse(m.Groups["m"].Value),
              int.Parse(m.Groups["d"].Value));
          }
        }
        catch
        { }
        if (!String.IsNullOrEmpty(iDate))
          Log.LogWarning("Bad Date format in VCARD : {0}", new object[] { iDate });
      }
      return DateTime.MinValue;
    }



    /// <summary>
    /// Used to decode version-2 fields that carry no CHARSET. The static fallbackEncoding is
    /// already initialized when this instance initializer runs, despite being declared below it.
    /// </summary>
    protected Encoding v2Encoding = fallbackEncoding;
    protected static Encoding fallbackEncoding = Encoding.GetEncoding(0);

    /// <summary>
    /// Ordered VCardField list; duplicate names are allowed, and writing keeps this order.
    /// </summary>
    protected ArrayList fieldList;
    /// <summary>
    /// Set from iDisableEncoding on every Read. When true, ReadLine accepts lines without ':' and
    /// keeps CHARSET/ENCODING as ordinary properties.
    /// </summary>
    protected bool ignoreParams;
    protected string currentClassName = "";

    public VCard()
    {
      fieldList = new ArrayList();
    }

    public void ClearFields()
    {
      fieldList.Clear();
    }

    /// <summary>
    /// Read from Binary Reader
    /// </summary>
    /// <param name="iBr">BinaryReader</param>
    public void ReadFrom(BinaryReader iBr)
    {
      // The leading Int16 is read and discarded; WriteTo always writes 0 there.
      iBr.ReadInt16(); //VCard Size
      fieldList.Clear();
      int n = iBr.ReadInt16();
      for (int i = 0; i < n; i++)
      {
        VCardField field = new VCardField(iBr);
        fieldList.Add(field);
      }
    }

    public void WriteTo(BinaryWriter iBw)
    {
      iBw.Write((Int16)0);
      //VCard Size
      iBw.Write((Int16)fieldList.Count);
      foreach (VCardField field in fieldList)
        field.WriteTo(iBw);
    }

    public void AddField(VCardField iField)
    {
      fieldList.Add(iField);
    }

    /// <summary>
    /// The name is the text up to the first '=', and the value is the rest, trimmed: "TYPE=HOME"
    /// gives ("TYPE", "HOME"), while a bare "HOME" gives ("HOME", null). Empty input throws, which
    /// is why ReadLine skips empty segments.
    /// </summary>
    protected static VCardProperty ParseProperty(string iProp)
    {
      string value = null;
      Match m = Regex.Match(iProp, @"^(?<name>[^=]+)=(?<value>.*)$");
      if (m.Success)
      {
        value = m.Groups["value"].Value.Trim();
      }
      else
      {
        m = Regex.Match(iProp, @"^(?<name>.+)$");
        if (!m.Success) throw new Exception();
      }

      string name = m.Groups["name"].Value;

      return new VCardProperty(name.Trim(), value);
    }

    protected static byte[] DecodeQuotedPrintable(string iDataRead, LineReader iStream)
    {
      StringBuilder text = new StringBuilder();

      // A trailing '=' is a soft line break: it is dropped and the next physical line is joined
      // on, repeating until a line does not end with '='.
      while (iDataRead.Length > 0 &&
             iDataRead[iDataRead.Length - 1] == '=')
      {
        text.Append(iDataRead.Substring(0, iDataRead.Length - 1));
        iDataRead = iStream.ReadLine();
      }
      text.Append(iDataRead);
      return EncodingBase.QuotedPrintable.GetBytes(text.ToString());
    }

    protected static byte[] DecodeBase64(string iDataRead, LineReader iStream)
    {
      StringBuilder text =
        new StringBuilder(iDataRead.TrimEnd(new char[] { ' ', '\t' }));
      // Following lines that start with a space or tab belong to the same payload; they are
      // appended with that whitespace removed.
      while (iStream.Peek() == ' ' ||
          iStream.Peek() == '\t')
      {
        text.Append(iStream.ReadLine().Trim(new char[] { ' ', '\t' }));
      }

      // Convert Base64 string to bytes
      return EncodingBase.Base64.GetBytes(text.ToString());
    }

    /// <summary>
    /// Returns one logical field, or a field with an empty Name when the input is exhausted, which
    /// Read treats as end of input.
    /// </summary>
    protected VCardField ReadLine(LineReader iStream, int iVersion, bool iDisableEncoding)
    {
      string line = "";
      Match m = null;
      while (true)
      {
        while (line.Length == 0)
        {
          if (iStream.Peek() >= 0)
          {
            line = iStream.ReadLine();
          }
          else
            break;

          // Folded continuation lines are joined on, with their leading whitespace removed.
          while (iStream.Peek() == ' ' || iStream.Peek() == '\t')
            line += iStream.ReadLine().TrimStart();
        }

        if (line.Length == 0 && iStream.Peek() < 0)
        {
          return new VCardField();
        }

        // Example: "TEL;TYPE=CELL:123" gives name "TEL", properties ";TYPE=CELL" and value "123".
        // Lines that do not match are logged and skipped, and the loop reads on.
        m = Regex.Match(line, @"^(?<name>[^\[\]=:,;]+)(?<properties>[^:]*):(?<value>.*)$");
        if (m.Success) break;
        if (ignoreParams)
        {
          // With ignoreParams, a line without ':' is still accepted, with an empty value.
          m = Regex.Match(line, @"^(?<name>[^\[\]=:,;]+)(?<properties>.*)$");
          if (m.Success) break;
        }
        Log.LogWarning("Error parsing line in Vcard:" + line);
        line = "";
      }


      VCardField field = new VCardField();
      field.Name = m.Groups["name"].Value;
      string properties = m.Groups["properties"].Value;
      string value = m.Groups["value"].Value;

      string encodingName = "";
      string charset = "";
      // [^;]* also produces empty matches between and after semicolons; these are skipped below.
      m = Regex.Match(properties, @"[^;]*");
      while (m.Success)
      {
        if (m.Value != "")
        {
          VCardProperty property = ParseProperty(m.Value);
          // CHARSET and ENCODING are consumed rather than stored, so WriteField regenerates them
          // from its own settings.
          if (property.Name == "CHARSET" && !ignoreParams)
            charset = property.Value;
          else if (property.Name == "ENCODING" && !ignoreParams)
            encodingName = property.Value;
          else
            field.AddProperty(property);
        }
        m = m.NextMatch();
      }

      byte[] data = null;
      if (encodingName == "QUOTED-PRINTABLE")
      {
        data = DecodeQuotedPrintable(value, iStream);
      }
      else if (encodingName == "BASE64")
      {
        data = DecodeBase64(value, iStream);
      }
      else
      {
        // EncodingBase.Byte is the same mapping Read gives the LineReader, so the bytes of the raw
        // value are recovered before charset decoding.
        data = EncodingBase.Byte.GetBytes(value);
      }
      field.Bytes = data;


      Encoding encoding = null;
      if (charset.Length != 0)
      {
        // Names other than five characters long are checked for UTF-8/UTF-7 after upper-casing and
        // removing dashes, so "utf8" matches. A five-character name such as "utf-8" goes to
        // Encoding.GetEncoding, and an unknown name falls back to ASCII.
        if (charset.Length != 5)
        {
          string iCharSet = charset.ToUpper().Replace("-", "");
          if (iCharSet.IndexOf("UTF8") != -1)
            encoding = Encoding.UTF8;
          else if (iCharSet.IndexOf("UTF7") != -1)
            encoding = Encoding.UTF7;
        }
        if (encoding == null)
        {

          try
          {
            encoding = Encoding.GetEncoding(charset);
          }
          catch
          {
            encoding = null;
          }
        }
        if (encoding == null)
          encoding = Encoding.ASCII;
      }
      else if (encodingName == "BASE64")
      {
        // A base64 field without CHARSET keeps only its bytes; Text is not set.
        encoding = null;
      }
      else if (iVersion >= 3)
      {
        encoding = Encoding.UTF8;
      }
      else
      {
        encoding = v2Encoding;
      }


      try
      {
        if (encoding != null)
        {
          string s = encoding.GetString(data);
          // Turns both CRLF and bare LF into the platform newline: first collapse to "\n", then
          // expand every "\n".
          s = s.Replace(Environment.NewLine, "\n").
              Replace("\n", Environment.NewLine);
          field.Text = s;
        }
      }
      catch (ApplicationException)
      {
      }

      // Unescapes the text: "\;" becomes ';' by way of a temporary marker, an unescaped ';'
      // becomes '\x1' so that component separators stay distinct from literal semicolons, and "\,"
      // becomes ','. WriteField reverses this.
      if (field.IsText && !iDisableEncoding)
      {
        field.Text =
          field.Text.Replace("\\;", "<kestrel>").
                  Replace(";", "\x1").Replace("<kestrel>", ";").
                  Replace("\\,", ",");
      }

      return field;
    }

    protected virtual string ClassName
    {
      get { return "VCARD"; }
    }

    protected virtual string SubClassName
    {
      get { return ""; }
    }

    public bool Read(Stream iStream)
    {
      return Read(iStream, false);
    }

    /// <summary>
    /// Each pass handles one block. A first line of END:ClassName is the outer END left over after
    /// a nested block stopped the previous Read, so it is skipped and the loop runs again. A second
    /// END in a row, or end of input, returns false.
    /// </summary>
    public bool Read(Stream iStream, bool iDisableEncoding)
    {
      bool finished = true;
      int endCount = 0;
      do
      {
        ignoreParams = iDisableEncoding;
        ClearFields();
        // A new LineReader is made on each pass. It reads ahead, so the stream is moved back below
        // by UnreadBufferLen, which requires a seekable stream.
        LineReader st = new LineReader(iStream, EncodingBase.Byte);
        // Fields before a VERSION line are decoded with version-2 rules.
        int iVersion = 2;
        VCardField begin = ReadLine(st, iVersion, iDisableEncoding);
        bool isCard = true;
        if (begin.Name.Length == 0) return false;
        if (begin.Name == "END" && begin.Text == ClassName)
        {
          endCount++;
          if (endCount >= 2) return false;
          isCard = false;
          finished = false;
          //Read next
        }
        if (isCard)
        {
          if (begin.Name != "BEGIN")
          {
            Log.LogWarning("Invalid VCard Format");
            return false;
          }
          currentClassName = begin.Text;
          finished = true;

          VCardField field = ReadLine(st, iVersion, iDisableEncoding);
          while (field.Name.Length != 0)
          {
            if (field.Name == "VERSION")
            {
              // Only the first character counts: "3.0" gives 3 and "2.1" gives 2.
              iVersion = field.Text[0] - '0';
              //VCALENDAR uses version 1.0 (and is in fact 2.0)
              if (iVersion == 1 && ClassName == "VCALENDAR")
                iVersion = 2;
            }
            // A nested BEGIN only updates currentClassName, and its fields join the same list. The
            // first END of any kind stops reading.
            if (field.Name == "BEGIN")
            {
              currentClassName = field.Text;
              //Read next
            } else if (field.Name == "END")
            {
              break;
            }
            else
            {
              if (field.Name == "URL" && field.Text.Length > 1)
              {
                byte[] urlBytes = System.Text.Encoding.Default.GetBytes(field.Text);
                // URL text longer than one character is kept only if its first two bytes in
                // Encoding.Default are not both zero.
                if (urlBytes[0] != 0 || urlBytes[1] != 0)
                {
                  fieldList.Add(field);
                }
              }
              else
              {
                fieldList.Add(field);
              }
            }

            field = ReadLine(st, iVersion, iDisableEncoding);
          }
          // Input ran out before an END; the fields read so far are kept, and Read still returns
          // true.
          if (field.Name.Length == 0)
            Log.LogWarning("Invalid VCard Format 2");
        }

        //unread
        iStream.Position = iStream.Position - st.UnreadBufferLen;
      } while (!finished);

      return true;
    }

    /// <summary>
    /// No fold is placed at a space or tab, because ReadLine strips leading whitespace from
    /// continuation lines. In quoted-printable, no fold goes within two characters after '=', so an
    /// "=XX" escape is never split.
    /// </summary>
    protected static bool CanBreakAt(string iStr, int iPos, bool iQP)
    {
      if (iStr[iPos] == ' ' || iStr[iPos] == '\t')
        return false;

      if (iQP && iPos > 0)
      {
        if (iStr[iPos - 1] == '=')
          return false;
        if (iPos > 1 && iStr[iPos - 2] == '=')
          return false;
      }

      return true;
    }

    protected static void WriteField(VCardField iField,
        TextWriter iStream, EncoderSettings iParams)
    {
      StringBuilder line = new StringBuilder();
      line.Append(iField.Name);

      // The list is shallow-cloned, so the CHARSET/ENCODING entries added below do not change the
      // field itself.
      ArrayList properties = (ArrayList)iField.Properties.Clone();
      string charsetName = iParams.FieldsEncoding.BodyName;
      if (iParams.EncodingNameIsUpperCase)
        charsetName = charsetName.ToUpper();

      bool iQuotedPrintable = false;
      bool iBase64 = false;

      string str = null;
      if (iField.IsText)
      {
        str = iField.Text;
        if(iParams.Version < VCardVersion2.vCard30)
        {
          //Automatically add quoted printable 
          //if the total line length is superior to permitted length
          //or if more than one line
          //or if the field contains an extended character
          //Only in version 2

          if(!iParams.SupportLongLines && iField.Text.Length > 40)
            iQuotedPrintable = true;
          iQuotedPrintable = iQuotedPrintable ||
                             (iField.Text.IndexOf('\n') >= 0);

          if (!iQuotedPrintable && !iParams.Support8Bits)
          {
            string text = iField.Text;
            for (int i = 0, n = text.Length; i < n; i++)
            {
              char ch = text[i];
              // Any character above 128 forces quoted-printable when 8-bit output is not
              // supported.
              if (ch > 128)
              {
                iQuotedPrintable = true;
                break;
              }
            }
          }


          if (iQuotedPrintable)
          {
            properties.Add(new VCardProperty("CHARSET", charsetName));
            properties.Add(new VCardProperty("ENCODING", "QUOTED-PRINTABLE"));
          }
          else if (str != Encoding.ASCII.GetString(
            Encoding.ASCII.GetBytes(str)))
          {
            properties.Add(new VCardProperty("CHARSET", charsetName));
          }
        }
        else
        {
          // From 3.0 on, line breaks are written as a literal "\n".
          str = str.Replace("\r\n", "\\n");
          str = str.Replace("\n", "\\n");
        }

        // Reverses ReadLine's unescaping: literal ';' gets a backslash, and '\x1' becomes the
        // separator ';' again.
        str = str.Replace(";", "\\;").Replace("\x1", ";");
        if (iParams.Version >= VCardVersion2.vCard30)
        {
          str = str.Replace(",", "\\,");
        }
        
      }
      else
      {
        properties.Add(new VCardProperty("ENCODING", "BASE64"));
        iBase64 = true;
      }

      foreach (VCardProperty property in properties)
      {
        string propertyName = property.Name;
        string propertyValue = property.Value;
        // In 3.0, a parameter without a value is written as TYPE=name, so ";HOME" becomes
        // ";TYPE=HOME".
        if (iParams.Version == VCardVersion2.vCard30 && propertyValue == null)
        {
          propertyValue = propertyName;
          propertyName = "TYPE";
        }

        string propertyText = ";" + propertyName;

        if (propertyValue != null)
          propertyText += "=" + propertyValue;

        // A parameter that would push the header past MaxLineLength - 1 starts a new folded line
        // beginning with a space.
        if (propertyText.Length + line.Length < iParams.MaxLineLength - 1)
          line.Append(propertyText);
        else
        {
          iStream.WriteLine(line.ToString());
          line.Remove(0, line.Length);
          line.Append(" " + propertyText);
        }
      }

      line.Append(":");

      if (iBase64)
      {
        //Encode Base64
        str = EncodingBase.Base64.GetString(iField.Bytes);
      }
      else if (iQuotedPrintable)
      {
        str = EncodingBase.QuotedPrintable.GetString(
          iParams.FieldsEncoding.GetBytes(str));
      }

      // Folds while the value's byte count plus the pending prefix reaches MaxLineLength. breakPos
      // starts at the room left, steps back while the position is unbreakable and the chunk is
      // still too long, then steps forward past any unbreakable positions.
      while (iParams.FieldsEncoding.GetByteCount(str)
        + line.Length >= iParams.MaxLineLength
        && str.Length > 0)
      {
        int breakPos = iParams.MaxLineLength - line.Length;
        if (breakPos > str.Length - 1) breakPos = str.Length - 1;

        while (breakPos > 0
          && !CanBreakAt(str, breakPos, iQuotedPrintable))
        {
          if (iParams.FieldsEncoding.GetByteCount(str.Substring(0, breakPos))
            + line.Length >= iParams.MaxLineLength)
          {
            breakPos--;
            continue;
          }
          break;
        }

        while (breakPos < str.Length
          && !CanBreakAt(str, breakPos, iQuotedPrintable))
        {
          breakPos++;
        }

        iStream.Write(line.ToString());
        iStream.Write(str.Substring(0, breakPos));
        // A quoted-printable chunk with more text after it ends with a soft-break '='. Other
        // continuations begin with a space instead.
        if (iQuotedPrintable && breakPos < str.Length)
          iStream.WriteLine("=");
        else
          iStream.WriteLine("");
        str = str.Substring(breakPos, str.Length - breakPos);
        line.Remove(0, line.Length);
        if (str.Length != 0 && !iQuotedPrintable)
          line.Append(" ");
      }

      if (iParams.FieldsEncoding.GetByteCount(str) + line.Length > 0)
      {
        iStream.Write(line.ToString());
        iStream.WriteLine(str);
        // Base64 data is followed by an empty line.
        if (iBase64)
          iStream.WriteLine("");
      }
    }

    public void Write(Stream iStream)
    {
      WriteCard(iStream, new EncoderSettings());
    }

    public void WriteCard(Stream iStream, EncoderSettings iParams)
    {
      VCardVersion2 version = iParams.Version;

      long startPosition = iStream.Position;
      StreamWriter writer =
        new StreamWriter(iStream, Encoding.UTF8);
      // The early Flush lets the writer emit any encoding preamble now, and moving the position
      // back makes the card text overwrite those bytes.
      writer.Flush();
      iStream.Position = startPosition;

      if (SubClassName == "")
      {
        writer.WriteLine("BEGIN:" + ClassName);
        switch (ClassName)
        {
          case "VCARD":
            writer.WriteLine("VERSION:" + 
                         (version == VCardVersion2.vCard30 ? "3.0" : "2.1"));
            break;
          // VCALENDAR is written as version 1.0 with 2.1 rules; the settings are copied with only
          // the version changed.
          case "VCALENDAR":
            writer.WriteLine("VERSION:1.0");
            version = VCardVersion2.vCard21;
            iParams = new EncoderSettings(version)
            {
              FieldsEncoding = iParams.FieldsEncoding,
              EncodingNameIsUpperCase = iParams.EncodingNameIsUpperCase,
              SupportLongLines = iParams.SupportLongLines,
              Support8Bits = iParams.Support8Bits,
              MaxLineLength = iParams.MaxLineLength
            };
            break;
          default:
            // An unknown class name is logged, but the fields and END are still written.
            Log.LogError("Can not parse VCard of type {0}", new object[] { ClassName });
            break;
        }
      }
      else
      {
        writer.WriteLine("BEGIN:" + SubClassName);
      }

      // VERSION fields are skipped because the header writes its own.
      foreach (VCardField field in Fields)
        if (field.Name != "VERSION")
          WriteField(field, writer, iParams);


      if (SubClassName != "")
      {
        writer.WriteLine("END:" + SubClassName);
      }
      else
      {
        writer.WriteLine("END:" + ClassName);
      }

      // The writer is flushed but not disposed, so iStream stays open for the caller.
      writer.Flush();
    }

    public override string ToString()
    {
      return ToText(VCardVersion2.vCard21);
    }

    public string ToText(VCardVersion2 VCardVersion)
    {
      return EncodingBase.Byte.GetString(ToBytes(VCardVersion));
    }

    public byte[] ToBytes()
    {
      return ToBytes(VCardVersion2.vCard21);
    }

    public byte[] ToBytes(VCardVersion2 VCardVersion)
    {
      MemoryStream mm = new MemoryStream();
      WriteCard(mm, new EncoderSettings(VCardVersion));
      return mm.ToArray();
    }

    /// <summary>
    /// Remove existing field
    /// </summary>
    /// <param name="iField">Field</param>
    public void RemoveField(VCardField iField)
    {
      // Removes only the first matching instance.
      fieldList.Remove(iField);
    }

    public void RemoveFieldsNamed(string iName)
    {
      for (int i = 0; i < fieldList.Count; i++)
      {
        if (((VCardField)fieldList[i]).Name == iName)
        {
          fieldList.RemoveAt(i);
          // Steps back so the element that shifted into slot i is checked too.
          i--;
        }
      }
    }

    /// <summary>
    /// Renames only the first field with the name.
    /// </summary>
    public bool RenameField(string iName, string iNewName)
    {
      for (int i = 0; i < fieldList.Count; i++)
      {
        if (((VCardField)fieldList[i]).Name == iName)
        {
          ((VCardField)fieldList[i]).Name = iNewName;

          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Only the first field with the name is considered; if that field is binary, the default is
    /// returned even when a later field with the same name holds text.
    /// </summary>
    public string GetTextOr(string iName, string iDefaultValue)
    {
      for (int i = 0; i < fieldList.Count; i++)
      {
        if (((VCardField)fieldList[i]).Name == iName)
        {
          if (((VCardField)fieldList[i]).IsText)
            return ((VCardField)fieldList[i]).Text;
          return iDefaultValue;
        }
      }
      return iDefaultValue;
    }

    public string GetText(string iName)
    {
      return GetTextOr(iName, "");
    }


    public byte[] GetFieldBytes(string iName)
    {
      for (int i = 0; i < fieldList.Count; i++)
      {
        if (((VCardField)fieldList[i]).Name == iName)
        {
          return ((VCardField)fieldList[i]).Bytes;
        }
      }

      return null;
    }

    public VCardField GetField(string iName)
    {
      for (int i = 0; i < fieldList.Count; i++)
        if (((VCardField)fieldList[i]).Name == iName)
        {
          return (VCardField)fieldList[i];
        }

      return null;
    }

    /// <summary>
    /// Returns matches in list order, or an empty array when there are none.
    /// </summary>
    public VCardField[] GetFields(string iName)
    {
      ArrayList result = new ArrayList();
      for (int i = 0; i < fieldList.Count; i++)
      {
        if (((VCardField)fieldList[i]).Name == iName)
        {
          result.Add(fieldList[i]);
        }
      }

      return (VCardField[])result.ToArray(typeof(VCardField));
    }

    /// <summary>
    /// The new list shares the same VCardField instances; the result is a plain VCard, and
    /// currentClassName is not copied.
    /// </summary>
    public virtual object Clone()
    {
      VCard res = new VCard();
      res.v2Encoding = v2Encoding;
      foreach (VCardField field in fieldList)
      {
        res.fieldList.Add(field);
      }
      return res;
    }

    public string ParsedClassName
    {
      get
      {
        // Before any BEGIN has been read, falls back to SubClassName.
        if (currentClassName == "")
          return SubClassName;
        return currentClassName;
      }
    }

    /// <summary>
    /// Returns the live list, not a copy.
    /// </summary>
    public ICollection Fields
    {
      get { return fieldList; }
    }

    public Encoding DefaultV2Encoding
    {
      set
      {
        // Null restores the fallback encoding. The value affects later reads of version-2 fields
        // without CHARSET.
        v2Encoding = value == null ? fallbackEncoding : value;
      }
    }
  }
}
