/*
 * Starts the form and runs the protocol and series XML self-tests that the program carries. The
 * test passes when those return true and their success lines appear in the debug pane.
 */
using BeldaZa;
using Xunit;

namespace Galileo.Tests
{
    public class SelfTests
    {
        // The program's own protocol and series XML self-tests pass.
        [Fact]
        public void ProtocolAndSeriesSelfTestsPass()
        {
            Ui.Run(() =>
            {
                Main main = Ui.Start();
                try
                {
                    using (var modal = new Modal())
                    {
                        // EncodingMessages runs before RunTests. Any dialog text is passed as the
                        // failure message so that a failure shows it.
                        main._TestMsg.EncodingMessages(); Assert.True(main._TestMsg.RunTests(), modal.All);
                        Assert.True(main._TestSeries.XMLTesting());
                        string results = Ui.Get<System.Windows.Forms.TextBox>(main, "txtResults").Text;
                        // Contains is used through Assert.True so the failure message can include
                        // the whole pane and any dialogs.
                        Assert.True(results.Contains("SUCCESS: XML write of series"), results + modal.All);
                        Assert.Contains("SUCCESS: XML read of series", results);
                    }
                }
                finally { Ui.Close(main); }
            });
        }
    }
}
