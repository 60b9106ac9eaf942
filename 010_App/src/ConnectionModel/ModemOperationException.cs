/*
 * A ModemException subtype that adds no state and forwards each constructor to the base overload
 * with the same parameters. It has no parameterless or message-only constructor, so port and speed
 * are always supplied.
 */
namespace ConnectionModel
{
  using System;

  using App.Contacts2;

  [Serializable()]
  public class ModemOperationException : ModemException
  {
    public ModemOperationException(int portNumber, int modemSpeed)
      : base(portNumber, modemSpeed)
    {
    }

    public ModemOperationException(int portNumber, int modemSpeed, string message)
      : base(portNumber, modemSpeed, message)
    {
    }

    public ModemOperationException(int portNumber, int modemSpeed, string message, Exception inner)
      : base(portNumber, modemSpeed, message, inner)
    {
    }

    protected ModemOperationException(int portNumber, int modemSpeed, System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(portNumber, modemSpeed, info, context)
    {
    }
  }
}
