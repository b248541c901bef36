using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// Picks one of the players saved in the local user file.
	/// </summary>
	public class Login : GameDialog
	{
		/// <summary>
		/// The chosen player's nickname, password and location; user is "" when none was chosen.
		/// </summary>
		public string user = "", password = "", location = "";

		public Login() : base("Change player", "login-screen.png")
		{
			Users users = new Users();
			users.LoadUsers(InternetSettings.LocalUserFile);

			ClientSize = new Size(300, 260);
			AddLabel("Choose a player:", 12, 12);
			ListBox list = new ListBox { BackColor = SystemColors.Window };
			list.SetBounds(12, 36, 276, 176);
			list.Items.AddRange(users.GetNickNames().ToArray());
			Controls.Add(list);

			Button ok = AddButton("OK", DialogResult.OK, 2);
			AddButton("Cancel", DialogResult.Cancel, 1);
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
