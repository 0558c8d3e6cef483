/*
 * Checks that findex starts with the guest name and shows UserObject.realname after login_success.
 */
using System.Windows.Forms;
using RenbeVio;
using Xunit;

namespace RenbeVio.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowShowsTheSignedInUser()
        {
            using (findex main = new findex())
            {
                main.Show();
                Label user = (Label)main.Controls.Find("label_user", true)[0];
                Assert.Equal("游客", user.Text);
                // UserObject is static, so this value stays for later tests in the run.
                UserObject.realname = "张三";
                main.login_success();
                Assert.Equal("张三", user.Text);
            }
        }
    }
}
