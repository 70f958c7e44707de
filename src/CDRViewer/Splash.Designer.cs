namespace CDRViewer
{
    partial class Splash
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
            this.lbl_Company = new System.Windows.Forms.Label();
            this.lbl_Product = new System.Windows.Forms.Label();
            this.lbl_Version = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_Company
            // 
            this.lbl_Company.Font = new System.Drawing.Font("Tahoma", 12F);
            this.lbl_Company.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.lbl_Company.Location = new System.Drawing.Point(0, 40);
            this.lbl_Company.Name = "lbl_Company";
            this.lbl_Company.Size = new System.Drawing.Size(420, 24);
            this.lbl_Company.TabIndex = 0;
            this.lbl_Company.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_Product
            // 
            this.lbl_Product.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.lbl_Product.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.lbl_Product.Location = new System.Drawing.Point(0, 72);
            this.lbl_Product.Name = "lbl_Product";
            this.lbl_Product.Size = new System.Drawing.Size(420, 40);
            this.lbl_Product.TabIndex = 1;
            this.lbl_Product.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_Version
            // 
            this.lbl_Version.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lbl_Version.Location = new System.Drawing.Point(0, 124);
            this.lbl_Version.Name = "lbl_Version";
            this.lbl_Version.Size = new System.Drawing.Size(420, 20);
            this.lbl_Version.TabIndex = 2;
            this.lbl_Version.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Splash
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.ClientSize = new System.Drawing.Size(420, 200);
            this.Controls.Add(this.lbl_Company);
            this.Controls.Add(this.lbl_Product);
            this.Controls.Add(this.lbl_Version);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splash";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbl_Company;
        private System.Windows.Forms.Label lbl_Product;
        private System.Windows.Forms.Label lbl_Version;
    }
}
