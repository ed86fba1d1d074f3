// Stand-in for DevExpress (DevExpress.XtraEditors.Repository), written from this project's callers; not DevExpress code.
namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of a ProgressBarControl: the range and the size of one step.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private int minimum;
        private int maximum = 100;
        private int step = 1;

        public RepositoryItemProgressBar()
        {
        }

        public override string EditorTypeName
        {
            get { return "ProgressBarControl"; }
        }

        public int Minimum
        {
            // Minimum has no setter in this stub, so it stays 0 unless the Maximum setter lowers
            // it or Assign copies it, while DevExpress lets Minimum be set directly.
            get { return minimum; }
        }

        public int Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                if (minimum > maximum)
                {
                    minimum = maximum;
                }
                OnPropertiesChanged();
            }
        }

        /// <summary>How far PerformStep() moves the position.</summary>
        public int Step
        {
            get { return step; }
            set
            {
                step = value;
                OnPropertiesChanged();
            }
        }

        public override void Assign(RepositoryItem item)
        {
            BeginUpdate();
            try
            {
                base.Assign(item);
                RepositoryItemProgressBar source = item as RepositoryItemProgressBar;
                if (source != null)
                {
                    minimum = source.minimum;
                    maximum = source.maximum;
                    step = source.step;
                }
            }
            finally
            {
                EndUpdate();
            }
        }
    }
}
