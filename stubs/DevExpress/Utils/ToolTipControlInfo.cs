// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
namespace DevExpress.Utils
{
    /// <summary>A tool tip to show for an element: the element and the text.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo()
        {
        }

        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        public object Object { get; set; }

        public string Text { get; set; }
    }
}
