/*
 * Paints an information panel onto a Graphics surface the caller supplies. The constructor draws
 * the background image over the given rectangle straight away and keeps the surface and bounds, so
 * it must run before DrawTitle.
 */
using System.Drawing; 
using System.Windows.Forms; 

namespace _52Pickup
{
	/// <summary>
	/// general information
	/// </summary>
	internal class DrawInfoWindow 
	{      
		
		private static Font titleFont		 = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel); 
		private static SolidBrush titleBrush = new SolidBrush(Color.Yellow); 
		private static StringFormat titleFormat = new StringFormat(); 

		private static Font  textSize1 = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel); 
		private static SolidBrush  textBrush1 = new SolidBrush(Color.White); 
		private static StringFormat textFormat1 = new StringFormat(); 

		private static Font  clickMsgSize1 = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel); 
		private static SolidBrush  clickMsgBrush1 = new SolidBrush(Color.White); 
		private static StringFormat clickMsgFormat1 = new StringFormat(); 

		
		private Size size; 
		private Graphics g; 
		private Point location; 

		public DrawInfoWindow(Graphics p_g, Point p_location, Size p_size, Bitmap p_backgroundImage)     
		{
			// The format objects are static and shared by every instance, so each new window sets
			// their alignment again here.
			titleFormat.Alignment = StringAlignment.Center; 

			// get ready for the tab characters 
			textFormat1.SetTabStops(0, new float[]{30}); 
			textFormat1.Alignment = StringAlignment.Near; 

			g = p_g; 
			location = p_location; 
			size = p_size; 
			// draw the background 
			g.DrawImage(p_backgroundImage, 
				new Rectangle(p_location.X, p_location.Y, size.Width, size.Height)); 
		}

		public void DrawTitle(string p_title)
		{
			// The box spans the full window width, so centre alignment centres the title across
			// the panel; its height is the font's line height plus 5 pixels.
			g.DrawString(p_title, titleFont, titleBrush, 
				new Rectangle(location.X, location.Y + 15, size.Width, titleFont.Height + 5), 
				titleFormat); 
		}
		
		public void DrawClickMessage(string p_msg)
		{
		}
	}
}
