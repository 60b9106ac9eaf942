using System.Drawing;

namespace App.Callbacks
{
	/// <summary>
	/// Contains information about a panel theme.
	/// </summary>
	public class SkinTheme
	{
		/// <summary>
		/// Initializes a new instance of <see cref="SkinTheme"/>
		/// with default settings.
		/// </summary>
		public SkinTheme()
		{
		}

		#region Bitmaps

		/// <summary>
		/// Representing the top left corner of the panel.
		/// </summary>
		public Bitmap PanelTopLeft
		{
			get { return _panelTopLeft; }
			set { _panelTopLeft = value; }
		}
		
		/// <summary>
		/// Representing the top right corner of the panel.
		/// </summary>
		public Bitmap PanelTopRight
		{
			get { return _panelTopRight; }
			set { _panelTopRight = value; }
		}
		
		/// <summary>
		/// Representing the middle top edge of the panel.
		/// </summary>
		public Bitmap PanelMiddleTop
		{
			get { return _panelMiddleTop; }
			set { _panelMiddleTop = value; }
		}
		
		/// <summary>
		/// Representing the bottom left corner of the panel.
		/// </summary>
		public Bitmap PanelBottomLeft
		{
			get { return _panelBottomLeft; }
			set { _panelBottomLeft = value; }
		}
		
		/// <summary>
		/// Representing the bottom right corner of the panel.
		/// </summary>
		public Bitmap PanelBottomRight
		{
			get { return _panelBottomRight; }
			set { _panelBottomRight = value; }
		}
		
		/// <summary>
		/// Representing the middle bottom edge of the panel.
		/// </summary>
		public Bitmap PanelMiddleBottom
		{
			get { return _panelMiddleBottom; }
			set { _panelMiddleBottom = value; }
		}
		
		/// <summary>
		/// Representing the middle left edge of the panel.
		/// </summary>
		public Bitmap PanelMiddleLeft
		{
			get { return _panelMiddleLeft; }
			set { _panelMiddleLeft = value; }
		}
		
		/// <summary>
		/// Representing the middle right edge of the panel.
		/// </summary>
		public Bitmap PanelMiddleRight
		{
			get { return _panelMiddleRight; }
			set { _panelMiddleRight = value; }
		}
		
		// ----------------------------------------------------------------------------------------
		
		#region TrackbarPosition
		
		/// <summary>
		/// Representing the left part of the positiontrackbar.
		/// </summary>
		public Bitmap TrackbarPositionLeft
		{
			get { return _trackbarPositionLeft; }
			set { _trackbarPositionLeft = value; }
		}
		
		/// <summary>
		/// Representing the right part of the positiontrackbar.
		/// </summary>
		public Bitmap TrackbarPositionRight
		{
			get { return _trackbarPositionRight; }
			set { _trackbarPositionRight = value; }
		}
		
		/// <summary>
		/// Representing the bar of the positiontrackbar.
		/// </summary>
		public Bitmap TrackbarPositionBar
		{
			get { return _trackbarPositionBar; }
			set { _trackbarPositionBar = value; }
		}
		
		/// <summary>
		/// Representing the cursor of the positiontrackbar.
		/// </summary>
		public Bitmap TrackbarPositionCursor
		{
			get { return _trackbarPositionCursor; }
			set { _trackbarPositionCursor = value; }
		}
		
		#endregion
		
		#region TrackbarVolume
		
		/// <summary>
		/// Representing the left part of the volumetrackbar.
		/// </summary>
		public Bitmap TrackbarVolumeLeft
		{
			get { return _trackbarVolumeLeft; }
			set { _trackbarVolumeLeft = value; }
		}
		
		/// <summary>
		/// Representing the right part of the volumetrackbar.
		/// </summary>
		public Bitmap TrackbarVolumeRight
		{
			get { return _trackbarVolumeRight; }
			set { _trackbarVolumeRight = value; }
		}
		
		/// <summary>
		/// Representing the bar of the volumetrackbar.
		/// </summary>
		public Bitmap TrackbarVolumeBar
		{
			get { return _trackbarVolumeBar; }
			set { _trackbarVolumeBar = value; }
		}
		
