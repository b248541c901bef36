/*
 * Makes a drawer act as a radio group: clicking a button selects it and fires its callback, and
 * Draw gives the selected and hovered buttons NORMAL status and the rest TRANS.
 */
using System.Drawing;

namespace _52Pickup {
	public class RadiobuttonDrawer : ButtonDrawer {
		public DrawerButton selected;
		public RadiobuttonDrawer(DrawerButton[] p_buttons) : base(p_buttons) {
			selected = null;
		}
		/// <summary>
		/// Hides rather than overrides the base method, so it runs only when called through a
		/// RadiobuttonDrawer reference.
		/// </summary>
		public new DrawerButton IsButtonPushed(Point p_point) { 
			DrawerButton over =  IsOverButton(p_point);
			if (over != null) {
				selected = over;
				base.IsButtonPushed(p_point);
			}
			return over;
		}

		public override void Draw(Graphics p_g) {
			foreach (DrawerButton current in drawerButtons) {
				if (current == selected || current == over) {
					current.Status = GameButton.STATUS.NORMAL;
				} else {
					current.Status = GameButton.STATUS.TRANS;
				}
				current.Draw(p_g);
			}
		}

		public DrawerButton Selected {
			get { 
				return selected; 
			}
			set { 
				selected = value;
				selected.push();
			}
		}
	}
}
