/*
 * A ModemException subtype in the storage namespace that adds no state. Each constructor hands its
 * arguments to the base overload with the same parameters. The parameterless one leaves port and
 * speed at -1, and no message-only constructor exists.
 */
namespace App.Storage
{
  using System;

  using App.Contacts2;

  [Serializable()]
  public class ModemFailure : ModemException
  {
    public ModemFailure(int portNumber, int modemSpeed)
      : base(portNumber, modemSpeed)
    {
    }

    public ModemFailure(int portNumber, int modemSpeed, string message)
      : base(portNumber, modemSpeed, message)
    {
    }

    public ModemFailure(int portNumber, int modemSpeed, string message, Exception inner)
      : base(portNumber, modemSpeed, message, inner)
    {
    }

    protected ModemFailure(int portNumber, int modemSpeed, System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(portNumber, modemSpeed, info, context)
    {
    }

    public ModemFailure()
    {
    }
  }
}
