/*
 * A form with one WebBrowser filling the window, which opens the URL given to the constructor when
 * the form loads.
 */
using System;
using System.Windows.Forms;

namespace RenbeVio
{
    //在窗口中显示网页
    public class fhudong : Form
    {
        /// <summary>
        /// Public so the tests can read it; Ui.Answering reports it after the window title.
        /// </summary>
        public string url = "";

        private System.Windows.Forms.WebBrowser webBrowser_hudong;
        private System.ComponentModel.IContainer components = null;

        public fhudong(string url)
        {
            InitializeComponent();
            this.url = url;
        }

        private void fhudong_Load(object sender, EventArgs e)
        {
            // The URL is only stored by the constructor; navigation waits for Load, which comes
            // when the form is shown.
            webBrowser_hudong.Navigate(this.url);
        }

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
            this.webBrowser_hudong = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser_hudong
            // 
            this.webBrowser_hudong.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser_hudong.Name = "webBrowser_hudong";
            this.webBrowser_hudong.TabIndex = 0;
            // 
            // fhudong
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.webBrowser_hudong);
            this.Name = "fhudong";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.fhudong_Load);
            this.ResumeLayout(false);
        }
    }
}
