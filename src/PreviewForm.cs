/*
 * Builds a fixed-size window with a black 710x440 image area, a read-only warning box and two
 * buttons, all texted from the language table; no click handlers are attached here, and the
 * controls are public for outside use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// Stray-light notice of the preview: the camera area, a warning text and OK / Exit.
    /// SP6 wires the buttons and draws into pictureBox1.
    /// </summary>
    public class PreviewForm : Form
    {
        public PreviewForm()
        {
            InitializeComponent();
            // Texts are set after InitializeComponent so they are not overwritten by it, and
            // SP6.LangStr must already exist when the form is constructed.
            this.Text = SP6.LangStr.GetString("Menu_PreWindow");
            this.richTextBox_Warrning.Text = SP6.LangStr.GetString("Msg_check_environment");
            this.Msg_Detect.Text = SP6.LangStr.GetString("Msg_Detect");
            this.btn_Exit.Text = SP6.LangStr.GetString("btnExit");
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.richTextBox_Warrning = new System.Windows.Forms.RichTextBox();
            this.Msg_Detect = new System.Windows.Forms.Button();
            this.btn_Exit = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            // pictureBox1
            //
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Location = new System.Drawing.Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(710, 440);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            //
            // richTextBox_Warrning
            //
            this.richTextBox_Warrning.Location = new System.Drawing.Point(12, 462);
            this.richTextBox_Warrning.Name = "richTextBox_Warrning";
            this.richTextBox_Warrning.ReadOnly = true;
            this.richTextBox_Warrning.Size = new System.Drawing.Size(520, 60);
            this.richTextBox_Warrning.TabIndex = 1;
            this.richTextBox_Warrning.TabStop = false;
            //
            // Msg_Detect
            //
            this.Msg_Detect.Location = new System.Drawing.Point(542, 475);
            this.Msg_Detect.Name = "Msg_Detect";
            this.Msg_Detect.Size = new System.Drawing.Size(85, 30);
            this.Msg_Detect.TabIndex = 2;
            this.Msg_Detect.UseVisualStyleBackColor = true;
            //
            // btn_Exit
            //
            this.btn_Exit.Location = new System.Drawing.Point(637, 475);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new System.Drawing.Size(85, 30);
            this.btn_Exit.TabIndex = 3;
            this.btn_Exit.UseVisualStyleBackColor = true;
            //
            // PreviewForm
            //
            // No auto scaling: SP6 draws 710x440 bitmaps into pictureBox1.
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(734, 534);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.richTextBox_Warrning);
            this.Controls.Add(this.Msg_Detect);
            this.Controls.Add(this.btn_Exit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreviewForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.RichTextBox richTextBox_Warrning;
        public System.Windows.Forms.Button Msg_Detect;
        public System.Windows.Forms.Button btn_Exit;
    }
}