		/// <summary>
		/// Representing the cursor of the volumetrackbar.
		/// </summary>
		public Bitmap TrackbarVolumeCursor
		{
			get { return _trackbarVolumeCursor; }
			set { _trackbarVolumeCursor = value; }
		}
		
		#endregion
		
		// ----------------------------------------------------------------------------------------
		
		#region PlayButton
		
		/// <summary>
		/// Representing the normal state of the playbutton image.
		/// </summary>
		public Bitmap PlayButtonNormal
		{
			get { return _playButtonNormal; }
			set { _playButtonNormal = value; }
		}
		
		/// <summary>
		/// Representing the over state of the playbutton image.
		/// </summary>
		public Bitmap PlayButtonOver
		{
			get { return _playButtonOver; }
			set { _playButtonOver = value; }
		}
		
		/// <summary>
		/// Representing the down state of the playbutton image.
		/// </summary>
		public Bitmap PlayButtonDown
		{
			get { return _playButtonDown; }
			set { _playButtonDown = value; }
		}
		
		/// <summary>
		/// Representing the disabled state of the playbutton image.
		/// </summary>
		public Bitmap PlayButtonDisable
		{
			get { return _playButtonDisable; }
			set { _playButtonDisable = value; }
		}
	
		#endregion
		
		#region PauseButton
		
		/// <summary>
		/// Representing the normal state of the pausebutton image.
		/// </summary>
		public Bitmap PauseButtonNormal
		{
			get { return _pauseButtonNormal; }
			set { _pauseButtonNormal = value; }
		}
		
		/// <summary>
		/// Representing the over state of the pausebutton image.
		/// </summary>
		public Bitmap PauseButtonOver
		{
			get { return _pauseButtonOver; }
			set { _pauseButtonOver = value; }
		}
		
		/// <summary>
		/// Representing the down state of the pausebutton image.
		/// </summary>
		public Bitmap PauseButtonDown
		{
			get { return _pauseButtonDown; }
			set { _pauseButtonDown = value; }
		}
		
		/// <summary>
		/// Representing the disabled state of the pausebutton image.
		/// </summary>
		public Bitmap PauseButtonDisable
		{
			get { return _pauseButtonDisable; }
			set { _pauseButtonDisable = value; }
		}
	
		#endregion
		
		#region StopButton
		
		/// <summary>
		/// Representing the normal state of the stopbutton image.
		/// </summary>
		public Bitmap StopButtonNormal
		{
			get { return _stopButtonNormal; }
			set { _stopButtonNormal = value; }
		}
		
		/// <summary>
		/// Representing the over state of the stopbutton image.
		/// </summary>
		public Bitmap StopButtonOver
		{
			get { return _stopButtonOver; }
			set { _stopButtonOver = value; }
		}
		
		/// <summary>
		/// Representing the down state of the stopbutton image.
		/// </summary>
		public Bitmap StopButtonDown
		{
			get { return _stopButtonDown; }
			set { _stopButtonDown = value; }
		}
		
		/// <summary>
		/// Representing the disabled state of the stopbutton image.
		/// </summary>
		public Bitmap StopButtonDisable
		{
			get { return _stopButtonDisable; }
			set { _stopButtonDisable = value; }
		}
	
		#endregion
		
		#region MuteOffButton
		
		/// <summary>
		/// Representing the normal state of the muteoffbutton image.
		/// </summary>
		public Bitmap MuteOffButtonNormal
		{
			get { return _muteOffButtonNormal; }
			set { _muteOffButtonNormal = value; }
		}
		
		/// <summary>
		/// Representing the over state of the muteoffbutton image.
		/// </summary>
		public Bitmap MuteOffButtonOver
		{
			get { return _muteOffButtonOver; }
			set { _muteOffButtonOver = value; }
		}
		
		/// <summary>
		/// Representing the down state of the muteoffbutton image.
		/// </summary>
		public Bitmap MuteOffButtonDown
		{
			get { return _muteOffButtonDown; }
			set { _muteOffButtonDown = value; }
		}
		
