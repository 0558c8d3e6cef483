/*
 * Runs frecorder end to end against the SchoolServer and real ffmpeg and ffprobe processes. Open
 * signs a user in with a balance of 10 and shows the window. Record starts, lets about three
 * seconds pass and stops. Probe lists the stream kinds in the saved file. The tests cover the
 * device lists, a recording with its billing and history, the history window, Save As, closing
 * mid-recording and the checks before start. Counts of ffmpeg processes include any ffmpeg running
 * on the machine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RenbeVio.Tests
{
    public class RecorderTests
    {
        /// <summary>
        /// Device names that the tests expect in both lists and as the preselected choices.
        /// </summary>
        const string camera = "Stand-in USB Camera";
        const string microphone = "麦克风 (Stand-in Audio)";

        // frecorder as findex opens it, for a user with money enough for a recording.
        static frecorder Open(string username)
        {
            Ui.SignIn(username, 10);
            frecorder recorder = new frecorder();
            // With enough money, the only message box expected on Show is the one about
            // audio_sniffer, so every test built on Open starts from that state.
            Assert.Equal(new[] { "audio_sniffer不存在" }, Ui.Answering(() => recorder.Show()));
            return recorder;
        }

        static string Record(frecorder recorder)
        {
            // No message box may appear on start; the 3000 ms pump lets ffmpeg record for about
            // three seconds before stop.
            Assert.Empty(Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));
            Ui.Pump(3000);
            Ui.Handle(recorder, "button_stop_Click");
            // savefolder uses backslashes, which become slashes for ffprobe.
            return Path.Combine(recorder.installfolder, recorder.savefolder, recorder.savefilename).Replace('\\', '/');
        }

        static string Probe(string file)
        {
            // ffprobe prints one codec_type per stream. The lines are sorted and joined, so a file
            // with video and audio gives "audio video" whatever the stream order. The path is
            // quoted so spaces stay in one argument.
            Process probe = Process.Start(new ProcessStartInfo("ffprobe", "-v error -show_entries stream=codec_type -of csv=p=0 \"" + file + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            string streams = probe.StandardOutput.ReadToEnd();
            // Output is read to the end before WaitForExit, so a full pipe cannot stall ffprobe.
            probe.WaitForExit();
            return string.Join(" ", streams.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).OrderBy(s => s));
        }

        [Fact]
        public void DevicesFillBothListsAndSelectCameraMicrophoneAndSoundCard()
        {
            using (frecorder recorder = Open("devices"))
            {
                ComboBox cameras = Ui.Find<ComboBox>(recorder, "comboBox_camera");
                ComboBox microphones = Ui.Find<ComboBox>(recorder, "comboBox_micphone");
                // Both lists must hold these four names with the empty entry first;
                // StartRefusesWhatIsMissing selects index 0 to mean none.
                string[] names = { "", camera, microphone, "virtual-audio-capturer" };
                Assert.Equal(names, cameras.Items.Cast<string>());
                Assert.Equal(names, microphones.Items.Cast<string>());
                Assert.Equal(camera, cameras.SelectedItem);
                Assert.Equal(microphone, microphones.SelectedItem);
                // The sound card device is picked into its own field, apart from the two lists.
                Assert.Equal("virtual-audio-capturer", recorder.soundcar_device);
                Assert.True(Ui.Find<Button>(recorder, "button_start").Enabled);
            }
        }

        [Fact]
        public void RecordingOfDesktopWithMixedAudioAndWatermarkIsSavedToHistory()
        {
            using (frecorder recorder = Open("recording"))
            {
                // With checkBox_audiosrc_1, which StartRefusesWhatIsMissing shows to be checked by
                // default, this gives two audio inputs, matching amix=inputs=2 below.
                Ui.Find<CheckBox>(recorder, "checkBox_audiosrc_2").Checked = true;
                // The watermark holds Chinese characters and single quotes, and the recording must
                // still succeed with it.
                Ui.Find<TextBox>(recorder, "textBox_watermark").Text = "人贝 'test'";
                // A second, unrelated ffmpeg runs during the recording; the check after Record
                // requires that stopping leaves it running.
                Process other = Process.Start(new ProcessStartInfo("ffmpeg", "-nostdin -v quiet -re -f lavfi -i anullsrc -f null -") { UseShellExecute = false });
                string file = Record(recorder);
                Assert.False(other.HasExited);
                other.Kill();

                // Year, month and day are not zero-padded, so month 3 appears as "3", not "03".
                Assert.Matches(@"^video\\" + DateTime.Now.Year + DateTime.Now.Month + @"\\" + DateTime.Now.Day + "$", recorder.savefolder);
                // 32 lowercase hex characters followed by .mp4.
                Assert.Matches("^[0-9a-f]{32}\\.mp4$", recorder.savefilename);
                Assert.Equal("audio video", Probe(file));
                Assert.Contains("-filter_complex amix=inputs=2", recorder.ffmpeg_command);
                Assert.Equal("再次录屏请关闭窗口重新打开", Ui.Find<Label>(recorder, "label_waiting").Text);
                Assert.True(Ui.Find<Button>(recorder, "button_saveas").Enabled);

                string token = Md5Helper.EncryptWithMD5("recording" + Config.apisecret);
                // One recording costs the server's price of 2, so the balance of 10 becomes 8,
                // which JSON writes as 8.0.
                Assert.Contains("\"money\":8.0", Ui.Get("/winapi/luping/getparams?username=recording&token=" + token));
                string page = Ui.Get("/winapi/autologin/index?username=recording&token=" + token + "&hudong=lupinghistory");
                // The history row must hold the saved relative path, the extension and the byte
                // size of the file on disk, so the recorder must have sent them to saveok.
                Assert.Contains(recorder.savefolder + "\\" + recorder.savefilename + "</td><td>mp4</td><td>" + new FileInfo(file).Length, page);

                // The FormClosed handler is run directly, with null arguments, before the using
                // block disposes the form.
                Ui.Handle(recorder, "Frecorder_FormClosed");
            }
        }

        [Fact]
        public void HistoryOpensTheAutologinPage()
        {
            using (frecorder recorder = Open("history"))
            {
                string token = Md5Helper.EncryptWithMD5("history" + Config.apisecret);
                string url = Config.homeurl + "/winapi/autologin/index?username=history&token=" + token + "&hudong=lupinghistory";
                // Answering reports the window title, a space and the window's url; the url must
                // be the autologin page, signed with the same MD5 token.
                Assert.Equal(new[] { "屏幕录制-历史记录 " + url }, Ui.Answering(() => Ui.Handle(recorder, "linkLabel_history_LinkClicked")));
            }
        }

        [Fact]
        public void SaveAsCopiesTheRecordingToTheChosenFolder()
        {
            // A new folder for each run, so Single below sees only this copy.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            using (frecorder recorder = Open("saveas"))
            {
                // Before any recording, Save As only reports that there is no file.
                Assert.Equal(new[] { "没有录屏文件" }, Ui.Answering(() => Ui.Handle(recorder, "button_saveas_Click")));
                string file = Record(recorder);
                // folder is the path that Answering enters in the folder dialog.
                Assert.Equal(new[] { "保存成功" }, Ui.Answering(() => Ui.Handle(recorder, "button_saveas_Click"), folder));
                string copy = Directory.GetFiles(folder).Single();
                // The copy gets its own name, 录屏_ plus 14 digits, not the recording's hex name,
                // and its bytes must be identical.
                Assert.Matches(@"录屏_\d{14}\.mp4$", copy);
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));
            }
            // Not reached when an assertion throws, which leaves the folder in the temp directory.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ClosingWhileRecordingEndsFfmpeg()
        {
            // No using block here, because Close is the step under test.
            frecorder recorder = Open("closing");
            // This radio button selects the camera, as the no-camera message in
            // StartRefusesWhatIsMissing shows.
            Ui.Find<RadioButton>(recorder, "radioButton_videosrc_2").Checked = true;
            Assert.Empty(Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));
            Assert.True(Ui.WaitFor(() => Process.GetProcessesByName("ffmpeg").Length > 0));
            Ui.Pump(2000);
            recorder.Close();
            // Closing must end every ffmpeg within 5 s, and the file must still be readable with
            // both streams.
            Assert.True(Ui.WaitFor(() => Process.GetProcessesByName("ffmpeg").Length == 0, 5000));
            Assert.Equal("audio video", Probe(Path.Combine(recorder.installfolder, recorder.savefolder, recorder.savefilename).Replace('\\', '/')));
        }

        [Fact]
        public void StartRefusesWhatIsMissing()
        {
            using (frecorder recorder = Open("missing"))
            {
                Ui.Find<CheckBox>(recorder, "checkBox_audiosrc_2").Checked = true;
                // Index 0 is the empty entry, so start must refuse for lack of a microphone.
                Ui.Find<ComboBox>(recorder, "comboBox_micphone").SelectedIndex = 0;
                Assert.Equal(new[] { "没有麦克风" }, Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));
                Ui.Find<CheckBox>(recorder, "checkBox_audiosrc_2").Checked = false;

                Ui.Find<RadioButton>(recorder, "radioButton_videosrc_2").Checked = true;
                Ui.Find<ComboBox>(recorder, "comboBox_camera").SelectedIndex = 0;
                Assert.Equal(new[] { "没有摄像头" }, Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));

                // An empty sound card device, with checkBox_audiosrc_1 still checked, must give
                // the registration message, leave start enabled and start no ffmpeg.
                recorder.soundcar_device = "";
                Assert.Equal(new[] { "audio_sniffer注册失败，请以管理员身份运行本软件。" }, Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));
                Assert.True(Ui.Find<Button>(recorder, "button_start").Enabled);
                Assert.Empty(Process.GetProcessesByName("ffmpeg"));

                // A camera that was listed and is gone by the start: ffmpeg ends at once, and stop still works.
                Ui.Find<CheckBox>(recorder, "checkBox_audiosrc_1").Checked = false;
                // Items.Add returns the new index, so this selects a camera name that no device
                // has.
                Ui.Find<ComboBox>(recorder, "comboBox_camera").SelectedIndex = Ui.Find<ComboBox>(recorder, "comboBox_camera").Items.Add("Unplugged Camera");
                Assert.Empty(Ui.Answering(() => Ui.Handle(recorder, "button_start_Click")));
                Ui.Pump(1000);
                Ui.Handle(recorder, "button_stop_Click");
            }

            // ffmpeg.exe is moved aside to get the missing-ffmpeg message; the finally block moves
            // it back even when an assertion fails, so later tests still find it.
            string ffmpeg = Path.Combine(Config.get_install_folder(), "ffmpeg.exe");
            File.Move(ffmpeg, ffmpeg + ".away");
            try
            {
                Ui.SignIn("noffmpeg", 10);
                using (frecorder recorder = new frecorder())
                {
                    // Both missing-file messages appear on Show, the audio_sniffer one first.
                    Assert.Equal(new[] { "audio_sniffer不存在", "ffmpeg不存在" }, Ui.Answering(() => recorder.Show()));
                }
            }
            finally
            {
                File.Move(ffmpeg + ".away", ffmpeg);
            }
        }
    }
}
