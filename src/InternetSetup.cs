using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// The sign-up form for a new Internet player.
	/// </summary>
	public class InternetSetup : Form
	{
		public string nickname = "", ageRange = "", gender = "", location = "", email = "", getFrom = "";

		public InternetSetup()
		{
			Text = "Create a player";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			BackColor = Color.FromArgb(79, 77, 210);
			BackgroundImage = new ResourceLoader().LoadBitmap("internet-signup-screen.png");
			ClientSize = new Size(360, 250);

			string[] labels = { "Nickname:", "Age:", "Gender:", "Location:", "E-mail:", "Heard of us from:" };
			Control[] fields = {
				new TextBox(),
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "Under 18", "18-29", "30-44", "45-59", "60 or over" } },
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "Female", "Male" } },
				new TextBox(),
				new TextBox(),
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "A friend", "A web search", "A download site", "A magazine", "Other" } } };
			for (int i = 0; i < labels.Length; i++)
			{
				Controls.Add(new Label { Text = labels[i], Location = new Point(12, 16 + 32 * i), AutoSize = true, ForeColor = Color.White, BackColor = Color.Transparent });
				fields[i].SetBounds(140, 12 + 32 * i, 208, 24);
				Controls.Add(fields[i]);
			}

			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(176, 212, 80, 26) };
			Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(268, 212, 80, 26) };
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
			ok.Click += delegate
			{
				nickname = fields[0].Text;
				ageRange = fields[1].Text;
				gender = fields[2].Text;
				location = fields[3].Text;
				email = fields[4].Text;
				getFrom = fields[5].Text;
			};
		}
	}
}