		/// <summary>
		/// Representing the disabled state of the muteoffbutton image.
		/// </summary>
		public Bitmap MuteOffButtonDisable
		{
			get { return _muteOffButtonDisable; }
			set { _muteOffButtonDisable = value; }
		}
	
		#endregion
		
		#region MuteOnButton
		
		/// <summary>
		/// Representing the normal state of the muteonbutton image.
		/// </summary>
		public Bitmap MuteOnButtonNormal
		{
			get { return _muteOnButtonNormal; }
			set { _muteOnButtonNormal = value; }
		}
		
		/// <summary>
		/// Representing the over state of the muteonbutton image.
		/// </summary>
		public Bitmap MuteOnButtonOver
		{
			get { return _muteOnButtonOver; }
			set { _muteOnButtonOver = value; }
		}
		
		/// <summary>
		/// Representing the down state of the muteonbutton image.
		/// </summary>
		public Bitmap MuteOnButtonDown
		{
			get { return _muteOnButtonDown; }
			set { _muteOnButtonDown = value; }
		}
		
		/// <summary>
		/// Representing the disabled state of the muteonbutton image.
		/// </summary>
		public Bitmap MuteOnButtonDisable
		{
			get { return _muteOnButtonDisable; }
			set { _muteOnButtonDisable = value; }
		}
	
		#endregion
		
		// ----------------------------------------------------------------------------------------
		
		#region CheckButton
		
		/// <summary>
		/// Representing the state of the checkbutton image when it is not checked.
		/// </summary>
		public Bitmap CheckOff
		{
			get { return _checkOff; }
			set { _checkOff = value; }
		}

		/// <summary>
		/// Representing the state of the checkbutton image when it is checked.
		/// </summary>
		public Bitmap CheckOn
		{
			get { return _checkOn; }
			set { _checkOn = value; }
		}
		
		#endregion
		
		#endregion
		
		#region Colors
		
		/// <summary>
		/// Representing the back-color of an infobox.
		/// </summary>
		public Color InfoBoxBackColor
		{
			get { return _infoBoxBackColor; }
			set { _infoBoxBackColor = value; }
		}
		
		/// <summary>
		/// Representing the shadow-color of an infobox.
		/// </summary>
		public Color InfoBoxShadowColor
		{
			get { return _infoBoxShadowColor; }
			set { _infoBoxShadowColor = value; }
		}
		
		#endregion

		#region Member Variables

		private Bitmap _panelTopLeft;
		private Bitmap _panelTopRight;
		private Bitmap _panelMiddleTop;
		private Bitmap _panelBottomLeft;
		private Bitmap _panelBottomRight;
		private Bitmap _panelMiddleBottom;
		private Bitmap _panelMiddleLeft;
		private Bitmap _panelMiddleRight;
		private Bitmap _trackbarPositionLeft;
		private Bitmap _trackbarPositionRight;
		private Bitmap _trackbarPositionBar;
		private Bitmap _trackbarPositionCursor;
		private Bitmap _trackbarVolumeLeft;
		private Bitmap _trackbarVolumeRight;
		private Bitmap _trackbarVolumeBar;
		private Bitmap _trackbarVolumeCursor;
		private Bitmap _playButtonNormal;
		private Bitmap _playButtonOver;
		private Bitmap _playButtonDown;
		private Bitmap _playButtonDisable;
		private Bitmap _pauseButtonNormal;
		private Bitmap _pauseButtonOver;
		private Bitmap _pauseButtonDown;
		private Bitmap _pauseButtonDisable;
		private Bitmap _stopButtonNormal;
		private Bitmap _stopButtonOver;
		private Bitmap _stopButtonDown;
		private Bitmap _stopButtonDisable;
		private Bitmap _muteOffButtonNormal;
		private Bitmap _muteOffButtonOver;
		private Bitmap _muteOffButtonDown;
		private Bitmap _muteOffButtonDisable;
		private Bitmap _muteOnButtonNormal;
		private Bitmap _muteOnButtonOver;
		private Bitmap _muteOnButtonDown;
		private Bitmap _muteOnButtonDisable;
		private Bitmap _checkOff;
		private Bitmap _checkOn;
		private Color _infoBoxBackColor;
		private Color _infoBoxShadowColor;

		#endregion
	}
}
