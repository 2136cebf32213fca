namespace AnswerCtl
{
    partial class FrmKeyAlert
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.PBtn_alertConfirm = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.PBtn_alertConfirm)).BeginInit();
            this.SuspendLayout();
            // 
            // PBtn_alertConfirm
            // 
            this.PBtn_alertConfirm.BackColor = System.Drawing.Color.Transparent;
            this.PBtn_alertConfirm.Location = new System.Drawing.Point(235, 334);
            this.PBtn_alertConfirm.Name = "PBtn_alertConfirm";
            this.PBtn_alertConfirm.Size = new System.Drawing.Size(93, 69);
            this.PBtn_alertConfirm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.PBtn_alertConfirm.TabIndex = 16;
            this.PBtn_alertConfirm.TabStop = false;
            this.PBtn_alertConfirm.Tag = "alertConfirm";
            this.PBtn_alertConfirm.Click += new System.EventHandler(this.PBtn_alertConfirm_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.Location = new System.Drawing.Point(151, 100);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(366, 210);
            this.lblTitle.TabIndex = 17;
            // 
            // FrmKeyAlert
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(561, 432);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.PBtn_alertConfirm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmKeyAlert";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "Tip.png";
            this.Text = "FrmAlertInfo";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmKeyAlert_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmKeyAlert_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.PBtn_alertConfirm)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox PBtn_alertConfirm;
        private System.Windows.Forms.Label lblTitle;
    }
}
