using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// What the game's dialogs share: a fixed box in the game's colours, white labels, and buttons
	/// at the bottom right that close it.
	/// </summary>
	public class GameDialog : Form
	{
		protected GameDialog(string p_title, string p_background)
		{
			Text = p_title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(79, 77, 210);
			if (p_background != null)
				BackgroundImage = new ResourceLoader().LoadBitmap(p_background);
		}

		protected Label AddLabel(string p_text, int p_x, int p_y)
		{
			Label label = new Label { Text = p_text, Location = new Point(p_x, p_y), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent };
			Controls.Add(label);
			return label;
		}

		/// <summary>
		/// p_slot 1 is the rightmost. The first OK button accepts the dialog and the last button
		/// added cancels it.
		/// </summary>
		protected Button AddButton(string p_text, DialogResult p_result, int p_slot)
		{
			Button button = new Button { Text = p_text, DialogResult = p_result, Size = new Size(80, 26) };
			button.Location = new Point(ClientSize.Width - 92 * p_slot, ClientSize.Height - 38);
			Controls.Add(button);
			if (p_result == DialogResult.OK && AcceptButton == null)
				AcceptButton = button;
			CancelButton = button;
			return button;
		}
	}
}
