/*
 * A dialog with one multi-line box whose text is copied into message only when Send is pressed, so
 * Cancel or closing the box leaves message empty.
 */
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Takes a message for the makers of the game.
	/// </summary>
	public class Feedback : GameDialog
	{
		public string message = "";

		public Feedback() : base("Feedback", null)
		{
			ClientSize = new Size(400, 260);
			AddLabel("Tell us what you think:", 12, 12);
			TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Bounds = new Rectangle(12, 36, 376, 176) };
			Controls.Add(box);
			// Slot 2 places Send left of Cancel.
			AddButton("Send", DialogResult.OK, 2).Click += delegate { message = box.Text; };
			AddButton("Cancel", DialogResult.Cancel, 1);
		}
	}
}
