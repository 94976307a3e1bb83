namespace JalvoDex.about
{
    partial class AboutUs
    {
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.Label labelCompany;
        private System.Windows.Forms.Label labelWebSite;
        private System.Windows.Forms.LinkLabel linkLabelWebSite;
        private System.Windows.Forms.Label labelLib;

        private void InitializeComponent()
        {
            this.labelName = new System.Windows.Forms.Label();
            this.labelCompany = new System.Windows.Forms.Label();
            this.labelWebSite = new System.Windows.Forms.Label();
            this.linkLabelWebSite = new System.Windows.Forms.LinkLabel();
            this.labelLib = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // labelName
            this.labelName.Location = new System.Drawing.Point(20, 20);
            this.labelName.Size = new System.Drawing.Size(400, 20);
            // labelCompany
            this.labelCompany.Location = new System.Drawing.Point(20, 50);
            this.labelCompany.Size = new System.Drawing.Size(400, 20);
            // labelWebSite
            this.labelWebSite.Location = new System.Drawing.Point(20, 80);
            this.labelWebSite.Size = new System.Drawing.Size(80, 20);
            // linkLabelWebSite
            this.linkLabelWebSite.Location = new System.Drawing.Point(100, 80);
            this.linkLabelWebSite.Size = new System.Drawing.Size(320, 20);
            this.linkLabelWebSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelWebSite_LinkClicked);
            // labelLib
            this.labelLib.Location = new System.Drawing.Point(20, 110);
            this.labelLib.Size = new System.Drawing.Size(400, 80);
            // AboutUs
            this.ClientSize = new System.Drawing.Size(440, 200);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.labelCompany);
            this.Controls.Add(this.labelWebSite);
            this.Controls.Add(this.linkLabelWebSite);
            this.Controls.Add(this.labelLib);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutUs";
            this.Load += new System.EventHandler(this.AboutUs_Load);
            this.ResumeLayout(false);
        }
    }
}
