/*
 * Shows a borderless, topmost, centered form with a stretched background image and a thin progress
 * bar docked at the bottom. Other threads report progress through UpdateProgress, which runs
 * UpdateProgressInternal on the form's own thread through a delegate cached in the constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BeldaZa.Support
{
    /// <summary>
    /// Summary description for SplashScreen.
    /// </summary>
    public class SplashScreen : System.Windows.Forms.Form
    {
        private delegate void ProgressDelegate(int progress);
        private ProgressDelegate del;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;

        public SplashScreen()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Callers pass a percentage from 0 to 100.
            progressBar1.Maximum = 100;

            // Built once and reused by every UpdateProgress call.
            del = new ProgressDelegate(UpdateProgressInternal);
        }

        private void UpdateProgressInternal(int progress)
        {
            try
            {
                // Reading Handle makes WinForms create the window handle if it does not exist yet.
                IntPtr hwnd = Handle;   // just in case it hasnt been created yet.
                // A value outside 0..100 throws here; the catch discards it and the bar keeps its
                // old value.
                progressBar1.Value = progress;
            }
            catch(Exception e) { 
            }
        }

        public void UpdateProgress(int progress)
        {
            // Invoke blocks the caller until the update has run on the form's thread.
            Invoke(del, new object[] { progress });
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar1.Location = new System.Drawing.Point(0, 376);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(792, 10);
            this.progressBar1.TabIndex = 0;
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::BeldaZa.Properties.Resources.galileo_04;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(792, 386);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SplashScreen";
            this.TopMost = true;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
