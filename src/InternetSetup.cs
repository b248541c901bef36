/*
 * Builds a sign-up dialog of six labelled fields: free-text boxes and drop-down lists that accept
 * only their given choices. Only the OK click copies the field texts into the public strings.
 * Cancel leaves every string empty.
 */
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup
{
	/// <summary>
	/// The sign-up form for a new Internet player.
	/// </summary>
	public class InternetSetup : GameDialog
	{
		public string nickname = "", ageRange = "", gender = "", location = "", email = "", getFrom = "";

		public InternetSetup() : base("Create a player", "internet-signup-screen.png")
		{
			ClientSize = new Size(360, 250);
			string[] labels = { "Nickname:", "Age:", "Gender:", "Location:", "E-mail:", "Heard of us from:" };
			Control[] fields = {
				new TextBox(),
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "Under 18", "18-29", "30-44", "45-59", "60 or over" } },
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "Female", "Male" } },
				new TextBox(),
				new TextBox(),
				new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "A friend", "A web search", "A download site", "A magazine", "Other" } } };
			// Labels and fields pair by index, and each row sits 32 pixels below the one before.
			// Each label sits 4 pixels lower than its field to line up with the field's text.
			for (int i = 0; i < labels.Length; i++)
			{
				AddLabel(labels[i], 12, 16 + 32 * i);
				fields[i].SetBounds(140, 12 + 32 * i, 208, 24);
				Controls.Add(fields[i]);
			}

			// The fields are read by their position in the array, so the order of labels and
			// fields must stay the same as the order of the assignments below.
			AddButton("OK", DialogResult.OK, 2).Click += delegate
			{
				nickname = fields[0].Text;
				ageRange = fields[1].Text;
				gender = fields[2].Text;
				location = fields[3].Text;
				email = fields[4].Text;
				getFrom = fields[5].Text;
			};
			AddButton("Cancel", DialogResult.Cancel, 1);
		}
	}
}
