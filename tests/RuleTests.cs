/*
 * Checks two rules with xUnit: a search does not report a ROM whose CRC8 fails, and the script
 * notation normalises delays, logs error lines and compares read bits.
 */
using System.Windows.Forms;
using Xunit;
using static OneWireIO.Tests.Bench;

namespace OneWireIO.Tests
{
    /// <summary>The rules that the jobs rest on: the search's CRC8 check and the script notation.</summary>
    public class RuleTests
    {
        [Fact]
        public void SearchRejectsARomWhoseCrc8IsWrong()
        {
            // This ROM's last byte does not match its CRC8, so the search leaves the box empty and
            // logs that no device was found.
            using (OneWireIO form = Open("2D 54 D2 EF 00 00 00 2C"))
            {
                form.Press("onewireSearchButton");
                Assert.Equal("", form.Get<TextBox>("textBoxROM").Text);
                Assert.Contains("// Search-ROM sequence did not find a device", form.Log());
            }
        }

        [Fact]
        public void ScriptParsesDelaysStopsAtLoggedErrorsAndChecksBits()
        {
            using (OneWireIO form = Open(Rom1))
            {
                // <DELAY2x0> is logged as <DELAY20> and a bare <DELAY> as <DELAY200>, and a line
                // holding a <<...>> error is logged as a comment while the run still returns
                // false.
                Assert.False(form.RunScript("<DELAY2x0> <DELAY> <SP_OFF> <SP_OFF> ", "RP <<No presence>> 33 [2D] "));
                Assert.Contains("<DELAY20> <SP_OFF> <DELAY200> <SP_OFF> ", form.Log());
                Assert.Contains("// RP <<No presence>> 33 [2D]", form.Log());
                // Returning true here means the bit read did not match [0].
                Assert.True(form.RunScript("RP CC [0] "));
            }
        }
    }
}
