/*
 * Implements a skinned WinForms panel that plays sound and video through one of several player
 * back ends and shows still images in a picture box. OpenMedia drives a load: it fills the file
 * info labels, classifies the file, starts a background thread that reads WAV or MP3 metadata, and
 * calls LoadMedia, which tries DirectX when available, then QuickTime, then a WAV-only player.
 * Player events are marshalled onto the UI thread to drive the play/pause, stop and position
 * controls, and a one-shot timer rewinds and optionally replays at end of media. Skin bitmaps are
 * copied from a SkinTheme, can be tinted with a color supplied by the text resolver, and are
 * released by DisposeSkinBitmaps. DisposePlayer is the shared teardown for the player, the picture
 * and, on final dispose, the mixer and skin.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Animation;
using App.Connectivity;
using App.Contacts;
using App.Contacts2;
using App.Controls2;
using App.Device;
using App.Modem;
using App.Ndis;
using App.Obex2;
using App.Storage;
using CellBroadcast;
using Devices;
using DriveSwitching;

namespace App.Callbacks
{
   public partial class AudioVideoViewer : ParentHost
   {
      /// <summary>
      /// Keys passed to the text resolver. Most ids ask for a display string, but GetViewerText's
      /// fallbacks show three are requests of another kind: UpdateColor expects a Color back, and
      /// DisplayErrorCodec and DisplayWarningBox are calls whose result is ignored and whose
      /// effect, if any, comes from the resolver itself.
      /// </summary>
      public enum ViewerText { RepeatPlay = 1, FileName = 2, FileSize = 3, Duration = 4, FileType = 5, PlayPause = 6, Pause = 7, Stop = 8, Mute = 9, PositionBar = 10, VolumeBar = 11, KiloByte = 12, MMSS = 13, QTLink = 14, Application = 15, Ok = 16, AlwaysAsk = 17 , Format = 18, TrackName = 19, ArtistName = 20, AlbumName = 21, CategoryName = 22, Dimension = 23, NoneCategory = 24, UnknowCategory = 25, Stereo = 26, Mono = 27, WavPcm = 28, WavFormat = 29, DisplayErrorCodec = 998, DisplayWarningBox = 999, UpdateColor = 1000 };

      /// <summary>
      /// Content size handed to SetContentSize when pictures are shown; IgnorePictures switches the
      /// content size between this pair and 0 x 0.
      /// </summary>
      private const int PictureAreaWidth = 296;
      private const int PictureAreaHeight = 173;

      /// <summary>
      /// Signature of the handler Player_PlayerEvent queues with BeginInvoke, so player events
      /// reach the UI thread with their PlayerEventArgs.
      /// </summary>
      public delegate void PlayerEventDelegate(PlayerEventArgs e);

      public const int MixerStatusMessage = 976;
      /// <summary>
      /// Window message WndProc reacts to; its LParam carries the id of the mixer control that
      /// changed, compared against the volume and mute control ids.
      /// </summary>
      public const int MixerNotifyMessage = 977;

      /// <summary>
      /// Target that Player_PlayerEvent forwards player events to on the UI thread; while it is
      /// null, player events are dropped.
      /// </summary>
      private PlayerEventDelegate playerEventHandler;
      /// <summary>
      /// Resolver for localized strings, the tint color and the warning dialogs. LoadSkinWithLayout
      /// replaces it only when given a non-null callback, so passing null keeps the previous one;
      /// see GetViewerText for what is returned without it.
      /// </summary>
      private ObjectResolver textResolver;
      /// <summary>
      /// Delegate queued on the UI thread by ReadMediaInfo after the background read recognises a
      /// WAV or MP3 file.
      /// </summary>
      private VoidCallback mediaInfoCallback;
      /// <summary>
      /// Interval, in milliseconds, of repeatTimer: the pause between an end-of-media event and the
      /// rewind done in RepeatTimer_Tick.
      /// </summary>
      private readonly int repeatDelay = 200;
      /// <summary>
      /// Active back end. InitializePlayer replaces it, and DisposePlayer or a failed
      /// initialisation sets it back to null.
      /// </summary>
      private MediaPlayerBase player;
      private bool directXAvailable;
      /// <summary>
      /// Kind of the back end held in player, or Unknown after any failed attempt; LoadMedia and
      /// OpenFile read it to decide whether a QuickTime retry applies.
      /// </summary>
      private PlayerKind currentPlayer;
      /// <summary>
      /// Set once a QuickTime player initialises and not cleared anywhere in this class.
      /// Button_CheckedChanged uses it to pick the codec error over the generic warning.
      /// </summary>
      private bool quickTimeAvailable = false;
      /// <summary>
      /// Full disk path of the last sound or video file passed to OpenMedia. The background
      /// ReadMediaInfo thread reads it, and the play button reopens it when no file is open.
      /// </summary>
      private string currentFile;
      private bool repeatPlay = false;
      /// <summary>
      /// Set by the system-colors handler and consumed by the next Paint, which re-tints the skin
      /// there.
      /// </summary>
      private bool colorsChanged;
      private bool hasUserLabel1 = false;
      private bool hasUserLabel2 = false;
      private bool hasUserLabel3 = false;
      private bool hasUserLabel4 = false;
      /// <summary>
      /// True only while a back end holds an opened file; LoadMedia sets it from its result and
      /// every player teardown path clears it.
      /// </summary>
      private bool fileOpen = false;
      /// <summary>
      /// One-shot request: OpenMedia starts playback after a successful load and then resets it to
      /// false.
      /// </summary>
      private bool autoPlay = false;
      private System.Windows.Forms.Timer repeatTimer;
      /// <summary>
      /// True between a successful player.Initialize and DisposePlayer. DisposePlayer stops and
      /// releases the player only when this is set, and PausePlayback requires it.
      /// </summary>
      private bool playerInitialized;
      /// <summary>
      /// Audio mixer used for volume and mute. It is closed only by a component dispose in
      /// DisposePlayer; IsMixerAvailable guards every use.
      /// </summary>
      private AudioMixer mixer;
      /// <summary>
      /// Suppresses the echo of this viewer's own mixer changes: set before writing volume or mute,
      /// and cleared by the next mixer notification in WndProc, which it causes to be ignored.
      /// </summary>
      private bool ignoreMixerNotify = false;

      /// <summary>
      /// Set by the resize handler when a video player is active, so the next OnPaintBackground
      /// recomputes video bounds; cleared once handled.
      /// </summary>
      private bool resized;

      private SkinTheme skinTheme;

      private Bitmap playNormal;
      private Bitmap playDisable;
      private Bitmap playDown;
      private Bitmap playOver;
      private Bitmap pauseNormal;
      private Bitmap pauseDisable;
      private Bitmap pauseDown;
      private Bitmap pauseOver;
      private Bitmap stopNormal;
      private Bitmap stopDisable;
      private Bitmap stopDown;
      private Bitmap stopOver;
      private Bitmap muteOffNormal;
      private Bitmap muteOffDisable;
      private Bitmap muteOffDown;
      private Bitmap muteOffOver;
      private Bitmap muteOnNormal;
      private Bitmap muteOnDisable;
      private Bitmap muteOnDown;
      private Bitmap muteOnOver;
      private Bitmap checkNormal;
      private Bitmap checkDisable;
      private Bitmap checkChecked;
      private Bitmap checkOver;
      private Bitmap positionLeft;
      private Bitmap positionRight;
      private Bitmap positionBar;
      private Bitmap positionCursor;
      private Bitmap volumeLeft;
      private Bitmap volumeRight;
      private Bitmap volumeBar;
      private Bitmap volumeCursor;
      private bool hasPanelSkin = false;
      private bool hasPlaySkin = false;
      private bool hasVolumeSkin = false;
      private bool hasInfos = false;
      /// <summary>
      /// Video rectangle last passed to UpdateVideoBounds from OnPaintBackground, used to skip
      /// changes of one pixel or less.
      /// </summary>
      private Rectangle lastVideoBounds;
      /// <summary>
      /// When true, every file is treated as sound or video, image extensions included, and the
      /// content area is sized 0 x 0.
      /// </summary>
      private bool ignorePictures;
      private FileClass fileClass;
      private System.Drawing.Image picture;
      private PictureBox pictureBox;
      /// <summary>
      /// True while OpenMedia configures a freshly loaded player. During that window DisposePlayer
      /// returns at once and PrepareForLoad does nothing, so the new player cannot be torn down
      /// mid-setup.
      /// </summary>
      private bool loading = false;
      /// <summary>
      /// Default positions of the skinned controls by name, rebuilt by ApplySkin and searched by
      /// GetControlLocation.
      /// </summary>
      private ArrayList controlLocations;
      private FormatKind formatKind;
      private IContainer components;

      /// <summary>
      /// Builds a viewer with no parent, skin or resolver, and with all three control-group flags
      /// false.
      /// </summary>
      public AudioVideoViewer() : this(null, null, null, false, false, false)
      {
      }

      public AudioVideoViewer(object parent) : this()
      {
      }

      /// <summary>
      /// Convenience form of the full constructor with skin, play and volume controls all
      /// requested.
      /// </summary>
      public AudioVideoViewer(object parent, SkinTheme skin, ObjectResolver callback)
         : this(parent, skin, callback, true, true, true)
      {
      }

      public AudioVideoViewer(object parent, SkinTheme skin, ObjectResolver callback, bool skinControl, bool playControls, bool volumeControls)
         : base(parent)
      {
         InitializeViewer(callback, skin, skinControl, playControls, volumeControls);
      }
	  /// <summary>
	  /// Places the picture box over the video area, but only while a picture is loaded. If the
	  /// client area is 32 pixels or less in either dimension the box is hidden; for example a 300
	  /// x 30 client hides it, and a 300 x 200 client shows it at GetVideoClientRectangle.
	  /// </summary>
	  private void LayoutPictureBox() {
          if (picture != null)
          {
              Rectangle clientRect = new Rectangle(0, 0, ClientSize.Width, ClientSize.Height);
              int width = clientRect.Width;
              int height = clientRect.Height;
              Rectangle bounds;
              if (width > 32 && height > 32)
              {
                  if (!pictureBox.Visible)
                      pictureBox.Visible = true;
                  bounds = GetVideoClientRectangle;
                  pictureBox.Left = bounds.Left;
                  pictureBox.Top = bounds.Top;
                  pictureBox.Width = bounds.Width;
                  pictureBox.Height = bounds.Height;
              }
              else
              {
                  pictureBox.Visible = false;
              }
          }
	  }
      /// <summary>
      /// Decides whether a file is shown as a still image or handed to a player. Only the listed
      /// raster extensions count as images, and of those, files MediaFileHelper reports as animated
      /// go to the player. Every other extension, and any error while reading the extension, yields
      /// SoundOrVideo.
      /// </summary>
      private FileClass GetFileClass(string fileName)
      {
          try
          {
              // The extension is lowered and stripped of its dot, so "Photo.JPG" becomes "jpg". A
              // null name makes GetExtension return null and ToLower throw, which the catch logs
              // before falling through to SoundOrVideo.
              string ext = Path.GetExtension(fileName).ToLower().Replace(".", "");
              if (ext == "jpg" || ext == "jpeg" || ext == "png" || ext == "bmp" || ext == "gif" || ext == "tif" || ext == "tiff")
              {
                  if (MediaFileHelper.IsAnimated(fileName))
                  {
                      return FileClass.SoundOrVideo;
                  }
                  return FileClass.Image;
              }
          }
          catch (System.Exception ex)
          {
              Log.LogError("AudioVideoViewer.GetFileClass GetExtension() error: {0}", new object[] { ex.Message });
          }
          return FileClass.SoundOrVideo;
      }
      /// <summary>
      /// Blocks the UI thread while still pumping window messages, so the control keeps painting
      /// and handling events meanwhile. Values below 10 are raised to 10.
      /// </summary>
      private void Wait(int ms)
      {
         if (ms < 10)
         {
            ms = 10;
         }
         // Each iteration sleeps 10 ms, so the total is roughly ms x 10 ms: Wait(30) pauses about
         // 300 ms and the minimum, Wait(10), about 100 ms.
         for (int index = 0; index < ms; index++)
         {
            Thread.Sleep(10);
            Application.DoEvents();
         }
      }
      /// <summary>
      /// Rebuilds the skinned control set from a theme. Each of the three groups (panel background,
      /// play controls, volume controls) is built only if every image it needs is present in the
      /// theme, and the resulting flags tell DisposeSkinBitmaps and UpdateColors which bitmaps this
      /// viewer owns. A null skin clears all three flags.
      /// </summary>
      private void ApplySkin(SkinTheme skin)
      {
         // Locations are reset before anything looks them up, so a second skin load starts again
         // from the defaults in InitControlLocations.
         controlLocations.Clear();
         InitControlLocations();
         // These flags are recomputed before the bitmaps are copied. Callers must release the
         // previous skin with DisposeSkinBitmaps first, while the flags still describe the old
         // set.
         hasPanelSkin = (skin != null && skin.PanelTopLeft != null && skin.PanelTopRight != null && skin.PanelMiddleTop != null && skin.PanelBottomLeft != null && skin.PanelBottomRight != null && skin.PanelMiddleBottom != null && skin.PanelMiddleLeft != null && skin.PanelMiddleRight != null);
         hasPlaySkin = (skin != null && skin.TrackbarPositionLeft != null && skin.TrackbarPositionRight != null && skin.TrackbarPositionBar != null && skin.TrackbarPositionCursor != null && skin.PlayButtonNormal != null && skin.PlayButtonOver != null && skin.PlayButtonDown != null && skin.PlayButtonDisable != null && skin.PauseButtonNormal != null && skin.PauseButtonOver != null && skin.PauseButtonDown != null && skin.PauseButtonDisable != null && skin.StopButtonNormal != null && skin.StopButtonOver != null && skin.StopButtonDown != null && skin.StopButtonDisable != null);
         hasVolumeSkin = (skin != null && skin.TrackbarVolumeLeft != null && skin.TrackbarVolumeRight != null && skin.TrackbarVolumeBar != null && skin.TrackbarVolumeCursor != null && skin.MuteOffButtonNormal != null && skin.MuteOffButtonOver != null && skin.MuteOffButtonDown != null && skin.MuteOffButtonDisable != null && skin.MuteOnButtonNormal != null && skin.MuteOnButtonOver != null && skin.MuteOnButtonDown != null && skin.MuteOnButtonDisable != null);
         skinTheme = skin;
         if (hasPanelSkin)
         {
            // new Bitmap(image) makes a separate copy, so the viewer can dispose or tint these
            // without touching the theme's images.
            BackgroundLeftTop = new Bitmap(skin.PanelTopLeft);
            BackgroundRightTop = new Bitmap(skin.PanelTopRight);
            BackgroundMiddleTop = new Bitmap(skin.PanelMiddleTop);
            BackgroundLeftBottom = new Bitmap(skin.PanelBottomLeft);
            BackgroundRightBottom = new Bitmap(skin.PanelBottomRight);
            BackgroundMiddleBottom = new Bitmap(skin.PanelMiddleBottom);
            BackgroundMiddleLeft = new Bitmap(skin.PanelMiddleLeft);
            BackgroundMiddleRight = new Bitmap(skin.PanelMiddleRight);
         }
         if (hasPlaySkin)
         {
            playNormal = new Bitmap(skin.PlayButtonNormal);
            playDisable = new Bitmap(skin.PlayButtonDisable);
            playDown = new Bitmap(skin.PlayButtonDown);
            playOver = new Bitmap(skin.PlayButtonOver);
            pauseNormal = new Bitmap(skin.PauseButtonNormal);
            pauseDisable = new Bitmap(skin.PauseButtonDisable);
            pauseDown = new Bitmap(skin.PauseButtonDown);
            pauseOver = new Bitmap(skin.PauseButtonOver);
            stopNormal = new Bitmap(skin.StopButtonNormal);
            stopDisable = new Bitmap(skin.StopButtonDisable);
            stopDown = new Bitmap(skin.StopButtonDown);
            stopOver = new Bitmap(skin.StopButtonOver);
            checkNormal = new Bitmap(skin.CheckOff);
            checkDisable = new Bitmap(skin.CheckOff);
            checkChecked = new Bitmap(skin.CheckOn);
            checkOver = new Bitmap(skin.CheckOff);
            positionLeft = new Bitmap(skin.TrackbarPositionLeft);
            positionRight = new Bitmap(skin.TrackbarPositionRight);
            positionBar = new Bitmap(skin.TrackbarPositionBar);
            positionCursor = new Bitmap(skin.TrackbarPositionCursor);
            // Each control starts at its default from controlLocations and is anchored to the
            // bottom, so it moves with the lower edge when the viewer is resized.
            AddLabel("labelTime", new Rectangle(GetControlLocation("labelTime").X, GetControlLocation("labelTime").Y, 40, 15), "00:00", false, HorizontalAlignment.Left);
            SetAnchor("labelTime", AnchorStyles.Bottom);
            AddTrackbar("trackbarPosition", new Rectangle(GetControlLocation("trackbarPosition").X, GetControlLocation("trackbarPosition").Y, 180, 1), positionLeft, positionRight, positionBar, positionCursor);
            SetAnchor("trackbarPosition", AnchorStyles.Bottom);
            AddButton("play", new Point(GetControlLocation("play").X, GetControlLocation("play").Y), playNormal, playDisable, playDown, playOver);
            SetAnchor("play", AnchorStyles.Bottom);
            AddButton("pause", new Point(GetControlLocation("pause").X, GetControlLocation("pause").Y), pauseNormal, pauseDisable, pauseDown, pauseOver);
            SetAnchor("pause", AnchorStyles.Bottom);
            SetVisible("pause", false);
            AddButton("stop", new Point(GetControlLocation("stop").X, GetControlLocation("stop").Y), stopNormal, stopDisable, stopDown, stopOver);
            SetAnchor("stop", AnchorStyles.Bottom);
            // A null or empty resolver answer falls back to a fixed English caption for the loop
            // checkbox.
            string label = (string)GetViewerText(ViewerText.RepeatPlay);
            if (label == null || (label != null && label.Length == 0))
            {
               label = "Play in loop.";
            }
            AddCheckBox("chkboxRepeatPlay", new Point(GetControlLocation("chkboxRepeatPlay").X, GetControlLocation("chkboxRepeatPlay").Y), label, checkNormal, checkDisable, checkChecked, checkOver);
            SetAnchor("chkboxRepeatPlay", AnchorStyles.Bottom);
         }
         else
         {
            // Without a play skin, a hidden 1 x 1 placeholder named "play" is still created, so
            // the later calls that name "play" act on an existing control.
            AddButton("play", new Point(1, 1), 1, 1);
            SetAnchor("play", AnchorStyles.Bottom);
            SetVisible("play", false);
         }
         if (hasVolumeSkin)
         {
            muteOffNormal = new Bitmap(skin.MuteOffButtonNormal);
            muteOffDisable = new Bitmap(skin.MuteOffButtonDisable);
            muteOffDown = new Bitmap(skin.MuteOffButtonDown);
            muteOffOver = new Bitmap(skin.MuteOffButtonOver);
            muteOnNormal = new Bitmap(skin.MuteOnButtonNormal);
            muteOnDisable = new Bitmap(skin.MuteOnButtonDisable);
            muteOnDown = new Bitmap(skin.MuteOnButtonDown);
            muteOnOver = new Bitmap(skin.MuteOnButtonOver);
            volumeLeft = new Bitmap(skin.TrackbarVolumeLeft);
            volumeRight = new Bitmap(skin.TrackbarVolumeRight);
            volumeBar = new Bitmap(skin.TrackbarVolumeBar);
            volumeCursor = new Bitmap(skin.TrackbarVolumeCursor);
            AddTrackbar("trackbarVolume", new Rectangle(GetControlLocation("trackbarVolume").X, GetControlLocation("trackbarVolume").Y, 100, 1), volumeLeft, volumeRight, volumeBar, volumeCursor);
            SetAnchor("trackbarVolume", AnchorStyles.Bottom);
            AddButton("muteoff", new Point(GetControlLocation("muteoff").X, GetControlLocation("muteoff").Y), muteOffNormal, muteOffDisable, muteOffDown, muteOffOver);
            SetAnchor("muteoff", AnchorStyles.Bottom);
            AddButton("muteon", new Point(GetControlLocation("muteon").X, GetControlLocation("muteon").Y), muteOnNormal, muteOnDisable, muteOnDown, muteOnOver);
            SetAnchor("muteon", AnchorStyles.Bottom);
            SetVisible("muteon", false);
         }
         // The info box and its label/value rows exist only when both a panel skin and HasInfos
         // are present. Each row pairs a caption label with a value label, 15 pixels apart from Y
         // 30 downward, all anchored to the right edge.
         if (hasPanelSkin && HasInfos)
         {
            AddGroupBox("groupbox", new Rectangle(260, 20, 250, 100));
            SetAnchor("groupbox", AnchorStyles.Right);
            AddLabel("labelFilename", new Rectangle(250, 30, 90, 15), (string)GetViewerText(ViewerText.FileName), true, HorizontalAlignment.Right);
            SetAnchor("labelFilename", AnchorStyles.Right);
            AddLabel("textFilename", new Rectangle(160, 30, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textFilename", AnchorStyles.Right);
            AddLabel("labelFileSize", new Rectangle(250, 45, 90, 15), (string)GetViewerText(ViewerText.FileSize), true, HorizontalAlignment.Right);
            SetAnchor("labelFileSize", AnchorStyles.Right);
            AddLabel("textFileSize", new Rectangle(160, 45, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textFileSize", AnchorStyles.Right);
            AddLabel("labelDuration", new Rectangle(250, 60, 90, 15), (string)GetViewerText(ViewerText.Duration), true, HorizontalAlignment.Right);
            SetAnchor("labelDuration", AnchorStyles.Right);
            AddLabel("textDuration", new Rectangle(160, 60, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textDuration", AnchorStyles.Right);
            AddLabel("labelFileType", new Rectangle(250, 75, 90, 15), (string)GetViewerText(ViewerText.FileType), true, HorizontalAlignment.Right);
            SetAnchor("labelFileType", AnchorStyles.Right);
            AddLabel("textFileType", new Rectangle(160, 75, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textFileType", AnchorStyles.Right);
            AddLabel("labelUser1", new Rectangle(250, 90, 90, 15), (string)GetViewerText(ViewerText.FileType), true, HorizontalAlignment.Right);
            SetAnchor("labelUser1", AnchorStyles.Right);
            AddLabel("textUser1", new Rectangle(160, 90, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textUser1", AnchorStyles.Right);
            AddLabel("labelUser2", new Rectangle(250, 105, 90, 15), (string)GetViewerText(ViewerText.FileType), true, HorizontalAlignment.Right);
            SetAnchor("labelUser2", AnchorStyles.Right);
            AddLabel("textUser2", new Rectangle(160, 105, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textUser2", AnchorStyles.Right);
            AddLabel("labelUser3", new Rectangle(250, 120, 90, 15), (string)GetViewerText(ViewerText.FileType), true, HorizontalAlignment.Right);
            SetAnchor("labelUser3", AnchorStyles.Right);
            AddLabel("textUser3", new Rectangle(160, 120, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textUser3", AnchorStyles.Right);
            AddLabel("labelUser4", new Rectangle(250, 135, 90, 15), (string)GetViewerText(ViewerText.FileType), true, HorizontalAlignment.Right);
            SetAnchor("labelUser4", AnchorStyles.Right);
            AddLabel("textUser4", new Rectangle(160, 135, 150, 15), "", false, HorizontalAlignment.Left);
            SetAnchor("textUser4", AnchorStyles.Right);
         }
         // Tinting runs after every control exists, because it pushes the new bitmaps into them
         // through SetButtonImages and SetTrackbarImages.
         UpdateColors();
         if (hasVolumeSkin)
         {
            SetEnabled("stop", false);
            SetToolTip("play", (string)GetViewerText(ViewerText.PlayPause));
            SetToolTip("pause", (string)GetViewerText(ViewerText.PlayPause));
            SetToolTip("stop", (string)GetViewerText(ViewerText.Stop));
            SetToolTip("trackbarPosition", (string)GetViewerText(ViewerText.PositionBar));
            SetShowProgress("trackbarPosition", true);
            SetProgressColors("trackbarPosition", Color.Green, Color.LightGreen);
            SetProgressMargin("trackbarPosition", 2);
         }
         // The volume trackbar is limited to 0..100, and Trackbar_ValueChanged writes its value
         // straight into mixer.Volume.
         if (hasVolumeSkin)
         {
            SetToolTip("muteoff", (string)GetViewerText(ViewerText.Mute));
            SetToolTip("muteon", (string)GetViewerText(ViewerText.Mute));
            SetToolTip("trackbarVolume", (string)GetViewerText(ViewerText.VolumeBar));
            SetMinimum("trackbarVolume", 0);
            SetMaximum("trackbarVolume", 100);
            SetShowProgress("trackbarVolume", true);
            SetProgressColors("trackbarVolume", Color.Green, Color.LightGreen);
            SetProgressMargin("trackbarVolume", 2);
         }
      }
      /// <summary>
      /// Releases only the bitmap groups the last ApplySkin flagged as loaded, then nulls the
      /// fields so a second call finds nothing to dispose. ResetControlSkin then lets the base
      /// class drop its own references to the skinned controls.
      /// </summary>
      private void DisposeSkinBitmaps()
      {
         if (hasPanelSkin)
         {
            if (BackgroundLeftTop != null) BackgroundLeftTop.Dispose();
            if (BackgroundRightTop != null) BackgroundRightTop.Dispose();
            if (BackgroundMiddleTop != null) BackgroundMiddleTop.Dispose();
            if (BackgroundLeftBottom != null) BackgroundLeftBottom.Dispose();
            if (BackgroundRightBottom != null) BackgroundRightBottom.Dispose();
            if (BackgroundMiddleBottom != null) BackgroundMiddleBottom.Dispose();
            if (BackgroundMiddleLeft != null) BackgroundMiddleLeft.Dispose();
            if (BackgroundMiddleRight != null) BackgroundMiddleRight.Dispose();
            BackgroundLeftTop = null;
            BackgroundRightTop = null;
            BackgroundMiddleTop = null;
            BackgroundLeftBottom = null;
            BackgroundRightBottom = null;
            BackgroundMiddleBottom = null;
            BackgroundMiddleLeft = null;
            BackgroundMiddleRight = null;
         }
         if (hasPlaySkin)
         {
            if (playNormal != null) playNormal.Dispose();
            if (playDisable != null) playDisable.Dispose();
            if (playDown != null) playDown.Dispose();
            if (playOver != null) playOver.Dispose();
            if (pauseNormal != null) pauseNormal.Dispose();
            if (pauseDisable != null) pauseDisable.Dispose();
            if (pauseDown != null) pauseDown.Dispose();
            if (pauseOver != null) pauseOver.Dispose();
            if (stopNormal != null) stopNormal.Dispose();
            if (stopDisable != null) stopDisable.Dispose();
            if (stopDown != null) stopDown.Dispose();
            if (stopOver != null) stopOver.Dispose();
            if (checkNormal != null) checkNormal.Dispose();
            if (checkDisable != null) checkDisable.Dispose();
            if (checkChecked != null) checkChecked.Dispose();
            if (checkOver != null) checkOver.Dispose();
            if (positionLeft != null) positionLeft.Dispose();
            if (positionRight != null) positionRight.Dispose();
            if (positionBar != null) positionBar.Dispose();
            if (positionCursor != null) positionCursor.Dispose();
            playNormal = null;
            playDisable = null;
            playDown = null;
            playOver = null;
            pauseNormal = null;
            pauseDisable = null;
            pauseDown = null;
            pauseOver = null;
            stopNormal = null;
            stopDisable = null;
            stopDown = null;
            stopOver = null;
            checkNormal = null;
            checkDisable = null;
            checkChecked = null;
            checkOver = null;
            positionLeft = null;
            positionRight = null;
            positionBar = null;
            positionCursor = null;
         }
         if (hasVolumeSkin)
         {
            if (muteOffNormal != null) muteOffNormal.Dispose();
            if (muteOffDisable != null) muteOffDisable.Dispose();
            if (muteOffDown != null) muteOffDown.Dispose();
            if (muteOffOver != null) muteOffOver.Dispose();
            if (muteOnNormal != null) muteOnNormal.Dispose();
            if (muteOnDisable != null) muteOnDisable.Dispose();
            if (muteOnDown != null) muteOnDown.Dispose();
            if (muteOnOver != null) muteOnOver.Dispose();
            if (volumeLeft != null) volumeLeft.Dispose();
            if (volumeRight != null) volumeRight.Dispose();
            if (volumeBar != null) volumeBar.Dispose();
            if (volumeCursor != null) volumeCursor.Dispose();
            muteOffNormal = null;
            muteOffDisable = null;
            muteOffDown = null;
            muteOffOver = null;
            muteOnNormal = null;
            muteOnDisable = null;
            muteOnDown = null;
            muteOnOver = null;
            volumeLeft = null;
            volumeRight = null;
            volumeBar = null;
            volumeCursor = null;
         }
         ResetControlSkin();
      }
      /// <summary>
      /// Routes every text, color and dialog request through the resolver when one is set. Without
      /// it the fallbacks are chosen so callers' casts still succeed: Color.Empty for UpdateColor,
      /// which makes UpdateColors skip tinting, null for the two dialog requests, and an empty
      /// string for every text id.
      /// </summary>
      private object GetViewerText(ViewerText id)
      {
         if (textResolver != null)
         {
            return textResolver(id);
         }
         if (id == ViewerText.UpdateColor)
         {
            return Color.Empty;
         }
         if (id == ViewerText.DisplayWarningBox || id == ViewerText.DisplayErrorCodec)
         {
            return null;
         }
         return "";
      }
      /// <summary>
      /// Shared teardown for the player, its repeat timer and any displayed picture. disposing true
      /// skips repainting the video area, as used when the viewer is hidden or disposed;
      /// componentDispose true also closes the mixer and releases the skin. The logged flag is true
      /// when there was nothing to release or when Release returned 1.
      /// </summary>
      private void DisposePlayer(bool disposing, bool componentDispose)
      {
         bool flag = false;
         // While OpenMedia is configuring a new player this call does nothing at all, picture and
         // mixer included.
         if (loading)
         {
            return;
         }
         if (player != null)
         {
            if (playerInitialized)
            {
               player.Stop();
               player.ShowVideo = false;
               // When stopped normally, the area the video covered is invalidated and repainted at
               // once so the last frame does not remain on screen.
               if (player.MediaHasVideo && !disposing)
               {
                  Invalidate(GetVideoClientRectangle);
                  Update();
               }
               playerInitialized = false;
               player.PlayerEvent -= new EventHandler<PlayerEventArgs>(Player_PlayerEvent);
               // The event handler is removed before Release, so a released player can no longer
               // raise events into this viewer.
               if (player.Release() == 1L)
               {
                  flag = true;
               }
            }
            else
            {
               flag = true;
            }
            player = null;
            fileOpen = false;
            // The repeat timer goes away with its player; InitializePlayer creates a new one the
            // next time a player initialises.
            if (repeatTimer != null)
            {
               repeatTimer.Dispose();
            }
            repeatTimer = null;
         }
         else
         {
            flag = true;
         }
         // Any still image is disposed here too, so opening a sound or video file clears a
         // previously shown picture.
         if (picture != null)
         {
            picture.Dispose();
            picture = null;
         }
         if (pictureBox != null)
         {
            pictureBox.Visible = false;
         }
         // Only the final Dispose passes componentDispose, so the mixer and skin survive file
         // changes and visibility changes.
         if (componentDispose)
         {
            if (mixer != null)
            {
               mixer.Close();
            }
            mixer = null;
            DisposeSkinBitmaps();
         }
         Log.LogInfo("AudioVideoViewer.DisposePlayer()={0}", new object[]
         {
            flag.ToString()
         });
      }
      /// <summary>
      /// Re-tints every skinned bitmap with the color from the resolver. Each bitmap is reloaded
      /// from the theme's original before tinting, so calling this repeatedly applies the color to
      /// fresh images rather than stacking tints. With no resolver, or an empty color, only the
      /// transparent back color is set.
      /// </summary>
      private void UpdateColors()
      {
         BackColor = Color.Transparent;
         Color color = (Color)GetViewerText(ViewerText.UpdateColor);
         if (color.IsEmpty)
            return;

         if (hasPanelSkin)
         {
            BackgroundLeftTop.Dispose();
            BackgroundRightTop.Dispose();
            BackgroundMiddleTop.Dispose();
            BackgroundLeftBottom.Dispose();
            BackgroundRightBottom.Dispose();
            BackgroundMiddleBottom.Dispose();
            BackgroundMiddleLeft.Dispose();
            BackgroundMiddleRight.Dispose();
            BackgroundLeftTop = new Bitmap(skinTheme.PanelTopLeft);
            BackgroundRightTop = new Bitmap(skinTheme.PanelTopRight);
            BackgroundMiddleTop = new Bitmap(skinTheme.PanelMiddleTop);
            BackgroundLeftBottom = new Bitmap(skinTheme.PanelBottomLeft);
            BackgroundRightBottom = new Bitmap(skinTheme.PanelBottomRight);
            BackgroundMiddleBottom = new Bitmap(skinTheme.PanelMiddleBottom);
            BackgroundMiddleLeft = new Bitmap(skinTheme.PanelMiddleLeft);
            BackgroundMiddleRight = new Bitmap(skinTheme.PanelMiddleRight);
            BitmapTinter.Tint(BackgroundLeftTop as Bitmap, color);
            BitmapTinter.Tint(BackgroundRightTop as Bitmap, color);
            BitmapTinter.Tint(BackgroundMiddleTop as Bitmap, color);
            BitmapTinter.Tint(BackgroundLeftBottom as Bitmap, color);
            BitmapTinter.Tint(BackgroundRightBottom as Bitmap, color);
            BitmapTinter.Tint(BackgroundMiddleBottom as Bitmap, color);
            BitmapTinter.Tint(BackgroundMiddleLeft as Bitmap, color);
            BitmapTinter.Tint(BackgroundMiddleRight as Bitmap, color);
            // Redraw is raised only once all eight panel pieces have been rebuilt.
            if (BackgroundLeftTop != null && BackgroundRightTop != null && BackgroundMiddleTop != null && BackgroundLeftBottom != null && BackgroundRightBottom != null && BackgroundMiddleBottom != null && BackgroundMiddleLeft != null && BackgroundMiddleRight != null)
               Redraw = true;
         }
         if (hasPlaySkin)
         {
            playNormal.Dispose();
            playDisable.Dispose();
            playDown.Dispose();
            playOver.Dispose();
            playNormal = new Bitmap(skinTheme.PlayButtonNormal);
            playDisable = new Bitmap(skinTheme.PlayButtonDisable);
            playDown = new Bitmap(skinTheme.PlayButtonDown);
            playOver = new Bitmap(skinTheme.PlayButtonOver);
            BitmapTinter.Tint(playNormal, color);
            BitmapTinter.Tint(playDisable, color);
            BitmapTinter.Tint(playDown, color);
            BitmapTinter.Tint(playOver, color);
            SetButtonImages("play", playNormal, playDisable, playDown, playOver);
            pauseNormal.Dispose();
            pauseDisable.Dispose();
            pauseDown.Dispose();
            pauseOver.Dispose();
            pauseNormal = new Bitmap(skinTheme.PauseButtonNormal);
            pauseDisable = new Bitmap(skinTheme.PauseButtonDisable);
            pauseDown = new Bitmap(skinTheme.PauseButtonDown);
            pauseOver = new Bitmap(skinTheme.PauseButtonOver);
            BitmapTinter.Tint(pauseNormal, color);
            BitmapTinter.Tint(pauseDisable, color);
            BitmapTinter.Tint(pauseDown, color);
            BitmapTinter.Tint(pauseOver, color);
            SetButtonImages("pause", pauseNormal, pauseDisable, pauseDown, pauseOver);
            stopNormal.Dispose();
            stopDisable.Dispose();
            stopDown.Dispose();
            stopOver.Dispose();
            stopNormal = new Bitmap(skinTheme.StopButtonNormal);
            stopDisable = new Bitmap(skinTheme.StopButtonDisable);
            stopDown = new Bitmap(skinTheme.StopButtonDown);
            stopOver = new Bitmap(skinTheme.StopButtonOver);
            BitmapTinter.Tint(stopNormal, color);
            BitmapTinter.Tint(stopDisable, color);
            BitmapTinter.Tint(stopDown, color);
            BitmapTinter.Tint(stopOver, color);
            SetButtonImages("stop", stopNormal, stopDisable, stopDown, stopOver);
            checkNormal.Dispose();
            checkDisable.Dispose();
            checkChecked.Dispose();
            checkOver.Dispose();
            checkNormal = new Bitmap(skinTheme.CheckOff);
            checkDisable = new Bitmap(skinTheme.CheckOff);
            checkChecked = new Bitmap(skinTheme.CheckOn);
            checkOver = new Bitmap(skinTheme.CheckOff);
            BitmapTinter.Tint(checkNormal, color);
            BitmapTinter.Tint(checkDisable, color);
            BitmapTinter.Tint(checkChecked, color);
            BitmapTinter.Tint(checkOver, color);
            SetButtonImages("chkboxRepeatPlay", checkNormal, checkDisable, checkChecked, checkOver);
            positionLeft.Dispose();
            positionRight.Dispose();
            positionBar.Dispose();
            positionCursor.Dispose();
            positionLeft = new Bitmap(skinTheme.TrackbarPositionLeft);
            positionRight = new Bitmap(skinTheme.TrackbarPositionRight);
            positionBar = new Bitmap(skinTheme.TrackbarPositionBar);
            positionCursor = new Bitmap(skinTheme.TrackbarPositionCursor);
            BitmapTinter.Tint(positionLeft, color);
            BitmapTinter.Tint(positionRight, color);
            BitmapTinter.Tint(positionBar, color);
            BitmapTinter.Tint(positionCursor, color);
            SetTrackbarImages("trackbarPosition", positionLeft, positionRight, positionBar, positionCursor);
         }
         if (hasVolumeSkin)
         {
            muteOffNormal.Dispose();
            muteOffDisable.Dispose();
            muteOffDown.Dispose();
            muteOffOver.Dispose();
            muteOffNormal = new Bitmap(skinTheme.MuteOffButtonNormal);
            muteOffDisable = new Bitmap(skinTheme.MuteOffButtonDisable);
            muteOffDown = new Bitmap(skinTheme.MuteOffButtonDown);
            muteOffOver = new Bitmap(skinTheme.MuteOffButtonOver);
            BitmapTinter.Tint(muteOffNormal, color);
            BitmapTinter.Tint(muteOffDisable, color);
            BitmapTinter.Tint(muteOffDown, color);
            BitmapTinter.Tint(muteOffOver, color);
            SetButtonImages("muteoff", muteOffNormal, muteOffDisable, muteOffDown, muteOffOver);
            muteOnNormal.Dispose();
            muteOnDisable.Dispose();
            muteOnDown.Dispose();
            muteOnOver.Dispose();
            muteOnNormal = new Bitmap(skinTheme.MuteOnButtonNormal);
            muteOnDisable = new Bitmap(skinTheme.MuteOnButtonDisable);
            muteOnDown = new Bitmap(skinTheme.MuteOnButtonDown);
            muteOnOver = new Bitmap(skinTheme.MuteOnButtonOver);
            BitmapTinter.Tint(muteOnNormal, color);
            BitmapTinter.Tint(muteOnDisable, color);
            BitmapTinter.Tint(muteOnDown, color);
            BitmapTinter.Tint(muteOnOver, color);
            SetButtonImages("muteon", muteOnNormal, muteOnDisable, muteOnDown, muteOnOver);
            volumeLeft.Dispose();
            volumeRight.Dispose();
            volumeBar.Dispose();
            volumeCursor.Dispose();
            volumeLeft = new Bitmap(skinTheme.TrackbarVolumeLeft);
            volumeRight = new Bitmap(skinTheme.TrackbarVolumeRight);
            volumeBar = new Bitmap(skinTheme.TrackbarVolumeBar);
            volumeCursor = new Bitmap(skinTheme.TrackbarVolumeCursor);
            BitmapTinter.Tint(volumeLeft, color);
            BitmapTinter.Tint(volumeRight, color);
            BitmapTinter.Tint(volumeBar, color);
            BitmapTinter.Tint(volumeCursor, color);
            SetTrackbarImages("trackbarVolume", volumeLeft, volumeRight, volumeBar, volumeCursor);
         }
         // The info box uses the theme's own colors rather than the tint.
         if (hasPanelSkin && HasInfos)
         {
            SetGroupBoxColors("groupbox", skinTheme.InfoBoxBackColor, skinTheme.InfoBoxShadowColor);
         }
      }
      /// <summary>
      /// Play and pause share one spot and only one is visible. Passing Pause shows the pause
      /// button, which OnPlayerEvent does when playback starts; any other mode shows the play
      /// button.
      /// </summary>
      private void ShowPlayMode(PlaybackMode mode)
      {
         switch (mode)
         {
            default:
               SetVisible("pause", false);
               SetVisible("play", true);
               break;
            case PlaybackMode.Pause:
               SetVisible("play", false);
               SetVisible("pause", true);
               break;
         }
      }
      /// <summary>
      /// True shows the "muteon" button and hides "muteoff"; false does the reverse.
      /// </summary>
      private void ShowMute(bool mute)
      {
         if (mute)
         {
            SetVisible("muteoff", false);
            SetVisible("muteon", true);
            return;
         }
         SetVisible("muteon", false);
         SetVisible("muteoff", true);
      }
      /// <summary>
      /// Moves playback to newvalue and updates the time label. updateTrackBar false leaves the
      /// position trackbar untouched, for callers whose value already came from it.
      /// </summary>
      private void SetPosition(int newvalue, bool updateTrackBar)
      {
         if (updateTrackBar)
         {
            SetValue("trackbarPosition", newvalue);
         }
         if (player != null)
         {
            player.Seek(newvalue);
         }
         ShowTime(newvalue);
      }
      /// <summary>
      /// Formats a second count as minutes:seconds, each padded to two digits: 125 gives "02:05".
      /// Minutes do not roll over into hours, so 3725 gives "62:05".
      /// </summary>
      private void ShowTime(int newTime)
      {
         base.SetText("labelTime", string.Format(CultureInfo.CurrentCulture, "{0:d2}:{1:d2}", new object[]
         {
            newTime / 60,
            newTime % 60
         }));
      }
      /// <summary>
      /// Area the video or picture occupies. With panel skin pieces it starts inside the left and
      /// top borders (5 pixels below the top piece) and is as tall as the control minus the top and
      /// bottom pieces minus 10. For example, Height 240 with a 20-pixel top and 30-pixel bottom
      /// gives a height of 180 at Y 25.
      /// </summary>
      [ReadOnly(true)]
      private Rectangle GetVideoClientRectangle
      {
         get
         {
            int num;
            if (BackgroundMiddleBottom != null && BackgroundMiddleTop != null)
            {
               num = Height - BackgroundMiddleBottom.Height - BackgroundMiddleTop.Height - 10;
            }
            else
            {
               num = Height - 10;
            }
            Point size = new Point(Width, Height);
            // With the info box shown and pictures ignored, the width stops 10 pixels short of the
            // group box; otherwise it is the full width minus the left and right border pieces.
            if (HasInfos && IgnorePictures)
            {
               size = new Point(GetLocation("groupbox").X - 10, GetLocation("groupbox").Y);
            }
            else if (BackgroundMiddleRight != null && BackgroundMiddleLeft != null)
            {
               size = new Point(Width - BackgroundMiddleRight.Width - BackgroundMiddleLeft.Width, num);
            }
            if (BackgroundMiddleLeft != null && BackgroundMiddleTop != null && BackgroundMiddleLeft != null)
            {
               return new Rectangle(BackgroundMiddleLeft.Width, BackgroundMiddleTop.Height + 5, size.X, num);
            }
            // Without panel skin pieces, the height is first Height minus 10 and then a 2-pixel
            // inset is applied: a 480 x 240 control yields (2, 2, 476, 226).
            return new Rectangle(2, 2, Size.Width - 4, num - 4);
         }
      }
      /// <summary>
      /// Creates and initialises one back end of the requested kind. The result is true only when
      /// construction succeeds and Initialize returns 1; in that case the event handler is hooked
      /// and the repeat timer exists. Any failure leaves player null and currentPlayer Unknown.
      /// DirectX is attempted only when directXAvailable is set; any other request falls through to
      /// the false return.
      /// </summary>
      private bool InitializePlayer(PlayerKind type)
      {
         currentPlayer = PlayerKind.Unknown;
         Log.LogInfo("AudioVideoViewer.InitializePlayer : try with {0}", new object[]
         {
            type.ToString()
         });
         if (type == PlayerKind.DirectX && directXAvailable)
         {
            try
            {
               player = new DirectXMediaPlayer();
               currentPlayer = PlayerKind.DirectX;
            }
            catch (Exception)
            {
               player = null;
               currentPlayer = PlayerKind.Unknown;
            }
         }
         else if (type == PlayerKind.QuickTime)
         {
            try
            {
               player = new QuickTimePlayer();
               currentPlayer = PlayerKind.QuickTime;
            }
            catch (Exception)
            {
               player = null;
               currentPlayer = PlayerKind.Unknown;
            }
         }
         else if (type == PlayerKind.WavPlayer)
         {
            try
            {
               player = new WavFilePlayer();
               currentPlayer = PlayerKind.WavPlayer;
            }
            catch (Exception)
            {
               player = null;
               currentPlayer = PlayerKind.Unknown;
            }
         }
         if (player != null)
         {
            Log.LogInfo("AudioVideoViewer:Initializing player {0}", new object[]
            {
               currentPlayer.ToString()
            });
            Rectangle r = GetVideoClientRectangle;
            try
            {
               // The player is told the video rectangle and the mixer up front; later size changes
               // reach it through UpdateVideoBounds.
               if (player.Initialize(1, this, r, mixer) == 1L)
               {
                  if (currentPlayer == PlayerKind.QuickTime)
                  {
                     quickTimeAvailable = true;
                  }
                  player.PlayerEvent += new EventHandler<PlayerEventArgs>(Player_PlayerEvent);
                  Log.LogInfo("AudioVideoViewer: current player={0}", new object[]
                  {
                     currentPlayer.ToString()
                  });
                  // The timer is created once per player lifetime and left disabled; only an
                  // end-of-media event starts it.
                  if (repeatTimer == null)
                  {
                     repeatTimer = new System.Windows.Forms.Timer();
                     repeatTimer.Enabled = false;
                     repeatTimer.Tick += new EventHandler(RepeatTimer_Tick);
                     repeatTimer.Interval = repeatDelay;
                  }
                  playerInitialized = true;
                  return true;
               }
               Log.LogInfo("Error in Initializing player {0}", new object[]
               {
                  currentPlayer.ToString()
               });
               // An Initialize result other than 1 still requires Release before the object is
               // dropped.
               player.Release();
               player = null;
               currentPlayer = PlayerKind.Unknown;
               return false;
            }
            catch (Exception ex)
            {
               Log.LogError("Error in Initializing player {0} {1}", new object[]
               {
                  currentPlayer.ToString(),
                  ex.Message
               });
               playerInitialized = false;
               player = null;
               currentPlayer = PlayerKind.Unknown;
               return false;
            }
         }
         currentPlayer = PlayerKind.Unknown;
         return false;
      }
      /// <summary>
      /// Loads a sound or video file with a fixed fallback order. The preferred back end is DirectX
      /// when available, otherwise QuickTime. QuickTime is retried if DirectX fails to initialise
      /// or to open the file, and a ".wav" file, matched in any case, gets a last try with the WAV
      /// player. Example: with DirectX unavailable, "take.WAV" first goes to QuickTime, and if
      /// QuickTime cannot open it the WAV player is tried. The result is also stored in fileOpen.
      /// </summary>
      private bool LoadMedia(string filename)
      {
         bool flag = false;
         PrepareForLoad();
         PlayerKind type = directXAvailable ? PlayerKind.DirectX : PlayerKind.QuickTime;
         flag = InitializePlayer(type);
         if (!flag && type != PlayerKind.QuickTime)
         {
            flag = InitializePlayer(PlayerKind.QuickTime);
         }
         if (flag)
         {
            if (player.Open(filename))
            {
               flag = true;
            }
            else
            {
               flag = false;
               // Only a DirectX open failure earns a QuickTime retry; a QuickTime failure goes
               // straight to the WAV check.
               if (currentPlayer == PlayerKind.DirectX)
               {
                  DisposePlayer(false, false);
                  if (InitializePlayer(PlayerKind.QuickTime))
                  {
                     if (player.Open(filename))
                     {
                        flag = true;
                     }
                     else
                     {
                        DisposePlayer(false, false);
                     }
                  }
               }
            }
         }
         if (!flag && Path.GetExtension(filename).ToLower() == ".wav")
         {
            DisposePlayer(false, false);
            if (InitializePlayer(PlayerKind.WavPlayer))
            {
               if (player.Open(filename))
               {
                  flag = true;
               }
               else
               {
                  DisposePlayer(false, false);
               }
            }
         }
         // Releases the wait cursor and mouse capture that PrepareForLoad set at the start.
         Cursor = Cursors.Default;
         Capture = false;
         fileOpen = flag;
         return flag;
      }
      /// <summary>
      /// Every mixer access is guarded by this, so a missing or unavailable mixer silently disables
      /// volume and mute handling.
      /// </summary>
      private bool IsMixerAvailable()
      {
         return mixer != null && mixer.Available;
      }
      /// <summary>
      /// Fills the first user row from WAV header values through the resolver's WavFormat pattern,
      /// with sample rate, bits, channel text and format text as arguments 0 to 3. Two channels
      /// select the stereo text and any other count the mono text. Format tag 1, the PCM tag of the
      /// WAV format, selects the PCM text, and other tags leave it empty. For example 44100, 16, 2,
      /// 1 passes 44100, 16, the stereo text and the PCM text.
      /// </summary>
      private void ShowWavFormat(int SamplesPerSec, short BitsPerSample, short Channels, short wFormatTag)
      {
         string text = "";
         string text2 = "";
         if (Channels == 2)
         {
            text = (string)GetViewerText(ViewerText.Stereo);
         }
         else
         {
            text = (string)GetViewerText(ViewerText.Mono);
         }
         if (wFormatTag == 1)
         {
            text2 = (string)GetViewerText(ViewerText.WavPcm);
         }
         base.SetText("textUser1", string.Format(CultureInfo.CurrentCulture, (string)GetViewerText(ViewerText.WavFormat), new object[]
         {
            SamplesPerSec,
            BitsPerSample,
            text,
            text2
         }));
      }
      /// <summary>
      /// Shows a numeric genre code as its name in the fourth user row. Codes 0 to 125 map to the
      /// fixed English names below, 255 shows the resolver's "none" text, and every other value
      /// shows the "unknown" text. ReadMediaInfo feeds it the genre byte of an ID3 version 1 tag.
      /// </summary>
      public void ShowGenreName(int genreID)
      {
         switch (genreID)
         {
            case 0:
               base.SetText("textUser4", "Blues");
               break;
            case 1:
               base.SetText("textUser4", "Classic Rock");
               break;
            case 2:
               base.SetText("textUser4", "Country");
               break;
            case 3:
               base.SetText("textUser4", "Dance");
               break;
            case 4:
               base.SetText("textUser4", "Disco");
               break;
            case 5:
               base.SetText("textUser4", "Funk");
               break;
            case 6:
               base.SetText("textUser4", "Grunge");
               break;
            case 7:
               base.SetText("textUser4", "Hip-Hop");
               break;
            case 8:
               base.SetText("textUser4", "Jazz");
               break;
            case 9:
               base.SetText("textUser4", "Metal");
               break;
            case 10:
               base.SetText("textUser4", "New Age");
               break;
            case 11:
               base.SetText("textUser4", "Oldies");
               break;
            case 12:
               base.SetText("textUser4", "Other");
               break;
            case 13:
               base.SetText("textUser4", "Pop");
               break;
            case 14:
               base.SetText("textUser4", "R&B");
               break;
            case 15:
               base.SetText("textUser4", "Rap");
               break;
            case 16:
               base.SetText("textUser4", "Reggae");
               break;
            case 17:
               base.SetText("textUser4", "Rock");
               break;
            case 18:
               base.SetText("textUser4", "Techno");
               break;
            case 19:
               base.SetText("textUser4", "Industrial");
               break;
            case 20:
               base.SetText("textUser4", "Alternative");
               break;
            case 21:
               base.SetText("textUser4", "Ska");
               break;
            case 22:
               base.SetText("textUser4", "Death Metal");
               break;
            case 23:
               base.SetText("textUser4", "Pranks");
               break;
            case 24:
               base.SetText("textUser4", "Soundtrack");
               break;
            case 25:
               base.SetText("textUser4", "Euro-Techno");
               break;
            case 26:
               base.SetText("textUser4", "Ambient");
               break;
            case 27:
               base.SetText("textUser4", "Trip-Hop");
               break;
            case 28:
               base.SetText("textUser4", "Vocal");
               break;
            case 29:
               base.SetText("textUser4", "Jazz+Funk");
               break;
            case 30:
               base.SetText("textUser4", "Fusion");
               break;
            case 31:
               base.SetText("textUser4", "Trance");
               break;
            case 32:
               base.SetText("textUser4", "Classical");
               break;
            case 33:
               base.SetText("textUser4", "Instrumental");
               break;
            case 34:
               base.SetText("textUser4", "Acid");
               break;
            case 35:
               base.SetText("textUser4", "House");
               break;
            case 36:
               base.SetText("textUser4", "Game");
               break;
            case 37:
               base.SetText("textUser4", "Sound Clip");
               break;
            case 38:
               base.SetText("textUser4", "Gospel");
               break;
            case 39:
               base.SetText("textUser4", "Noise");
               break;
            case 40:
               base.SetText("textUser4", "AlternRock");
               break;
            case 41:
               base.SetText("textUser4", "Bass");
               break;
            case 42:
               base.SetText("textUser4", "Soul");
               break;
            case 43:
               base.SetText("textUser4", "Punk");
               break;
            case 44:
               base.SetText("textUser4", "Space");
               break;
            case 45:
               base.SetText("textUser4", "Meditative");
               break;
            case 46:
               base.SetText("textUser4", "Instrumental Pop");
               break;
            case 47:
               base.SetText("textUser4", "Instrumental Rock");
               break;
            case 48:
               base.SetText("textUser4", "Ethnic");
               break;
            case 49:
               base.SetText("textUser4", "Gothic");
               break;
            case 50:
               base.SetText("textUser4", "Darkwave");
               break;
            case 51:
               base.SetText("textUser4", "Techno-Industrial");
               break;
            case 52:
               base.SetText("textUser4", "Electronic");
               break;
            case 53:
               base.SetText("textUser4", "Pop-Folk");
               break;
            case 54:
               base.SetText("textUser4", "Eurodance");
               break;
            case 55:
               base.SetText("textUser4", "Dream");
               break;
            case 56:
               base.SetText("textUser4", "Southern Rock");
               break;
            case 57:
               base.SetText("textUser4", "Comedy");
               break;
            case 58:
               base.SetText("textUser4", "Cult");
               break;
            case 59:
               base.SetText("textUser4", "Gangsta");
               break;
            case 60:
               base.SetText("textUser4", "Top 40");
               break;
            case 61:
               base.SetText("textUser4", "Christian Rap");
               break;
            case 62:
               base.SetText("textUser4", "Pop/Funk");
               break;
            case 63:
               base.SetText("textUser4", "Jungle");
               break;
            case 64:
               base.SetText("textUser4", "Native American");
               break;
            case 65:
               base.SetText("textUser4", "Cabaret");
               break;
            case 66:
               base.SetText("textUser4", "New Wave");
               break;
            case 67:
               base.SetText("textUser4", "Psychadelic");
               break;
            case 68:
               base.SetText("textUser4", "Rave");
               break;
            case 69:
               base.SetText("textUser4", "Showtunes");
               break;
            case 70:
               base.SetText("textUser4", "Trailer");
               break;
            case 71:
               base.SetText("textUser4", "Lo-Fi");
               break;
            case 72:
               base.SetText("textUser4", "Tribal");
               break;
            case 73:
               base.SetText("textUser4", "Acid Punk");
               break;
            case 74:
               base.SetText("textUser4", "Acid Jazz");
               break;
            case 75:
               base.SetText("textUser4", "Polka");
               break;
            case 76:
               base.SetText("textUser4", "Retro");
               break;
            case 77:
               base.SetText("textUser4", "Musical");
               break;
            case 78:
               base.SetText("textUser4", "Rock & Roll");
               break;
            case 79:
               base.SetText("textUser4", "Hard Rock");
               break;
            case 80:
               base.SetText("textUser4", "Folk");
               break;
            case 81:
               base.SetText("textUser4", "Folk-Rock");
               break;
            case 82:
               base.SetText("textUser4", "National Folk");
               break;
            case 83:
               base.SetText("textUser4", "Swing");
               break;
            case 84:
               base.SetText("textUser4", "Fast Fusion");
               break;
            case 85:
               base.SetText("textUser4", "Bebob");
               break;
            case 86:
               base.SetText("textUser4", "Latin");
               break;
            case 87:
               base.SetText("textUser4", "Revival");
               break;
            case 88:
               base.SetText("textUser4", "Celtic");
               break;
            case 89:
               base.SetText("textUser4", "Bluegrass");
               break;
            case 90:
               base.SetText("textUser4", "Avantgarde");
               break;
            case 91:
               base.SetText("textUser4", "Gothic Rock");
               break;
            case 92:
               base.SetText("textUser4", "Progressive Rock");
               break;
            case 93:
               base.SetText("textUser4", "Psychedelic Rock");
               break;
            case 94:
               base.SetText("textUser4", "Symphonic Rock");
               break;
            case 95:
               base.SetText("textUser4", "Slow Rock");
               break;
            case 96:
               base.SetText("textUser4", "Big Band");
               break;
            case 97:
               base.SetText("textUser4", "Chorus");
               break;
            case 98:
               base.SetText("textUser4", "Easy Listening");
               break;
            case 99:
               base.SetText("textUser4", "Acoustic");
               break;
            case 100:
               base.SetText("textUser4", "Humour");
               break;
            case 101:
               base.SetText("textUser4", "Speech");
               break;
            case 102:
               base.SetText("textUser4", "Chanson");
               break;
            case 103:
               base.SetText("textUser4", "Opera");
               break;
            case 104:
               base.SetText("textUser4", "Chamber Music");
               break;
            case 105:
               base.SetText("textUser4", "Sonata");
               break;
            case 106:
               base.SetText("textUser4", "Symphony");
               break;
            case 107:
               base.SetText("textUser4", "Booty Bass");
               break;
            case 108:
               base.SetText("textUser4", "Primus");
               break;
            case 109:
               base.SetText("textUser4", "Porn Groove");
               break;
            case 110:
               base.SetText("textUser4", "Satire");
               break;
            case 111:
               base.SetText("textUser4", "Slow Jam");
               break;
            case 112:
               base.SetText("textUser4", "Club");
               break;
            case 113:
               base.SetText("textUser4", "Tango");
               break;
            case 114:
               base.SetText("textUser4", "Samba");
               break;
            case 115:
               base.SetText("textUser4", "Folklore");
               break;
            case 116:
               base.SetText("textUser4", "Ballad");
               break;
            case 117:
               base.SetText("textUser4", "Power Ballad");
               break;
            case 118:
               base.SetText("textUser4", "Rhythmic Soul");
               break;
            case 119:
               base.SetText("textUser4", "Freestyle");
               break;
            case 120:
               base.SetText("textUser4", "Duet");
               break;
            case 121:
               base.SetText("textUser4", "Punk Rock");
               break;
            case 122:
               base.SetText("textUser4", "Drum Solo");
               break;
            case 123:
               base.SetText("textUser4", "Acapella");
               break;
            case 124:
               base.SetText("textUser4", "Euro-House");
               break;
            case 125:
               base.SetText("textUser4", "Dance Hall");
               break;
            // 255 is handled separately from the unknown codes and shows the "none" category text.
            case 255:
               base.SetText("textUser4", (string)GetViewerText(ViewerText.NoneCategory));
               break;
            default:
               base.SetText("textUser4", (string)GetViewerText(ViewerText.UnknowCategory));
               break;
         }
      }
      /// <summary>
      /// Default top-left positions of the skinned controls. Pause sits exactly on play and
      /// "muteon" exactly on "muteoff", because each pair is shown one at a time.
      /// </summary>
      private void InitControlLocations()
      {
         controlLocations.Add(new LabeledLocation("labelTime", 10, 50));
         controlLocations.Add(new LabeledLocation("trackbarPosition", 50, 50));
         controlLocations.Add(new LabeledLocation("play", 110, 38));
         controlLocations.Add(new LabeledLocation("pause", 110, 38));
         controlLocations.Add(new LabeledLocation("stop", 150, 38));
         controlLocations.Add(new LabeledLocation("chkboxRepeatPlay", 260, 50));
         controlLocations.Add(new LabeledLocation("trackbarVolume", 260, 30));
         controlLocations.Add(new LabeledLocation("muteoff", 370, 35));
         controlLocations.Add(new LabeledLocation("muteon", 370, 35));
      }
      /// <summary>
      /// Linear search by control name that returns the first match; an unknown name yields (0, 0)
      /// rather than an error.
      /// </summary>
      private Point GetControlLocation(string label)
      {
         Point location = new Point(0, 0);
         foreach (LabeledLocation item in controlLocations)
         {
            if (item.Name == label)
            {
               location = item.Location;
               break;
            }
         }
         return location;
      }
      /// <summary>
      /// False with no player loaded; otherwise it reports the back end's own state.
      /// </summary>
      public bool IsPlaying
      {
         get
         {
            return player != null && player.IsPlaying;
         }
      }
      [ReadOnly(true)]
      public bool QTAvailable
      {
         get
         {
            return quickTimeAvailable;
         }
      }
      [ReadOnly(true)]
      public PlayerKind CurrentPlayer
      {
         get
         {
            return currentPlayer;
         }
      }
      /// <summary>
      /// Setting this only resizes the content area, to the picture size or to 0 x 0. The file
      /// classification that uses the flag happens on the next OpenMedia or OpenFile call.
      /// </summary>
      public bool IgnorePictures
      {
         get
         {
            return ignorePictures;
         }
         set
         {
            ignorePictures = value;
            if (!ignorePictures)
            {
               base.SetContentSize(PictureAreaWidth, PictureAreaHeight);
               return;
            }
            base.SetContentSize(0, 0);
         }
      }
      public bool HasInfos
      {
         get
         {
            return hasInfos;
         }
         set
         {
            hasInfos = value;
         }
      }
      /// <summary>
      /// The getter returns the player's current position, or 0 with no player. The setter seeks,
      /// updates the time label and moves the trackbar; negative values and a missing player are
      /// ignored.
      /// </summary>
      public int CurrentTime
      {
         get
         {
            if (player != null)
            {
               return player.CurrentDuration;
            }
            return 0;
         }
         set
         {
            if (value >= 0 && player != null)
            {
               player.Seek(value);
               ShowTime(value);
               SetValue("trackbarPosition", value);
            }
         }
      }
      /// <summary>
      /// Each user row setter toggles both the caption and the value label of its row.
      /// ShowFormatInfo and ShowMediaInfo use these to show only the rows a format fills.
      /// </summary>
      public bool HasUserLabel1
      {
         get
         {
            return hasUserLabel1;
         }
         set
         {
            hasUserLabel1 = value;
            SetVisible("labelUser1", value);
            SetVisible("textUser1", value);
         }
      }
      public bool HasUserLabel2
      {
         get
         {
            return hasUserLabel2;
         }
         set
         {
            hasUserLabel2 = value;
            SetVisible("labelUser2", value);
            SetVisible("textUser2", value);
         }
      }
      public bool HasUserLabel3
      {
         get
         {
            return hasUserLabel3;
         }
         set
         {
            hasUserLabel3 = value;
            SetVisible("labelUser3", value);
            SetVisible("textUser3", value);
         }
      }
      public bool HasUserLabel4
      {
         get
         {
            return hasUserLabel4;
         }
         set
         {
            hasUserLabel4 = value;
            SetVisible("labelUser4", value);
            SetVisible("textUser4", value);
         }
      }
      [ReadOnly(true)]
      public bool IsFileOpen
      {
         get
         {
            return fileOpen;
         }
      }
      /// <summary>
      /// Read once by OpenMedia after a successful load, which clears it before starting playback.
      /// </summary>
      public bool AutoPlay
      {
         get
         {
            return autoPlay;
         }
         set
         {
            autoPlay = value;
         }
      }
      public string FileName
      {
         set
         {
            base.SetText("textFilename", value);
         }
      }
      /// <summary>
      /// The byte count is shown in kilobytes with two decimals and the resolver's unit text
      /// appended: 1536 gives "1.50 " plus the unit, with the decimal separator of the current
      /// culture.
      /// </summary>
      public int FileSize
      {
         set
         {
            base.SetText("textFileSize", string.Format(CultureInfo.CurrentCulture, "{0:f2} " + (string)GetViewerText(ViewerText.KiloByte), new object[]
            {
               (double)value / 1024.0
            }));
         }
      }
      /// <summary>
      /// The getter reports the player's current position, and only when the media has a duration.
      /// The setter formats a length in seconds through the resolver's MMSS pattern, truncating
      /// both parts: 185.7 passes 3 minutes and 5 seconds.
      /// </summary>
      public double FileDuration {
          get {
              if (this.player != null && this.player.HasDuration) {
                  return (double)this.player.CurrentDuration;
              }
              return 0;
          }
          set
          {
              base.SetText("textDuration", string.Format(CultureInfo.CurrentCulture, (string)GetViewerText(ViewerText.MMSS), new object[]
              {
                       (int) (value / 60.0),
                       (int) (value % 60.0)
              }));

          }
      }
      public string FileType
      {
         set
         {
            base.SetText("textFileType", FileTypeNames.GetName(value));
         }
      }
      /// <summary>
      /// Shares the first user row with the track name and the WAV format line; ShowFormatInfo sets
      /// the matching caption for whichever one is shown.
      /// </summary>
      public string FileDimensions
      {
         set
         {
            base.SetText("textUser1", value);
         }
      }
      /// <summary>
      /// The track, artist, album and category properties read and write the four user value labels
      /// directly, so the getters return whatever text a row currently shows.
      /// </summary>
      public string NameTrack
      {
         get
         {
            return GetText("textUser1");
         }
         set
         {
            base.SetText("textUser1", value);
         }
      }
      public string NameArtiste
      {
         get
         {
            return GetText("textUser2");
         }
         set
         {
            base.SetText("textUser2", value);
         }
      }
      public string NameAlbum
      {
         get
         {
            return GetText("textUser3");
         }
         set
         {
            base.SetText("textUser3", value);
         }
      }
      public string NameCategory
      {
         get
         {
            return GetText("textUser4");
         }
         set
         {
            base.SetText("textUser4", value);
         }
      }
      /// <summary>
      /// Applies a skin with default placement; every layout rectangle is at (-1, -1), which
      /// LoadSkinWithLayout treats as "no override".
      /// </summary>
      public void LoadSkin(SkinTheme skin, ObjectResolver callback)
      {
         LoadSkinWithLayout(skin, callback, new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0), new Rectangle(-1, -1, 0, 0));
      }
      /// <summary>
      /// Replaces the skin and then applies optional per-control placement. A rectangle whose X or
      /// Y is -1 leaves that control at its default. For the time label a width or height above 1
      /// replaces the current size. For the position, repeat and volume controls, a requested size
      /// can only enlarge the control: a 250-wide position request over a 180-wide bar gives 250,
      /// and a 150-wide request keeps 180.
      /// </summary>
      public void LoadSkinWithLayout(SkinTheme skin, ObjectResolver callback, Rectangle play, Rectangle pause, Rectangle stop, Rectangle mute, Rectangle time, Rectangle position, Rectangle repeatplay, Rectangle volume)
      {
         // The old bitmaps must be released before ApplySkin recomputes the skin flags that
         // DisposeSkinBitmaps relies on.
         DisposeSkinBitmaps();
         // A null callback keeps the existing resolver, so a skin can be reloaded without
         // supplying the texts again.
         if (callback != null)
         {
            textResolver = callback;
         }
         ApplySkin(skin);
         if (skin != null)
         {
            if (play.X != -1 && play.Y != -1)
            {
               SetLocation("play", new Point(play.X, play.Y));
            }
            if (pause.X != -1 && pause.Y != -1)
            {
               SetLocation("pause", new Point(pause.X, pause.Y));
            }
            if (stop.X != -1 && stop.Y != -1)
            {
               SetLocation("stop", new Point(stop.X, stop.Y));
            }
            if (mute.X != -1 && mute.Y != -1)
            {
               SetLocation("muteoff", new Point(mute.X, mute.Y));
               SetLocation("muteon", new Point(mute.X, mute.Y));
            }
            // The time label also requires a positive width and height before its location is
            // taken.
            if (time.X != -1 && time.Y != -1 && time.Width > 0 && time.Height > 0)
            {
               Size controlSize = GetSize("labelTime");
               SetLocation("labelTime", new Point(time.X, time.Y));
               if (time.Width > 1)
               {
                  controlSize.Width = time.Width;
               }
               if (time.Height > 1)
               {
                  controlSize.Height = time.Height;
               }
               SetSize("labelTime", controlSize);
            }
            if (position.X != -1 && position.Y != -1 && position.Width > 0 && position.Height > 0)
            {
               Size controlSize = GetSize("trackbarPosition");
               SetLocation("trackbarPosition", new Point(position.X, position.Y));
               if (position.Width > controlSize.Width)
               {
                  controlSize.Width = position.Width;
               }
               if (position.Height > controlSize.Height)
               {
                  controlSize.Height = position.Height;
               }
               SetSize("trackbarPosition", controlSize);
            }
            if (repeatplay.X != -1 && repeatplay.Y != -1 && repeatplay.Width > 0 && repeatplay.Height > 0)
            {
               Size controlSize = GetSize("chkboxRepeatPlay");
               SetLocation("chkboxRepeatPlay", new Point(repeatplay.X, repeatplay.Y));
               if (repeatplay.Width > controlSize.Width)
               {
                  controlSize.Width = repeatplay.Width;
               }
               if (repeatplay.Height > controlSize.Height)
               {
                  controlSize.Height = repeatplay.Height;
               }
               SetSize("chkboxRepeatPlay", controlSize);
            }
            if (volume.X != -1 && volume.Y != -1 && volume.Width > 0 && volume.Height > 0)
            {
               Size controlSize = GetSize("trackbarVolume");
               SetLocation("trackbarVolume", new Point(volume.X, volume.Y));
               if (volume.Width > controlSize.Width)
               {
                  controlSize.Width = volume.Width;
               }
               if (volume.Height > controlSize.Height)
               {
                  controlSize.Height = volume.Height;
               }
               SetSize("trackbarVolume", controlSize);
            }
            // Every control starts disabled; OpenMedia enables the ones the loaded file supports.
            SetMinimum("trackbarVolume", 0);
            SetMaximum("trackbarVolume", 100);
            SetEnabled("play", false);
            SetEnabled("stop", false);
            SetEnabled("trackbarPosition", false);
            SetEnabled("trackbarVolume", false);
            SetEnabled("muteoff", false);
            SetEnabled("muteon", false);
            SetEnabled("chkboxRepeatPlay", false);
            // When pictures are shown, these fixed positions are applied last, so they take the
            // place of any location set above for the same controls.
            if (!ignorePictures)
            {
               if (hasPlaySkin)
               {
                  SetLocation("play", new Point(50, 38));
                  SetLocation("pause", new Point(50, 38));
                  SetLocation("stop", new Point(90, 38));
                  SetLocation("chkboxRepeatPlay", new Point(150, 40));
               }
               if (hasVolumeSkin)
               {
                  SetLocation("trackbarVolume", new Point(150, 20));
                  SetLocation("muteoff", new Point(260, 28));
                  SetLocation("muteon", new Point(260, 28));
               }
            }
         }
         Refresh();
      }
      /// <summary>
      /// Toggles play and pause, so calling it during playback pauses. Video whose duration is not
      /// yet positive is only repainted and not toggled.
      /// </summary>
      public void StartPlayback()
      {
         if (player != null)
         {
            if (player.MediaHasVideo && player.Duration <= 0)
            {
               Invalidate();
               return;
            }
            player.TogglePlayPause();
         }
      }
      public void StopPlayback()
      {
         if (player != null)
         {
            player.Stop();
         }
      }
      /// <summary>
      /// Requires an initialised player; otherwise the call does nothing.
      /// </summary>
      public void PausePlayback()
      {
         if (player != null && playerInitialized)
         {
            player.Pause();
         }
      }
      /// <summary>
      /// Only asks the resolver; the returned value is ignored, so any dialog comes from the
      /// resolver itself. ShowErrorCodec below works the same way.
      /// </summary>
      public void ShowWarningBox()
      {
         GetViewerText(ViewerText.DisplayWarningBox);
      }
      public void ShowErrorCodec()
      {
         GetViewerText(ViewerText.DisplayErrorCodec);
      }
      /// <summary>
      /// Reports whether filename can be opened. Images count as openable without a player; sound
      /// and video go through the same fallback chain as LoadMedia, and the player is released and
      /// fileOpen cleared before the result is returned.
      /// </summary>
      public bool OpenFile(string filename)
      {
         bool result = false;
         Cursor = Cursors.Default;
         Capture = false;
         DisposePlayer(false, false);
         fileOpen = false;
         FileClass fileKind = FileClass.SoundOrVideo;
         // With pictures ignored, every file, image extensions included, takes the player path.
         if (IgnorePictures == false) {
             fileKind = GetFileClass(filename);
         }
         if (fileKind == FileClass.SoundOrVideo)
         {
            PlayerKind type = directXAvailable ? PlayerKind.DirectX : PlayerKind.QuickTime;
            result = InitializePlayer(type);
            if (!result && type != PlayerKind.QuickTime)
            {
               result = InitializePlayer(PlayerKind.QuickTime);
            }
            if (result)
            {
               if (player.Open(filename))
               {
                  result = true;
               }
               else
               {
                  result = false;
                  if (currentPlayer == PlayerKind.DirectX)
                  {
                     DisposePlayer(false, false);
                     if (InitializePlayer(PlayerKind.QuickTime))
                     {
                        if (player.Open(filename))
                        {
                           result = true;
                        }
                        else
                        {
                           DisposePlayer(false, false);
                        }
                     }
                  }
               }
            }
            if (!result && Path.GetExtension(filename).ToLower() == ".wav")
            {
               DisposePlayer(false, false);
               if (InitializePlayer(PlayerKind.WavPlayer))
               {
                  if (player.Open(filename))
                  {
                     result = true;
                  }
                  else
                  {
                     DisposePlayer(false, false);
                  }
               }
            }
            DisposePlayer(false, false);
            fileOpen = false;
         }
         else if (fileKind == FileClass.Image)
         {
            result = true;
         }
         return result;
      }
      /// <summary>
      /// Classifies a file for metadata reading by its extension, ignoring case. Only ".wav" and
      /// ".mp3" are recognised; null or empty names and any error from GetExtension give None.
      /// </summary>
      private FormatKind GetFormatKind(string fileName)
      {
         if (fileName != null && fileName.Length > 0)
         {
            try
            {
               string extension = Path.GetExtension(fileName).ToLower();
               if (string.Compare(extension, ".wav", StringComparison.CurrentCultureIgnoreCase) == 0)
               {
                  return FormatKind.Wav;
               }
               if (string.Compare(extension, ".mp3", StringComparison.CurrentCultureIgnoreCase) == 0)
               {
                  return FormatKind.Mp3;
               }
            }
            catch
            {
            }
         }
         return FormatKind.None;
      }
      /// <summary>
      /// Runs on the background thread started by OpenMedia and reads format details for
      /// currentFile. WAV files fill the format row; MP3 files fill the track, artist, album and
      /// genre rows from their ID3 tags. Any failure leaves formatKind None. Only a recognised
      /// format queues mediaInfoCallback on the UI thread.
      /// </summary>
      private void ReadMediaInfo() {
          formatKind = FormatKind.None;
          FormatKind fileType = GetFormatKind(currentFile);
          try
          {
              if (fileType == FormatKind.Wav)
              {
                  try
                  {
                      // The WAV header fields go straight to ShowWavFormat. A failure to open or
                      // parse the file is caught here, so it reports None without reaching the
                      // outer handler.
                      AudioFile audioFile = new AudioFile(currentFile);
                      if (audioFile != null)
                      {
                          formatKind = FormatKind.Wav;
                          ShowWavFormat(audioFile.Format.SamplesPerSec, audioFile.Format.BitsPerSample, audioFile.Format.Channels, audioFile.Format.FormatTag);
                          audioFile.Dispose();
                      }
                  }
                  catch (Exception)
                  {
                      formatKind = FormatKind.None;
                  }
              }
              else if (fileType == FormatKind.Mp3)
              {
                  Mp3Reader reader = new Mp3Reader(currentFile);
                  if (reader != null)
                  {
                      formatKind = FormatKind.Mp3;
                      if (reader.HasID3V2)
                      {
                          // The Trace lines only record the tag contents for diagnostics; the
                          // fields displayed are chosen below.
                          Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "V2 Album={0}, Artist={1}, Title={2}, Year={3}, Genre={4}", new object[]
                          {
                       reader.GetHeaderV2.Album,
                       reader.GetHeaderV2.Artist,
                       reader.GetHeaderV2.Title,
                       reader.GetHeaderV2.Year,
                       reader.GetHeaderV2.Genre
                          }));
                      }
                      else if (reader.HasID3V1)
                      {
                          Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "V1 Album={0}, Artist={1}, Title={2}, Year={3}, Genre={4}", new object[]
                          {
                       reader.GetHeaderV1.Album,
                       reader.GetHeaderV1.Artist,
                       reader.GetHeaderV1.Title,
                       reader.GetHeaderV1.Year,
                       reader.GetHeaderV1.Genre
                          }));
                      }
                      // Rows are cleared first so values from the previous file do not linger when
                      // a tag lacks a field.
                      NameTrack = "";
                      NameArtiste = "";
                      NameAlbum = "";
                      NameCategory = "";
                      // For title, artist and album, a non-empty version 1 value wins and version
                      // 2 is used only as a fallback.
                      if (reader.HasID3V1 && reader.GetHeaderV1.Title != null && reader.GetHeaderV1.Title.Length > 0)
                      {
                          NameTrack = reader.GetHeaderV1.Title;
                      }
                      else if (reader.HasID3V2 && reader.GetHeaderV2.Title != null && reader.GetHeaderV2.Title.Length > 0)
                      {
                          NameTrack = reader.GetHeaderV2.Title;
                      }
                      if (reader.HasID3V1 && reader.GetHeaderV1.Artist != null && reader.GetHeaderV1.Artist.Length > 0)
                      {
                          NameArtiste = reader.GetHeaderV1.Artist;
                      }
                      else if (reader.HasID3V2 && reader.GetHeaderV2.Artist != null && reader.GetHeaderV2.Artist.Length > 0)
                      {
                          NameArtiste = reader.GetHeaderV2.Artist;
                      }
                      if (reader.HasID3V1 && reader.GetHeaderV1.Album != null && reader.GetHeaderV1.Album.Length > 0)
                      {
                          NameAlbum = reader.GetHeaderV1.Album;
                      }
                      else if (reader.HasID3V2 && reader.GetHeaderV2.Album != null && reader.GetHeaderV2.Album.Length > 0)
                      {
                          NameAlbum = reader.GetHeaderV2.Album;
                      }
                      // Genre differs: any version 1 tag supplies its numeric code, even over a
                      // version 2 tag. Otherwise the version 2 genre is shown as free text.
                      if (reader.HasID3V1)
                      {
                          ShowGenreName((int)reader.GetHeaderV1.Genre);
                      }
                      else if (reader.HasID3V2 && reader.GetHeaderV2.Genre != null && reader.GetHeaderV2.Genre.Length > 0)
                      {
                          NameCategory = reader.GetHeaderV2.Genre;
                      }
                  }
              }
          }
          catch (Exception)
          {
              formatKind = FormatKind.None;
          }
          if (formatKind != FormatKind.None)
          {
              BeginInvoke(mediaInfoCallback);
          }
      }
      /// <summary>
      /// Shows the rows for the format ReadMediaInfo detected.
      /// </summary>
      private void ShowMediaDetails() {
          ShowFormatInfo(formatKind);
      }
      /// <summary>
      /// Shows the user rows a format needs, sets their captions, and then shrinks or grows the
      /// group box so it ends at the bottom of the last row used. With the initial layout, MP3 ends
      /// at labelUser4's Y of 135 plus 15, giving a height of 150; video, WAV and the default end
      /// at labelUser1, giving 105.
      /// </summary>
      private void ShowFormatInfo(FormatKind tag) {
          int num = 0;
          switch (tag)
          {
              case FormatKind.Video:
                  HasUserLabel1 = true;
                  HasUserLabel2 = false;
                  HasUserLabel3 = false;
                  HasUserLabel4 = false;
                  base.SetText("labelUser1", (string)GetViewerText(ViewerText.Dimension));
                  num = GetLocation("labelUser1").Y + GetSize("labelUser1").Height;
                  FileDimensions = string.Format(CultureInfo.CurrentCulture, "{0} x {1}", new object[]
                  {
                    player.OriginalVideoSize.Width,
                    player.OriginalVideoSize.Height
                  });
                  break;
              // WAV only turns the first row on; the other rows keep whatever visibility they had.
              case FormatKind.Wav:
                  base.SetText("labelUser1", (string)GetViewerText(ViewerText.Format));
                  HasUserLabel1 = true;
                  num = GetLocation("labelUser1").Y + GetSize("labelUser1").Height;
                  break;
              case FormatKind.Mp3:
                  base.SetText("labelUser1", (string)GetViewerText(ViewerText.TrackName));
                  base.SetText("labelUser2", (string)GetViewerText(ViewerText.ArtistName));
                  base.SetText("labelUser3", (string)GetViewerText(ViewerText.AlbumName));
                  base.SetText("labelUser4", (string)GetViewerText(ViewerText.CategoryName));
                  HasUserLabel1 = true;
                  HasUserLabel2 = true;
                  HasUserLabel3 = true;
                  HasUserLabel4 = true;
                  num = GetLocation("labelUser4").Y + GetSize("labelUser4").Height;
                  break;
              default:
                  HasUserLabel1 = false;
                  HasUserLabel2 = false;
                  HasUserLabel3 = false;
                  HasUserLabel4 = false;
                  num = GetLocation("labelUser1").Y + GetSize("labelUser1").Height;
                  break;
          }
          Size controlSize = GetSize("groupbox");
          controlSize = new Size(controlSize.Width, num);
          SetSize("groupbox", controlSize);
      }
      /// <summary>
      /// Main entry for showing a file. fileName supplies the name, size and type labels, while
      /// fullDiskFileName is what is actually read. Sound and video are loaded into a player and
      /// the controls are enabled to match its capabilities; images are decoded into the picture
      /// box. On failure the player is released, the trackbars are disabled, play stays enabled and
      /// the info box is shrunk.
      /// </summary>
      public bool OpenMedia(string fileName, string fullDiskFileName) {
          bool flag = false;
          // Reopening the file that is already open returns at once without reloading.
          if (currentFile == fullDiskFileName && fileOpen)
          {
              return true;
          }
          long length = 0;
          // Access denial leaves the size at 0; other FileInfo errors are not caught here and
          // reach the caller.
          try
          {
              FileInfo fileInfo = new FileInfo(fullDiskFileName);
              length = fileInfo.Length;
          }
          catch (UnauthorizedAccessException)
          {
          }
          FileName = Path.GetFileNameWithoutExtension(fileName);
          FileSize = (int)length;
          FileType = fileName;
          if (player != null && playerInitialized)
          {
              player.Stop();
          }
          ShowPlayMode(PlaybackMode.Play);
          string fullName = fullDiskFileName;
          fileClass = FileClass.SoundOrVideo;
          if (IgnorePictures == false) {
              fileClass = GetFileClass(fullName);
          }
          if (fileClass == FileClass.SoundOrVideo)
          {
              currentFile = fullName;
              // Metadata is read on a background thread while the player loads on this one, so
              // slow tag parsing does not delay playback setup.
              Thread infoThread = new Thread(new ThreadStart(ReadMediaInfo));
              infoThread.IsBackground = true;
              infoThread.Name = "AudioVideoViewer";
              infoThread.Start();
              if (LoadMedia(fullName))
              {
                  // From here until loading is cleared, DisposePlayer and PrepareForLoad do
                  // nothing, so the new player survives any calls that arrive during setup.
                  loading = true;
                  SetEnabled("chkboxRepeatPlay", true);
                  if (player.HasDuration)
                  {
                      SetEnabled("trackbarPosition", true);
                      SetMinimum("trackbarPosition", player.MinimumDuration);
                      SetMaximum("trackbarPosition", player.MaximumDuration);
                      SetValue("trackbarPosition", player.CurrentDuration);
                  }
                  else
                  {
                      SetEnabled("trackbarPosition", false);
                  }
                  bool flag2 = false;
                  if (player.HasVolume)
                  {
                      flag2 = true;
                  }
                  SetEnabled("trackbarVolume", flag2);
                  SetEnabled("muteoff", flag2);
                  SetEnabled("muteon", flag2);
                  SetEnabled("play", true);
                  SetEnabled("stop", false);
                  ShowMediaInfo(true);
                  FileDuration = player.Duration;
                  if (player.MediaHasVideo)
                  {
                      ShowFormatInfo(FormatKind.Video);
                  }
                  // The player gets the current video rectangle once the file is open, before any
                  // frame is shown.
                  player.UpdateVideoBounds(GetVideoClientRectangle);
                  // For QuickTime the UI thread pauses about 300 ms while still pumping messages
                  // (see Wait).
                  if (currentPlayer == PlayerKind.QuickTime)
                  {
                      Wait(30);
                  }
                  if (player != null)
                  {
                      // Video is started and then stopped immediately. The Stop event that follows
                      // rewinds the position to 0 through OnPlayerEvent.
                      if (player.MediaHasVideo)
                      {
                          if (currentPlayer == PlayerKind.DirectX)
                          {
                              Wait(30);
                          }
                          player.TogglePlayPause();
                          player.Stop();
                      }
                      flag = true;
                  }
                  else
                  {
                      return false;
                  }
              }
              else
              {
                  SetEnabled("play", true);
                  SetEnabled("stop", false);
                  ShowMediaInfo(false);
              }
              loading = false;
              // Automatic start happens only after a full successful load, and only once per
              // AutoPlay request.
              if (flag && AutoPlay)
              {
                  AutoPlay = false;
                  player.TogglePlayPause();
              }
          }
          else
          {
              // The picture path first tears down any player and disables every playback control,
              // since a still image has nothing to play.
              PrepareForLoad();
              HasUserLabel1 = false;
              HasUserLabel2 = false;
              HasUserLabel3 = false;
              HasUserLabel4 = false;
              SetEnabled("play", false);
              SetEnabled("stop", false);
              SetEnabled("trackbarPosition", false);
              SetEnabled("trackbarVolume", false);
              SetEnabled("muteoff", false);
              SetEnabled("muteon", false);
              SetEnabled("chkboxRepeatPlay", false);
              ShowMediaInfo(false);
              try
              {
                  // Image.FromFile decodes the file here; an exception or a zero-sized image
                  // leaves flag false.
                  picture = System.Drawing.Image.FromFile(fullName);
                  if (picture != null && picture.Width > 0 && picture.Height > 0)
                  {
                      // The box is made small before layout, then LayoutPictureBox sizes it to the
                      // video area or hides it if the client is too small.
                      pictureBox.Size = new Size(10, 10);
                      LayoutPictureBox();
                      flag = true;
                  }
              }
              catch (Exception)
              {
                  flag = false;
              }
              Cursor = Cursors.Default;
              Capture = false;
          }
          if (flag == false)
          {
              SetControlsEnabled(false, true, false);
          }
          return flag;
      }
      /// <summary>
      /// Puts the viewer into a loading state: shows the play button, disables play, stop and
      /// repeat, shows a wait cursor, captures the mouse and releases any current player. It
      /// returns false, and does nothing, while OpenMedia is configuring a player.
      /// </summary>
      public bool PrepareForLoad() {
          bool result = false;
          if (loading == false)
          {
              ShowPlayMode(PlaybackMode.Play);
              SetEnabled("play", false);
              SetEnabled("stop", false);
              SetEnabled("chkboxRepeatPlay", false);
              // The wait cursor and mouse capture are released by LoadMedia, OpenFile and the
              // picture branch of OpenMedia once the attempt finishes.
              Cursor = Cursors.WaitCursor;
              Capture = true;
              DisposePlayer(false, false);
              fileOpen = false;
              result = true;
          }
          return result;
      }
      /// <summary>
      /// Shows or hides the duration row. The four user rows are hidden when show is false, when
      /// there is no player, or when the player has no video, so for sound files only the later
      /// metadata path turns them back on.
      /// </summary>
      public void ShowMediaInfo(bool show) {
          SetVisible("labelDuration", show);
          SetVisible("textDuration", show);
          SetEnabled("checkBoxRepeatPlay", show);
          if (player != null)
          {
              if (player.MediaHasVideo == false)
              {
                  show = false;
              }
          }
          else
          {
              show = false;
          }
          if (show == false)
          {
              HasUserLabel1 = false;
              HasUserLabel2 = false;
              HasUserLabel3 = false;
              HasUserLabel4 = false;
          }
      }
      /// <summary>
      /// Releases the player and sets the trackbars, play and stop to the given states; disabled
      /// trackbars are reset to 0. If play or stop ends up disabled, the media rows are hidden and
      /// the info box shrinks to end at the file type row, 75 plus 15 = 90 with the initial layout.
      /// </summary>
      public void SetControlsEnabled(bool enableTracks, bool enablePlay, bool enableStop) {
          DisposePlayer(false, false);
          if (enableTracks == false)
          {
              SetValue("trackbarPosition", 0);
          }
          SetEnabled("trackbarPosition", enableTracks);
          SetEnabled("trackbarVolume", enableTracks);
          SetEnabled("play", enablePlay);
          SetEnabled("stop", enableStop);
          if (enablePlay == false || enableStop == false)
          {
              ShowMediaInfo(false);
              int num = GetLocation("labelFileType").Y + GetSize("labelFileType").Height;
              Size controlSize = GetSize("groupbox");
              controlSize = new Size(controlSize.Width, num);
              SetSize("groupbox", controlSize);
          }
      }
      /// <summary>
      /// Draws the loaded picture scaled by MediaFileHelper.FitSize and centred in the box.
      /// </summary>
      private void PictureBox_Paint(object sender, PaintEventArgs e) {
          Graphics graphics = e.Graphics;
          if (graphics != null && picture != null)
          {
              Size size = new Size(picture.Width, picture.Height);
              size = MediaFileHelper.FitSize(size, pictureBox.ClientSize);
              // Leftover space is split evenly between both sides: a 200 x 173 image in a 296 x
              // 173 box is drawn at (48, 0).
              int num = (pictureBox.ClientSize.Width - size.Width) / 2;
              int num2 = (pictureBox.ClientSize.Height - size.Height) / 2;
              graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
              graphics.DrawImage(picture, new Rectangle(num, num2, size.Width, size.Height), new Rectangle(0, 0, picture.Width, picture.Height), GraphicsUnit.Pixel);
          }
      }
      /// <summary>
      /// Marks the video for relayout on the next background paint and hides it while the video
      /// area is under 32 pixels in either dimension. A loaded picture is laid out again
      /// immediately.
      /// </summary>
      private void AudioVideoViewer_Resize(object sender, System.EventArgs e) {
          resized = false;
          if (player != null && player.MediaHasVideo)
          {
              resized = true;
              Rectangle videoClientRectangle = GetVideoClientRectangle;
              if (videoClientRectangle.Width < 32 || videoClientRectangle.Height < 32)
              {
                  player.ShowVideo = false;
              }
              else
              {
                  player.ShowVideo = true;
              }
          }
          if (IgnorePictures == false)
          {
              if (pictureBox != null)
              {
                  if (picture != null)
                  {
                      LayoutPictureBox();
                  }
              }
          }
      }
      /// <summary>
      /// Hiding the viewer releases the player. disposing is passed as true so no repaint of the
      /// video area is attempted.
      /// </summary>
      private void AudioVideoViewer_VisibleChanged(object sender, System.EventArgs e) {
          if (Visible == false)
          {
              DisposePlayer(true, false);
          }
      }
      /// <summary>
      /// A system color change is handled here rather than in its own event, so re-tinting happens
      /// once on the next paint. Video is hidden while its area is under 32 pixels either way.
      /// </summary>
      private void AudioVideoViewer_Paint(object sender, PaintEventArgs e) {
          if (colorsChanged)
          {
              colorsChanged = false;
              UpdateColors();
          }
          if (player != null && player.MediaHasVideo)
          {
              Rectangle videoClientRectangle = GetVideoClientRectangle;
              if (videoClientRectangle.Width < 32 || videoClientRectangle.Height < 32)
              {
                  player.ShowVideo = false;
                  return;
              }
              player.ShowVideo = true;
          }
      }
      /// <summary>
      /// Only flags the change; the next Paint does the re-tinting.
      /// </summary>
      private void AudioVideoViewer_SystemColorsChanged(object sender, System.EventArgs e) {
          colorsChanged = true;
      }
      /// <summary>
      /// Applies user moves of the two trackbars. Position changes seek the player and update the
      /// time label. Volume changes go to the mixer only when a player with volume support and a
      /// usable mixer exist.
      /// </summary>
      private void Trackbar_ValueChanged(object sender, ValueChangedEventArgs e) {
          string name = e.Name;
          if (name != null)
          {
              if (!(name == "trackbarPosition"))
              {
                  if (name == "trackbarVolume")
                  {
                      if (player != null)
                      {
                          if (player.HasVolume)
                          {
                              if (IsMixerAvailable())
                              {
                                  // The flag is set before the write so the mixer notification
                                  // caused by this change is not fed back into the trackbar by
                                  // WndProc.
                                  ignoreMixerNotify = true;
                                  mixer.Volume = GetValue("trackbarVolume");
                              }
                          }
                      }
                  }
              }
              else
              {
                  if (player != null)
                  {
                      int num = GetValue("trackbarPosition");
                      player.Seek(num);
                      ShowTime(num);
                  }
              }
          }
      }
      /// <summary>
      /// Handles clicks on the skinned buttons and the loop checkbox. Play and pause both toggle
      /// playback when a file is open. Otherwise currentFile is tried again through OpenFile, and a
      /// failure shows the codec error if QuickTime has been seen working, or the generic warning
      /// if not.
      /// </summary>
      private void Button_CheckedChanged(object sender, CheckedChangedEventArgs e) {
          string name = e.Name;
          if (name == "play" || name == "pause")
          {
              if (fileOpen)
              {
                  if (player != null)
                  {
                      player.TogglePlayPause();
                  }
              }
              else if (!OpenFile(currentFile))
              {
                  // Without QuickTime ever having initialised the generic warning is shown; with
                  // it, the failure is reported as a codec problem.
                  if (quickTimeAvailable == false)
                  {
                      ShowWarningBox();
                  }
                  else
                  {
                      ShowErrorCodec();
                  }
              }
          }
          else if (name == "stop")
          {
              if (player != null)
              {
                  player.Stop();
              }
          }
          else if (name == "muteoff" || name == "muteon")
          {
              if (IsMixerAvailable())
              {
                  // The mute state is read back from the mixer after toggling, so the button shown
                  // matches what the mixer reports.
                  ignoreMixerNotify = true;
                  if (mixer.Mute)
                  {
                      mixer.Mute = false;
                  }
                  else
                  {
                      mixer.Mute = true;
                  }
                  ShowMute(mixer.Mute);
              }
          }
          else if (name == "chkboxRepeatPlay")
          {
              // The stored flag is kept in sync, though RepeatTimer_Tick reads the checkbox
              // itself.
              repeatPlay = IsChecked("chkboxRepeatPlay");
          }
      }
      /// <summary>
      /// Updates the controls for a player event on the UI thread. Play shows the pause button and
      /// enables stop. Pause shows the play button. Stop rewinds to 0, which also seeks the player.
      /// A position event moves the trackbar and the time label.
      /// </summary>
      private void OnPlayerEvent(PlayerEventArgs e) {
          Trace.WriteLine("mediaPlayer_PlayerEvent=" + e.Mode.ToString());
          if (player != null)
          {
              switch ((PlaybackMode)e.Mode)
              {
                  case PlaybackMode.Play:
                      ShowPlayMode(PlaybackMode.Pause);
                      SetEnabled("stop", true);
                      break;
                  case PlaybackMode.Pause:
                      ShowPlayMode(PlaybackMode.Play);
                      return;
                  // At end of media the trackbar jumps to the maximum, or to the trackbar minimum
                  // when the player reports no positive maximum. The repeat timer is then started,
                  // and after repeatDelay (200 ms) it rewinds and optionally replays.
                  case PlaybackMode.EndOfMovie:
                      if (player.HasDuration)
                      {
                          int currentPosition = 0;
                          if (player.MaximumDuration > 0) {
                              currentPosition = player.MaximumDuration;
                          }
                          else {
                              currentPosition = GetMinimum("trackbarPosition");
                          }
                          SetValue("trackbarPosition", currentPosition);
                      }
                      Trace.WriteLine("mediaPlayer_PlayerEvent(EndOfMovie)");
                      ShowPlayMode(PlaybackMode.Play);
                      SetEnabled("stop", false);
                      SetEnabled("play", true);
                      repeatTimer.Enabled = true;
                      break;
                  case PlaybackMode.Stop:
                      ShowPlayMode(PlaybackMode.Play);
                      SetEnabled("stop", false);
                      SetEnabled("play", true);
                      SetPosition(0, true);
                      break;
                  case PlaybackMode.MoviePosition:
                      SetValue("trackbarPosition", e.Value);
                      ShowTime(e.Value);
                      break;
              }
          }
      }
      /// <summary>
      /// Back ends raise events on their own threads; BeginInvoke queues the handler on the
      /// control's UI thread without blocking the player.
      /// </summary>
      private void Player_PlayerEvent(object sender, PlayerEventArgs e) {
          if (playerEventHandler != null)
          {
              BeginInvoke(playerEventHandler, new object[] { e });
          }
      }
      /// <summary>
      /// One-shot: the timer stops itself first, so one end-of-media event produces one rewind.
      /// Playback restarts only when the loop checkbox is checked at this moment.
      /// </summary>
      private void RepeatTimer_Tick(object sender, System.EventArgs e) {
          repeatTimer.Enabled = false;
          SetPosition(0, true);
          if (IsChecked("chkboxRepeatPlay"))
          {
              player.TogglePlayPause();
          }
      }
      /// <summary>
      /// Applies the relayout flagged by the resize handler. New bounds are sent to the player only
      /// when width or height changed by more than one pixel: from a 300 x 180 baseline, 301 x 180
      /// is skipped and 303 x 180 is sent. Skipped changes do not move the baseline, so several
      /// small steps still add up to an update.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs pevent) {
          Trace.WriteLine("AudioVideoViewer_Resize");
          if (player != null && player.MediaHasVideo)
          {
              if (resized)
              {
                  resized = false;
                  Rectangle videoClientRectangle = GetVideoClientRectangle;
                  if (videoClientRectangle.Width >= 32 && videoClientRectangle.Height >= 32)
                  {
                      if (videoClientRectangle != lastVideoBounds)
                      {
                          int num = Math.Abs(videoClientRectangle.Width - lastVideoBounds.Width);
                          int num2 = Math.Abs(videoClientRectangle.Height - lastVideoBounds.Height);
                          if (num > 1 || num2 > 1)
                          {
                              player.UpdateVideoBounds(videoClientRectangle);
                              lastVideoBounds = videoClientRectangle;
                          }
                      }
                      player.ShowVideo = true;
                      return;
                  }
                  player.ShowVideo = false;
              }
          }
      }
      /// <summary>
      /// The base handler runs first, then mixer notifications are examined. LParam names the
      /// control that changed; a volume change moves the volume trackbar and a mute change swaps
      /// the mute buttons.
      /// </summary>
      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
      protected override void WndProc(ref Message m) {
          base.WndProc(ref m);
          if (m.Msg == AudioVideoViewer.MixerNotifyMessage && IsMixerAvailable())
          {
              int num = (int)m.LParam;
              if (ignoreMixerNotify == false)
              {
                  if (num == (int)mixer.GetControlId(AudioMixer.MixerProperty.VOLUME))
                  {
                      SetValue("trackbarVolume", (int)mixer.Volume);
                  }
                  if (num == (int)mixer.GetControlId(AudioMixer.MixerProperty.MUTE))
                  {
                      ShowMute(mixer.Mute);
                  }
              }
              // The suppression set by this viewer's own mixer write lasts for exactly one
              // notification of this kind, whether or not that notification was for volume or
              // mute.
              ignoreMixerNotify = false;
          }
      }
      /// <summary>
      /// Full teardown with componentDispose true, so the mixer and skin bitmaps are released along
      /// with the player, before the designer components and the base control.
      /// </summary>
      protected override void Dispose(bool disposing) {
          DisposePlayer(true, true);
          if (disposing && components != null)
          {
              components.Dispose();
          }
          base.Dispose(disposing);
      }
      /// <summary>
      /// Designer setup that fixes the default and original sizes and hooks the visibility, resize,
      /// paint and system-color handlers used for video layout and deferred tinting.
      /// </summary>
      private void InitializeComponent() {
          SuspendLayout();
          AutoScaleDimensions = new SizeF(6f, 13f);
          AutoScaleMode = AutoScaleMode.Font;
          BackColor = Color.Transparent;
          Name = "AudioVideoViewer";
          OriginalSize = new Size(430, 183);
          Size = new Size(480, 240);
          VisibleChanged += new EventHandler(this.AudioVideoViewer_VisibleChanged);
          Resize += new EventHandler(this.AudioVideoViewer_Resize);
          Paint += new PaintEventHandler(this.AudioVideoViewer_Paint);
          SystemColorsChanged += new EventHandler(AudioVideoViewer_SystemColorsChanged);
          ResumeLayout(false);
      }
      /// <summary>
      /// GetFileClass returns only Image or SoundOrVideo.
      /// </summary>
      public enum FileClass
      {
         Unknown,
         Image,
         SoundOrVideo,
         Other
      }
      /// <summary>
      /// Wav and Mp3 come from GetFormatKind and ReadMediaInfo; Video is passed to ShowFormatInfo
      /// only by OpenMedia when the loaded media has video.
      /// </summary>
      public enum FormatKind
      {
          None,
          Wav,
          Mp3,
          Video
      }
      }
   }
