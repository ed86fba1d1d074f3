// Stand-in for DevExpress (DevExpress.XtraBars.Docking), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>
    /// Creates dock panels on its Form and keeps their WinForms docking order: panels filling the
    /// form are docked last, and controls whose type is listed in TopZIndexControls (bar dock
    /// controls, status bars) stay outermost.
    /// </summary>
    public class DockManager : Component, ISupportInitialize
    {
        private ContainerControl form;
        private int updateCount;

        public DockManager()
        {
            TopZIndexControls = new StringCollection();
            Panels = new ReadOnlyPanelCollection();
            DockingOptions = new DockingOptions(this);
        }

        public event EndDockingEventHandler EndDocking;

        public ContainerControl Form
        {
            get { return form; }
            set { form = value; }
        }

        /// <summary>Full type names of controls that must stay outside the dock panels.</summary>
        public StringCollection TopZIndexControls { get; private set; }

        public ReadOnlyPanelCollection Panels { get; private set; }

        public DockingOptions DockingOptions { get; private set; }

        public DockPanel ActivePanel { get; set; }

        /// <summary>Creates a panel docked to the given side of the form.</summary>
        public DockPanel AddPanel(DockingStyle dock)
        {
            DockPanel panel = new DockPanel(this);
            RegisterPanel(panel);
            if (form != null)
            {
                form.Controls.Add(panel);
            }
            panel.Dock = dock;
            return panel;
        }

        public void BeginUpdate()
        {
            if (updateCount++ == 0 && form != null)
            {
                form.SuspendLayout();
            }
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0 && form != null)
            {
                form.ResumeLayout(true);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            ArrangeZOrder();
        }

        internal void RegisterPanel(DockPanel panel)
        {
            Panels.Add(panel);
        }

        internal void UnregisterPanel(DockPanel panel)
        {
            Panels.Remove(panel);
            if (ActivePanel == panel)
            {
                ActivePanel = null;
            }
        }

        internal void RaiseEndDocking(DockPanel panel)
        {
            EndDockingEventHandler handler = EndDocking;
            if (handler != null)
            {
                handler(this, new EndDockingEventArgs(panel));
            }
        }

        internal void UpdatePanels()
        {
            foreach (DockPanel panel in Panels)
            {
                panel.UpdatePadding();
            }
        }

        /// <summary>Puts fill panels to the front and the TopZIndexControls to the back.</summary>
        internal void ArrangeZOrder()
        {
            if (form == null)
            {
                return;
            }
            Control[] controls = new Control[form.Controls.Count];
            form.Controls.CopyTo(controls, 0);
            foreach (Control control in controls)
            {
                DockPanel panel = control as DockPanel;
                if (panel != null && panel.Dock == DockingStyle.Fill)
                {
                    panel.BringToFront();
                }
            }
            foreach (Control control in controls)
            {
                if (IsTopZIndexControl(control))
                {
                    control.SendToBack();
                }
            }
        }

        private bool IsTopZIndexControl(Control control)
        {
            for (Type type = control.GetType(); type != null && type != typeof(Control); type = type.BaseType)
            {
                if (TopZIndexControls.Contains(type.FullName))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
