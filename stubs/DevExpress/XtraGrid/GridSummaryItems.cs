// Stand-in for DevExpress (DevExpress.XtraGrid), written from this project's callers; not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    /// <summary>A summary (total, average, ...) over the values of a field.</summary>
    public class GridSummaryItem
    {
        public GridSummaryItem()
        {
            FieldName = string.Empty;
            DisplayFormat = string.Empty;
            SummaryType = SummaryItemType.None;
        }

        public string FieldName { get; set; }

        public SummaryItemType SummaryType { get; set; }

        /// <summary>Format of the result, either a composite format ("Total = {0:n2}") or a plain one ("n2").</summary>
        public string DisplayFormat { get; set; }

        /// <summary>Computes the summary of the values; null when SummaryType is None or Custom, or nothing can be added up.</summary>
        internal object Calculate(IEnumerable<object> values)
        {
            int count = 0;
            decimal sum = 0;
            object min = null;
            object max = null;
            bool numeric = true;
            foreach (object value in values)
            {
                if (value == null || value is DBNull)
                {
                    continue;
                }
                count++;
                if (min == null || Compare(value, min) < 0)
                {
                    min = value;
                }
                if (max == null || Compare(value, max) > 0)
                {
                    max = value;
                }
                try
                {
                    sum += Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                }
                catch (Exception)
                {
                    numeric = false;
                }
            }
            switch (SummaryType)
            {
                case SummaryItemType.Count:
                    return count;
                case SummaryItemType.Sum:
                    return numeric ? (object)sum : null;
                case SummaryItemType.Average:
                    return numeric && count > 0 ? (object)(sum / count) : null;
                case SummaryItemType.Min:
                    return min;
                case SummaryItemType.Max:
                    return max;
                default:
                    return null;
            }
        }

        /// <summary>Formats a computed value with DisplayFormat.</summary>
        internal string Format(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            string format = DisplayFormat;
            try
            {
                if (!string.IsNullOrEmpty(format) && format.Contains("{"))
                {
                    return string.Format(CultureInfo.CurrentCulture, format, value);
                }
                IFormattable formattable = value as IFormattable;
                if (!string.IsNullOrEmpty(format) && formattable != null)
                {
                    return formattable.ToString(format, CultureInfo.CurrentCulture);
                }
            }
            catch (FormatException)
            {
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        private static int Compare(object a, object b)
        {
            try
            {
                return Comparer.Default.Compare(a, b);
            }
            catch (ArgumentException)
            {
                return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
            }
        }
    }

    /// <summary>The footer summary of a column (GridColumn.SummaryItem).</summary>
    public class GridColumnSummaryItem : GridSummaryItem
    {
    }

    /// <summary>A summary shown for each group of rows.</summary>
    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem()
        {
        }

        /// <summary>The column under which the group summary is shown in the group footer.</summary>
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    /// <summary>The group summaries of a GridView.</summary>
    public class GridGroupSummaryItemCollection : IEnumerable<GridGroupSummaryItem>
    {
        private readonly List<GridGroupSummaryItem> items = new List<GridGroupSummaryItem>();

        public int Add(GridGroupSummaryItem item)
        {
            items.Add(item);
            return items.Count - 1;
        }

        public void AddRange(GridGroupSummaryItem[] range)
        {
            if (range != null)
            {
                items.AddRange(range);
            }
        }

        public IEnumerator<GridGroupSummaryItem> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
