/*
 * Runs a screen and camera recorder window. On load it asks a remote API for the price and the
 * account balance, registers an audio capture filter, and fills two combo boxes by parsing
 * ffmpeg's DirectShow device listing. Start builds an ffmpeg argument string from the chosen audio
 * and video sources and an optional watermark, then runs ffmpeg on a worker thread. Stop or window
 * close sends "q" to ffmpeg, waits for it to exit and kills only the leftover process with the
 * recording's id. After a stop, the file is reported to the server once and can be copied
 * elsewhere.
 */
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System;
using System.Net;
using System.Drawing;

namespace RenbeVio
{
    public class frecorder : System.Windows.Forms.Form
    {
        public frecorder()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // Turns off the WinForms check that throws when controls are touched from a thread
            // other than the one that created them.
            CheckForIllegalCrossThreadCalls = false;
        }

        /// <summary>
        /// Set in frecorder_Load; the ffmpeg path, the DLL paths and every recording path are built
        /// relative to it.
        /// </summary>
        public string installfolder;

     
        /// <summary>
        /// Relative folder under installfolder. It stays "" until a recording starts, and
        /// save_history uses that as a guard.
        /// </summary>
        public string savefolder = "";

        /// <summary>
        /// An MD5 hex name plus ".mp4". It stays "" until start is clicked, which
        /// button_saveas_Click checks.
        /// </summary>
        public string savefilename = "";

        public string ffmpeg = "";

        public string camera_device = "";

        /// <summary>
        /// Set only when the enumeration finds a device named exactly "virtual-audio-capturer".
        /// button_start_Click treats "" as a failed filter registration.
        /// </summary>
        public string soundcar_device = "";

        public string micphone_device = "";

        /// <summary>
        /// Holds 20 slots, which get_device_names fills from index 0 in enumeration order.
        /// </summary>
        public String[] device_list = new String[20];

        private Process devproc = null;

        /// <summary>
        /// Shell that reg_audio_sniffer drives through redirected standard input.
        /// </summary>
        public String cmdexe = "C:\\Windows\\System32\\cmd.exe";

        /// <summary>
        /// Created on the worker thread in CallToChildThread, then read from the UI thread by the
        /// stop and close handlers and by CloseApplication.
        /// </summary>
        private Process recproc = null;

        private Process cmdproc = null;

        /// <summary>
        /// Rebuilt from empty on each start click and read by CallToChildThread when it launches
        /// ffmpeg.
        /// </summary>
        public String ffmpeg_command = "";

        /// <summary>
        /// Latches to true after the first save_history call, whether or not the upload succeeded,
        /// so the history is posted at most once per form.
        /// </summary>
        public bool issavedone = false;

        private Thread childThread = null;

        private System.ComponentModel.IContainer components = null;

        private Label label_waiting;

        private CheckBox checkBox_audiosrc_2;

        private CheckBox checkBox_audiosrc_1;

        private Label label_price;

        private RadioButton radioButton_videosrc_1;

        private RadioButton radioButton_videosrc_2;

        private Label label_pricetitle;

        private ComboBox comboBox_micphone;

        private ComboBox comboBox_camera;

        private TextBox textBox_watermark;

        private Label label_watermark;

        private Panel panel_audiosrc;

        private Panel panel_videosrc;

        private Label label_audiosrc;

        private Label label_videosrc;

        private Button button_saveas;

        private Button button_stop;

        private Button button_start;

        private TextBox textBox_test;

        private LinkLabel linkLabel_history;





