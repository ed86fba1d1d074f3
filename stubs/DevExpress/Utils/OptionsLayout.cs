// Stand-in for DevExpress (DevExpress.Utils), written from this project's callers; not DevExpress code.
namespace DevExpress.Utils
{
    /// <summary>Options of layout save/restore.</summary>
    public class OptionsLayoutBase
    {
    }

    /// <summary>Options of grid layout save/restore (this project uses it from DevExpress.Utils).</summary>
    public class OptionsLayoutGrid : OptionsLayoutBase
    {
        public OptionsLayoutGrid()
        {
            Columns = new OptionsColumnLayout();
        }

        public OptionsColumnLayout Columns { get; private set; }
    }

    /// <summary>Column part of OptionsLayoutGrid.</summary>
    public class OptionsColumnLayout
    {
        public bool AddNewColumns { get; set; } = true;

        public bool RemoveOldColumns { get; set; } = true;
    }
}
