/*
 * Shows a small borderless, semi-transparent pop-up listing debug details about one control.
 * ShowFieldTip is the entry point: it stores the control in smcontrol, calls FillText to build the
 * report, then places the form beside the control on screen and shows it. FillText checks the
 * control against each field interface and control type in a fixed order and appends one section
 * for every match. A control that matches several checks therefore gets several sections.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvedex.UI.Controls.Tools;

namespace Zenvedex.UI.Controls
{
    public class FieldDebug : System.Windows.Forms.Form
    {
        /// <summary>
        /// The control being described. ShowFieldTip assigns it before calling FillText, and
        /// FillText reads it for every section.
        /// </summary>
        private System.Windows.Forms.Control smcontrol;
        private System.Windows.Forms.TextBox textboxFieldInfo;
        private System.ComponentModel.IContainer components = null;

        private void FillText()
        {
            // Clearing the text first means a later call rebuilds the whole report instead of
            // adding to the old one.
            textboxFieldInfo.Text = "";
            // A match on any of the three interfaces opens this section, and all of them are then
            // read through the IDeltaField cast.
            if (smcontrol is IDeltaField | smcontrol is INumericDeltaField | smcontrol is ILookupDeltaField)
            {
                textboxFieldInfo.Text += " - IDeltaField\r\n";
                textboxFieldInfo.Text += "   FieldID      : " + ((IDeltaField) smcontrol).FieldId.ToString() + "\r\n";
                // Field size is read only when FieldId is non-zero; otherwise the label is written
                // with no value after it.
                if (((IDeltaField) smcontrol).FieldId != 0)
                {
                    textboxFieldInfo.Text += "   Field Size   : " + ((IDeltaField) smcontrol).FieldSize.ToString() +
                                             "\r\n";
                }
                else
                {
                    textboxFieldInfo.Text += "   Field Size   : ";
                }
                textboxFieldInfo.Text += "\r\n";
            }
            if ((smcontrol is INumericDeltaField))
            {
                textboxFieldInfo.Text += " - INumbericDeltaField\r\n";
                textboxFieldInfo.Text += "   Decimal Places : " + ((INumericDeltaField) smcontrol).DecimalPlaces.ToString() +
                                         "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is ILookupDeltaField)
            {
                textboxFieldInfo.Text += " - ILookupDeltaField\r\n";
                // The lookup reference is shown only when FieldId is non-zero; otherwise only the
                // label is written.
                if (((ILookupDeltaField) smcontrol).FieldId != 0)
                {
                    textboxFieldInfo.Text += "   Lookup Reference : " + ((ILookupDeltaField) smcontrol).LookupRef.ToString() +
                                             "\r\n";
                }
                else
                {
                    textboxFieldInfo.Text += "   Lookup Reference : ";
                }
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is TextBox)
            {
                textboxFieldInfo.Text += " - TextBox\r\n";
                textboxFieldInfo.Text += "   Text : " + ((TextBox) smcontrol).Text + "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is ComboBox)
            {
                textboxFieldInfo.Text += " - ComboBox\r\n";
                textboxFieldInfo.Text += "   Code/Decode Value : " + ((ComboBox) smcontrol).CodeValue + "/" +
                                         ((ComboBox) smcontrol).CodeValue + "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is Decimal)
            {
                textboxFieldInfo.Text += " - Decimal\r\n";
                textboxFieldInfo.Text += "   Dec Places : " + ((Decimal) smcontrol).DecimalPlaces.ToString() + "\r\n";
                textboxFieldInfo.Text += "   Value      : " + ((Decimal) smcontrol).Value + "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is DateTimeEdit)
            {
                textboxFieldInfo.Text += " - DateTime\r\n";
                textboxFieldInfo.Text += "   Accepts Time : " + ((DateTimeEdit) smcontrol).AcceptsTime.ToString() + "\r\n";
                textboxFieldInfo.Text += "   Date Time    : " + ((DateTimeEdit) smcontrol).DateTimeValue.ToString() + "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
            if (smcontrol is IZenvedexControl)
            {
                textboxFieldInfo.Text += " - IZenvedexControl\r\n";
                textboxFieldInfo.Text += "   Empty Allowed : " + ((IZenvedexControl) smcontrol).EmptyAllowed.ToString() +
                                         "\r\n";
                textboxFieldInfo.Text += "   Is Empty      : " + ((IZenvedexControl) smcontrol).IsEmpty.ToString() + "\r\n";
                textboxFieldInfo.Text += "   Help Context  : " + ((IZenvedexControl) smcontrol).HelpContext.ToString() +
                                         "\r\n";
                textboxFieldInfo.Text += "\r\n";
            }
        }

        public FieldDebug()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The form is shown modeless and returned, so the caller holds the instance and can close
        /// or dispose it.
        /// </summary>
        public static FieldDebug ShowFieldTip(Control ctrl)
        {
            FieldDebug f = new FieldDebug();
            f.smcontrol = ctrl;
            f.FillText();
            // Manual start position is needed; without it the Top and Left values set below would
            // be overridden when the form is shown.
            f.StartPosition = FormStartPosition.Manual;
            // If the form would run past the bottom of the control's screen, it moves up to sit
            // above the control. For example, a control top of 900, a form height of 206 and a
            // screen bottom of 1024 give 1106 > 1024, so Top becomes 694.
            if (ctrl.RectangleToScreen(ctrl.ClientRectangle).Top + f.Height > Screen.GetBounds(ctrl).Bottom)
            {
                f.Top = ctrl.RectangleToScreen(ctrl.ClientRectangle).Top - f.Height;
            }
            else
            {
                f.Top = ctrl.RectangleToScreen(ctrl.ClientRectangle).Top;
            }
            // By default the form sits to the right of the control. If the control's left edge
            // plus the form width passes the screen's right edge, the form is placed to the left
            // of the control instead.
            if (ctrl.RectangleToScreen(ctrl.ClientRectangle).Left + f.Width > Screen.GetBounds(ctrl).Right)
            {
                f.Left = ctrl.RectangleToScreen(ctrl.ClientRectangle).Left - f.Width;
            }
            else
            {
                f.Left = ctrl.RectangleToScreen(ctrl.ClientRectangle).Left + ctrl.Width;
            }
            f.Show();
            return f;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up a read-only, multiline text box with no word wrap on a borderless form at 0.8
        /// opacity, so the report can be read but not edited.
        /// </summary>
        private void InitializeComponent()
        {
            this.textboxFieldInfo = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textboxFieldInfo
            // 
            textboxFieldInfo.BackColor = System.Drawing.Color.PaleGoldenrod;
            textboxFieldInfo.Location = new System.Drawing.Point(1, 1);
            textboxFieldInfo.Multiline = true;
            textboxFieldInfo.Name = "textboxFieldInfo";
            textboxFieldInfo.ReadOnly = true;
            textboxFieldInfo.Size = new System.Drawing.Size(229, 204);
            textboxFieldInfo.TabIndex = 1;
            textboxFieldInfo.WordWrap = false;
            // 
            // FieldDebug
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.PaleGoldenrod;
            this.ClientSize = new System.Drawing.Size(231, 206);
            this.Controls.Add(this.textboxFieldInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FieldDebug";
            this.Opacity = 0.8;
            this.Text = "FieldDebug";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
