using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Takes a message for the makers of the game.
	/// </summary>
	public class Feedback : Form
	{
		public string message = "";

		public Feedback()
		{
			Text = "Feedback";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(79, 77, 210);
			ClientSize = new Size(400, 260);

			Controls.Add(new Label { Text = "Tell us what you think:", Location = new Point(12, 12), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent });
			TextBox box = new TextBox { Multiline = true, AcceptsReturn = true, ScrollBars = ScrollBars.Vertical, Bounds = new Rectangle(12, 36, 376, 176) };
			Controls.Add(box);

			Button ok = new Button { Text = "Send", DialogResult = DialogResult.OK, Bounds = new Rectangle(216, 222, 80, 26) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(308, 222, 80, 26) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += delegate { message = box.Text; };
		}
	}
}
