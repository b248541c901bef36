using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Picks one of the players saved in the local user file.
	/// </summary>
	public class Login : Form
	{
		/// <summary>
		/// The chosen player's nickname, password and location; user is "" when none was chosen.
		/// </summary>
		public string user = "", password = "", location = "";

		public Login()
		{
			Users users = new Users();
			users.LoadUsers(InternetSettings.LocalUserFile);

			Text = "Change player";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(79, 77, 210);
			BackgroundImage = new ResourceLoader().LoadBitmap("login-screen.png");
			ClientSize = new Size(300, 260);

			Controls.Add(new Label { Text = "Choose a player:", Location = new Point(12, 12), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent });
			ListBox list = new ListBox { BackColor = SystemColors.Window };
			list.SetBounds(12, 36, 276, 176);
			list.Items.AddRange(users.GetNickNames().ToArray());
			Controls.Add(list);

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(116, 222, 80, 26) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(208, 222, 80, 26) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			list.DoubleClick += delegate { ok.PerformClick(); };
			ok.Click += delegate
			{
				if (list.SelectedIndex >= 0)
				{
					Hashtable ht = users.GetUser((string)list.SelectedItem);
					user = (string)list.SelectedItem;
					password = (string)ht["password"];
					location = (string)ht["location"];
				}
			};
		}
	}
}
