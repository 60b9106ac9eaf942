using System;

using App.CallLists;

namespace Calls
{
  /// <summary>
  /// The call service of one phone as the dialer uses it: the engine's DialCenter (dial, answer,
  /// hold, DTMF, volume, forwarding), plus the commands of the dialer's incoming call display
  /// ("REPLY", "IGNORE", each optionally with "_ID_" and the call id), which it hands to the
  /// dialer.
  /// </summary>
  public partial class ForwardingService : Drivers.DialCenter
  {
    public delegate void CommandHandler(object sender, string action);

    private CommandHandler commandHandler;

    public ForwardingService(PhoneBase iPhone)
      : base(iPhone)
    {
    }

    /// <summary>
    /// Adds a handler of the commands.
    /// </summary>
    public void AddCommandHandler(CommandHandler iHandler)
    {
      commandHandler += iHandler;
    }

    /// <summary>
    /// Removes a handler of the commands.
    /// </summary>
    public void RemoveCommandHandler(CommandHandler iHandler)
    {
      commandHandler -= iHandler;
    }

    /// <summary>
    /// Hands the command iAction to the handlers.
    /// </summary>
    public void Command(object iSender, string iAction)
    {
      CommandHandler handler = commandHandler;
      if (handler != null)
      {
        handler(iSender, iAction);
      }
    }
  }
}
