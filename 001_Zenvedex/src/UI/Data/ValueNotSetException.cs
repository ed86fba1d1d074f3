/*
 * An exception reporting that a value could not be set, carrying the user control involved and,
 * depending on the constructor, the specific Windows Forms control and the offending value text.
 */
namespace Zenvedex.UI.Data
{
    using System.Windows.Forms;

    using Zenvedex.Runtime;

    public class ValueNotSetException : ZenvedexException
    {
        public ZenvedexUserControl UserControl { get; set; }
        public System.Windows.Forms.Control Control { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Control and Value stay null here, so code that reads them must check for null.
        /// </summary>
        public ValueNotSetException(ZenvedexUserControl userControl, string message) : base(message)
        {
            UserControl = userControl;
        }

        public ValueNotSetException(ZenvedexUserControl userControl, Control control, string message)
            : base(message)
        {
            UserControl = userControl;
            Control = control;
        }

        public ValueNotSetException(ZenvedexUserControl userControl, Control control, string message, string value)
            : base(message)
        {
            UserControl = userControl;
            Control = control;
            Value = value;
        }

        public ValueNotSetException(ZenvedexUserControl userControl, string message, string value)
            : base(message)
        {
            UserControl = userControl;
            Value = value;
        }

        public override string ToString()
        {
            // A non-null Value is put before the message with a space, so Value "42" and Message
            // "required" give "42 required"; a null Value returns Message alone.
            return (Value != null ? Value + " " : "") + Message;
        }
    }
}
