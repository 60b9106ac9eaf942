/*
 * Maps a value within a maximum to one of five state images and redraws only when the chosen image
 * changes; LoadStateImages fills that image table, so it must run before SelectLevel.
 */
namespace App.Controls {
    
    public class LevelGauge : SkinnedControl {
        SkinnedControl.ImageState[] levelImages;
        int currentLevel = 0;

		public LevelGauge(SkinArchive iFile, ButtonNode iData, SkinForm iForm) : base(iFile, iData, iForm) {
        }
        
        public override void LoadStateImages() {
            base.LoadStateImages();
            this.levelImages = new SkinnedControl.ImageState[] {DefaultImage, HighlightedImage, FocusedImage, PressedImage, NormalImage};
        }

		public void SelectLevel(int iValue, int iMax) {
			if (iValue>iMax) {
				iValue=iMax;
			}
            float s = (float) (this.levelImages.Length * iValue) / (float) iMax;
            // The subtraction keeps the top value in range: with five images, 10 of 10 gives 4.999
            // and index 4, while 3 of 10 gives 1.499 and index 1.
            s -= 0.001f;
            this.currentLevel = (int) s;
            SkinnedControl.ImageState r = this.levelImages[this.currentLevel];
            if ((object) r != (object) this.CurrentImage) {
                this.CurrentImage = r;
                this.Redraw();
            }
		}

		public override bool IsDisplayItem { get{ return false; } }
    }
}
