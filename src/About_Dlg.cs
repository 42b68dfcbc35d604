/*
 * Shows a fixed, non-resizable dialog of four text lines cut from one '$'-separated string, with a
 * localized title and button, and passes control back to the SP6 form held in Tag once it closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// About box. source is "program$build$receiver version$camera version".
    /// On close it re-enables the tray menu through the SP6 instance in Tag.
    /// </summary>
    public class About_Dlg : Form
    {
        public About_Dlg(string source)
        {
            InitializeComponent();
            // Split keeps empty fields, so "A$B$$D" still gives four entries; fewer than three '$'
            // makes a later index throw IndexOutOfRangeException, and any fields past the fourth
            // are ignored.
            string[] fields = source.Split('$');
            this.label_Program.Text = fields[0];
            this.label_Build.Text = fields[1];
            this.label_Dongle.Text = fields[2];
            this.label_Cmos.Text = fields[3];
            this.Text = SP6.LangStr.GetString("Menu_About");
            this.btn_OK.Text = SP6.LangStr.GetString("btnOK");
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Runs on every close, whether by the OK button, by Enter through AcceptButton, or by the
        /// system box; Tag must hold an SP6 instance or the cast throws.
        /// </summary>
        private void About_Dlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            ((SP6)Tag).btn_OK_Click(this, EventArgs.Empty);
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
            this.label_Program = new System.Windows.Forms.Label();
            this.label_Build = new System.Windows.Forms.Label();
            this.label_Dongle = new System.Windows.Forms.Label();
            this.label_Cmos = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label_Program
            //
            this.label_Program.AutoSize = true;
            this.label_Program.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            this.label_Program.Location = new System.Drawing.Point(20, 15);
            this.label_Program.Name = "label_Program";
            this.label_Program.TabIndex = 0;
            //
            // label_Build
            //
            this.label_Build.AutoSize = true;
            this.label_Build.Location = new System.Drawing.Point(20, 40);
            this.label_Build.Name = "label_Build";
            this.label_Build.TabIndex = 1;
            //
            // label_Dongle
            //
            this.label_Dongle.AutoSize = true;
            this.label_Dongle.Location = new System.Drawing.Point(20, 62);
            this.label_Dongle.Name = "label_Dongle";
            this.label_Dongle.TabIndex = 2;
            //
            // label_Cmos
            //
            this.label_Cmos.AutoSize = true;
            this.label_Cmos.Location = new System.Drawing.Point(20, 84);
            this.label_Cmos.Name = "label_Cmos";
            this.label_Cmos.TabIndex = 3;
            //
            // btn_OK
            //
            this.btn_OK.Location = new System.Drawing.Point(117, 115);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(85, 28);
            this.btn_OK.TabIndex = 4;
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            //
            // About_Dlg
            //
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 155);
            this.Controls.Add(this.label_Program);
            this.Controls.Add(this.label_Build);
            this.Controls.Add(this.label_Dongle);
            this.Controls.Add(this.label_Cmos);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About_Dlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.About_Dlg_FormClosed);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label_Program;
        private System.Windows.Forms.Label label_Build;
        private System.Windows.Forms.Label label_Dongle;
        private System.Windows.Forms.Label label_Cmos;
        private System.Windows.Forms.Button btn_OK;
    }
}
