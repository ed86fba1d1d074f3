namespace Zenvedex.nTier.VOps.Client.UI.Data
{
    using Zenvedex.nTier.VOps.Client.Runtime;

    /// <summary>
    /// A value that a user control needs has not been set. The twin in Zenvedex.UI.Data takes
    /// Zenvedex.UI.Data.ZenvedexUserControl, so this namespace holds its own.
    /// </summary>
    public class ValueNotSetException : ZenvedexException
    {
        public ZenvedexUserControl UserControl { get; set; }
        public string Value { get; set; }

        public ValueNotSetException(ZenvedexUserControl userControl, string message, string value)
            : base(message)
        {
            UserControl = userControl;
            Value = value;
        }

        public override string ToString()
        {
            // A set Value is prefixed to the message with one space; a null Value leaves it alone.
            return (Value != null ? Value + " " : "") + Message;
        }
    }
}
