/*
 * Turns device-side numeric error codes into exceptions with readable text. The integer
 * constructors store the code as the exception's HResult and put the matching text from
 * GetErrorMessage into Message, either alone or after the caller's text. Every constructor,
 * including the serialization one, writes the same info line to the application log.
 */
using System;

namespace App.VCardMessaging {

  /// <summary>
  /// Marked serializable and paired with the protected serialization constructor below, so an
  /// instance can be rebuilt from serialized data.
  /// </summary>
  [Serializable()]
  public class RapiException2 : ApplicationException {
    public RapiException2() {
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    /// <summary>
    /// Message comes only from the code; the code is also kept in HResult so callers can branch on
    /// the number rather than the text.
    /// </summary>
    public RapiException2(int rapiErr) : base(GetErrorMessage(rapiErr)) {
      base.HResult = rapiErr;
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    /// <summary>
    /// The caller's text comes first, then a newline, then the code's text: with code 82 and
    /// message "Add failed", Message is "Add failed" followed on the next line by the no-free-entry
    /// text.
    /// </summary>
    public RapiException2(int rapiErr, string message)
      : base(message + "\n" + GetErrorMessage(rapiErr)) {
      base.HResult = rapiErr;
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    /// <summary>
    /// String-only constructors leave HResult at whatever the base class sets.
    /// </summary>
    public RapiException2(string message)
      : base(message) {
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    public RapiException2(string message, Exception inner)
      : base(message, inner) {
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    // constructor for serilaization
    protected RapiException2(
      System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context) {
      // Logging also runs when an instance is rebuilt from serialized data, not only when one is
      // created to be thrown.
      global::App.Contacts2.Log.LogInfo("EXCEPTION: RapiException()");
    }

    /// <summary>
    /// Returns the code as specified in the related documentation 
    /// See RAPI Err type definitions under ceRapi.h 
    /// </summary>
    public int HResult {
      // Returns the value the integer constructors stored.
      get {
        return base.HResult;
      }
    }

    /// <summary>
    /// A switch returns fixed text for each known code. The codes fall into groups: 1 to 4 general,
    /// 16 to 30 SIM, 32 and 33 messaging, 64 to 68 OTP, and 81 to 84 vCard and contact storage.
    /// Case order has no effect because every case returns at once.
    /// </summary>
    public static string GetErrorMessage(int err) {
      switch (err) {
        case 1:
          return "General failure";
        case 2:
          return "Invalid arguments for this method.";
        case 3:
          return "The dedicated service is badly implemented.";
        case 4:
          return "Memory failure.";
        case 16:
          return "SIM, Access denied to some API.";
        case 17:
          return "SIM, SimManager API failure.";
        case 18:
          return "SIM, Write linear file generic error.";
        case 19:
          return "SIM, Read linear file generic error.";
        case 20:
          return "SIM, Send APDU to SIM generic error.";
        case 21:
          return "SIM, Bad Response APDU.";
        case 22:
          return "SIM, Send STK envelope to sim failure.";
        case 23:
          return "SIM, Read SMS PDU failure.";
        case 24:
          return "SIM, Delete SMS PDU failure.";
        case 25:
          return "SIM, SMS storage status failure.";
        case 30:
          return "SIM, No free SMS slot availabel.";
        case 64:
          return "OTP, User cancelled action (pin dialog or confirmation).";
        case 65:
          return "OTP, No card response.";
        case 66:
          return "OTP, Command is malformed.";
        case 67:
          return "OTP, Protocol error.";
        case 68:
          return "OTP, Unknown command.";
        case 32:
          return "MESSAGING, Error sending the message.";
        case 33:
          return "MESSAGING, ‘From’ & ‘To’ tag values are mandatory, missing data.";
        case 81:
          return "Vcard parsing error.";
        case 82:
          return "No more free entry available in sim location storage.";
        case 83:
          return "Generic error related to SIM location ctact storage access.";
        case 84:
          return "Generic error related to handset location ctact storage access.";
        default:
          // Any code without a message gets generic text that carries the code, so constructing a
          // RapiException2 with such a code still keeps it.
          return "Unknown RAPI error: " + err + ".";
      }
    }
  }
}
