// Stand-in for DevExpress (DevExpress.XtraLayout.Utils), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraLayout.Utils
{
    /// <summary>Space around a layout item or inside a layout group.</summary>
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom)
            : this()
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }

        public int Left { get; set; }

        public int Right { get; set; }

        public int Top { get; set; }

        public int Bottom { get; set; }
    }
}
