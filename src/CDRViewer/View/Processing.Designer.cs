namespace CDRViewer.View
{
    partial class Processing
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
            this.pictureBox_Animation = new System.Windows.Forms.PictureBox();
            this.lbl_Processing = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Animation)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox_Animation
            // 
            this.pictureBox_Animation.Image = global::CDRViewer.Properties.Resources.process_animation_small2_v4;
            this.pictureBox_Animation.Location = new System.Drawing.Point(12, 12);
            this.pictureBox_Animation.Name = "pictureBox_Animation";
            this.pictureBox_Animation.Size = new System.Drawing.Size(32, 32);
            this.pictureBox_Animation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox_Animation.TabIndex = 0;
            this.pictureBox_Animation.TabStop = false;
            // 
            // lbl_Processing
            // 
            this.lbl_Processing.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lbl_Processing.Location = new System.Drawing.Point(52, 12);
            this.lbl_Processing.Name = "lbl_Processing";
            this.lbl_Processing.Size = new System.Drawing.Size(196, 32);
            this.lbl_Processing.TabIndex = 1;
            this.lbl_Processing.Text = "Processing, please wait...";
            this.lbl_Processing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Processing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(260, 56);
            this.ControlBox = false;
            this.Controls.Add(this.pictureBox_Animation);
            this.Controls.Add(this.lbl_Processing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Processing";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_Animation)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox_Animation;
        private System.Windows.Forms.Label lbl_Processing;
    }
}
