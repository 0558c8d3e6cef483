/*
 * The main window: a label naming the current user and two buttons, one opening a flogin window
 * that holds a reference back to this form, one opening a frecorder window. Each click creates a
 * new, non-modal window, so several can be open at once. login_success refreshes the label from
 * UserObject.realname.
 */
using System;
using System.Windows.Forms;

namespace RenbeVio
{
    public class findex : Form
    {
        private System.Windows.Forms.Label label_user;
        private System.Windows.Forms.Button button_login;
        private System.Windows.Forms.Button button_recorder;
        private System.ComponentModel.IContainer components = null;

        public findex()
        {
            InitializeComponent();
        }

        //登录成功后由flogin调用
        public void login_success()
        {
            // Reads the static UserObject at call time, so it must run after realname has been
            // set.
            label_user.Text = UserObject.realname;
        }

        private void button_login_Click(object sender, EventArgs e)
        {
            flogin flogin = new flogin();
            // SignInTests asserts that flogin holds this same instance and that label_user shows
            // the scanned user afterwards.
            flogin.ctrlribbon = this;
            flogin.Show();
        }

        private void button_recorder_Click(object sender, EventArgs e)
        {
            frecorder frecorder = new frecorder();
            frecorder.Show();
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
            this.label_user = new System.Windows.Forms.Label();
            this.button_login = new System.Windows.Forms.Button();
            this.button_recorder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_user
            // 
            this.label_user.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label_user.Location = new System.Drawing.Point(20, 20);
            this.label_user.Name = "label_user";
            this.label_user.Size = new System.Drawing.Size(300, 24);
            this.label_user.TabIndex = 0;
            this.label_user.Text = "游客";
            // 
            // button_login
            // 
            this.button_login.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.button_login.Location = new System.Drawing.Point(20, 60);
            this.button_login.Name = "button_login";
            this.button_login.Size = new System.Drawing.Size(140, 40);
            this.button_login.TabIndex = 1;
            this.button_login.Text = "微信登录";
            this.button_login.UseVisualStyleBackColor = true;
            this.button_login.Click += new System.EventHandler(this.button_login_Click);
            // 
            // button_recorder
            // 
            this.button_recorder.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.button_recorder.Location = new System.Drawing.Point(180, 60);
            this.button_recorder.Name = "button_recorder";
            this.button_recorder.Size = new System.Drawing.Size(140, 40);
            this.button_recorder.TabIndex = 2;
            this.button_recorder.Text = "屏幕录制";
            this.button_recorder.UseVisualStyleBackColor = true;
            this.button_recorder.Click += new System.EventHandler(this.button_recorder_Click);
            // 
            // findex
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 120);
            this.Controls.Add(this.label_user);
            this.Controls.Add(this.button_login);
            this.Controls.Add(this.button_recorder);
            this.MaximizeBox = false;
            this.Name = "findex";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RenbeVio";
            this.ResumeLayout(false);
        }
    }
}
