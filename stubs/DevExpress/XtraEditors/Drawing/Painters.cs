// Stand-in for DevExpress (DevExpress.XtraEditors.Drawing), written from this project's callers; not DevExpress code.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Drawing
{
    /// <summary>Painter of an editor registration (the stand-in editors draw with Windows Forms controls).</summary>
    public class BaseEditPainter
    {
        public BaseEditPainter()
        {
        }
    }

    public class TextEditPainter : BaseEditPainter
    {
        public TextEditPainter()
        {
        }
    }

    public class ButtonEditPainter : TextEditPainter
    {
        public ButtonEditPainter()
        {
        }
    }

    /// <summary>Describes a clicked editor button.</summary>
    public class EditorButtonObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; private set; }
    }
}
