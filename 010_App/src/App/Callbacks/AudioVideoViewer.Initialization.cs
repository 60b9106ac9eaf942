using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using App.Controls2;
using App.Device;

namespace App.Callbacks
{
	public partial class AudioVideoViewer
	{
		/// <summary>
		/// What the constructors share: the designer layout, the handlers of the player, the panel's
		/// widgets and the picture box, the mixer, and whether DirectX can play; then the skin,
		/// when skinControl is set. ApplySkin builds the play and volume controls whenever the skin
		/// has their images, so playControls and volumeControls are not consulted.
		/// </summary>
		private void InitializeViewer(ObjectResolver callback, SkinTheme skin, bool skinControl, bool playControls, bool volumeControls)
		{
			components = new Container();
			controlLocations = new ArrayList();
			textResolver = callback;
			playerEventHandler = new PlayerEventDelegate(OnPlayerEvent);
			mediaInfoCallback = new VoidCallback(ShowMediaDetails);
			InitializeComponent();

			ValueChanged += new System.EventHandler<ValueChangedEventArgs>(Trackbar_ValueChanged);
			CheckedChanged += new System.EventHandler<CheckedChangedEventArgs>(Button_CheckedChanged);

			pictureBox = new PictureBox();
			pictureBox.Visible = false;
			pictureBox.Paint += new PaintEventHandler(PictureBox_Paint);
			Controls.Add(pictureBox);

			mixer = new AudioMixer();
			directXAvailable = DirectXDetector.IsAssemblyAvailable();

			if (skinControl)
			{
				LoadSkin(skin, callback);
			}
		}
	}
}
