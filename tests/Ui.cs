/*
 * Helpers that run the program's forms on the test thread against one SchoolServer, which the
 * static constructor starts and all tests share; the tests run one at a time. Get fetches pages
 * from homeurl, and SignIn creates a user on the server through a scan. Pump and WaitFor keep the
 * message loop turning while they wait, and Handle and Find reach private handlers and controls by
 * name. Answering runs an action while a 100 ms timer deals with the modal windows it opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RenbeVio.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenbeVio.Tests
{
    // Drives the program's forms on the test thread, against the stand-in school server.
    static class Ui
    {
        /// <summary>
        /// Started the first time any Ui member is used, so tests reach the server through Ui.
        /// </summary>
        public static readonly SchoolServer Server = new SchoolServer();

        static Ui()
        {
            Server.Start();
        }

        public static string Get(string path)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(Config.homeurl + path);
            }
        }

        // A user known to the server, as after a WeChat scan, with the balance that a test gives.
        public static void SignIn(string username, double money)
        {
            // The state "none" is expected to match no room, so the scan only creates the user on
            // the server.
            Get("/stub/weixin/scan?state=none&username=" + username);
            // The server runs in this process, so SetMoney changes its balance directly.
            SchoolServer.SetMoney(username, money);
            // Only username is set on the client; the other UserObject fields keep whatever
            // earlier tests left.
            UserObject.username = username;
        }

        public static void Pump(int ms)
        {
            // A condition that is never true makes WaitFor pump for the full time.
            WaitFor(() => false, ms);
        }

        public static bool WaitFor(Func<bool> done, int ms = 20000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < end)
            {
                // DoEvents runs pending window messages and timer ticks between 20 ms sleeps.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more, so one met on the last pass still counts.
            return done();
        }

        public static void Handle(Form form, string handler)
        {
            // Handlers are private instance methods, and both arguments are passed as null. A
            // misspelt name makes GetMethod return null, and the call then throws.
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { null, null });
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; an unknown name yields an empty array, so [0] throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        // Runs an action of the program and answers each modal window that it opens: a message box is
        // closed, a folder dialog chooses `folder`, a history window is closed. Returns what they showed.
        public static List<string> Answering(Action action, string folder = null)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks on this thread, even inside the modal loop that the
            // action starts, so it can close the window that is blocking the action.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    if (form is fhudong)
                    {
                        shown.Add(form.Text + " " + ((fhudong)form).url);
                        form.Close();
                    }
                    else if (form.GetType().Name == "MessageBoxForm")
                    {
                        // The text is read by reflection from a private field of the window; if
                        // that field is absent, GetField returns null and the tick throws.
                        shown.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                        form.Close();
                    }
                    else if (form.GetType().Name == "DialogForm")
                    {
                        FolderBrowserDialog dialog = (FolderBrowserDialog)form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                        // With no folder argument the selected path is set to null.
                        dialog.SelectedPath = folder;
                        // Setting DialogResult on a modal form ends its modal loop, so no Close is
                        // needed.
                        form.DialogResult = DialogResult.OK;
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                // Disposed even if the action throws, so no tick outlives this call and touches a
                // later test's windows.
                timer.Dispose();
            }
            // Messages are listed in the order the ticks met them; an action that opens no modal
            // window returns an empty list.
            return shown;
        }
    }
}