        /// <summary>
        /// Runs when the form loads. A network or JSON failure, or a non-"success" code, closes the
        /// form. Otherwise start is enabled only when money &gt;= price, and only then are the
        /// filter registered, the devices listed and the close cleanup hooked.
        /// </summary>
        private void frecorder_Load(object sender, System.EventArgs e)
        {
            installfolder = Config.get_install_folder();
            ffmpeg = installfolder + "\\ffmpeg.exe";
            label_waiting.Text = "";

            //检查余额
            string md5str = Md5Helper.EncryptWithMD5(UserObject.username + Config.apisecret);

            // The token is the MD5 of the username concatenated with the shared secret;
            // save_history and the history link build the same token.
            string posturl = Config.homeurl + "/winapi/luping/getparams?username=" + UserObject.username + "&token=" + md5str;

            JObject jobject;
            try
            {
                System.Net.WebClient webclient = new System.Net.WebClient();
                byte[] responseArray = webclient.DownloadData(posturl);//跟指定的站点大获返回信息
                // Encoding.ASCII turns every byte above 127 into '?', so only the ASCII content of
                // the response survives intact.
                string result= System.Text.Encoding.ASCII.GetString(responseArray);
                webclient.Dispose();

                jobject = (JObject)JsonConvert.DeserializeObject(result);
            }
            catch (Exception ex)
            {
                // Any download or cast failure ends here, before any driver or device work.
                MessageBox.Show(ex.Message);
                this.Close();
                return;
            }
    
            // Expects "code", and on success "data.price" and "data.money", which are read both as
            // text and as doubles.
            if (jobject["code"].ToString() =="success")
            {
                label_price.Text = jobject["data"]["price"].ToString() + "元/次";
                double price = Convert.ToDouble(jobject["data"]["price"]);
                double money = Convert.ToDouble(jobject["data"]["money"]);
                // With price 1 and money 0.5, the start button stays disabled and a red notice is
                // shown. When money equals price, the check passes.
                if (money< price)
                {
                    label_waiting.Text = "余额不足，请充值后再使用。";
                    label_waiting.ForeColor = Color.Red;
                    button_start.Enabled = false;
                    return;
                }else
                {
                    button_start.Enabled = true;
                    //注册声音驱动
                    reg_audio_sniffer();
                    //获取设备名
                    get_device_names();

                    // The handler is attached only in this branch, so the ffmpeg cleanup runs only
                    // on forms where recording could have started.
                    this.FormClosed += new FormClosedEventHandler(this.Frecorder_FormClosed);
                   
                }

            }else
            {             
                MessageBox.Show(jobject["msg"].ToString());
                this.Close();
                return;
            }



           

        }

        //注册驱动
        private void reg_audio_sniffer()
        {
            // Both the 32-bit and the 64-bit DLL must exist. If either one is missing, neither is
            // registered.
            if (!File.Exists(installfolder + "\\audio_sniffer.dll") || !File.Exists(installfolder + "\\audio_sniffer-x64.dll"))
            {
                MessageBox.Show("audio_sniffer不存在");
                return;
            }
            else
            {
                this.cmdproc = new Process();
                this.cmdproc.StartInfo.FileName = cmdexe;
                this.cmdproc.StartInfo.UseShellExecute = false;
                this.cmdproc.StartInfo.RedirectStandardInput = true;
                this.cmdproc.StartInfo.RedirectStandardOutput = true;
                this.cmdproc.StartInfo.RedirectStandardError = true;
                this.cmdproc.StartInfo.CreateNoWindow = true;
                this.cmdproc.Start();
                //设置命令行的缓冲为自动刷新，不用每次都执行一次cmdProcess.StandardInput.Flush()

                this.cmdproc.StandardInput.AutoFlush = true;
                // /s suppresses regsvr32's dialogs, and the quotes keep paths that contain spaces
                // intact.
                this.cmdproc.StandardInput.WriteLine("regsvr32 /s \"" + installfolder + "\\audio_sniffer.dll\"");
                this.cmdproc.StandardInput.WriteLine("regsvr32 /s \"" + installfolder + "\\audio_sniffer-x64.dll\"");
                // "exit" ends the shell, so standard output reaches end-of-stream and ReadToEnd
                // below can return.
                this.cmdproc.StandardInput.WriteLine("exit");
                // Stdout is drained before WaitForExit so a full pipe buffer cannot stall the
                // shell.
                this.cmdproc.StandardOutput.ReadToEnd();
                this.cmdproc.WaitForExit();
                this.cmdproc.Close();
            }


        }


