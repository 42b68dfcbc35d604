/*
 * Shows a topmost notice with no control box that closes itself after one timer interval, so a
 * caller's ShowDialog returns about that long after the form appears.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// Short modal notice ("Calibration..."). SP6 sets timer1.Interval before ShowDialog;
    /// the timer starts when the form is shown and its first tick closes the form.
    /// </summary>
    public class DetectInterfereForm : Form
    {
        public DetectInterfereForm()
        {
            InitializeComponent();
        }

        private void DetectInterfereForm_Shown(object sender, EventArgs e)
        {
            // Starting on Shown makes the interval count from when the form is visible, after the
            // caller has set it.
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first keeps a later tick from closing twice.
            timer1.Stop();
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Label_Warning = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            //
            // Label_Warning
            //
            this.Label_Warning.AutoSize = true;
            this.Label_Warning.Location = new System.Drawing.Point(12, 30);
            this.Label_Warning.Name = "Label_Warning";
            this.Label_Warning.TabIndex = 0;
            //
            // timer1
            //
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            //
            // DetectInterfereForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(200, 90);
            this.ControlBox = false;
            this.Controls.Add(this.Label_Warning);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "DetectInterfereForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.DetectInterfereForm_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.Label Label_Warning;
        public System.Windows.Forms.Timer timer1;
    }
}
