using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Shows the Internet results messages, oldest first, leaving the queue as it is.
	/// </summary>
	public class InternetStatusScreen : Form
	{
		public InternetStatusScreen(Queue p_queue)
		{
			Text = "Internet status";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(79, 77, 210);
			ClientSize = new Size(400, 260);

			ListBox list = new ListBox { BackColor = SystemColors.Window };
			list.SetBounds(12, 12, 376, 200);
			list.Items.AddRange(p_queue.ToArray());
			Controls.Add(list);

			Button close = new Button { Text = "Close", DialogResult = DialogResult.OK, Bounds = new Rectangle(308, 222, 80, 26) };
			Controls.Add(close);
			AcceptButton = CancelButton = close;
		}
	}
}