        //枚举摄像头和声音设备
        private void get_device_names()
        {

            // The leading empty entry is the default selection, so "" later means no device was
            // found or chosen, and button_start_Click rejects it.
            comboBox_camera.Items.Add("");
            comboBox_camera.SelectedIndex = 0;
            comboBox_micphone.Items.Add("");
            comboBox_micphone.SelectedIndex = 0;

            //先检查ffmpeg是否存在
            if (!File.Exists(this.ffmpeg))
            {
                MessageBox.Show("ffmpeg不存在");
                return;
            }
            else
            {
                this.devproc = new Process();
                this.devproc.StartInfo.FileName = ffmpeg;
                // With -list_devices, ffmpeg prints the DirectShow devices to standard error and
                // then exits because "dummy" is not a usable input.
                this.devproc.StartInfo.Arguments = " -list_devices true -f dshow -i dummy";
                this.devproc.StartInfo.UseShellExecute = false;
                this.devproc.StartInfo.CreateNoWindow = true;
                this.devproc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                this.devproc.StartInfo.RedirectStandardError = true;
                this.devproc.StartInfo.RedirectStandardOutput = true;
                this.devproc.StartInfo.StandardErrorEncoding = System.Text.Encoding.UTF8;
                this.devproc.StartInfo.StandardOutputEncoding = System.Text.Encoding.UTF8;
                this.devproc.Start();
                // ReadToEnd returns only once ffmpeg closes stderr, so the 2-second WaitForExit
                // only bounds the final exit.
                string devlist = this.devproc.StandardError.ReadToEnd();
                this.devproc.WaitForExit(2000);

                
                // Removing CR, LF and tab joins the output into one string. Splitting on the
                // "dshow" tag that prefixes each device line then yields roughly one piece per
                // line.
                devlist = Regex.Replace(devlist, "[\\r]", "");
                devlist = Regex.Replace(devlist, "[\\n]", "");
                devlist = Regex.Replace(devlist, "[\\t]", "");

                string[] arrdevlist = Regex.Split(devlist, "dshow", RegexOptions.IgnoreCase);
                int i = 0;
                foreach (string mystr in arrdevlist)
                { 

                    // Skips pieces that hold the version banner, the video or audio section
                    // headers, the "Alternative name" lines or an enumeration error. Any other
                    // piece is treated as one device line.
                    if (!(mystr.IndexOf("ffmpeg version") < 0 && mystr.IndexOf("DirectShow video devices") < 0 && mystr.IndexOf("DirectShow audio devices") < 0 && mystr.IndexOf("Alternative name") < 0) || mystr.IndexOf("Could not enumerate") >= 0)
                    {
                        continue;
                    }

                    // For a piece such as ` @ 0001] "USB Camera"`, splitting on '"' gives index 1
                    // = "USB Camera".
                    string[] arrmystr = mystr.Split('"');
                    string devname = arrmystr[1];
                    device_list[i] = devname;
                    i += 1;

                    comboBox_camera.Items.Add(devname);
                    comboBox_micphone.Items.Add(devname);

                    

                    // A later match overrides an earlier one, so the last camera-named device
                    // becomes the selection.
                    if (devname.IndexOf("Camera") >= 0 || devname.IndexOf("camera") >= 0)
                    {
                        comboBox_camera.SelectedIndex = comboBox_camera.Items.IndexOf(devname);
                    }

                    // Same rule for the microphone box: the last device whose name contains 麦克风
                    // (microphone) is selected.
                    if (devname.IndexOf("麦克风") >= 0)
                    {
                        comboBox_micphone.SelectedIndex = comboBox_micphone.Items.IndexOf(devname);
                    }

                    if (devname == "virtual-audio-capturer")
                    {
                        soundcar_device = devname;
                    }

                }

            }


        }


