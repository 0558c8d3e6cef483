/*
 * Shows a QR-code login window and waits on a WebSocket for the server to report that this code
 * was scanned through weixin. On load it builds a one-off token and puts it in the QR image URL; a
 * second later a timer thread opens the socket and registers that token in a room. When a
 * confirmation carrying the same token arrives, the socket thread hands it to the UI thread, which
 * fills the shared UserObject, notifies ctrlribbon and closes the form. login_flag is read and
 * written by both threads and decides whether a dropped socket reconnects.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WebSocketSharp;
using System.Timers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenbeVio
{
    public class flogin : Form
    {
        /// <summary>
        /// Must be set by whoever opens the form before a scan succeeds, since login_success calls
        /// it without a null check.
        /// </summary>
        public findex ctrlribbon;
        public string room_id = "0";
        public string room_token = "";
        public string realname = "游客";
        public string logo = Config.homeurl + "/public/images/user.png";
        /// <summary>
        /// 0 while waiting; becomes 1 on a matching confirmation or on disposal, after which
        /// OnClose stops reconnecting.
        /// </summary>
        public int login_flag = 0;

        public WebSocket wsocket_login;
        /// <summary>
        /// OnMessage fires on the socket's thread, so login_success is reached through this
        /// delegate and Invoke to touch controls on the UI thread.
        /// </summary>
        private HandleInterfaceUpdateDelegate interfaceUpdateHandle;

        private System.Windows.Forms.Label label_step1;
        private System.Windows.Forms.PictureBox pictureBox_login;
        private System.ComponentModel.IContainer components = null;

        public flogin()
        {
            InitializeComponent();
        }


        private void flogin_Load(object sender, EventArgs e)
        {
            //获取当前时间作为房间连接令牌
            string year = DateTime.Now.Year.ToString();
            string month = DateTime.Now.Month.ToString();
            string day = DateTime.Now.Day.ToString();
            string hour = DateTime.Now.Hour.ToString();
            string minute = DateTime.Now.Minute.ToString();
            string sec = DateTime.Now.Second.ToString();
            // Each field is padded to two digits, so month 3 becomes "03" and the stamp is always
            // 4 + 5×2 = 14 characters.
            if (month.Length < 2)
            {
                month = "0" + month;
            }
            if (day.Length < 2)
            {
                day = "0" + day;
            }
            if (hour.Length < 2)
            {
                hour = "0" + hour;
            }
            if (minute.Length < 2)
            {
                minute = "0" + minute;
            }
            if (sec.Length < 2)
            {
                sec = "0" + sec;
            }
            // The random part keeps tokens apart for two windows opened within the same second.
            string rnd = RandomHelper.GetRandomString(10, true, true, true, false, "");
            // Every window of a school joins the same room, so only the token tells which
            // confirmation belongs here.
            room_id = "school_" + Config.schoolid + "_login_weixin";
            room_token = Md5Helper.EncryptWithMD5(year + month + day + hour + minute + sec + rnd);


            this.interfaceUpdateHandle = new HandleInterfaceUpdateDelegate(login_success);

            // The token travels as state in the QR URL and comes back in the confirmation's state
            // field.
            pictureBox_login.ImageLocation = Config.homeurl + "/winapi/weixin/qrcode?state=" + this.room_token;

            //启动登录二维码状态检测进程
            SetTimeout(new Action(start_logincheck), 1000);

        }

       /// <summary>
       /// Runs on a timer thread, not the UI thread; Connect blocks until the socket opens or
       /// fails, then the window registers its token.
       /// </summary>
       public void start_logincheck()
        {
            wsocket_login = new WebSocket(Config.websocketserver);
            // Captured by the OnClose handler, which rebuilds and resends the same registration
            // after a reconnect.
            string data = "";
            wsocket_login.EmitOnPing = true;
            wsocket_login.OnOpen += (sender, e) =>
            {
            };
            wsocket_login.OnMessage += (sender, e) =>
            {
                
                string jsonstr = e.Data;
                JObject msgobj = (JObject)JsonConvert.DeserializeObject(jsonstr);
                if (msgobj["type"].ToString() == "ping")  //如果服务器发来ping命令
                {
                    string pong = "{\"type\":\"pong\"}";
                    wsocket_login.Send(pong);
                }
                else if (msgobj["type"].ToString() == "login_weixin_ok")
                {
                    // Confirmations for other windows in the shared room are ignored here.
                    if (msgobj["state"].ToString() == this.room_token)
                    {
                        // Set before Invoke so that the Close inside login_success does not make
                        // OnClose reconnect.
                        login_flag = 1;
                        // Invoke blocks this socket thread until login_success finishes on the UI
                        // thread.
                        this.Invoke(this.interfaceUpdateHandle, new Object[] { msgobj });
                    }


                }

            };


            wsocket_login.OnError += (sender, e) =>
            {
            };

            wsocket_login.OnClose += (sender, e) =>
            {
                //如果已经登陆成功，就不要再要求重新登陆了
                if (login_flag == 0)
                {
                    //重新打开连接，恢复登录状态
                    // A failed Connect raises OnClose again: the wait keeps the attempts a second apart.
                    System.Threading.Thread.Sleep(1000);
                    wsocket_login.Connect();
                    // A new connection is not in the room yet, so the registration has to be sent
                    // again.
                    data = "{\"type\":\"login_weixin\",\"client_name\":\"" + this.realname + "\",\"room_id\":\"" + this.room_id + "\",\"client_logo\":\"" + this.logo + "\",\"room_token\":\"" + this.room_token + "\"}";
                    wsocket_login.Send(data);
                }
              


            };
            wsocket_login.Origin = Config.homeurl;
            wsocket_login.Connect();
            data = "{\"type\":\"login_weixin\",\"client_name\":\"" + this.realname + "\",\"room_id\":\"" + this.room_id + "\",\"client_logo\":\"" + this.logo + "\",\"room_token\":\"" + this.room_token + "\"}";
            wsocket_login.Send(data);
            data = "{\"type\":\"pong\"}";
            wsocket_login.Send(data);
       

        }




        //登录成功
        public void login_success(JObject msgobj)
        {
            //关闭登录套接口
            wsocket_login.Close();
            // Nulling the field makes Dispose skip its own socket close later.
            wsocket_login = null;

            //更新登录用户数据
            UserObject.userid = Convert.ToInt32(msgobj["userid"]);
            UserObject.username = msgobj["username"].ToString();
            UserObject.realname = msgobj["wxnickname"].ToString();
            UserObject.wxopenid = msgobj["wxopenid"].ToString();
            UserObject.wxfacepic = msgobj["wxheadimgurl"].ToString();
            // An empty head-image URL falls back to the same default picture the form starts with.
            if (UserObject.wxfacepic.Length > 0) {
                UserObject.logo = UserObject.wxfacepic;
            } else
            {
                UserObject.logo = Config.homeurl + "/public/images/user.png";
            }



            pictureBox_login.ImageLocation = Config.homeurl + "/public/images/ok.png";
            this.ctrlribbon.login_success();

            // Waits a second while still pumping messages, so the ok image can load and show
            // before the window closes.
            this.Delay(1000);
            this.Close();
            this.Dispose();
        }



        /// <summary>
        /// Spins on DoEvents until the time has passed; zero or a negative value returns at once.
        /// </summary>
        public void Delay(int Millisecond)
        {
            DateTime current = DateTime.Now;
            while (current.AddMilliseconds(Millisecond) > DateTime.Now)
            {
                Application.DoEvents();
            }
            return;
        }

        /// <summary>
        /// One-shot: the handler disables the timer before running the action, so it runs once, on
        /// a thread-pool thread.
        /// </summary>
        public System.Timers.Timer SetTimeout(Action action, double interval)
        {
            System.Timers.Timer aTimer = new System.Timers.Timer(interval);
            aTimer.Elapsed += (sender, e) =>
            {
                aTimer.Enabled = false;//是否一直执行
                action();
            };
            aTimer.Enabled = true;//执行System.Timers.Timer.Elapsed事件

            return aTimer;
        }

        /// <summary>
        /// Runs the action on every tick for as long as the timer stays enabled; the timer is not
        /// handed back to the caller.
        /// </summary>
        public void SetInterval(Action action, double interval)
        {
            System.Timers.Timer aTimer = new System.Timers.Timer(interval);
            aTimer.Elapsed += (sender, e) =>
            {
                action();
            };

            aTimer.Enabled = true;//执行System.Timers.Timer.Elapsed事件


        }


        protected override void Dispose(bool disposing)
        {
            // A window closed without a scan closes its socket too, and OnClose does not reconnect.
            if (disposing && wsocket_login != null)
            {
                login_flag = 1;
                wsocket_login.Close();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(flogin));
            this.label_step1 = new System.Windows.Forms.Label();
            this.pictureBox_login = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_login)).BeginInit();
            this.SuspendLayout();
            // 
            // label_step1
            // 
            this.label_step1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_step1.Location = new System.Drawing.Point(149, 291);
            this.label_step1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_step1.Name = "label_step1";
            this.label_step1.Size = new System.Drawing.Size(229, 24);
            this.label_step1.TabIndex = 8;
            this.label_step1.Text = "请使用微信扫码登录";
            this.label_step1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_login
            // 
            this.pictureBox_login.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox_login.InitialImage")));
            this.pictureBox_login.Location = new System.Drawing.Point(152, 33);
            this.pictureBox_login.Margin = new System.Windows.Forms.Padding(2);
            this.pictureBox_login.Name = "pictureBox_login";
            this.pictureBox_login.Size = new System.Drawing.Size(225, 240);
            this.pictureBox_login.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_login.TabIndex = 7;
            this.pictureBox_login.TabStop = false;
            // 
            // flogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(526, 348);
            this.Controls.Add(this.label_step1);
            this.Controls.Add(this.pictureBox_login);
            this.MaximizeBox = false;
            this.Name = "flogin";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "微信登录";
            this.Load += new System.EventHandler(this.flogin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_login)).EndInit();
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Matches login_success so Invoke can pass the parsed message through as its single
        /// argument.
        /// </summary>
        private delegate void HandleInterfaceUpdateDelegate(JObject msgobj);


    }
}
