/*
 * Lists logger entries in a four-column detail view. The constructor adds the entries of the
 * logger's report and then subscribes to new arrivals; Dispose removes that subscription. Arrivals
 * may come on another thread, so the handler moves them to the UI thread before adding a row.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Zenvedex.Logging
{
    /// <summary>
    /// Shows the entries of the DefaultLogger: those stored in its XML log files when the window
    /// opens, then each entry as it arrives.
    /// </summary>
    public class DefaultLoggerLogViewer : XtraForm
    {
        private readonly ListView listViewLog = new ListView();
        private readonly ILogger logger = LoggerFactory.Instance.CreateLogger();

        public DefaultLoggerLogViewer()
        {
            this.Text = "Log viewer";
            this.ClientSize = new System.Drawing.Size(700, 400);
            listViewLog.Dock = DockStyle.Fill;
            listViewLog.View = View.Details;
            listViewLog.FullRowSelect = true;
            listViewLog.Columns.Add("Date", 130);
            listViewLog.Columns.Add("Source", 120);
            listViewLog.Columns.Add("Type", 70);
            listViewLog.Columns.Add("Message", 370);
            this.Controls.Add(listViewLog);

            foreach (ILogItem item in logger.CreateLogReport().LogItems)
            {
                AddItem(item.Date, item.Source, item.Message, item.Type);
            }
            logger.OnLogArrived += new OnLogArrivedDelegate(logger_OnLogArrived);
        }

        private void AddItem(DateTime date, string source, string msg, LogType type)
        {
            // The strings follow the column order Date, Source, Type, Message, so the type comes
            // before the message although the parameters list it last.
            listViewLog.Items.Add(new ListViewItem(new string[] { date.ToString(), source, type.ToString(), msg }));
        }

        private void logger_OnLogArrived(DateTime now, string source, string msg, LogType type)
        {
            // An entry arriving after the form is disposed is dropped, since invoking on a
            // disposed form throws.
            if (this.IsDisposed)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                // BeginInvoke queues AddItem on the UI thread and returns without waiting; AddItem
                // matches the delegate's signature, so it can be wrapped in it.
                this.BeginInvoke(new OnLogArrivedDelegate(AddItem), now, source, msg, type);
            }
            else
            {
                AddItem(now, source, msg, type);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate for the same method and target compares equal to the one added, so
            // this removes the subscription; otherwise the logger would keep calling the disposed
            // form.
            logger.OnLogArrived -= new OnLogArrivedDelegate(logger_OnLogArrived);
            base.Dispose(disposing);
        }
    }
}
