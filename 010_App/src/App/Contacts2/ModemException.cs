/*
 * An exception that carries the port number and modem speed of a modem operation, alongside the
 * usual message and inner exception. Constructors that do not take these two values leave both at
 * -1. ModemFailure and ModemOperationException below derive from it.
 */
namespace App.Contacts2
{
  using System;

  [Serializable()]
  public class ModemException : ApplicationException
  {
    /// <summary>
    /// -1 marks a value that was never supplied. The setters accept any int, negatives included.
    /// </summary>
    private int portNumber = -1;

    private int modemSpeed = -1;

    public int PortNumber
    {
      get { return portNumber; }
      set { portNumber = value; }
    }

    public int ModemSpeed
    {
      get { return modemSpeed; }
      set { modemSpeed = value; }
    }

    public ModemException(int portNumber, int modemSpeed)
    {
      this.portNumber = portNumber;
      this.modemSpeed = modemSpeed;
    }

    public ModemException(int portNumber, int modemSpeed, string message)
      : base(message)
    {
      this.portNumber = portNumber;
      this.modemSpeed = modemSpeed;
    }

    public ModemException(int portNumber, int modemSpeed, string message, Exception inner)
      : base(message, inner)
    {
      this.portNumber = portNumber;
      this.modemSpeed = modemSpeed;
    }

    /// <summary>
    /// Port and speed come from the arguments here, not from info. The base call restores only the
    /// standard exception fields.
    /// </summary>
    protected ModemException(int portNumber, int modemSpeed, System.Runtime.Serialization.SerializationInfo info,
      System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
      this.portNumber = portNumber;
      this.modemSpeed = modemSpeed;
    }

    public ModemException()
    {
    }

    public ModemException(string message)
      : base(message)
    {
    }

    public ModemException(string message, Exception inner)
      : base(message, inner)
    {
    }

    /// <summary>
    /// Deserializing through this constructor leaves both values at their -1 defaults.
    /// </summary>
    protected ModemException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
      : base(info, context)
    {
    }
  }
}
