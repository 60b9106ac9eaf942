using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using App.Callbacks;
using App.Configuration;
using App.Controls;
using DriveSwitching;
using Xunit;

namespace App.ModuleCore.Tests
{
	/// <summary>
	/// The skinned windows of 010_App/src/App/Controls, opened from the shipped skin file
	/// Skins\Controls.skin, and the media viewer of App/Callbacks playing a WAV file.
	/// </summary>
	public class SkinTests : IDisposable
	{
		private static readonly Color ButtonFace = Color.FromArgb(90, 120, 170);
		private static readonly Color LitBar = Color.FromArgb(120, 230, 120);
		private static readonly Color DarkBar = Color.FromArgb(70, 90, 120);

		private readonly string folder = Path.Combine(Path.GetTempPath(), "SkinTests-" + Guid.NewGuid().ToString("N"));

		public SkinTests()
		{
			Directory.CreateDirectory(folder);
			// The program's temporary folder, where the players copy the media they open.
			Directory.CreateDirectory(FileHelper.GetUniqueTempDir);
		}

		public void Dispose()
		{
			Directory.Delete(folder, true);
		}

		[Fact]
		public void SkinnedWindowOpensFromTheSkinFileAndItsControlsWork()
		{
			SkinArchive skin = new SkinArchive(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins", "Controls.skin"));
			using (SkinForm form = new SkinForm(skin, "Main"))
			{
				form.InitializeControls();
				Assert.Equal(new Size(240, 140), form.ClientSize);
				Assert.IsType<BackgroundGauge>(form.FindControl("IMGLOGO"));
				// The text box is a child window; the others are drawn by the form.
				Assert.Contains(form.FindControl("TBCTITLE"), form.Controls.Cast<Control>());
				PopupButton ok = Assert.IsType<PopupButton>(form.FindControl("BTNOK"));
				LevelGauge signal = Assert.IsType<LevelGauge>(form.FindControl("INDSIGNAL"));
				Assert.True(ok.Font.Bold);
				form.FindControl("TBCTITLE").Text = "Skinned window";
				int clicks = 0;
				form.AddControlClick("BTNOK", delegate { clicks++; });

				form.StartPosition = FormStartPosition.Manual;
				form.Location = new Point(10, 10);
				form.Show();
				Pump();
				// Its background has an alpha channel: the window is layered, and the stand-in of
				// UpdateLayeredWindow puts the composed skin on the screen.
				Assert.True(form.IsLayered);
				Assert.Equal(ButtonFace, ScreenPixel(form, 86, 112));
				Assert.Equal(LitBar, ScreenPixel(form, 213, 69));

				signal.SelectLevel(0, 4);
				Pump();
				Assert.Equal(DarkBar, ScreenPixel(form, 213, 69));

				// A press and a release on the button, as the form gets them from the mouse.
				Mouse(form, "OnMouseDown", 120, 110);
				Mouse(form, "OnMouseUp", 120, 110);
				Assert.Equal(1, clicks);
			}
		}

		[Fact]
		public void WavFilePlaysInTheMediaViewer()
		{
			string wav = WriteTone(3);
			using (Form owner = new Form())
			using (AudioVideoViewer viewer = new AudioVideoViewer(owner, Theme(), Resolve))
			{
				owner.Controls.Add(viewer);
				owner.Show();
				// The DirectX and QuickTime stand-ins cannot render it: the WAV player takes it.
				Assert.True(viewer.OpenMedia("tone.wav", wav));
				Assert.Equal(PlayerKind.WavPlayer, viewer.CurrentPlayer);

				viewer.StartPlayback();
				Assert.True(viewer.IsPlaying);
				viewer.StopPlayback();
				Assert.False(viewer.IsPlaying);
			}
		}

		[Fact]
		public void PictureOpenedInTheMediaViewerGivesBackTheCursor()
		{
			string png = Path.Combine(folder, "dot.png");
			using (Bitmap dot = new Bitmap(4, 4))
			{
				dot.Save(png, System.Drawing.Imaging.ImageFormat.Png);
			}
			using (Form owner = new Form())
			using (AudioVideoViewer viewer = new AudioVideoViewer(owner, Theme(), Resolve))
			{
				owner.Controls.Add(viewer);
				owner.Show();
				Assert.True(viewer.OpenMedia("dot.png", png));
				Assert.Equal(Cursors.Default, viewer.Cursor);
				Assert.False(viewer.Capture);
			}
		}

		[Fact]
		public void DirectXPlayerRefusesAMissingFile()
		{
			using (App.Modem.DirectXMediaPlayer player = new App.Modem.DirectXMediaPlayer())
			{
				Assert.False(player.Open(Path.Combine(folder, "missing.avi")));
			}
		}

		[Fact]
		public void ViewerPanelAnchorsItsControlsAndTurnsClicksIntoValuesChecksAndTints()
		{
			string wav = WriteTone(3);
			using (Form owner = new Form())
			using (AudioVideoViewer viewer = new AudioVideoViewer(owner, Theme(), Resolve))
			{
				owner.ClientSize = new Size(600, 400);
				owner.Controls.Add(viewer);
				owner.Show();
				// Controls anchored to the bottom keep their distance to it.
				Assert.Equal(new Point(50, viewer.Height - 38), viewer.GetLocation("play"));
				viewer.Height += 20;
				Assert.Equal(new Point(50, viewer.Height - 38), viewer.GetLocation("play"));

				Assert.True(viewer.OpenMedia("tone.wav", wav));
				// A click two thirds along the position bar seeks there, and the time shows it.
				Point bar = viewer.GetLocation("trackbarPosition");
				Mouse(viewer, "OnMouseDown", bar.X + viewer.GetSize("trackbarPosition").Width * 2 / 3 + 1, bar.Y + 2);
				Mouse(viewer, "OnMouseUp", bar.X + viewer.GetSize("trackbarPosition").Width * 2 / 3 + 1, bar.Y + 2);
				Assert.Equal(2, viewer.GetValue("trackbarPosition"));
				Assert.Equal("00:02", viewer.GetText("labelTime"));

				// The loop check box turns over with each click.
				Point check = viewer.GetLocation("chkboxRepeatPlay");
				Mouse(viewer, "OnMouseDown", check.X + 2, check.Y + 2);
				Mouse(viewer, "OnMouseUp", check.X + 2, check.Y + 2);
				Assert.True(viewer.IsChecked("chkboxRepeatPlay"));
				Mouse(viewer, "OnMouseDown", check.X + 2, check.Y + 2);
				Mouse(viewer, "OnMouseUp", check.X + 2, check.Y + 2);
				Assert.False(viewer.IsChecked("chkboxRepeatPlay"));
			}

			// A colour from the host tints the skin: each channel is multiplied by the colour's.
			using (AudioVideoViewer tinted = new AudioVideoViewer(null, Theme(), delegate(object key)
			{
				return AudioVideoViewer.ViewerText.UpdateColor.Equals(key) ? (object)Color.FromArgb(255, 128, 255) : "";
			}))
			{
				Assert.Equal(Color.FromArgb(200, 50, 50), ((Bitmap)tinted.BackgroundLeftTop).GetPixel(0, 0));
			}
		}

		[Fact]
		public void WebMessageWithALinkAndNoStylesPaints()
		{
			SkinArchive skin = new SkinArchive(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins", "Controls.skin"));
			using (SkinForm form = new SkinForm(skin, "Main"))
			using (WebMessageControl web = new WebMessageControl(skin, skin.FindLayout("MAIN").Children.OfType<ButtonNode>().First(), form))
			using (Bitmap bitmap = new Bitmap(240, 140))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				web.Bounds = new Rectangle(0, 0, 200, 60);
				web.Message = "<html><body><a href=\"http://example.com/\">Link</a></body></html>";
				// The link takes the default link style: the paint completes.
				Assert.Null(Record.Exception(() => typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(web, new object[] { new PaintEventArgs(g, web.Bounds) })));
			}
		}

		[Fact]
		public void WebMessageLinkClassLeavesTheLinkStyleAsItWas()
		{
			SkinArchive skin = new SkinArchive(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins", "Controls.skin"));
			using (SkinForm form = new SkinForm(skin, "Main"))
			using (WebMessageControl web = new WebMessageControl(skin, skin.FindLayout("MAIN").Children.OfType<ButtonNode>().First(), form))
			using (Bitmap bitmap = new Bitmap(240, 140))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				web.Bounds = new Rectangle(0, 0, 200, 60);
				web.Message = "<html><style>.Title { color: #FF0000; }</style><body><a class=\"Title\" href=\"http://a.example/\">A</a><a href=\"http://b.example/\">B</a></body></html>";
				typeof(Control).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(web, new object[] { new PaintEventArgs(g, web.Bounds) });
				// The second link is drawn in the link style the table holds: still blue.
				object linkStyle = ((System.Collections.IDictionary)typeof(WebMessageControl).GetField("styles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(web))["LCLink"];
				Assert.Equal(Color.Blue.ToArgb(), ((Color)linkStyle.GetType().GetProperty("Color").GetValue(linkStyle, null)).ToArgb());
			}
		}

		[Fact]
		public void SkinFileFindsItsPartsByNameAndShapesOutTransparentPixels()
		{
			SkinArchive skin = new SkinArchive(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Skins", "Controls.skin"));
			Assert.NotNull(skin.FindLayout("main"));
			Assert.Null(skin.FindLayout("other"));
			Assert.Null(skin.FindMenu("MAIN"));
			Assert.Same(skin.GetBitmap("parts"), skin.GetBitmap("PARTS"));
			Assert.Null(skin.GetBitmap("missing"));
			Assert.Null(skin.GetImageRegion("missing"));

			// The rounded corners of the background are transparent, so they are not in its shape.
			using (Region shape = skin.GetImageRegion("BACKGROUND"))
			{
				Assert.False(shape.IsVisible(0, 0));
				Assert.True(shape.IsVisible(120, 70));
				Assert.True(shape.IsVisible(239, 70));
			}
			// A part's shape starts at the part's corner: the logo disc, not its corners.
			using (Region logo = skin.GetRegion("PARTS", new Rectangle(0, 0, 32, 32)))
			{
				Assert.False(logo.IsVisible(0, 0));
				Assert.True(logo.IsVisible(16, 16));
			}

			// A file that is not a skin file is refused.
			string text = Path.Combine(folder, "text.skin");
			File.WriteAllText(text, "Default skin: no images of its own.");
			Assert.ThrowsAny<Exception>(() => new SkinArchive(text));
		}

		[Fact]
		public void SkinFileReadsAChildOfAnotherTypeAsAPlainNode()
		{
			string path = Path.Combine(folder, "other.skin");
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(1);
				writer.Write(0);
				writer.Write(1);
				// The layout MAIN, its one child of type 3 (the common fields only), then its background.
				foreach (object value in new object[] { 2, "MAIN", 0, 0, 0, "", 0, 0, 0, 240, 140, 0, 1, 3, "EXTRA", 0, 0, 0, "", 0, 0, 0, 10, 10, 0, 0, "BACKGROUND", (byte)0, 0, 0, 240, 140, 0 })
				{
					if (value is string)
						writer.Write(Encoding.ASCII.GetBytes(((string)value).PadRight(51, '\0')));
					else if (value is byte)
						writer.Write((byte)value);
					else
						writer.Write((int)value);
				}
			}
			ControlNode child = Assert.Single(new SkinArchive(path).FindLayout("MAIN").Children);
			Assert.Equal(3, child.Type);
			Assert.Equal("EXTRA", child.Name);
		}

		/// <summary>
		/// A viewer's skin: the panel frame and the play controls.
		/// </summary>
		private static SkinTheme Theme()
		{
			SkinTheme theme = new SkinTheme();
			theme.PanelTopLeft = Block(10, 10, Color.FromArgb(200, 100, 50));
			theme.PanelTopRight = Block(10, 10, Color.Navy);
			theme.PanelMiddleTop = Block(10, 10, Color.Blue);
			theme.PanelBottomLeft = Block(10, 60, Color.Navy);
			theme.PanelBottomRight = Block(10, 60, Color.Navy);
			theme.PanelMiddleBottom = Block(10, 60, Color.SteelBlue);
			theme.PanelMiddleLeft = Block(10, 10, Color.Blue);
			theme.PanelMiddleRight = Block(10, 10, Color.Blue);
			theme.TrackbarPositionLeft = Block(3, 8, Color.Gray);
			theme.TrackbarPositionRight = Block(3, 8, Color.Gray);
			theme.TrackbarPositionBar = Block(10, 8, Color.Silver);
			theme.TrackbarPositionCursor = Block(8, 14, Color.White);
			theme.PlayButtonNormal = theme.PlayButtonOver = theme.PlayButtonDown = theme.PlayButtonDisable = Block(24, 24, Color.Green);
			theme.PauseButtonNormal = theme.PauseButtonOver = theme.PauseButtonDown = theme.PauseButtonDisable = Block(24, 24, Color.Orange);
			theme.StopButtonNormal = theme.StopButtonOver = theme.StopButtonDown = theme.StopButtonDisable = Block(24, 24, Color.Red);
			theme.CheckOff = Block(12, 12, Color.White);
			theme.CheckOn = Block(12, 12, Color.Black);
			return theme;
		}

		private static Bitmap Block(int width, int height, Color color)
		{
			Bitmap bitmap = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(color);
			}
			return bitmap;
		}

		/// <summary>
		/// The texts of the viewer are their ids' names; it asks for no tint.
		/// </summary>
		private static object Resolve(object key)
		{
			return AudioVideoViewer.ViewerText.UpdateColor.Equals(key) ? (object)Color.Empty : key.ToString();
		}

		/// <summary>
		/// A PCM WAV file of that many seconds of a 440 Hz tone, 8 kHz, 8 bits, mono.
		/// </summary>
		private string WriteTone(int seconds)
		{
			string path = Path.Combine(folder, "tone.wav");
			int count = 8000 * seconds;
			using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
			{
				writer.Write(Encoding.ASCII.GetBytes("RIFF"));
				writer.Write(36 + count);
				writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				writer.Write(16);
				writer.Write((short)1);
				writer.Write((short)1);
				writer.Write(8000);
				writer.Write(8000);
				writer.Write((short)1);
				writer.Write((short)8);
				writer.Write(Encoding.ASCII.GetBytes("data"));
				writer.Write(count);
				for (int i = 0; i < count; i++)
				{
					writer.Write((byte)(128 + 100 * Math.Sin(2 * Math.PI * 440 * i / 8000)));
				}
			}
			return path;
		}

		private static void Mouse(Control control, string method, int x, int y)
		{
			typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
		}

		private static void Pump()
		{
			for (int i = 0; i < 30; i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
			}
		}

		private static Color ScreenPixel(Control control, int x, int y)
		{
			using (Bitmap pixel = new Bitmap(1, 1))
			{
				using (Graphics g = Graphics.FromImage(pixel))
				{
					g.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
				}
				Color color = pixel.GetPixel(0, 0);
				return Color.FromArgb(color.R, color.G, color.B);
			}
		}
	}
}
