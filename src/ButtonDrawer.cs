using System.Collections;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace _52Pickup {
	/// <summary>
	/// An action with no arguments and no result, run when a drawer button is pressed.
	/// </summary>
	public delegate void DrawButtonEvent();

	//I am delegating this as a button class with the intention that ditched can also find a
	//use for it.  Although being over and pushed work the same with all buttons,  this library
	//only requires some objects to have this extra support.  
	public class DrawerButton : GameButton {
		/// <summary>
		/// May be null, in which case push does nothing.
		/// </summary>
		private DrawButtonEvent method_call;
		public Rectangle Location {
			get {
				return location;
			}
			set {
				location = value;
			}
		}
		public Bitmap Bmp {
			get {
				return bmp;
			}
		}
		public DrawerButton(Rectangle p_location, ref Bitmap p_bmp, DrawButtonEvent p_event) : base(p_location, p_bmp) {
			method_call = p_event;
		}
		/// <summary>
		/// Uses Rectangle.Contains, which counts the left and top edges as inside but not the right
		/// and bottom edges.
		/// </summary>
		public bool pushed(Point p_point) {
			if (location.Contains(p_point)) {
				push();
				return true;
			}
			return false;
		}
		public bool over(Point p_point) {
			if (location.Contains(p_point)) {
				return true;
			}
			return false;
		}
		/// <summary>
		/// Runs the action without a hit test, so a caller can fire a button directly.
		/// </summary>
		public void push() {
			if (method_call != null) {
				method_call();
			}
		}
	}// end class

	//This class is responsible for taking care of the drawer buttons as a unit.
	//it is responsible for drawing the buttons as "up" or "over" depending on the
	//mouse location.  It also checks for pushed buttons.
	public class ButtonDrawer : IEnumerable {
		protected DrawerButton[] drawerButtons;
		/// <summary>
		/// Set only by IsOverButton, and reset to null on a miss; Draw highlights this button.
		/// </summary>
		protected DrawerButton over;

		public ButtonDrawer(DrawerButton[] p_buttons) {
			//the passed array of buttons is the buttons exposed when this button is opened
			drawerButtons = p_buttons;
		}

		public IEnumerator GetEnumerator() {
			return new bdEnumerator(drawerButtons);
		}
		public class bdEnumerator : IEnumerator {
			object IEnumerator.Current {
				get {
					return buttons[iter];
				}
			}

			void IEnumerator.Reset() {
				iter = -1;
			}

			bool IEnumerator.MoveNext() {
				iter++;
				if (iter == buttons.Length) {
					return false;
				}
				return true;
			}

			private int iter = -1;
			private DrawerButton[] buttons;
			public bdEnumerator(DrawerButton[] p) {
				buttons = p;
			}
		}

		/// <summary>
		/// The first button in array order that contains the point wins and runs its action, so
		/// earlier entries take precedence where buttons overlap.
		/// </summary>
		public DrawerButton IsButtonPushed(Point p_point) {
			if (drawerButtons == null) {
				return null;
			}
			IEnumerator e = drawerButtons.GetEnumerator();
			while (e.MoveNext()) {
				if (((DrawerButton)e.Current).pushed(p_point)) {
					return (DrawerButton)e.Current;
				}
			}
			return null;
		}

		/// <summary>
		/// Also stores the result in over, so the highlight follows the latest pointer check. Null
		/// entries are skipped.
		/// </summary>
		public DrawerButton IsOverButton(Point p_point) {
			if (drawerButtons == null) {
				return null;
			}
			IEnumerator e = drawerButtons.GetEnumerator();
			while (e.MoveNext()) {
				if (e.Current != null && ((DrawerButton)e.Current).over(p_point)) {
					over = ((DrawerButton)e.Current);
					return over;
				}
			}
			over = null;
			return over;
		}

		/// <summary>
		/// Buttons paint in array order, so a later button covers an earlier one it overlaps.
		/// </summary>
		public virtual void Draw(Graphics p_g) {
			foreach (DrawerButton current in drawerButtons) {
				if (current == over) {
					current.Status = GameButton.STATUS.TRANS;
				} else {
					current.Status = GameButton.STATUS.NORMAL;
				}
				current.Draw(p_g);
			}
		}

	}//end class ButtonDrawer


	//I realized that I could consolidate the control of the drawers in my application
	//so that their stated could be managed in a global manner.  I'm using this here,
	//so I have made it a little more simple to use when there are no arguments to the
	//drawers, but if you look there is lots of room to expand.  We're sort of redundantly
	//keeping track of the selected button twice.  But I think its easier to grab the selected
	//value from DrawerButtonManager.whichPushed, because the uncast value is returned.
	public class ButtonDrawerManager : IEnumerable {
		ButtonDrawer[] drawers;
		/// <summary>
		/// Only the open drawer answers hit tests; with none open, checkPush and checkOver find
		/// nothing.
		/// </summary>
		ButtonDrawer opened;
		DrawerButton pushed;

		public IEnumerator GetEnumerator() {
			return new bdmEnumerator(drawers);
		}

		public class bdmEnumerator : IEnumerator {
			object IEnumerator.Current {
				get {
					return drawers[iter];
				}
			}

			void IEnumerator.Reset() {
				iter = -1;
			}

			bool IEnumerator.MoveNext() {
				iter++;
				if (iter == drawers.Length) {
					return false;
				}
				return true;
			}

			private int iter = -1;
			private ButtonDrawer[] drawers;
			public bdmEnumerator(ButtonDrawer[] p) {
				drawers = p;
			}
		}

		public ButtonDrawerManager(ButtonDrawer[] p_drawers) {
			drawers = p_drawers;
			opened = null;
			pushed = null;
		}

		public ButtonDrawer Opened {
			get { 
				return opened; 
			}
			set {
				// Cleared so that a button pushed in the previous drawer is not reported for the
				// new one.
				pushed = null;
				opened = value; 
			}
		}

		public DrawerButton whiPushed {
			get {
				return pushed;
			}
		}

		public bool checkPush(Point p_point) {
			bool status = false;
			DrawerButton sp;

			if (opened == null) {
				return false;
			}
			// On a miss, pushed keeps its earlier value.
			if ((sp = opened.IsButtonPushed(p_point)) != null){
				SetButtonPushed(sp);
				status = true;
			}
			return status;
		}

		public DrawerButton checkOver(Point p_point) {
			DrawerButton over = null;
			if (opened != null) {
				over = opened.IsOverButton(p_point);
			}
			return over;
		}

		//I've had to split this off from the above function, in order to expose it
		//to the main app.  Often I need to close the drawer on my own when something
		//else is clicked on.
		private void SetOpenCloseStatus(ButtonDrawer p) {
			pushed = null;
			// Passing the drawer that is already open closes it; any other drawer replaces it.
			if (opened == p) {
				opened = null;
			} else {
				opened = p;
			}
			return;
		}

		public void OpenDrawer() {
		}
		private void SetButtonPushed(DrawerButton p) {
			pushed = p;
			return;
		}

		/// <summary>
		/// For each drawer, gap = (range - total widths) / 4, using integer division. A range of
		/// 400 with three 80-wide buttons leaves 160 spare, so the gap is 40 and the buttons land
		/// at X+40, X+160 and X+280. X is the first button's current X; p_minX only sets the range.
		/// If the widths exceed the range, the gap is negative and the buttons overlap.
		/// </summary>
		public void SpaceOutButtonsX(int p_minX, int p_maxX) {
			int sumSizes = p_maxX - p_minX;
			for (int i = 0; i < drawers.Length; i++) {
				int sumWidths = 0;
				IEnumerator e = drawers[i].GetEnumerator();
				while (e.MoveNext()) {
					sumWidths += ((DrawerButton)e.Current).Location.Width;
				}
				int extraSpaceLeft = sumSizes - sumWidths;
				int buttonGap = extraSpaceLeft / 4;

				int newx = 0;
				// Rewinds to the first button so the placement pass can follow the width sum.
				e.Reset();
				if (e.MoveNext()) {
					newx = ((DrawerButton)e.Current).Location.X + buttonGap;
					((DrawerButton)e.Current).Location = new Rectangle(newx, ((DrawerButton)e.Current).Location.Y,
						((DrawerButton)e.Current).Location.Width,
						((DrawerButton)e.Current).Location.Height);
					newx += ((DrawerButton)e.Current).Location.Width + buttonGap;
				}

				while (e.MoveNext()) {
					((DrawerButton)e.Current).Location = new Rectangle(newx, ((DrawerButton)e.Current).Location.Y,
						((DrawerButton)e.Current).Location.Width,
						((DrawerButton)e.Current).Location.Height);
					newx += ((DrawerButton)e.Current).Location.Width + buttonGap;
				}
			}
		}
	}
}
