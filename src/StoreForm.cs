using System;
using System.Drawing;
using System.Windows.Forms;

namespace SP3connector
{
    /// <summary>
    /// Tells whether the pairing data was stored (SP6.StoreFormMessage 0) or not (1).
    /// </summary>
    public class StoreForm : Form
    {
        public StoreForm()
        {
            InitializeComponent();
            this.Text = SP6.LangStr.GetString("Msg_StoreFormTitle");
            this.label_Message.Text = SP6.StoreFormMessage == 1
                ? SP6.LangStr.GetString("Label_StorePairingData_Fail")
                : SP6.LangStr.GetString("Label_StorePairingData_Done");
            this.btn_OK.Text = SP6.LangStr.GetString("btnOK");
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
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
            this.label_Message = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // label_Message
            //
            this.label_Message.Location = new System.Drawing.Point(12, 15);
            this.label_Message.Name = "label_Message";
            this.label_Message.Size = new System.Drawing.Size(296, 50);
            this.label_Message.TabIndex = 0;
            this.label_Message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // btn_OK
            //
            this.btn_OK.Location = new System.Drawing.Point(117, 75);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(85, 28);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            //
            // StoreForm
            //
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 115);
            this.Controls.Add(this.label_Message);
            this.Controls.Add(this.btn_OK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StoreForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_Message;
        private System.Windows.Forms.Button btn_OK;
    }
}
