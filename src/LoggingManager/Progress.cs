/*
 * A progress strip holding a bar, a text label and a cancel button, with three display styles.
 * NoProgress hides the whole control, ProgressDefined shows the bar, and ProgressUndefined shows
 * the label instead; the cancel button shows with either visible style. Each public setter
 * forwards itself to the UI thread through Invoke and waits there, so LogExporter can call it from
 * a worker thread. All methods do nothing once the control is disposed, and log exceptions at
 * debug level without rethrowing them.
 */
using System;
using System.Windows.Forms;

using log4net;

using ICSharpCode.Core;

namespace Fenvevo.Core.LoggingManager
{
    public partial class Progress : UserControl
    {
        /// <summary>
        /// Per-instance logger writing to the shared "fenvevo.log" log.
        /// </summary>
        log4net.ILog log = log4net.LogManager.GetLogger("fenvevo.log");

        /// <summary>
        /// Current display style, set only on the UI thread.
        /// </summary>
        private ProgressLoadingStyle progressStyle;

        /// <summary>
        /// Subscribers are attached directly to the cancel button's Click event, so the sender they
        /// receive is the button.
        /// </summary>
        public event EventHandler Canceled
        {
            add
            {
                this.buttonCancel.Click += value;
            }
            remove
            {
                this.buttonCancel.Click -= value;
            }
        }

        public Progress()
            : base()
        {
            InitializeComponent();
            // Starts hidden until a caller selects a visible style.
            SetLoadingStyle(ProgressLoadingStyle.NoProgress);
        }

        public void SetLoadingStyle(ProgressLoadingStyle style)
        {
            try
            {
                if (this.IsDisposed) return;

                if (this.InvokeRequired)
                {
                    // Invoke blocks the calling thread until the UI thread has applied the style.
                    this.Invoke(new SetLoadingStyleDelegate(SetLoadingStyle),
                        new object[] { style });
                }
                else
                {
                    this.progressStyle = style;
                    this.Visible = this.progressStyle != ProgressLoadingStyle.NoProgress;
                    this.buttonCancel.Visible = this.progressStyle != ProgressLoadingStyle.NoProgress;

                    this.progressBarLoading.Visible = (this.progressStyle == ProgressLoadingStyle.ProgressDefined);
                    this.labelLoading.Visible = (this.progressStyle == ProgressLoadingStyle.ProgressUndefined);
                }
            }
            catch (Exception ex)
            {
                log.Debug("SimpleProgress.SetLoadingStyle Catch exception ", ex);
                log.Debug("SimpleProgress.SetLoadingStyle Environment.StackTrace = " + Environment.StackTrace);
            }
        }

        public void SetProgressMax(int max)
        {
            try
            {
                if (this.IsDisposed) return;

                if (this.InvokeRequired)
                {
                    this.Invoke(new SetProgressMaxDelegate(SetProgressMax),
                        new object[] { max });
                }
                else
                {
                    // The bar's minimum stays at its designer value; only the maximum is set here.
                    this.progressBarLoading.Maximum = max;
                }
            }
            catch (Exception ex)
            {
                log.Debug("SimpleProgress.SetProgressMax Catch exception ", ex);
                log.Debug("SimpleProgress.SetProgressMax Environment.StackTrace = " + Environment.StackTrace);
            }
        }

        public void SetProgressPosition(int position)
        {
            try
            {
                if (this.IsDisposed) return;

                if (this.InvokeRequired)
                {
                    // SetProgressMaxDelegate fits here because this method also takes one int.
                    this.Invoke(new SetProgressMaxDelegate(SetProgressPosition),
                        new object[] { position });
                }
                else
                {
                    // A position past the maximum first raises the maximum, so setting Value does
                    // not throw; with maximum 6, position 7 sets both to 7.
                    if (this.progressBarLoading.Maximum < position)
                        this.progressBarLoading.Maximum = position;
                    this.progressBarLoading.Value = position;
                }
            }
            catch (Exception ex)
            {
                log.Debug("SimpleProgress.SetProgressPosition Catch exception ", ex);
                log.Debug("SimpleProgress.SetProgressPosition Environment.StackTrace = " + Environment.StackTrace);
            }
        }

        private delegate void SetLoadingStyleDelegate(ProgressLoadingStyle style);
        private delegate void SetProgressMaxDelegate(int max);

        /// <summary>
        /// Centers vertically only: with Height 40 and a child 20 high, Top becomes 10.
        /// </summary>
        private void CenterControl(Control ctrl)
        {
            try
            {
                if (this.IsDisposed) return;

                ctrl.Top = (Height - ctrl.Height) / 2;
            }
            catch (Exception ex)
            {
                log.Debug("SimpleProgress.CenterControl Catch exception ", ex);
                log.Debug("SimpleProgress.CenterControl Environment.StackTrace = " + Environment.StackTrace);
            }
        }

        /// <summary>
        /// Re-centers the label, bar and button after each resize.
        /// </summary>
        private void SimpleProgress_Resize(object sender, EventArgs e)
        {
            try
            {
                if (this.IsDisposed) return;

                CenterControl(this.labelLoading);
                CenterControl(this.progressBarLoading);
                CenterControl(this.buttonCancel);
            }
            catch (Exception ex)
            {
                log.Debug("SimpleProgress.SimpleProgress_Resize Catch exception ", ex);
                log.Debug("SimpleProgress.SimpleProgress_Resize Environment.StackTrace = " + Environment.StackTrace);
            }
        }
    }
}
