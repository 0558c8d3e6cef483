/*
 * Checks WeChat sign-in through flogin and the SchoolServer's push socket. The login window joins
 * a room with its room_id and room_token. A scan sends login_weixin_ok to every client in the room
 * of the client whose token matches the scan's state, and the window must act only on its own
 * token. The second test expects flogin to rejoin after its socket is closed and after the server
 * has been down.
 */
using System.Linq;
using System.Windows.Forms;
using WebSocketSharp;
using Xunit;

namespace RenbeVio.Tests
{
    public class SignInTests
    {
        static flogin OpenLogin(findex main)
        {
            main.Show();
            Ui.Handle(main, "button_login_Click");
            // Single fails if more than one flogin is open, for example one left over from an
            // earlier test.
            flogin login = Application.OpenForms.OfType<flogin>().Single();
            Assert.Same(main, login.ctrlribbon);
            // The socket opens asynchronously, so the loop keeps pumping until it is Open; the
            // extra 500 ms gives the room join time to reach the server.
            Assert.True(Ui.WaitFor(() => login.wsocket_login != null && login.wsocket_login.ReadyState == WebSocketState.Open));
            Ui.Pump(500);
            return login;
        }

        [Fact]
        public void ScanOfAnotherWindowsTokenIsIgnoredAndItsOwnSignsIn()
        {
            using (findex main = new findex())
            {
                flogin login = OpenLogin(main);
                // The QR image URL carries this window's own room_token as its state.
                Assert.Equal(Config.homeurl + "/winapi/weixin/qrcode?state=" + login.room_token, Ui.Find<PictureBox>(login, "pictureBox_login").ImageLocation);

                using (WebSocket other = new WebSocket(Config.websocketserver))
                {
                    other.Connect();
                    // A second client joins the same room_id under another token, so a scan of
                    // that token is also pushed to the login window.
                    other.Send("{\"type\":\"login_weixin\",\"room_id\":\"" + login.room_id + "\",\"room_token\":\"another\"}");
                    Ui.Pump(300);
                    Ui.Get("/stub/weixin/scan?state=another&username=wangwu");
                    Ui.Pump(1500);
                }
                // The window must ignore a message whose state is not its own token, staying open
                // and leaving the user unchanged.
                Assert.False(login.IsDisposed);
                Assert.NotEqual("wangwu", UserObject.username);

                Ui.Get("/stub/weixin/scan?state=" + login.room_token + "&username=zhangsan");
                Assert.True(Ui.WaitFor(() => login.IsDisposed));
                Assert.Equal("zhangsan", UserObject.username);
                // The scanned user's wxheadimgurl is empty, and the expected logo is the default
                // user.png under homeurl.
                Assert.Equal(Config.homeurl + "/public/images/user.png", UserObject.logo);
                Assert.Equal("zhangsan", Ui.Find<Label>(main, "label_user").Text);
            }
        }

        [Fact]
        public void DroppedConnectionRejoinsTheRoomAlsoAfterTheServerWasDown()
        {
            using (findex main = new findex())
            {
                flogin login = OpenLogin(main);
                // The client closes first, then the server is down for 1.5 s, covering both a
                // dropped link and refused reconnects.
                login.wsocket_login.Close();
                Ui.Pump(500);

                Ui.Server.Stop();
                Ui.Pump(1500);
                Ui.Server.Start();
                // The server forgot the old session when it closed, so the scan below reaches the
                // window only if it rejoined the room.
                Assert.True(Ui.WaitFor(() => login.wsocket_login.ReadyState == WebSocketState.Open, 5000));
                Ui.Pump(500);
                Ui.Get("/stub/weixin/scan?state=" + login.room_token + "&username=zhaoliu");
                Assert.True(Ui.WaitFor(() => login.IsDisposed));
                Assert.Equal("zhaoliu", UserObject.username);
            }
        }
    }
}
