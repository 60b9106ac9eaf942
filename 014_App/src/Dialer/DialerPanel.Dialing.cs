using System;
using System.Collections;
using System.Windows.Forms;
using App.CallHistory;
using App.CallLists;
using App.Common;
using App.Localization;
using App.Logging;
using Calls;
using ChangeTracking;
using Configuration;
using ConnectionParameters;

namespace Dialer
{
  public partial class DialerPanel
  {
    #region Private fields
    private PhoneBase _phone;
    private string _lastDialedNumber;
    private Timer _callTimer;
    #endregion

    #region Init
    /// <summary>
    /// The dialer of iPhone: its keypad, the number being typed and the calls in progress. The
    /// phone's call service is started with it and released when the panel is disposed.
    /// </summary>
    /// <param name="iPhone"></param>
    public DialerPanel(PhoneBase iPhone)
    {
      _phone = iPhone;
      InitializeComponent();
      ControlLocalizer.Localize(Localizer2.Localizer, this);
      Text = string.Format("{0} - {1}", Translate("LB_DIALER"), iPhone.Name);
      _fontHolder = new FontHolder(Font);
      _firstLine = new CallLine();
      _secondLine = new CallLine();
      _directingCallId = -1;
      _currentMessageVolume = MAX_VOLUME_VALUE / 2;

      _communicationManager = new ForwardingService(iPhone);
      _communicationManager.AddCommandHandler(new ForwardingService.CommandHandler(OnCommandAction));
      _communicationManager.DialCenterEvent += new Drivers.DialCenter.DialCenterEventHandler(OnDialCenterEvent);
      _communicationManager.MonitoringMode = EventFilter.AllEvents;
      _maxOffering = Math.Max(1, _communicationManager.MaxSimultaneousCalls);

      _callTimer = new Timer();
      _callTimer.Interval = 1000;
      _callTimer.Tick += new EventHandler(OnCallTimerTick);
      _callTimer.Enabled = true;

      UserInputAreaVisible = false;
      SetControlsEnabled(iPhone.CanManageCalls);
    }

    /// <summary>
    /// Shows the dialer and brings it to the front; a minimised dialer is restored.
    /// </summary>
    public void ShowDialer(IWin32Window iOwner)
    {
      if (!Visible)
      {
        if (iOwner != null)
        {
          Show(iOwner);
        }
        else
        {
          Show();
        }
      }
      if (WindowState == FormWindowState.Minimized)
      {
        WindowState = FormWindowState.Normal;
      }
      BringToFront();
      Activate();
    }
    #endregion

    #region Calls
    /// <summary>
    /// Dials iNumber; false when there is nothing to dial or the number is refused.
    /// </summary>
    private bool TryDial(string iNumber)
    {
      if (HasText(iNumber) == false || iNumber == Translate("LB_ENTER_NUMBER"))
      {
        return false;
      }
      iNumber = iNumber.Replace(" ", "");
      bool bRes = _communicationManager.DialNumber(iNumber);
      if (bRes)
      {
        _lastDialedNumber = iNumber;
        UserInputAreaText = string.Empty;
        UserInputAreaVisible = false;
        global::App.Obex2.UserStatistics2.Instance.Increment(Quasato.UserStatistics.CountersEnum.Dialer.ToString());
      }
      else
      {
        SetStatusText(Translate("MG_INVALID_NUMBER"));
      }
      RefreshCalls();
      return bRes;
    }

    /// <summary>
    /// Dials iNumber, as the dial key does for a typed number.
    /// </summary>
    public bool Dial(string iNumber)
    {
      return TryDial(iNumber);
    }

    /// <summary>
    /// A user close only hides the dialer; it stays the phone's dialer.
    /// </summary>
    private void OnUserClose()
    {
      HideDialer();
    }

    /// <summary>
    /// At shutdown the calls are hung up and the dialer leaves the table of dialers.
    /// </summary>
    private void ShutDown()
    {
      if (_communicationManager != null)
      {
        _communicationManager.HangUpAllCalls();
      }
      _zones.Remove(_phone);
    }

    /// <summary>
    /// True when iText holds something.
    /// </summary>
    private bool HasText(string iText)
    {
      return !string.IsNullOrEmpty(iText);
    }

    /// <summary>
    /// Updates the buttons to the calls in progress; iRefreshLines also reads the calls again.
    /// </summary>
    private void UpdateCallButtons(bool iRefreshLines)
    {
      if (iRefreshLines)
      {
        RefreshCalls();
      }
      int calls = _communicationManager.CurrentCalls;
      bool mute = calls > 0 && _communicationManager.IsDeviceMute;
      bool handFree = calls > 0 && _communicationManager.IsDeviceHandFree;
      base.SetVisible(f_BtnMicMuteOn, !mute);
      base.SetVisible(f_BtnMicMuteOff, mute);
      base.SetVisible(f_BtnFreehandOn, !handFree);
      base.SetVisible(f_BtnFreehandOff, handFree);
      base.SetEnabled(f_BtnHangUp, calls > 0 || UserInputAreaVisible);
      base.SetEnabled(f_BtnTransfert, calls > 0);
      base.SetEnabled(f_BtnBis, !string.IsNullOrEmpty(_lastDialedNumber));
    }

