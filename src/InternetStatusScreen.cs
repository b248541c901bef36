using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Shows the Internet results messages, oldest first, leaving the queue as it is.
	/// </summary>
	public class InternetStatusScreen : GameDialog
	{
		public InternetStatusScreen(Queue p_queue) : base("Internet status", null)
		{
			ClientSize = new Size(400, 260);
			ListBox list = new ListBox { BackColor = SystemColors.Window };
			list.SetBounds(12, 12, 376, 200);
			list.Items.AddRange(p_queue.ToArray());
			Controls.Add(list);
			AddButton("Close", DialogResult.OK, 1);
		}
	}
}
