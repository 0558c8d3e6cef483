/*
 * Checks how frecorder reacts to the balance reply from the SchoolServer: a known user with no
 * money sees the price, a red message and a disabled start button, while an unknown user gets the
 * server's error text and the window goes away.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace RenbeVio.Tests
{
    public class BalanceTests
    {
        [Fact]
        public void UnpaidStopsAtTheRedMessage()
        {
            // A balance of 0 is below the server's price of 2.
            Ui.SignIn("lisi", 0);
            using (frecorder recorder = new frecorder())
            {
                Assert.Empty(Ui.Answering(() => recorder.Show()));
                Assert.Equal("2元/次", Ui.Find<Label>(recorder, "label_price").Text);
                Label waiting = Ui.Find<Label>(recorder, "label_waiting");
                Assert.Equal("余额不足，请充值后再使用。", waiting.Text);
                Assert.Equal(Color.Red, waiting.ForeColor);
                Assert.False(Ui.Find<Button>(recorder, "button_start").Enabled);
            }
        }

        [Fact]
        public void ReplyOtherThanSuccessShowsItsMessageAndCloses()
        {
            // Set without SignIn, so the server does not know this user and answers token_error
            // with this message.
            UserObject.username = "nobody";
            using (frecorder recorder = new frecorder())
            {
                Assert.Equal(new[] { "用户或签名不正确" }, Ui.Answering(() => recorder.Show()));
                // Either ending passes: disposed, or only hidden.
                Assert.True(Ui.WaitFor(() => recorder.IsDisposed || !recorder.Visible));
            }
        }
    }
}
