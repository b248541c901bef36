using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
    /// <summary>
    /// Draws a card game into a buffer over the form's client area. Render copies the buffer to
    /// the window, or, between BeginPaint and EndPaint, to the Graphics of the Paint event.
    /// </summary>
    public class DrawCardGame
    {
        protected BufferedGraphics bufferG;
        private Bitmap[] cardImages;
        private Form form;
        private Graphics formGraphics;
        private Graphics paintGraphics;
        private Size bufferSize;

        public DrawCardGame(Form p_form, ref Bitmap[] p_cardImages)
        {
            form = p_form;
            cardImages = p_cardImages;
            AllocateBuffer();
        }

        /// <summary>
        /// A minimized window has an empty client area; the buffer keeps its last size then.
        /// </summary>
        private void AllocateBuffer()
        {
            if (form.ClientSize.Width <= 0 || form.ClientSize.Height <= 0 || form.ClientSize == bufferSize)
                return;
            if (bufferG != null) {
                bufferG.Dispose();
                formGraphics.Dispose();
            }
            bufferSize = form.ClientSize;
            formGraphics = form.CreateGraphics();
            bufferG = BufferedGraphicsManager.Current.Allocate(formGraphics, new Rectangle(Point.Empty, bufferSize));
        }

        public virtual void DrawBackground(Point p_offset)
        {
            DrawBackground(bufferG.Graphics, p_offset);
        }

        public virtual void DrawBackground(Graphics p_g, Point p_offset)
        {
            p_g.FillRectangle(new SolidBrush(colors.backgroundColor), new Rectangle(p_offset, form.ClientSize));
        }

        public Region GetClippingRegion()
        {
            return bufferG.Graphics.Clip;
        }

        public void SetClippingRegion(Region p_region)
        {
            bufferG.Graphics.Clip = p_region;
        }

        /// <summary>
        /// The digits strip holds ten equal cells, 0 to 9. Returns null when there is no strip.
        /// </summary>
        public Bitmap MakeScoreBitmap(int p_score, Bitmap p_digits)
        {
            if (p_digits == null)
                return null;
            string digits = p_score.ToString();
            int cell = p_digits.Width / 10;
            Bitmap bmp = new Bitmap(cell * digits.Length, p_digits.Height);
            using (Graphics g = Graphics.FromImage(bmp)) {
                for (int i = 0; i < digits.Length; i++)
                    g.DrawImage(p_digits, new Rectangle(i * cell, 0, cell, bmp.Height), new Rectangle((digits[i] - '0') * cell, 0, cell, bmp.Height), GraphicsUnit.Pixel);
            }
            return bmp;
        }

        /// <summary>
        /// Draws the open cards in laying order (SearchOrder.ThrowOrder) or place order
        /// (SearchOrder.PlaceOrder). Covered cards are in flight, and their animations draw them.
        /// </summary>
        public void DrawPositions(ScreenPositions p_sp, int p_order)
        {
            IEnumerator etr = (p_order == SearchOrder.ThrowOrder) ? p_sp.GetPileEnumerator() : p_sp.GetEnumerator();
            while (etr.MoveNext()) {
                PlaceDesc pd = (PlaceDesc)etr.Current;
                if (pd.state == (int)PlaceStates.OPEN)
                    bufferG.Graphics.DrawImageUnscaled(cardImages[pd.card.index - 1], pd.xposit, pd.yposit);
            }
        }

        /// <summary>
        /// Advances the animations, which fires the completion events of those that finished, and
        /// draws the rest.
        /// </summary>
        public void DrawAnimations(AnimationManager p_am)
        {
            p_am.Update();
            p_am.Draw(bufferG.Graphics);
        }

        public void Render()
        {
            if (paintGraphics != null)
                bufferG.Render(paintGraphics);
            else
                bufferG.Render();
            AllocateBuffer();
        }

        public void BeginPaint(Graphics p_g)
        {
            paintGraphics = p_g;
        }

        public void EndPaint()
        {
            paintGraphics = null;
        }
    }
}