        //点击开始录制按钮
        private void button_start_Click(object sender, System.EventArgs e)
        {
            //先检查ffmpeg是否存在
            if (!File.Exists(this.ffmpeg))
            {
                MessageBox.Show("ffmpeg不存在");
                return;
            }

            // Reset so that another start on the same form does not append to the previous
            // arguments.
            ffmpeg_command = "";

            //保存文件的文件夹名
            savefolder = "video\\" + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + "\\" + DateTime.Now.Day.ToString();
            // CreateDirectory also makes any missing parents. Month and day are not zero-padded,
            // so month 3 and day 5 give the year digits followed by "3", then a "5" subfolder.
            if (!System.IO.Directory.Exists(installfolder+"\\"+savefolder))
            {
                System.IO.Directory.CreateDirectory(installfolder + "\\" + savefolder);
            }
            // The MD5 of a fixed prefix, the current time and a 10-character random string gives a
            // hex file name.
            savefilename = Md5Helper.EncryptWithMD5("tool_sample_video_" + DateTime.Now.ToString() + "_" + RandomHelper.GetRandomString(10, true, true, true, false, "")) + ".mp4";
           

            //判断是否选择了麦克风
            if (checkBox_audiosrc_2.Checked == true)
            {
                // The placeholder "" selection stops the start with a message.
                micphone_device = comboBox_micphone.SelectedItem.ToString();
                if (micphone_device == "")
                {
                    MessageBox.Show("没有麦克风");
                    return;
                }

                // The audio inputs are added before the video input, so ffmpeg sees the
                // microphone, then the sound card, then the picture source.
                ffmpeg_command += " -rtbufsize 1000M -thread_queue_size 1024 -f dshow -i audio=\"" + micphone_device + "\"";
                
            }

            //判断是否选择了电脑声卡
            if (checkBox_audiosrc_1.Checked == true)
            {

                if (soundcar_device == "")
                {
                    MessageBox.Show("audio_sniffer注册失败，请以管理员身份运行本软件。");
                    return;
                }
                ffmpeg_command += " -rtbufsize 1000M -thread_queue_size 1024 -f dshow -i audio=\"" + soundcar_device + "\"";

            }

            //麦克风和声卡同时录制
            if (checkBox_audiosrc_2.Checked == true && checkBox_audiosrc_1.Checked == true)
            {
                // amix mixes the two audio inputs, and duration=first makes the mix end when the
                // first input ends.
                ffmpeg_command += " -filter_complex amix=inputs=2:duration=first:dropout_transition=2";
            }



            //判断是否选择了电脑桌面
            if (radioButton_videosrc_1.Checked == true)
            {
                // gdigrab captures the whole desktop.
                ffmpeg_command += " -rtbufsize 1000M -thread_queue_size 1024 -f gdigrab -i desktop";
                

            }
            else //选择了摄像头
            {
                camera_device = comboBox_camera.SelectedItem.ToString();
                if (camera_device == "")
                {
                    MessageBox.Show("没有摄像头");
                    return;
                }

                ffmpeg_command += " -rtbufsize 1000M -thread_queue_size 1024 -f dshow -i video=\"" + camera_device + "\"";

            }

            //有文字水印
            if (textBox_watermark.Text.Length > 0)
            {
                // Double quotes, single quotes and backslashes are removed so the text cannot end
                // the quoting around the drawtext filter.
                string watermark = textBox_watermark.Text.Replace("\"", "").Replace("'", "").Replace("\\", "");
                // Draws the text in red at size 50, 20 pixels from the top-left corner.
                ffmpeg_command += " -vf drawtext=\"fontcolor=red:fontsize=50:fontfile='msyh.ttf':text='" + watermark + "':x=20:y=20\"";
            }

            // yuv420p is the pixel format most H.264 players accept.
            ffmpeg_command += " -pix_fmt yuv420p";



            // The output path must come last. -y overwrites an existing file without asking.
            ffmpeg_command += " -y \"" + installfolder + "\\" + savefolder + "\\" + savefilename + "\"";


            // Start stays disabled from here on, so a second recording needs the window to be
            // reopened.
            button_start.Enabled = false;
            button_stop.Enabled = true;

            //执行录屏
            ThreadStart childref = new ThreadStart(CallToChildThread);
            // ffmpeg runs on its own thread so the wait below does not freeze the UI.
            this.childThread= new Thread(childref);
            this.childThread.Start();



        }
        /// <summary>
        /// Waits up to 7,200,000 ms, which is 2 hours. When the timeout elapses the method returns,
        /// but ffmpeg is not stopped.
        /// </summary>
        public void CallToChildThread()
        {

            this.recproc = new Process();
            this.recproc.StartInfo.FileName = ffmpeg;
            this.recproc.StartInfo.Arguments = ffmpeg_command;
            this.recproc.StartInfo.UseShellExecute = false;
            this.recproc.StartInfo.CreateNoWindow = true;
            this.recproc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            // Stdin is redirected so the stop and close handlers can send "q", which makes ffmpeg
            // finish and write the end of the MP4.
            this.recproc.StartInfo.RedirectStandardInput = true;
            this.recproc.Start();
            
            this.recproc.WaitForExit(7200000);
        }

        //窗体被关闭时
        private void  Frecorder_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The graceful "q" comes first so the file is finalized. The thread abort and the kill
            // only handle whatever is still running.
            if (this.recproc != null && !this.recproc.HasExited)
            {
                this.recproc.StandardInput.WriteLine("q");
                this.recproc.WaitForExit();
            }

            if (this.childThread != null)
            {
                this.childThread.Abort();
            }

