/*
 * Reads the grid's main view into a table of strings: a caption row, then the display text of each
 * row. It then either shows that table in a print preview or writes it to a file the user picks.
 * HTML is written as a table whose first row is header cells. MHT wraps that HTML, base64-encoded,
 * in a one-part MIME message. PDF lays the rows out as padded monospace lines and assembles the
 * PDF objects, cross-reference table and trailer by hand. The preview draws the same padded lines,
 * page by page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Zenvedex.nTier.Framework.Client.UI.Common;

namespace Zenvedex.nTier.Framework.Client.UI.Controls
{
    /// <summary>
    /// Prints a grid's shown columns and rows, or exports them to an HTML, MHT or PDF file that the user
    /// chooses. The name passed to Export is a FileType name.
    /// </summary>
    public class PrintingSystem
    {
        /// <summary>
        /// The grid to print.
        /// </summary>
        public DevExpress.XtraGrid.GridControl Control { get; set; }

        public void Export(string fileTypeName)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name that is
            // not a FileType member.
            FileType fileType = (FileType)Enum.Parse(typeof(FileType), fileTypeName);
            List<string[]> table = ReadTable();
            // ReadTable gives null when there is no grid or its main view is not a ColumnView. In
            // that case nothing is shown or written.
            if (table == null)
            {
                return;
            }
            if (fileType == FileType.PreviewOrPrint)
            {
                Preview(table);
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                // For PDF the filter reads "PDF files (*.pdf)|*.pdf": the extension is the
                // lower-cased member name.
                dialog.Filter = string.Format("{0} files (*.{1})|*.{1}", fileType, fileType.ToString().ToLower());
                if (dialog.ShowDialog(Control.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                if (fileType == FileType.PDF)
                {
                    File.WriteAllBytes(dialog.FileName, ToPdf(table));
                }
                else
                {
                    string html = ToHtml(table);
                    // UTF8Encoding(false) writes no byte order mark. The HTML's meta charset
                    // declares UTF-8 instead.
                    File.WriteAllText(dialog.FileName, fileType == FileType.MHT ? ToMht(html) : html, new UTF8Encoding(false));
                }
            }
        }

        /// <summary>
        /// The captions of the shown columns, then the display text of each row.
        /// </summary>
        private List<string[]> ReadTable()
        {
            ColumnView view = Control == null ? null : Control.MainView as ColumnView;
            if (view == null)
            {
                return null;
            }
            // Leaves out a column named checkEditGridColumn, so a selection check column does not
            // appear in the output.
            List<GridColumn> columns = view.VisibleColumns.Cast<GridColumn>().Where(c => c.Name != "checkEditGridColumn").ToList();
            List<string[]> table = new List<string[]> { columns.Select(c => c.GetTextCaption()).ToArray() };
            for (int rowHandle = 0; rowHandle < view.RowCount; rowHandle++)
            {
                // Uses the display text as the grid formats it. A null text becomes empty so
                // ToLines can measure every cell.
                table.Add(columns.Select(c => view.GetRowCellDisplayText(rowHandle, c) ?? string.Empty).ToArray());
            }
            return table;
        }

        private static string ToHtml(List<string[]> table)
        {
            StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\">\n");
            for (int i = 0; i < table.Count; i++)
            {
                string cell = i == 0 ? "th" : "td";
                html.Append("<tr>");
                foreach (string text in table[i])
                {
                    // HtmlEncode stops cell text such as "<" or "&" from being read as markup.
                    html.AppendFormat("<{0}>{1}</{0}>", cell, WebUtility.HtmlEncode(text));
                }
                html.Append("</tr>\n");
            }
            return html.Append("</table></body></html>\n").ToString();
        }

        private static string ToMht(string html)
        {
            // The body boundary lines are the declared boundary "----=_Grid" with two leading
            // hyphens added, and the closing one ends with two more, as MIME multipart requires.
            return "MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"----=_Grid\"\r\n\r\n" +
                "------=_Grid\r\nContent-Type: text/html; charset=\"utf-8\"\r\nContent-Transfer-Encoding: base64\r\n\r\n" +
                Convert.ToBase64String(Encoding.UTF8.GetBytes(html), Base64FormattingOptions.InsertLineBreaks) +
                "\r\n------=_Grid--\r\n";
        }

        private static string[] ToLines(List<string[]> table)
        {
            // Each column's width is the longest text in it, caption included. For example,
            // caption "Id" with values "7" and "123" gives width 3. Every row must have as many
            // cells as the caption row.
            int[] widths = Enumerable.Range(0, table[0].Length).Select(c => table.Max(row => row[c].Length)).ToArray();
            // Pads each cell to its column width and joins cells with two spaces, so the columns
            // line up in a monospace font.
            return table.Select(row => string.Join("  ", row.Select((text, c) => text.PadRight(widths[c])))).ToArray();
        }

        /// <summary>
        /// A PDF of the table as lines of fixed-width text, 60 lines a page.
        /// </summary>
        private static byte[] ToPdf(List<string[]> table)
        {
            string[] lines = ToLines(table);
            List<string[]> pages = new List<string[]>();
            // The i == 0 test makes the loop run at least once. With 130 lines, i takes 0, 60 and
            // 120, giving pages of 60, 60 and 10 lines.
            for (int i = 0; i == 0 || i < lines.Length; i += 60)
            {
                pages.Add(lines.Skip(i).Take(60).ToArray());
            }
            // Each object's number is its list position plus one: 1 is the catalog, 2 the page
            // tree, 3 the Courier font. Object 2 is filled in once the page numbers are known.
            // Each page then adds its content stream and its page object.
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier >>" };
            List<string> kids = new List<string>();
            foreach (string[] page in pages)
            {
                // Sets Courier at 8 points, starting 30 units from the left and 810 up on the 595
                // by 842 page, with 12-unit leading. Each ' operator moves to the next line before
                // showing its text.
                StringBuilder content = new StringBuilder("BT /F1 8 Tf 30 810 Td 12 TL\n");
                foreach (string line in page)
                {
                    // Backslashes are escaped first, then parentheses, so the backslashes added
                    // for parentheses are not doubled.
                    content.Append("(").Append(line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                }
                content.Append("ET");
                // Length is the ASCII byte count of the stream content, without the newlines
                // around it.
                objects.Add(string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", Encoding.ASCII.GetByteCount(content.ToString()), content));
                // objects.Count here is the number of the content stream just added. After this
                // Add it is the page's own number, which the next line records as a kid.
                objects.Add(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", objects.Count));
                kids.Add(objects.Count + " 0 R");
            }
            // Replaces the placeholder with the page tree now that the page numbers are known. For
            // example, two pages give /Kids [5 0 R 7 0 R] /Count 2.
            objects[1] = string.Format("<< /Type /Pages /Kids [{0}] /Count {1} >>", string.Join(" ", kids), kids.Count);

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                // Records the byte offset where object i + 1 begins, for the cross-reference
                // table. Encoding.ASCII counts one byte per character, matching the bytes finally
                // written.
                offsets.Add(Encoding.ASCII.GetByteCount(pdf.ToString()));
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objects[i]);
            }
            int xref = Encoding.ASCII.GetByteCount(pdf.ToString());
            // Entry 0 is the free head entry. Size counts it too, so both equal the object count
            // plus one.
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objects.Count + 1);
            foreach (int offset in offsets)
            {
                // Each entry is a 10-digit offset, generation 00000 and "n", ending in space and
                // newline, so it is exactly 20 bytes.
                pdf.AppendFormat("{0:D10} 00000 n \n", offset);
            }
            // startxref gives the byte offset of the xref keyword, measured before it was
            // appended.
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objects.Count + 1, xref);
            // Encoding.ASCII writes characters outside ASCII as "?".
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }

        private void Preview(List<string[]> table)
        {
            string[] lines = ToLines(table);
            int next = 0;
            using (Font font = new Font(FontFamily.GenericMonospace, 8))
            using (PrintDocument document = new PrintDocument())
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                // Resets the position on each print run, so printing from the preview after
                // viewing starts again at the first line.
                document.BeginPrint += (sender, e) => next = 0;
                document.PrintPage += (sender, e) =>
                {
                    float y = e.MarginBounds.Top;
                    // Draws lines while a whole line still fits inside the margins. The rest go to
                    // the next page.
                    while (next < lines.Length && y + font.Height <= e.MarginBounds.Bottom)
                    {
                        e.Graphics.DrawString(lines[next++], font, Brushes.Black, e.MarginBounds.Left, y);
                        y += font.Height;
                    }
                    // Setting HasMorePages while lines remain makes PrintPage run again for the
                    // next page.
                    e.HasMorePages = next < lines.Length;
                };
                dialog.Document = document;
                dialog.ShowDialog(Control.FindForm());
            }
        }
    }
}
