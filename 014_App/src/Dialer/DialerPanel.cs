/*
 * Phone keypad window, one per PhoneBase, kept in the static _zones registry that GetInstance
 * fills on the dashboard's UI thread and that Release and ReleaseAll empty after disposing. Static
 * helpers look a panel up by phone and forward hang-up, answer and active-call queries to its
 * ForwardingService. Keypad clicks and keyboard keys end in ButtonNumberClicked. When no call is
 * up it builds the number in the edit box, and once the call limit is reached it sends DTMF to the
 * directing call instead. Commands from the service named "REPLY" or "IGNORE", optionally followed
 * by "_ID_<n>", answer or drop calls, and the volume buttons step a 0–9 level.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Windows.Forms;
using App.Common;
using App.Export;
using App.Gallery;
using App.Logging;
using B;
using Calls;

using App.CallLists;
using Configuration;
namespace Dialer
{
  /// <summary>
  /// Phone virtuel: permet de gérer les clavier virtuel qui permet d'effectuer les appels
  /// </summary>
  public partial class DialerPanel : BaseForm
  {
    #region Private members

    /// <summary>
    /// Bounds of the 0–9 volume scale that ChangeVolume and SetVolumeLevel clamp to;
    /// MAX_VOLUME_VALUE is also the divisor for the percentage.
    /// </summary>
    private const int MIN_VOLUME_VALUE = 0;
    private const int MAX_VOLUME_VALUE = 9;
    private const int MAX_MSG_VOLUME_VALUE = 8;
    /// <summary>
    /// Command names that OnCommandAction compares against after removing any "_ID_&lt;n&gt;"
    /// suffix.
    /// </summary>
    private const string IGNORE_ACTION = "IGNORE";
    private const string REPLY_ACTION = "REPLY";
    private const char ETOILE_CHAR = '*';
    private const char DIESE_CHAR = '#';
    private const char PLUS_CHAR = '+';
    /// <summary>
    /// Characters that map to keypad buttons: OnFormKeyPress accepts only these, and
    /// LaunchMelrarexButtonClickFromChar looks each one up as a button.
    /// </summary>
    public const string ValidKeys = "+,0123456789*#ABCD";
    public const Int32 DefaultTimeout = 30;

    #region controls name

    // Controles generaux
    private const string f_BtnDialIn = "BTN_DIAL_IN";
    private const string f_BtnDialOut = "BTN_DIAL_OUT";
    private const string f_BtnErase = "BTN_ERASE";
    private const string f_BtnMinimize = "BTN_MINIMIZE";
    private const string f_BtnQuit = "BTN_QUIT";
    /// <summary>
    /// Prefix of every keypad button name. Adding a digit gives names such as "BTN_DIALNUM_7",
    /// which SetControlsEnabled and LaunchMelrarexButtonClickFromChar search for, and
    /// ButtonNumberClicked strips the prefix back off.
    /// </summary>
    private const string f_BtnDialNum = "BTN_DIALNUM_";
    private const string f_BtnDialNum0 = "BTN_DIALNUM_0";
    private const string f_BtnDialNum1 = "BTN_DIALNUM_1";
    private const string f_BtnDialNum2 = "BTN_DIALNUM_2";
    private const string f_BtnDialNum3 = "BTN_DIALNUM_3";
    private const string f_BtnDialNum4 = "BTN_DIALNUM_4";
    private const string f_BtnDialNum5 = "BTN_DIALNUM_5";
    private const string f_BtnDialNum6 = "BTN_DIALNUM_6";
    private const string f_BtnDialNum7 = "BTN_DIALNUM_7";
    private const string f_BtnDialNum8 = "BTN_DIALNUM_8";
    private const string f_BtnDialNum9 = "BTN_DIALNUM_9";
    private const string f_BtnDialNumPound = "BTN_DIALNUM_POUND";
    private const string f_BtnDialNumStar = "BTN_DIALNUM_STAR";
    private const string f_BtnDialNumPlus = "BTN_DIALNUM_PLUS";
    private const string f_BtnVoicemail = "BTN_VOICEMAIL";
    private const string f_BtnHangUp = "BTN_HANGUP";
    private const string f_BtnDial = "BTN_DIAL";
    private const string f_BtnFreehandOff = "BTN_FREEHAND_OFF";
    private const string f_BtnFreehandOn = "BTN_FREEHAND_ON";
    private const string f_BtnMicMuteOff = "BTN_MIC_MUTE_OFF";
    private const string f_BtnMicMuteOn = "BTN_MIC_MUTE_ON";
    private const string f_SbcVolume = "SBC_VOLUME";
    private const string f_BtnVolDown = "BTN_VOL_DOWN";
    private const string f_BtnVolUp = "BTN_VOL_UP";
    private const string f_IndEditVol = "IND_EDIT_VOL";
    private const string f_BtnDir = "BTN_DIR";

    private const string f_RTBCEditNum = "TBC_EDIT_NUM";
    private const string f_MessageImage = "IMG_LIGHT_DIALER";  
    private const string f_MessageBodyRichText = "LBC_EDIT_NUM";
    private const string f_BtnTransfert = "BTN_TRANSFERT";
    private const string f_BtnBis = "BTN_BIS";
    private const string f_BtnDialSettings = "BTN_DIALSETTINGS";
    #endregion controls name

    public static event EventHandler<PhoneActionEventArgs> UserAction;
    #endregion Private members

    #region Private fields
    private enum ButtonPress { Up, Down };
    /// <summary>
    /// One panel per phone object; the static helpers find panels only through this map.
    /// </summary>
    private static Dictionary<PhoneBase, DialerPanel> _zones = new Dictionary<PhoneBase, DialerPanel>();
    private static int _callSequence = int.MaxValue;
    private PluginHandler _phoneBooksManager = null;
    /// <summary>
    /// Index of the phone book last chosen in PickContactNumber, so the next picker opens on that
    /// book.
    /// </summary>
    private int _lastPhoneBookUsed = 0;
    /// <summary>
    /// Volume step 0–9 tracked here for devices with a min/max speaker volume; other devices step
    /// on their own and this value stays unchanged.
    /// </summary>
    private int _currentMessageVolume;
    /// <summary>
    /// Upper bound on simultaneous calls, used by CanMakeANewDial.
    /// </summary>
    private int _maxOffering;
    /// <summary>
    /// Carries every call, volume and device operation; Dispose unhooks it, disposes it and sets it
    /// to null.
    /// </summary>
    private ForwardingService _communicationManager = null;
    private FontHolder _fontHolder;
    private CallLine _firstLine;
    private CallLine _secondLine;
    /// <summary>
    /// Id of the call that answer, hold, resume, drop and DTMF act on.
    /// </summary>
    private int _directingCallId;
    private TimeSpan _firstDuration;
    private TimeSpan _secondDuration;
    #endregion

    #region Init
    /// <summary>
    /// Localized text for an id
    /// </summary>
    /// <param name="iId"></param>
    /// <returns></returns>
    internal static string Translate(string iId)
    {
      return Localizer2.Localizer.Translate(iId);
    }

    /// <summary>
    /// Does the phone already exist ?
    /// </summary>
    /// <param name="iPhone"></param>
    /// <returns></returns>
    public static bool HasInstance(PhoneBase iPhone)
    {
      return _zones.ContainsKey(iPhone);
    }

    /// <summary>
    /// get a handle on the phone 
    /// </summary>
    /// <param name="iPhone">phone to get the instance for</param>
    /// <returns></returns>
    public static DialerPanel GetInstance(PhoneBase iPhone)
    {
      // Returns the registered panel, or creates and registers one; returns null when the phone is
      // null, or when the phone is unknown and no dashboard exists.
      DialerPanel f = null;
      if (iPhone != null)
      {
        if (_zones.ContainsKey(iPhone) == true)
        {
          f = _zones[iPhone];
        }
        else if (AppHost.Dashboard != null)
        {
          if (AppHost.Dashboard.InvokeRequired == true)
          {
            // Creation is marshalled to the dashboard's thread so the new form belongs to the UI
            // thread; Invoke blocks until OnGetPhone returns the panel.
            f = (DialerPanel)AppHost.Dashboard.Invoke(new PhoneFactory(OnGetPhone), new object[] { iPhone });
          }
          else
          {
            f = OnGetPhone(iPhone);
          }
        }
      }
      return f;
    }
    private static DialerPanel OnGetPhone(PhoneBase phone)
    {
      DialerPanel tmp = new DialerPanel(phone);
      // Dictionary.Add throws on a duplicate key; GetInstance calls this only after ContainsKey
      // returned false.
      _zones.Add(phone, tmp);
      return tmp;
    }

    /// <summary>
    /// close and dispose a phone instance
    /// </summary>
    /// <param name="iPhone"></param>
    public static void Release(PhoneBase iPhone)
    {
      if (iPhone == null)
      {
        return;
      }

      if (_zones.ContainsKey(iPhone) == true)
      {
        // Disposed before removal; Dispose(true) also hides the window and releases the panel's
        // ForwardingService.
        DialerPanel f = _zones[iPhone];
        f.Dispose(true);
        _zones.Remove(iPhone);
        f = null;
      }
    }

    /// <summary>
    /// Close dashboard UIs
    /// </summary>
    public static void CloseAll()
    {
      // Closing works over a copy of the keys, so changes to _zones during Close cannot break the
      // enumeration.
      PhoneBase[] arr = new PhoneBase[_zones.Keys.Count];
      _zones.Keys.CopyTo(arr, 0);
      foreach (PhoneBase phone in arr)
      {
        _zones[phone].Close();
      }
      arr = null;
    }

    public static void ReleaseAll()
    {
      // The copy is required here: Release removes each entry from _zones, which would invalidate
      // an enumerator over Keys.
      PhoneBase[] arr = new PhoneBase[_zones.Keys.Count];
      _zones.Keys.CopyTo(arr, 0);
      foreach (PhoneBase phone in arr)
      {
        Release(phone);
      }
      arr = null;
      // Forces a full collection once all panels are disposed.
      GC.Collect(GC.MaxGeneration);
    }

    /// <summary>
    /// dispose
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // The window is hidden only from the window's own thread: the finalizer's call (disposing
      // false) may not touch it.
      if (disposing)
      {
        HideDialer();
      }
      // Runs on both dispose paths. The command handler is removed before the service is disposed,
      // and setting the field to null makes a second Dispose skip this block.
      if (_communicationManager != null)
      {
        _communicationManager.RemoveCommandHandler(OnCommandAction);
        _communicationManager.Dispose();
        _communicationManager = null;
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Hang up/Answer
    /// <summary>
    /// hang up this phone
    /// </summary>
    /// <param name="iPhone"></param>
    /// <returns></returns>
    public static bool HangUp(PhoneBase iPhone)
    {
      // Stays true when there is nothing to hang up (null phone, no panel or no service);
      // otherwise it is the result of TryReset.
      bool bRes = true;
      if (iPhone != null && HasInstance(iPhone) == true)
      {
        DialerPanel f = GetInstance(iPhone);
        if (f != null && f._communicationManager != null)
        {
          bRes = f._communicationManager.TryReset();
        }
        f = null;
      }
      return bRes;
    }

    /// <summary>
    /// answer the call on the phone
    /// </summary>
    /// <param name="iPhone"></param>
    /// <returns></returns>
    public static bool AnswerCall(PhoneBase iPhone)
    {
      // Same shape as HangUp: true when nothing is found, otherwise the result of TryRelease.
      bool bRes = true;
      if (iPhone != null && HasInstance(iPhone) == true)
      {
        DialerPanel f = GetInstance(iPhone);
        if (f != null && f._communicationManager != null)
        {
          bRes = f._communicationManager.TryRelease();
        }
        f = null;
      }
      return bRes;
    }
    /// <summary>
    /// Hang up all phones
    /// </summary>
    public static void HangUpAll()
    {
      // HangUp only reads _zones here: the phone is already registered, so GetInstance creates
      // nothing during the loop.
      foreach (PhoneBase phone in _zones.Keys)
      {
        HangUp(phone);
      }
    }

    /// <summary>
    /// Answer on all phones
    /// </summary>
    public static void AnswerAll()
    {
      foreach (PhoneBase phone in _zones.Keys)
      {
        AnswerCall(phone);
      }
    }

    /// <summary>
    /// Is one call active for the phone object
    /// </summary>
    /// <param name="iPhone"></param>
    /// <returns></returns>
    public static bool HasActiveCall(PhoneBase iPhone)
    {
      // False for an unknown phone or for a panel without a service; otherwise true while
      // CurrentCalls is above zero.
      bool bRes = false;
      if (iPhone != null && HasInstance(iPhone) == true)
      {
        DialerPanel f = GetInstance(iPhone);
        if (f != null && f._communicationManager != null)
        {
          bRes = f._communicationManager.CurrentCalls > 0;
        }
      }
      return bRes;
    }
    #endregion Hang up/Answer

    #region Events handling
    /// <summary>
    /// Make a new dial.
    /// </summary>
    /// <param name="contact"></param>
    public bool PickContact(Contact contact)
    {
      // Returns false unless the picker is confirmed with OK; otherwise it returns the result of
      // dialling the chosen number.
      bool bRes = false;
      ContactPicker dlg = new ContactPicker(contact);
      if (DialogResult.OK == dlg.ShowDialog())
      {
        string number = dlg.SelectedPhoneNumber;
        bRes = TryDial(number);
      }
      return bRes;
    }
    /// <summary>
    /// Hide the dialer
    /// </summary>
    public void HideDialer()
    {
      base.Hide();
    }

    private void OnLoad(object sender, EventArgs e)
    {
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      // A user close is cancelled after OnUserClose, so the panel stays in _zones. Shutdown runs ShutDown and
      // lets the form close. Any other reason closes without either call. Nothing runs at all if
      // another handler has already cancelled.
      if (e.Cancel == false)
      {
        if (e.CloseReason == CloseReason.WindowsShutDown)
        {
          ShutDown();
          e.Cancel = false;
        }
        else if (e.CloseReason == CloseReason.UserClosing)
        {
          OnUserClose();
          e.Cancel = true;
        }
        else
        {
          e.Cancel = false;
        }
      }
    }

    public void ShowWindow()
    {
      ShowDialer(null);
    }

    /// <summary>
    /// Clear the user input area
    /// </summary>
    protected void ClearUserInput()
    {
      // Acts only when the box holds text. Hiding the area also disables Erase and moves focus to
      // the form, and only then is the text emptied.
      if (HasText(tbcEditNum.Text))
      {
        UserInputAreaVisible = false;
        UserInputAreaText = string.Empty;
      }
    }
    
    /// <summary>
    /// Hang up
    /// </summary>
    protected void EndCall(int callId)
    {
        // Targets an explicit call id, whereas the methods below act on _directingCallId.
        _communicationManager.HangUpCallById(callId);
    }

    /// <summary>
    /// Hang up directing call
    /// </summary>
    protected void DropActiveCall()
    {
        _communicationManager.HangUpCallById(_directingCallId);
    }

    /// <summary>
    /// Answer the directing call.
    /// </summary>
    protected void AnswerActiveCall()
    {
        _communicationManager.AnswerCallById(_directingCallId);
    }

    /// <summary>
    /// Hold the directing call.
    /// </summary>
    protected void HoldActiveCall()
    {
        _communicationManager.HoldCallById(_directingCallId);
    }

    /// <summary>
    /// Resume the directing call.
    /// </summary>
    protected void ResumeActiveCall()
    {
        _communicationManager.ActivateCallById(_directingCallId);
    }

    /// <summary>
    /// Send a DTMF.
    /// </summary>
    protected void SendDtmf(string dmtfChar)
    {
        _communicationManager.SendDtmfById(_directingCallId, dmtfChar);
    }

    /// <summary>
    /// Micro mute
    /// </summary>
    protected void ToggleMicrophone()
    {
        // Reads the current mute state and sets the opposite; ToggleSpeaker does the same for
        // hands-free.
        _communicationManager.SetMute(!_communicationManager.IsDeviceMute);
    }

    /// <summary>
    /// Free hand
    /// </summary>
    protected void ToggleSpeaker()
    {
        _communicationManager.SetHandFree(!_communicationManager.IsDeviceHandFree);
    }

    /// <summary>
    /// Increase handset volume
    /// </summary>
    protected void VolumeUp()
    {
        ChangeVolume(true);
    }

    /// <summary>
    /// Decrease handset volume
    /// </summary>
    protected void VolumeDown()
    {
        ChangeVolume(false);
    }

    /// <summary>
    /// Adjust in UI and in phone the volume for the selected message
    /// </summary>
    /// <param name="upVolume"></param>
    protected void ChangeVolume(bool upVolume)
    {
      if (_communicationManager.PhoneDevice.HasSpeakerVolumeMinMax)
      {
        // Steps one level and clamps to 0–9, so up at 9 stays at 9 and down at 0 stays at 0.
        int newVolume = _currentMessageVolume + (upVolume == true ? 1 : -1);
        newVolume = Math.Max(MIN_VOLUME_VALUE, Math.Min(MAX_VOLUME_VALUE, newVolume));
        // Converts the level to a percentage: level 5 gives 100 × 5 / 9 = 55.6, rounded to 56;
        // level 9 gives 100.
        double val = 100.0 * ((double)newVolume / (double)MAX_VOLUME_VALUE);
        _communicationManager.SetVolumePercent((short)Math.Round(val, MidpointRounding.ToEven));
        _currentMessageVolume = newVolume;
      }
      else
      {
        // Devices without a min/max range get relative steps, and _currentMessageVolume is left as
        // it was.
        if (upVolume)
        {
          _communicationManager.VolumeUp();
        }
        else
        {
          _communicationManager.VolumeDown();
        }
      }
    }

        protected void SetVolumeLevel(int volume)
        {
            if (_communicationManager.PhoneDevice.HasSpeakerVolumeMinMax)
            {
                // Clamps to 0–9 (12 becomes 9, -3 becomes 0) and sends the raw level rather than
                // the percentage that ChangeVolume sends; devices without a min/max range ignore
                // the call.
                int iVolume = Math.Max(MIN_VOLUME_VALUE, Math.Min(MAX_VOLUME_VALUE, volume));
                _communicationManager.SetVolume((short)iVolume);
                _currentMessageVolume = iVolume;
            }
        }
    /// <summary>
    /// Activate the dashboard
    /// </summary>
    /// <param name="activate"></param>
    public void SetControlsEnabled(bool activate)
    {
      // Each control is checked for null before use; the edit box's visibility follows its text,
      // not activate.
      if (btnDial != null)
      {
        btnDial.Enabled = activate;
      }
      if (btnHangup != null)
      {
        btnHangup.Enabled = activate;
      }
      if (dialNumPound != null)
      {
        dialNumPound.Enabled = activate;
      }
      if (dialNumStar != null)
      {
        dialNumStar.Enabled = activate;
      }
      if (btnBis != null)
      {
        btnBis.Enabled = activate;
      }
      if (btnDir != null)
      {
        btnDir.Enabled = activate;
      }

      if (tbcEditNum != null)
      {
        // This setter also sets btnErase.Enabled, so the btnErase rule below has to come after it
        // to decide the final state.
        UserInputAreaVisible = !string.IsNullOrEmpty(tbcEditNum.Text);
      }
      if (dialNumPlus != null)
      {
        // '+' is allowed only as the first character, that is, while the number is still empty.
        dialNumPlus.Enabled = activate && tbcEditNum.Text.Length == 0;
      }
      if (btnErase != null)
      {
        btnErase.Enabled = activate && (tbcEditNum.Visible || !string.IsNullOrEmpty(tbcEditNum.Text));
      }
      if (btnVoicemail != null)
      {
        // Voicemail needs a configured voicemail number as well as activate.
        btnVoicemail.Enabled = activate && !string.IsNullOrEmpty(_communicationManager.Phone.VoiceMailNumber);
      }

      if (btnTransfert != null)
      {
        btnTransfert.Enabled = activate;
      }

      if (btnDialSettings != null)
      {
        btnDialSettings.Enabled = activate;
      }

      // Digit buttons are found by name, "BTN_DIALNUM_0" to "BTN_DIALNUM_9"; a button that is not
      // found is skipped.
      for (int cpt = 0; cpt < 10; cpt++)
      {
        String btnName = f_BtnDialNum + cpt;
        DialButton2 btn = (DialButton2)base.FindControl(btnName);
        if (btn != null)
        {
          btn.Enabled = activate;
        }
      }
      if (activate == true)
      {
        UpdateCallButtons(true);
      }
    }

    /// <summary>
    /// Check the number typed in
    /// </summary>
    private void OnNumberTextChanged(object sender, EventArgs e)
    {
      //if editNum ends with '+' char, remove it

      if (tbcEditNum.Text.Length > 1 && tbcEditNum.Text.EndsWith(PLUS_CHAR.ToString()))
      {
        // TrimEnd removes every trailing '+': "+33+" becomes "+33" and "12++" becomes "12". A lone
        // "+" (length 1) is kept, so a number can start with it.
        tbcEditNum.Text = tbcEditNum.Text.TrimEnd(PLUS_CHAR);
      }
      // dialNumPlus stays enabled only while the area is hidden, empty or still showing the
      // LB_ENTER_NUMBER prompt. So '+' can be entered only before anything else is typed.
      dialNumPlus.Enabled = !tbcEditNum.Visible || tbcEditNum.Text.Length < 1 || tbcEditNum.Text == Translate("LB_ENTER_NUMBER");
    }

    /// <summary>
    /// show/hide the edit num text box
    /// </summary>
    private bool UserInputAreaVisible
    {
      set
      {
        // Showing the area focuses the edit box and hiding it returns focus to the form; Erase is
        // enabled exactly when the area is shown.
        if (imgLightDialer != null)
        {
          imgLightDialer.Visible = value;
        }
        if (tbcEditNum != null)
        {
          tbcEditNum.Visible = value;
          if (value == true)
          {
            tbcEditNum.Focus();
          }
          else
          {
              base.Focus();
          }
        }

        if (btnErase != null)
        {
          btnErase.Enabled = value;
        }
      }
      get
      {
        return tbcEditNum.Visible;
      }
    }

    /// <summary>
    /// The text in the edit control
    /// </summary>
    private string UserInputAreaText
    {
      get
      {
        return tbcEditNum.Text;
      }
      set
      {
        tbcEditNum.Text = value;
      }
    }

    /// <summary>
    /// A click of a 'commands' button
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="action"></param>
    private void OnCommandAction(object sender, string action)
    {
      // A disposed panel ignores commands.
      if (IsDisposed == true)
      {
        return;
      }
      int callId = -1;
      //if we have an action along with an id, get the id from the string
      if (action.Contains("_ID_") == true)
      {
        // Example: "IGNORE_ID_12" gives strPosition 6, strId "12", callId 12 and action "IGNORE".
        // Convert.ToInt16 throws FormatException for a suffix that is not a number and
        // OverflowException above 32767.
        int strPosition = action.IndexOf("_ID_");
        string strId = action.Substring(strPosition + 4);
        callId = Convert.ToInt16(strId);
        action = action.Remove(strPosition);
      }

      switch (action)
      {
        case REPLY_ACTION:
            // REPLY first brings a hidden dialer into view and then answers the directing call;
            // any parsed id is not used.
            if (Visible == false)
            {
              ShowWindow();
            }
          AnswerActiveCall();
          break;
        case IGNORE_ACTION:
            {
                // With more than one call and an explicit id, only that call is hung up; otherwise
                // the directing call is dropped.
                if (_communicationManager != null && _communicationManager.CurrentCalls > 1 && callId != -1)
                {
                    EndCall(callId);
                }
                else
                {
                    DropActiveCall();
                }
            }
          break;
        // Unknown actions are ignored.
        default:
          break;
      }
    }

    /// <summary>
    /// get a contact from a number
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    private Contact SearchContact(string number)
    {
      // Returns null when no phone-book manager is available.
      PluginHandler phbMgr = PhoneBooksManager;
      Contact nContact = null;
      if (phbMgr != null)
      {
        nContact = phbMgr.FindContact(number);
      }
      return nContact;
    }

    /// <summary>
    /// return the phone book manager for the current call
    /// </summary>
    private PluginHandler PhoneBooksManager
    {
      get
      {
        // Fetched from the dashboard on first use and cached; while it stays null, every access
        // asks again. The out flag is discarded.
        if (_phoneBooksManager == null)
        {
          bool dummy = false;
          _phoneBooksManager = AppHost.Dashboard.GetPhoneBooks(_communicationManager.Phone, out dummy);
        }
        return _phoneBooksManager;
      }
    }

    /// <summary>
    /// Browse contacts
    /// </summary>
    /// <returns>selected contact number</returns>
    public string PickContactNumber()
    {
        string strCallerId = null;

        PluginHandler phbMgr = PhoneBooksManager;
        if (phbMgr != null)
        {
            PhoneBookPicker dlg = null;
            try
            {
                // The wait cursor, the mouse capture and the TryReset/TryRelease pair all cover
                // only the building of the picker; all are undone before the dialog is shown.
                _communicationManager.TryReset();
                Cursor.Current = Cursors.WaitCursor;
                Capture = true;
                //affiche la browse
                dlg = new PhoneBookPicker(phbMgr, _lastPhoneBookUsed, false, true, null);
                _communicationManager.TryRelease();
                Capture = false;
                Cursor.Current = Cursors.Default;
                if (dlg != null)
                {
                    dlg.LoadPhoneBooks(phbMgr);

                    // A number comes back only from a confirmed dialog with exactly one selected
                    // row, taken from that row's second column; otherwise null is returned.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        _lastPhoneBookUsed = dlg.CurrentPhoneBook;
                        ListView listViewContacts = dlg.ListViewContacts;
                        if (listViewContacts != null && listViewContacts.SelectedItems.Count == 1 && listViewContacts.SelectedItems[0].SubItems != null && listViewContacts.SelectedItems[0].SubItems[1] != null)
                        {
                            strCallerId = listViewContacts.SelectedItems[0].SubItems[1].Text;
                        }
                    }
                }
            }
            finally
            {
                // The picker is disposed whether it was confirmed, cancelled or interrupted by an
                // exception.
                if (dlg != null)
                {
                    dlg.Dispose();
                }
            }
        }
      return strCallerId;
    }

    /// <summary>
    /// Return the button matching a key char.
    /// </summary>
    /// <param name="keyChar"></param>
    /// <returns></returns>
    private DialButton2 LaunchMelrarexButtonClickFromChar(char keyChar)
    {
        // Maps a character to its button without clicking it. '/' is treated as '#' and '.' as
        // Escape; '5' finds "BTN_DIALNUM_5"; Enter gives Dial, Escape gives Hang up and Backspace
        // gives Erase; any other character gives null.
        DialButton2 btn = null;
        if (keyChar == '/')
        {
            keyChar = DIESE_CHAR;
        }
        if (keyChar == '.')
        {
            keyChar = '\x1B';
        }
        
        if (ValidKeys.Contains(keyChar.ToString()))
      {
        if (keyChar == DIESE_CHAR)
        {
            btn = dialNumPound;
        }
        else if (keyChar == ETOILE_CHAR)
        {
            btn = dialNumStar;
        }
        else if (keyChar == PLUS_CHAR)
        {
            btn = dialNumPlus;
        }
        else
        {
          // Also reached for ',' and 'A'–'D' from ValidKeys, which are looked up under the same
          // "BTN_DIALNUM_" naming.
          btn = (DialButton2)base.FindControl(f_BtnDialNum + keyChar.ToString());
        }
      }
      else if (keyChar == '\r')
      {
        btn = (DialButton2)base.FindControl(DialerPanel.f_BtnDial);
      }
      else if (keyChar == '\x1B')
      {
        btn = (DialButton2)base.FindControl(DialerPanel.f_BtnHangUp);
      }
      else if (keyChar == '\b')
      {
        btn = (DialButton2)base.FindControl(DialerPanel.f_BtnErase);
      }
      return btn;     
    }

    /// <summary>
    /// Pairs each key-down with the character it stands for; '\0' means the character is not known
    /// yet.
    /// </summary>
    private class KeyRecord
    {
      public Keys KeyData;
      public char KeyChar;
    }

    /// <summary>
    /// One record is appended per key-down; OnFormKeyPress only ever looks at the last one.
    /// </summary>
    private List<KeyRecord> _keys = new List<KeyRecord>();

    private void OnFormKeyDown(object sender, KeyEventArgs e)
    {
        KeyRecord obj = new KeyRecord();
        obj.KeyData = e.KeyData;
        obj.KeyChar = '\0'; // indefini

        // Keys with no typed character are mapped here: Back to erase, Return or Page Up to dial,
        // numpad Divide to '#', and End, Page Down, Delete, numpad Decimal or key value 190 to
        // Escape (hang up).
        if (e.KeyCode == Keys.Back)
        {
            obj.KeyChar = '\b';
        }
        else if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Prior)
        {
            obj.KeyChar = '\r';
        }
        else if (e.KeyCode == Keys.Divide)
        {
            obj.KeyChar = DIESE_CHAR;
        }
        else if (e.KeyCode == Keys.End || e.KeyCode == Keys.Next || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Decimal || e.KeyValue == 190)
        {
            obj.KeyChar = '\x1B';
        }

        _keys.Add(obj);

        // Digits and other printable keys stay '\0' here and are resolved in OnFormKeyPress, which
        // receives the typed character.
        if (obj.KeyChar != '\0')
        {
            DialButton2 button = LaunchMelrarexButtonClickFromChar(obj.KeyChar);
            PopButton(button, ButtonPress.Down);
        }
    }

    private void OnFormKeyPress(object sender, KeyPressEventArgs e)
    {
        if (_keys.Count > 0)
        {
            KeyRecord obj = _keys[_keys.Count - 1];
            // Only an unresolved record is handled, so a key already mapped in OnFormKeyDown is
            // not clicked twice; characters outside ValidKeys are ignored.
            if (obj.KeyChar == '\0')
            {
                if (ValidKeys.Contains(e.KeyChar.ToString()))
                {
                    obj.KeyChar = e.KeyChar;
                    DialButton2 button = LaunchMelrarexButtonClickFromChar(obj.KeyChar);
                    PopButton(button, ButtonPress.Down);
                }
            }
        }
    }

    private void PopButton(DialButton2 button, ButtonPress bp)
    {
      if (button != null)
      {
        // Up only redraws the button as released. Down draws it pressed and raises its Click, so
        // keyboard input runs the same handlers as mouse clicks.
        if (bp == ButtonPress.Up)
        {
          button.ShowReleased();
        }
        else
        {
          button.ShowPressed();
          InvokeOnClick(button, new EventArgs());
        }
      }
    }

    /// <summary>
    /// Volume bounds
    /// </summary>
    private class VolumeRange
    {
      private const int Min = 0;
      private const int Max = 9;
    }

    /// <summary>
    /// Signature that GetInstance uses to run OnGetPhone through Control.Invoke.
    /// </summary>
    private delegate DialerPanel PhoneFactory(PhoneBase phone);
    
    #endregion Events handling

    #region UI
    private void OnExternalControlActionClicked(object sender, EventArgs e)
    {
      if (sender is ActionButton)
      {
        // Any ActionButton sets the level from sbcVolume. DialButton2 senders other than volume up and
        // down are ignored.
        SetVolumeLevel(sbcVolume.GetPosition());
      }
      else if (sender is DialButton2)
      {
        // Only the volume up and volume down buttons are matched by name.
        String name = ((DialButton2)sender).Name;
        switch (name)
        {
          case DialerPanel.f_BtnVolUp:          
            VolumeUp();
            break;
          case DialerPanel.f_BtnVolDown:
            VolumeDown();
            break;
        }
      }
    }

    /// <summary>
    /// Can we make a new dial request
    /// </summary>
    public bool CanMakeANewDial
    {
      get
      {
          // Example: with _maxOffering at 2, one current call still allows a new dial and two
          // calls do not.
          return _communicationManager.CurrentCalls < _maxOffering;
      }
    }

        private void ButtonNumberClicked(string buttonId)
        {
            // With no call, the key goes into the number. At the call limit, the area is hidden
            // and the key becomes DTMF. In between, the area keeps its current visibility.
            if (_communicationManager.CurrentCalls == 0)
            {
                UserInputAreaVisible = true;
            }
            else if (!CanMakeANewDial)
            {
                UserInputAreaVisible = false;
            }
            if (UserInputAreaVisible == true)
            {
                // The LB_ENTER_NUMBER prompt text is cleared before the first character is added.
                if (UserInputAreaText == Translate("LB_ENTER_NUMBER"))
                {
                    ((DateUnit)tbcEditNum).ClearNumber();
                }
                // Pound, star and plus are tested before the general prefix check, because their
                // names also contain "BTN_DIALNUM_" and would otherwise add "POUND", "STAR" or
                // "PLUS" to the number.
                if (buttonId == f_BtnDialNumPound)
                {
                    buttonId = DIESE_CHAR.ToString();
                    ((DateUnit)tbcEditNum).AddToNumber(buttonId);
                }
                else if (buttonId == f_BtnDialNumStar)
                {
                    buttonId = ETOILE_CHAR.ToString();
                    ((DateUnit)tbcEditNum).AddToNumber(buttonId);
                }
                else if (buttonId == f_BtnDialNumPlus)
                {
                    buttonId = PLUS_CHAR.ToString();
                    ((DateUnit)tbcEditNum).AddToNumber(buttonId);
                }
                else if (buttonId.Contains(f_BtnDialNum))
                {
                    // Strips the prefix, so "BTN_DIALNUM_7" adds "7".
                    buttonId = buttonId.Replace(f_BtnDialNum, "");
                    ((DateUnit)tbcEditNum).AddToNumber(buttonId);
                }
                // Anything beyond MaxLength is cut off, and a beep signals the rejected key.
                if (tbcEditNum.Text.Length > ((DateUnit)tbcEditNum).MaxLength)
                {
                    tbcEditNum.Text = tbcEditNum.Text.Substring(0, ((DateUnit)tbcEditNum).MaxLength);
                    SystemSounds.Beep.Play();
                }
            }
            else
            {                
                // DTMF goes out only while a call is active; without one the key is dropped.
                if (_communicationManager.CurrentActiveCalls > 0)
                {
                    char dtmfChar = '\0';
                    if (buttonId == f_BtnDialNumPound)
                    {
                        dtmfChar = DIESE_CHAR;
                    }
                    else if (buttonId == f_BtnDialNumStar)
                    {
                        dtmfChar = ETOILE_CHAR;
                    }
                    else if (buttonId.Contains(f_BtnDialNum) && buttonId != f_BtnDialNumPlus) //exception add +
                    {
                        // The first character after the prefix is sent, so "BTN_DIALNUM_7" gives
                        // '7'. The plus button is excluded and sends nothing.
                        string strDtmf = buttonId.Replace(f_BtnDialNum, "");
                        char[] arrDtmf = strDtmf.ToCharArray();
                        dtmfChar = arrDtmf[0];
                    }
                    // '\0' means no button matched, so nothing is sent.
                    if (dtmfChar != '\0')
                    {
                        SendDtmf(dtmfChar.ToString());
                    }
                }
            }
        }
    #endregion UI
   }
}
