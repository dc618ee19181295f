/*
 * Animates a dock content's tab text while work is in progress. Once BeginNotification starts the
 * timer, the tab shows the progress message followed by a cycling run of dots every second.
 * EndNotification stops the timer and restores the tab text captured at construction, and Dispose
 * also restores it.
 */
using System;
using System.Text;

using System.Windows.Forms;

namespace TemplateTool.FormDesigner
{
    class LogInProgressText : IDisposable
    {
        #region Constants
        private const int NOTIFICATION_INTERVAL = 1000;
        private const int MAX_ELIPSES = 8;
        #endregion

        #region Fields
        private WeifenLuo.WinFormsUI.Docking.DockContent parentDockContent;
        private Timer notifcationTimer = new Timer();
        private string originalTabText = string.Empty;
        private int numberOfElipses;
        private string progressMessage = string.Empty;
        #endregion

        public LogInProgressText(WeifenLuo.WinFormsUI.Docking.DockContent parent, string progressText)
        {
            progressMessage = progressText;
            parentDockContent = parent;
            // The tab text is captured once here, and it is this value that EndNotification and
            // Dispose put back.
            originalTabText = parent.TabText;
            notifcationTimer.Interval = NOTIFICATION_INTERVAL;
            notifcationTimer.Tick += new EventHandler(notifcationTimer_Tick);
        }

        #region method
        public void BeginNotification()
        {
            notifcationTimer.Start();
        }
        public void EndNotification()
        {
            notifcationTimer.Stop();
            parentDockContent.TabText = originalTabText;
        }
        #endregion

        //Customer action when timer ticks
        private void notifcationTimer_Tick(object sender, EventArgs e)
        {

            // The count cycles 1 to 8, and the ninth tick resets it to 0. The dots shown therefore
            // run 1, 2, …, 8, 0, 1.
            numberOfElipses++;
            if (numberOfElipses > MAX_ELIPSES)
            {
                numberOfElipses = 0;
            }
            StringBuilder progressText = new StringBuilder(progressMessage);
            progressText.Append('.', numberOfElipses);
            parentDockContent.TabText = progressText.ToString();
        }

        #region IDisposable Members

        void IDisposable.Dispose()
        {
            parentDockContent.TabText = originalTabText;
        }
        #endregion
    }
}
