/*
 * A DevExpress ComboBoxEdit that adds the WinForms-style Items and DropDownStyle properties. Items
 * returns the editor's own Properties.Items collection, and DropDownStyle is stored locally and
 * mapped onto Properties.TextEditStyle.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Zenvedex.nTier.VOps.Client.UIFramework.Controls
{
    [ToolboxBitmap("")]
    public class ZenvedexComboBox : ComboBoxEdit
    {
        /// <summary>
        /// Starts at the enum default, ComboBoxStyle.Simple; the DefaultValue attribute below only
        /// affects designer serialization and doesn't assign the field.
        /// </summary>
        private ComboBoxStyle dropDownStyle;

        public ZenvedexComboBox()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("Data")]
        [Description("Gets the collection of items displayed by the current combo box editor.")]
        [Localizable(true)]
        [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", typeof(UITypeEditor))]
        public ComboBoxItemCollection Items
        {
            // Hidden from the editor and from serialization; it is the same collection as
            // Properties.Items.
            get
            {
                return base.Properties.Items;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DefaultValue(ComboBoxStyle.DropDownList)]
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return dropDownStyle;
            }
            set
            {
                // DropDown and Simple both allow typing; DropDownList hides the text editor so
                // only list items can be picked. Any other value is stored but leaves
                // TextEditStyle unchanged.
                if (value == ComboBoxStyle.DropDown || value == ComboBoxStyle.Simple)
                {
                    base.Properties.TextEditStyle = TextEditStyles.Standard;
                }
                else if (value == ComboBoxStyle.DropDownList)
                {
                    base.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                }
                dropDownStyle = value;
            }
        }
    }
}