    /// <summary>
    /// Reads the calls in progress: the first two are shown, an incoming call first; the call
    /// shown first is the one the keys act on.
    /// </summary>
    private void RefreshCalls()
    {
      ArrayList calls = _communicationManager.CurrentCallList;
      CallEntry first = null;
      CallEntry second = null;
      foreach (CallEntry call in calls)
      {
        if (first == null || (call.CallState == M.CallState.Incoming && first.CallState != M.CallState.Incoming))
        {
          second = first;
          first = call;
        }
        else if (second == null)
        {
          second = call;
        }
      }
      _firstLine.Update(first, SearchContact(first));
      _secondLine.Update(second, SearchContact(second));
      _directingCallId = first != null ? first.CallId : -1;
      _firstDuration = _firstLine.Duration;
      _secondDuration = _secondLine.Duration;
      if (first != null && first.CallState == M.CallState.Incoming && !Visible)
      {
        ShowDialer(null);
      }
      string text = _firstLine.ToString();
      if (second != null)
      {
        text += Environment.NewLine + _secondLine.ToString();
      }
      SetStatusText(text);
    }

    private Contact SearchContact(CallEntry iCall)
    {
      if (iCall == null || string.IsNullOrEmpty(iCall.Number))
      {
        return null;
      }
      return SearchContact(iCall.Number);
    }

    private void SetStatusText(string iText)
    {
      Control status = base.FindControl(f_MessageBodyRichText);
      if (status != null)
      {
        status.Text = iText;
      }
    }

    private void OnDialCenterEvent(object sender, MonitoringEventArgs e)
    {
      if (IsDisposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new MethodInvoker(OnCallsChanged));
        return;
      }
      OnCallsChanged();
    }

    private void OnCallsChanged()
    {
      if (!IsDisposed)
      {
        UpdateCallButtons(true);
      }
    }

    private void OnCallTimerTick(object sender, EventArgs e)
    {
      if (_communicationManager != null && _communicationManager.CurrentCalls > 0)
      {
        RefreshCalls();
      }
    }
    #endregion

    #region Buttons
    private void OnDialNumberClick(object sender, EventArgs e)
    {
      ButtonNumberClicked(((Control)sender).Name);
    }

    /// <summary>
    /// Answers an incoming call; otherwise dials the typed number, or opens the number area.
    /// </summary>
    private void OnDialClick(object sender, EventArgs e)
    {
      CallEntry incoming = _communicationManager.GetCallById(_directingCallId);
      if (incoming != null && incoming.CallState == M.CallState.Incoming)
      {
        _communicationManager.Command(this, REPLY_ACTION + "_ID_" + incoming.CallId);
      }
      else if (UserInputAreaVisible && HasText(UserInputAreaText) && UserInputAreaText != Translate("LB_ENTER_NUMBER"))
      {
        TryDial(UserInputAreaText);
      }
      else
      {
        UserInputAreaVisible = true;
      }
      UpdateCallButtons(false);
    }

    /// <summary>
    /// Refuses an incoming call, hangs up the call the keys act on, or clears the number area.
    /// </summary>
    private void OnHangUpClick(object sender, EventArgs e)
    {
      CallEntry call = _communicationManager.GetCallById(_directingCallId);
      if (call != null && call.CallState == M.CallState.Incoming)
      {
        _communicationManager.Command(this, IGNORE_ACTION + "_ID_" + call.CallId);
      }
      else if (_communicationManager.CurrentCalls > 0)
      {
        DropActiveCall();
      }
      else
      {
        ClearUserInput();
      }
      UpdateCallButtons(true);
    }

    private void OnEraseClick(object sender, EventArgs e)
    {
      string text = UserInputAreaText;
      if (text == Translate("LB_ENTER_NUMBER"))
      {
        text = string.Empty;
      }
      if (text.Length > 0)
      {
        UserInputAreaText = text.Substring(0, text.Length - 1);
      }
      if (UserInputAreaText.Length == 0)
      {
        UserInputAreaVisible = false;
      }
    }

    private void OnVoicemailClick(object sender, EventArgs e)
    {
      TryDial(_phone.VoiceMailNumber);
    }

    private void OnRedialClick(object sender, EventArgs e)
    {
      TryDial(_lastDialedNumber);
    }

    private void OnDirectoryClick(object sender, EventArgs e)
    {
      string number = PickContactNumber();
      if (number != null)
      {
        UserInputAreaVisible = true;
        UserInputAreaText = number.Replace(" ", "");
      }
    }

    /// <summary>
    /// Puts the call the keys act on on hold, or takes it back: the phone's call hold switches
    /// between the active and the held calls.
    /// </summary>
    private void OnTransferClick(object sender, EventArgs e)
    {
      HoldActiveCall();
      UpdateCallButtons(true);
    }

    private void OnDialSettingsClick(object sender, EventArgs e)
    {
      if (AppHost.Dashboard != null)
      {
        AppHost.Dashboard.SelectNode(_phone, SettingsForm.SettingsPage.CallForwarding);
      }
    }

    private void OnMicrophoneClick(object sender, EventArgs e)
    {
      ToggleMicrophone();
      UpdateCallButtons(false);
    }

    private void OnSpeakerClick(object sender, EventArgs e)
    {
      ToggleSpeaker();
      UpdateCallButtons(false);
    }

    private void OnMinimizeClick(object sender, EventArgs e)
    {
      WindowState = FormWindowState.Minimized;
    }

    private void OnQuitClick(object sender, EventArgs e)
    {
      OnUserClose();
    }

    /// <summary>
    /// A key let go lifts the button that its KeyDown pressed.
    /// </summary>
    private void OnFormKeyUp(object sender, KeyEventArgs e)
    {
      for (int i = _keys.Count - 1; i >= 0; i--)
      {
        if (_keys[i].KeyData == e.KeyData)
        {
          PopButton(LaunchMelrarexButtonClickFromChar(_keys[i].KeyChar), ButtonPress.Up);
          _keys.RemoveAt(i);
          break;
        }
      }
    }
    #endregion
  }
}
