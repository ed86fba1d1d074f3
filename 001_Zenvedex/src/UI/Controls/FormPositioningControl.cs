/*
 * Keeps an attached form from sitting entirely outside every screen. Assigning Form hooks its
 * Shown, LocationChanged and SizeChanged events, and each of them runs CheckOnScreen.
 * CheckOnScreen moves or shrinks the form into the nearest screen's working area when it touches
 * none. The moving flag stops the event storm that setting Bounds would cause, because that
 * assignment raises the same location and size events again.
 */
namespace Zenvedex.UI.Controls {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using Zenvedex.Database.Logon;
    using DevExpress.XtraEditors.Repository;

    public class FormPositioningControl : System.ComponentModel.Component {
        private Form theForm;

        public Form Form {
            get {
                return theForm;
                }
            set {
                // A null assignment is ignored and keeps any previously assigned form.
                if (value != null) {
                    theForm = value;
                    theForm.Shown += new EventHandler(theForm_Shown);
                    theForm.LocationChanged += new EventHandler(theForm_LocationChanged);
                    theForm.SizeChanged += new EventHandler(theForm_SizeChanged);
                }
                }
        }

        private void theForm_Shown(object sender, EventArgs e) {
            CheckOnScreen();
 
        }

        private void CheckOnScreen() {
            // Re-entrant calls, raised by the Bounds assignment below, return at once.
            if (moving == true || theForm == null) {
                return;
            } else {
                moving = true;
            }

            bool onScreen = false;

            foreach (Screen foundScreen in Screen.AllScreens) {
                // Any overlap with any working area counts as on screen, so only a form lying
                // entirely outside all of them is moved.
                if (!(foundScreen.WorkingArea.Contains(theForm.Bounds) || foundScreen.WorkingArea.IntersectsWith(theForm.Bounds))) {
                    continue;
                } else {
                    onScreen = true; 
                    break;
                }
            }

            if (onScreen == false) {
                // Picks the screen nearest to the form, falling back to the primary screen.
                Screen thisScreen =  Screen.FromRectangle(theForm.Bounds);
               
                if (thisScreen == null) {
                    thisScreen = Screen.PrimaryScreen;
                }

                formBounds = theForm.Bounds;

                // For a working area at X 0 with width 1920 and a form 800 wide, a form at X 2500
                // goes to X 0. A form at X -1000 takes the else branch and goes to 1920 - 800 =
                // 1120.
                if (thisScreen.WorkingArea.X < formBounds.X) {
                    formBounds.X = thisScreen.WorkingArea.X;
                } else if (thisScreen.WorkingArea.X + thisScreen.WorkingArea.Width > formBounds.X) {
                    formBounds.X = thisScreen.WorkingArea.X + thisScreen.WorkingArea.Width - formBounds.Width;
                }

                // If the right edge still overflows, a form wider than the working area is
                // narrowed to it; otherwise it is shifted left.
                if (thisScreen.WorkingArea.X + thisScreen.WorkingArea.Width < formBounds.X + formBounds.Width) {
                    if (thisScreen.WorkingArea.Width < formBounds.Width) {
                        formBounds.Width = thisScreen.WorkingArea.Width;
                    } else {
                        formBounds.X = thisScreen.WorkingArea.X + thisScreen.WorkingArea.Width - formBounds.Width;
                    }
                }

                // Vertical placement follows the same rules as the horizontal placement above,
                // using Y and Height.
                if (thisScreen.WorkingArea.Y < formBounds.Y) {
                    formBounds.Y = thisScreen.WorkingArea.Y;
                } else if (thisScreen.WorkingArea.Y + thisScreen.WorkingArea.Height > formBounds.Y) {
                    formBounds.Y = thisScreen.WorkingArea.Y + thisScreen.WorkingArea.Height - formBounds.Height;
                }
            
                // Once the form extends past the bottom edge, it is shrunk to the working area
                // height when it is taller than that; otherwise it is shifted up.
                if (thisScreen.WorkingArea.Y + thisScreen.WorkingArea.Height < formBounds.Y + formBounds.Height) {
                    if (thisScreen.WorkingArea.Height < formBounds.Height) {
                        formBounds.Height = thisScreen.WorkingArea.Height;
                    } else {
                        formBounds.Y = thisScreen.WorkingArea.Y + thisScreen.WorkingArea.Height - formBounds.Height;
                    } 
                } 

                theForm.Bounds=formBounds;
            }
            
            // Cleared only after Bounds is set, so the events it raised have already returned
            // early.
            moving = false;
            }

        private void theForm_SizeChanged(object sender, EventArgs e) {
            CheckOnScreen();
            }

        private void theForm_LocationChanged(object sender, EventArgs e) {
            CheckOnScreen();
            }

        private bool moving;
        /// <summary>
        /// Working copy of the form's bounds that is adjusted before being applied in a single
        /// assignment.
        /// </summary>
        private Rectangle formBounds;
        }

}