            try
            {
                // Exceptions are swallowed because the process may exit between the HasExited
                // check and Kill.
                this.CloseApplication("ffmpeg");
            }
            catch (System.Exception)
            {
            }
        }


        //停止录屏
        private void button_stop_Click(object sender, System.EventArgs e)
        {
            // Tells the user that recording again needs the window to be reopened.
            label_waiting.Text = "再次录屏请关闭窗口重新打开";
            label_waiting.ForeColor = Color.Red;

            button_stop.Enabled = false;
            button_saveas.Enabled = true;

            // Same shutdown order as Frecorder_FormClosed, followed by one history upload.
            if (this.recproc != null && !this.recproc.HasExited)
            {
                this.recproc.StandardInput.WriteLine("q");
                this.recproc.WaitForExit();
            }

            if (this.childThread != null)
            {
                this.childThread.Abort();
            }

            try
            {
                this.CloseApplication("ffmpeg");
            }
            catch(System.Exception)
            {
                ;
            }

            //exec save
            save_history();

        }



        //保存录制历史
        public void save_history()
        {
            // Posts only once, only after a start, and only if the output file exists on disk.
            if (!issavedone && savefolder != "" && savefilename != "" && File.Exists(installfolder + "\\" + savefolder + "\\" + savefilename))
            {
                
                string md5str = Md5Helper.EncryptWithMD5(UserObject.username + Config.apisecret);

                string posturl = Config.homeurl + "/winapi/lupinghistory/saveok?username=" + UserObject.username + "&token=" + md5str;


                string fileext = "mp4";

                FileInfo fileinfo = new System.IO.FileInfo(installfolder + "\\" + savefolder + "\\" + savefilename);
                // File size in bytes, sent as a double.
                double filesize = fileinfo.Length;


                // filepath is relative to installfolder and uses a backslash separator.
                string postData = "filepath=" + savefolder + "\\" + savefilename + "&fileext=" + fileext + "&filesize=" + filesize;

                try
                {

                    HttpHelper.HttpPost(posturl, postData);//执行HTTP发送

                }
                catch (Exception e)
                {
                    // A failed upload is only written to the console. issavedone still becomes
                    // true below, so the upload is not retried.
                    Console.WriteLine(e.Message);
                }
            }

            issavedone = true;


        }

        private void linkLabel_history_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string md5str = Md5Helper.EncryptWithMD5(UserObject.username + Config.apisecret);

            // Passes the same username and token to the history page, which fhudong shows modally.
            string view_page_url = Config.homeurl + "/winapi/autologin/index?username=" + UserObject.username + "&token=" + md5str + "&hudong=lupinghistory";

            fhudong fhudong = new fhudong(view_page_url);
            fhudong.Text = "屏幕录制-历史记录";
            fhudong.ShowDialog();

        }

        private void button_saveas_Click(object sender, System.EventArgs e)
        {
            // "" means start was never clicked on this form.
            if (savefilename == "")
            {
                MessageBox.Show("没有录屏文件");
                return;
            }
           
            if (!File.Exists(installfolder + "\\" + savefolder + "\\" + savefilename))
            {
                MessageBox.Show("录屏文件不存在");
                return;
            }
            //另存为文件夹
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = "请选择保存路径";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string foldername = dialog.SelectedPath;
                // The copy's name comes from the current time to the second. File.Copy does not
                // overwrite, so a second save to the same folder within one second throws.
                File.Copy(installfolder + "\\" + savefolder + "\\" + savefilename, foldername + @"\录屏_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".mp4");
                MessageBox.Show("保存成功");
            }


        }

        /// <summary>
        /// Takes comma-separated process names. For each name it kills only an instance whose id
        /// equals recproc's, so other ffmpeg processes keep running, and nothing is killed while
        /// recproc is null.
        /// </summary>
        private void CloseApplication(string ArrayProcessName)
        {

            string[] ProcessNameArray = ArrayProcessName.Split(',');
            foreach (string item in ProcessNameArray)
            {

                Process[] instance = Process.GetProcessesByName(item);
                if (instance.Length > 0)
                {
                    foreach (Process p in instance)

                    {
                        if (!p.HasExited && this.recproc != null && p.Id == this.recproc.Id)

                        {
                            p.Kill();

                        }

                    }

                }

            }

        }

        /// <summary>
        /// Disposes the designer container, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Start, stop and save-as begin disabled, desktop video and sound-card
        /// audio are preselected, textBox_test is hidden, and the Load handler is attached.
        /// </summary>
        private void InitializeComponent()
        {
            this.label_waiting = new System.Windows.Forms.Label();
            this.checkBox_audiosrc_2 = new System.Windows.Forms.CheckBox();
            this.checkBox_audiosrc_1 = new System.Windows.Forms.CheckBox();
            this.label_price = new System.Windows.Forms.Label();
            this.radioButton_videosrc_1 = new System.Windows.Forms.RadioButton();
            this.radioButton_videosrc_2 = new System.Windows.Forms.RadioButton();
            this.label_pricetitle = new System.Windows.Forms.Label();
            this.comboBox_micphone = new System.Windows.Forms.ComboBox();
            this.comboBox_camera = new System.Windows.Forms.ComboBox();
            this.textBox_watermark = new System.Windows.Forms.TextBox();
            this.label_watermark = new System.Windows.Forms.Label();
            this.panel_audiosrc = new System.Windows.Forms.Panel();
            this.panel_videosrc = new System.Windows.Forms.Panel();
            this.label_audiosrc = new System.Windows.Forms.Label();
            this.label_videosrc = new System.Windows.Forms.Label();
            this.button_saveas = new System.Windows.Forms.Button();
            this.button_stop = new System.Windows.Forms.Button();
            this.button_start = new System.Windows.Forms.Button();
            this.textBox_test = new System.Windows.Forms.TextBox();
            this.linkLabel_history = new System.Windows.Forms.LinkLabel();
            this.panel_audiosrc.SuspendLayout();
            this.panel_videosrc.SuspendLayout();
            this.SuspendLayout();
            // 
            // label_waiting
            // 
            this.label_waiting.AutoSize = true;
            this.label_waiting.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label_waiting.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_waiting.Location = new System.Drawing.Point(411, 129);
            this.label_waiting.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_waiting.Name = "label_waiting";
            this.label_waiting.Size = new System.Drawing.Size(166, 21);
            this.label_waiting.TabIndex = 78;
            this.label_waiting.Text = "正在初始化，请稍候...";
            // 
            // checkBox_audiosrc_2
            // 
            this.checkBox_audiosrc_2.AutoSize = true;
            this.checkBox_audiosrc_2.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.checkBox_audiosrc_2.ForeColor = System.Drawing.Color.Black;
            this.checkBox_audiosrc_2.Location = new System.Drawing.Point(119, 5);
            this.checkBox_audiosrc_2.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_audiosrc_2.Name = "checkBox_audiosrc_2";
            this.checkBox_audiosrc_2.Size = new System.Drawing.Size(93, 25);
            this.checkBox_audiosrc_2.TabIndex = 1;
            this.checkBox_audiosrc_2.Text = "麦克风：";
            this.checkBox_audiosrc_2.UseVisualStyleBackColor = true;
            // 
            // checkBox_audiosrc_1
            // 
            this.checkBox_audiosrc_1.AutoSize = true;
            this.checkBox_audiosrc_1.Checked = true;
            this.checkBox_audiosrc_1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox_audiosrc_1.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.checkBox_audiosrc_1.ForeColor = System.Drawing.Color.Black;
            this.checkBox_audiosrc_1.Location = new System.Drawing.Point(5, 5);
            this.checkBox_audiosrc_1.Margin = new System.Windows.Forms.Padding(2);
            this.checkBox_audiosrc_1.Name = "checkBox_audiosrc_1";
            this.checkBox_audiosrc_1.Size = new System.Drawing.Size(93, 25);
            this.checkBox_audiosrc_1.TabIndex = 0;
            this.checkBox_audiosrc_1.Text = "电脑声卡";
            this.checkBox_audiosrc_1.UseVisualStyleBackColor = true;
            // 
            // label_price
            // 
            this.label_price.AutoSize = true;
            this.label_price.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label_price.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_price.Location = new System.Drawing.Point(296, 129);
            this.label_price.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_price.Name = "label_price";
            this.label_price.Size = new System.Drawing.Size(58, 21);
            this.label_price.TabIndex = 77;
            this.label_price.Text = "1元/次";
            // 
            // radioButton_videosrc_1
            // 
            this.radioButton_videosrc_1.AutoSize = true;
            this.radioButton_videosrc_1.Checked = true;
            this.radioButton_videosrc_1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButton_videosrc_1.ForeColor = System.Drawing.Color.Black;
            this.radioButton_videosrc_1.Location = new System.Drawing.Point(4, 5);
            this.radioButton_videosrc_1.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton_videosrc_1.Name = "radioButton_videosrc_1";
            this.radioButton_videosrc_1.Size = new System.Drawing.Size(92, 25);
            this.radioButton_videosrc_1.TabIndex = 8;
            this.radioButton_videosrc_1.TabStop = true;
            this.radioButton_videosrc_1.Text = "电脑桌面";
            this.radioButton_videosrc_1.UseVisualStyleBackColor = true;
            // 
            // radioButton_videosrc_2
            // 
            this.radioButton_videosrc_2.AutoSize = true;
            this.radioButton_videosrc_2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.radioButton_videosrc_2.ForeColor = System.Drawing.Color.Black;
            this.radioButton_videosrc_2.Location = new System.Drawing.Point(119, 6);
            this.radioButton_videosrc_2.Margin = new System.Windows.Forms.Padding(2);
            this.radioButton_videosrc_2.Name = "radioButton_videosrc_2";
            this.radioButton_videosrc_2.Size = new System.Drawing.Size(92, 25);
            this.radioButton_videosrc_2.TabIndex = 9;
            this.radioButton_videosrc_2.Text = "摄像头：";
            this.radioButton_videosrc_2.UseVisualStyleBackColor = true;
            // 
            // label_pricetitle
            // 
            this.label_pricetitle.AutoSize = true;
            this.label_pricetitle.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.label_pricetitle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label_pricetitle.Location = new System.Drawing.Point(206, 129);
            this.label_pricetitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label_pricetitle.Name = "label_pricetitle";
            this.label_pricetitle.Size = new System.Drawing.Size(74, 21);
            this.label_pricetitle.TabIndex = 76;
            this.label_pricetitle.Text = "收费标准";
            // 
            // comboBox_micphone
            // 
            this.comboBox_micphone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_micphone.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.comboBox_micphone.FormattingEnabled = true;
            this.comboBox_micphone.Location = new System.Drawing.Point(512, 239);
            this.comboBox_micphone.Name = "comboBox_micphone";
            this.comboBox_micphone.Size = new System.Drawing.Size(366, 27);
            this.comboBox_micphone.TabIndex = 75;
            // 
            // comboBox_camera
            // 
            this.comboBox_camera.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_camera.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.comboBox_camera.FormattingEnabled = true;
            this.comboBox_camera.Location = new System.Drawing.Point(512, 179);
            this.comboBox_camera.Name = "comboBox_camera";
            this.comboBox_camera.Size = new System.Drawing.Size(366, 27);
            this.comboBox_camera.TabIndex = 74;
            // 
            // textBox_watermark
            // 
            this.textBox_watermark.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textBox_watermark.Location = new System.Drawing.Point(295, 298);
            this.textBox_watermark.Name = "textBox_watermark";
            this.textBox_watermark.Size = new System.Drawing.Size(583, 29);
            this.textBox_watermark.TabIndex = 73;
            // 
            // label_watermark
            // 
            this.label_watermark.AutoSize = true;
            this.label_watermark.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_watermark.Location = new System.Drawing.Point(206, 301);
            this.label_watermark.Name = "label_watermark";
            this.label_watermark.Size = new System.Drawing.Size(74, 21);
            this.label_watermark.TabIndex = 72;
            this.label_watermark.Text = "文字水印";
            // 
            // panel_audiosrc
            // 
            this.panel_audiosrc.Controls.Add(this.checkBox_audiosrc_2);
            this.panel_audiosrc.Controls.Add(this.checkBox_audiosrc_1);
            this.panel_audiosrc.Location = new System.Drawing.Point(295, 236);
            this.panel_audiosrc.Margin = new System.Windows.Forms.Padding(2);
            this.panel_audiosrc.Name = "panel_audiosrc";
            this.panel_audiosrc.Size = new System.Drawing.Size(213, 32);
            this.panel_audiosrc.TabIndex = 71;
            // 
            // panel_videosrc
            // 
            this.panel_videosrc.Controls.Add(this.radioButton_videosrc_1);
            this.panel_videosrc.Controls.Add(this.radioButton_videosrc_2);
            this.panel_videosrc.Location = new System.Drawing.Point(296, 175);
            this.panel_videosrc.Margin = new System.Windows.Forms.Padding(2);
            this.panel_videosrc.Name = "panel_videosrc";
            this.panel_videosrc.Size = new System.Drawing.Size(212, 34);
            this.panel_videosrc.TabIndex = 70;
            // 
            // label_audiosrc
            // 
            this.label_audiosrc.AutoSize = true;
            this.label_audiosrc.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_audiosrc.Location = new System.Drawing.Point(206, 240);
            this.label_audiosrc.Name = "label_audiosrc";
            this.label_audiosrc.Size = new System.Drawing.Size(74, 21);
            this.label_audiosrc.TabIndex = 69;
            this.label_audiosrc.Text = "音频来源";
            // 
            // label_videosrc
            // 
            this.label_videosrc.AutoSize = true;
            this.label_videosrc.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label_videosrc.Location = new System.Drawing.Point(206, 181);
            this.label_videosrc.Name = "label_videosrc";
            this.label_videosrc.Size = new System.Drawing.Size(74, 21);
            this.label_videosrc.TabIndex = 68;
            this.label_videosrc.Text = "视频来源";
            // 
            // button_saveas
            // 
            this.button_saveas.Enabled = false;
            this.button_saveas.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_saveas.Location = new System.Drawing.Point(620, 352);
            this.button_saveas.Name = "button_saveas";
            this.button_saveas.Size = new System.Drawing.Size(140, 40);
            this.button_saveas.TabIndex = 67;
            this.button_saveas.Text = "保存文件";
            this.button_saveas.UseVisualStyleBackColor = true;
            this.button_saveas.Click += new System.EventHandler(this.button_saveas_Click);
            // 
            // button_stop
            // 
            this.button_stop.Enabled = false;
            this.button_stop.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_stop.Location = new System.Drawing.Point(457, 352);
            this.button_stop.Name = "button_stop";
            this.button_stop.Size = new System.Drawing.Size(140, 40);
            this.button_stop.TabIndex = 66;
            this.button_stop.Text = "结束录屏";
            this.button_stop.UseVisualStyleBackColor = true;
            this.button_stop.Click += new System.EventHandler(this.button_stop_Click);
            // 
            // button_start
            // 
            this.button_start.Enabled = false;
            this.button_start.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button_start.Location = new System.Drawing.Point(294, 352);
            this.button_start.Name = "button_start";
            this.button_start.Size = new System.Drawing.Size(140, 40);
            this.button_start.TabIndex = 65;
            this.button_start.Text = "开始录屏";
            this.button_start.UseVisualStyleBackColor = true;
            this.button_start.Click += new System.EventHandler(this.button_start_Click);
            // 
            // textBox_test
            // 
            this.textBox_test.Location = new System.Drawing.Point(184, 439);
            this.textBox_test.Multiline = true;
            this.textBox_test.Name = "textBox_test";
            this.textBox_test.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_test.Size = new System.Drawing.Size(736, 76);
            this.textBox_test.TabIndex = 64;
            this.textBox_test.Visible = false;
            // 
            // linkLabel_history
            // 
            this.linkLabel_history.AutoSize = true;
            this.linkLabel_history.Font = new System.Drawing.Font("微软雅黑", 10.8F);
            this.linkLabel_history.Location = new System.Drawing.Point(809, 130);
            this.linkLabel_history.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.linkLabel_history.Name = "linkLabel_history";
            this.linkLabel_history.Size = new System.Drawing.Size(69, 20);
            this.linkLabel_history.TabIndex = 79;
            this.linkLabel_history.TabStop = true;
            this.linkLabel_history.Text = "历史记录";
            this.linkLabel_history.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_history_LinkClicked);
            // 
            // frecorder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1084, 681);
            this.Controls.Add(this.linkLabel_history);
            this.Controls.Add(this.label_waiting);
            this.Controls.Add(this.label_price);
            this.Controls.Add(this.label_pricetitle);
            this.Controls.Add(this.comboBox_micphone);
            this.Controls.Add(this.comboBox_camera);
            this.Controls.Add(this.textBox_watermark);
            this.Controls.Add(this.label_watermark);
            this.Controls.Add(this.panel_audiosrc);
            this.Controls.Add(this.panel_videosrc);
            this.Controls.Add(this.label_audiosrc);
            this.Controls.Add(this.label_videosrc);
            this.Controls.Add(this.button_saveas);
            this.Controls.Add(this.button_stop);
            this.Controls.Add(this.button_start);
            this.Controls.Add(this.textBox_test);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frecorder";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "屏幕录制";
            this.Load += new System.EventHandler(this.frecorder_Load);
            this.panel_audiosrc.ResumeLayout(false);
            this.panel_audiosrc.PerformLayout();
            this.panel_videosrc.ResumeLayout(false);
            this.panel_videosrc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
