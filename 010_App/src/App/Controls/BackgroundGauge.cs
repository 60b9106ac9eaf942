/*
 * A skinned control that reports itself as a background item and, once its state images load,
 * shows its default image.
 */
namespace App.Controls {
    public class BackgroundGauge : SkinnedControl {
        public BackgroundGauge(SkinArchive iFile, ButtonNode iData, SkinForm iForm) : base(iFile, iData, iForm) {
        }
        public override bool IsBackground {
			get {return true;}
        }
        public override void LoadStateImages() {
            base.LoadStateImages();
            CurrentImage = DefaultImage;
        }
    }
}
