/*
 * Shows a borderless, topmost single-line edit form that starts fully transparent and returns its
 * text when the modal dialog closes. The constructor seeds the text, maximum length and caret
 * position, the load handler pulls the form back inside the screen horizontally, and the fade
 * timer raises the opacity on each tick. Tab, Return and Escape close the form and send the same
 * key on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zenvedex.UI.Controls
{
    /// <summary>
    /// Floating Large Edit Box
    /// </summary>
    internal partial class TextBoxLongForm : Form
    {
        public TextBoxLongForm(string editstring, int length, int selstart)
        {
            this.InitializeComponent();

            this.textboxEdit.Text = editstring;
            this.Opacity = 0;
            this.timerFadeInOut.Enabled = true;
            this.textboxEdit.MaxLength = length;
            this.textboxEdit.SelectionStart = selstart;
        }

        /// <summary>
        /// Hides Form.ShowDialog: blocks until the form closes, then returns the edited text
        /// whichever key closed it, so Escape does not discard changes.
        /// </summary>
        public string ShowDialog()
        {
            base.ShowDialog();
            return this.textboxEdit.Text;
        }

        private void textboxEdit_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab ||
               e.KeyCode == Keys.Return ||
               e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void TextBoxLongForm_Load(object sender, EventArgs e)
        {
            Rectangle scnBounds = Screen.GetBounds(this);

            // If the right edge runs past the screen, the form shifts left to end at the screen
            // edge; the next check then keeps the left edge on screen, and that check wins when
            // the form is wider than the screen.
            if ((this.Left + this.Width) > scnBounds.Right)
            {
                this.Left = scnBounds.Right - this.Width;
            }

            if (this.Left < scnBounds.Left)
            {
                this.Left = scnBounds.Left;
            }
        }

        private void textboxEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void textboxEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab ||
                e.KeyCode == Keys.Return ||
                e.KeyCode == Keys.Escape)
            {                
                // Casting the key code to char gives the matching control character, e.g. Keys.Tab
                // (9) becomes "\t" and Keys.Return (13) becomes "\r".
                SendKeys.Send(((char)(int)e.KeyCode).ToString());
                
                this.Close();
            }
        }

        private void timerFadeInOut_Tick(object sender, EventArgs e)
        {
            if (this.Opacity < 100)
            {                
                this.Opacity += 1;
            }
            else
            {
                this.Opacity = 100;
            }
        }
    }
}
