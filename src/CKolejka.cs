/*
 * Wraps one CKolejkaProgress worker, set up in the constructor with the mail subject, body, HTML
 * flag, attachments and group ids, and exposes its progress and completion to the UI. Start runs
 * the worker only when it is idle, and Stop cancels it only when it is busy. Both toggle the UI
 * button through SwitchThreadButton, and Completed turns it off again. Progress reports pass
 * through unchanged as OnKolejkaChange.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Mailer
{
    public class CKolejka
    {
        public int KolejkaId;
        private CKolejkaProgress cKolejkaProgress;

        public delegate void DSwitchThreadButton(bool state);
        public event DSwitchThreadButton SwitchThreadButton;
        public delegate void DOnKolejkaChange(int percentage, string msg);
        public event DOnKolejkaChange OnKolejkaChange;

        /// <summary>
        /// The worker's events are subscribed once here, so they reach this object's handlers for
        /// every later run of the same worker.
        /// </summary>
        public CKolejka(string topic, string message, bool isHtml, ArrayList zalaczniki, ArrayList group_ids)
        {
            cKolejkaProgress = new CKolejkaProgress();
            cKolejkaProgress.isHtml = isHtml;
            cKolejkaProgress.MailMessage = message;
            cKolejkaProgress.MailTitle = topic;
            cKolejkaProgress.MailAttachments = zalaczniki;
            cKolejkaProgress.GroupIds = group_ids;
            cKolejkaProgress.ReportProgress += new CKolejkaProgress.DReportProgress(KolejkaProgressChanged);
            cKolejkaProgress.Completed += new CKolejkaProgress.DCompleted(KolejkaCompleted);
        }

        /// <summary>
        /// A Start call while the worker is busy is silently ignored, and its cKolejkaInfo is not
        /// used.
        /// </summary>
        public void Start(CKolejkaInfo cKolejkaInfo)
        {
            if (!cKolejkaProgress.isBusy)
            {
                // The run is synchronous, so the button switches before it and Completed switches
                // it back at its end.
                if (SwitchThreadButton != null)
                {
                    SwitchThreadButton (true);
                }
                cKolejkaProgress.Start(cKolejkaInfo);
            } 
        }

        /// <summary>
        /// Does nothing when the worker is idle. The button is switched off straight after Cancel,
        /// without waiting for Completed, and any exception is shown as full text in a message box
        /// instead of propagating.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (cKolejkaProgress.isBusy)
                {
                    cKolejkaProgress.Cancel();
                    if (SwitchThreadButton != null)
                    {
                        SwitchThreadButton (false);
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show (exception.ToString());
            }
                
        }

        /// <summary>
        /// Forwards the worker's percentage and message as they are; with no subscriber they are
        /// dropped.
        /// </summary>
        private void KolejkaProgressChanged(int progress, string message)
        {
            if (OnKolejkaChange != null)
            {
                OnKolejkaChange (progress, message);
            }
        }

        /// <summary>
        /// Resets the button once the worker reports it has finished.
        /// </summary>
        private void KolejkaCompleted()
        {
            if (SwitchThreadButton != null)
            {
                SwitchThreadButton (false);
            }
        }
    }
}
