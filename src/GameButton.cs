/*
 * Draws a bitmap stretched into a fixed rectangle, either as it is or at half opacity, depending
 * on the Status value set from outside.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace _52Pickup {
	/// <summary>
	/// A bitmap drawn into its rectangle, whole (NORMAL) or half transparent (TRANS).
	/// </summary>
	public class GameButton {
		public enum STATUS { NORMAL, TRANS }

		protected Rectangle location;
		protected Bitmap bmp;
		private STATUS status = STATUS.NORMAL;

		public GameButton(Rectangle p_location, Bitmap p_bmp) {
			location = p_location;
			bmp = p_bmp;
		}

		public STATUS Status {
			get { return status; }
			set { status = value; }
		}

		public void Draw(Graphics p_g) {
			if (status == STATUS.NORMAL) {
				p_g.DrawImage(bmp, location);
				return;
			}
			// A new ColorMatrix is the identity, so only the alpha scale set below changes
			// anything.
			ColorMatrix clrMatrix = new ColorMatrix();
			// Matrix33 scales alpha, so a fully opaque pixel of alpha 255 is drawn at about 127
			// while its colours stay the same.
			clrMatrix.Matrix33 = 0.5f;
			ImageAttributes imgAttributes = new ImageAttributes();
			imgAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
			// The source rectangle spans the whole bitmap, so it is stretched into location just
			// as in the NORMAL case.
			p_g.DrawImage(bmp, location, 0, 0, bmp.Width, bmp.Height, GraphicsUnit.Pixel, imgAttributes);
		}
	}
}
