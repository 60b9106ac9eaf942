using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using App.Gallery;
using Xunit;

namespace App.Tests
{
	/// <summary>
	/// The picture editor as the phone explorer opens it on a picture of the phone: the picture
	/// zoomed out with the keys, then written, cut to its selection, for the phone.
	/// </summary>
	[Collection("Program")]
	public class PictureEditorTests
	{
		internal static void Key(Form iForm, Keys iKey)
		{
			typeof(Control).GetMethod("OnKeyUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(iForm, new object[] { new KeyEventArgs(iKey) });
		}

		[Fact]
		public void ThePictureEditor_WritesThePictureZoomedOut_InItsSelection()
		{
			TestProgram.StartUi();
			string folder = TestProgram.NewFolder("picture");
			string source = Path.Combine(folder, "sunset.png");
			using (Bitmap picture = new Bitmap(200, 100))
			{
				using (Graphics g = Graphics.FromImage(picture))
				{
					g.Clear(Color.Red);
				}
				picture.Save(source);
			}
			using (PictureEditorForm editor = new PictureEditorForm(source, TestProgram.Phone.FileSystem))
			{
				TestProgram.Answer<PictureEditorForm>(form =>
				{
					for (int i = 0; i < 5; i++)
					{
						Key(form, Keys.Subtract);
					}
					TestProgram.Find<Button>(form, "buttonOk").PerformClick();
				});
				Assert.Equal(DialogResult.OK, editor.ShowDialog());
				Assert.True(File.Exists(editor.SavedFile));
				using (Bitmap saved = new Bitmap(editor.SavedFile))
				{
					// The selection keeps the picture's size; the picture, smaller, leaves its
					// corners to the background.
					Assert.Equal(new Size(200, 100), saved.Size);
					Color middle = saved.GetPixel(100, 50);
					Color corner = saved.GetPixel(2, 2);
					Assert.True(middle.R > 200 && middle.G < 60 && middle.B < 60, "middle " + middle);
					Assert.False(corner.R > 200 && corner.G < 60 && corner.B < 60, "corner " + corner);
				}
			}
		}
	}
}
