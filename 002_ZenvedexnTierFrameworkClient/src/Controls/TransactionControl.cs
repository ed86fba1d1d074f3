using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zenvedex.nTier.Framework.Shared.Communication;
using Zenvedex.nTier.Framework.Client.Common;
using System.Security.Permissions;
using Zenvedex.nTier.Framework.Shared.Communication.Messaging;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;

namespace Zenvedex.nTier.Framework.Client.Controls
{
    public class TransactionControl : BaseUserControl
    {
        private System.ComponentModel.IContainer components;

        #region Constructor

        /// <summary>
        /// this to initialize the transaction control
        /// </summary>
        public TransactionControl()
        {
            // Both constructors share this setup so the default toolbar items are enabled in
            // either case.
            InitTransactionControl();
        }

        /// <summary>
        /// this is the overloaded constructor for dashboard to avoid multiple messages
        /// </summary>
        /// <param name="controller"></param>
        public TransactionControl(MessageController controller)
            : base(controller)
        {
            InitTransactionControl();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TransactionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TransactionControl";
            this.ResumeLayout(false);
        }

        private void InitTransactionControl()
        {
            InitializeComponent();
            // Setting this after InitializeComponent ensures the designer settings are in place
            // first.
            this.EnableDefaultToolBarItems = true;
        }

        /// <summary>
        /// new Added to avoide unwanted code, use add panel directly
        /// </summary>
        /// <param name="control"></param>
        public DockPanel AddControl(BaseControl control)
        {
            DockPanel dockPanel = null;
            // A null control adds no panel and returns null, so callers must check the result
            // before using the dock panel.
            if (control != null)
            {
                 dockPanel = this.ShowAsPanel(control);
            }
            return dockPanel;
        }
       

        /// <summary>
        /// common api to add addional controls ni TransactionControl
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public DockPanel AddControl(BaseControl control, PanelOptions panelOptions)
        {
            DockPanel dockPanel = null;
            if (control != null)
            {
                 // Same as the overload above but with caller-supplied dock style, title and
                 // buttons.
                 dockPanel = this.ShowAsPanel(control, panelOptions);
            }
            return dockPanel;
        }

        #endregion

        #region Public Method & Propertis

        /// <summary>
        /// To Validate the control, Validate by default calls the validations of it's child control
        /// , associated data bindings(with their associated data bindings), and XtraValidationProvider
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Child validation runs first and short-circuits, so the base Validate is skipped when
            // any child fails.
            return base.ValidateChildren() && base.Validate();
        }

        #endregion
    }
}
