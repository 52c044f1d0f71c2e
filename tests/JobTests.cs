/*
 * Drives the OneWireIO form through its buttons, menus and settings with xUnit, checking control
 * values and the text of its log. Each test builds a form from Bench with a chosen set of ROMs and
 * keeps it in a using block, so the form is disposed before the test ends. The first test depends
 * on that disposal, because the settings a form saves when it closes are what a second form must
 * read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static OneWireIO.Tests.Bench;

namespace OneWireIO.Tests
{
    /// <summary>One test for each job of the program.</summary>
    public class JobTests
    {
        [Fact]
        public void SettingsSavedOnDisposeAreReadByTheNextForm()
        {
            // Closing this block disposes the form, which writes the settings; the second form is
            // created only after that.
            using (OneWireIO form = Open(Rom2))
            {
                form.Get<CheckBox>("autoOpenCheck").Checked = true;
                form.Get<ComboBox>("bytesTextBox").Text = "CC 44";
                form.Press("touchByteButton");
            }
            // With keepSettings true, the new form is expected to restore adapter index 2, the
            // checked box, the byte text in the history and the adapter line in the log.
            using (OneWireIO form = NewForm(keepSettings: true))
            {
                Assert.Equal(2, form.Get<ComboBox>("adapterCombo").SelectedIndex);
                Assert.True(form.Get<CheckBox>("autoOpenCheck").Checked);
                Assert.Contains("CC 44", form.Get<ComboBox>("bytesTextBox").Items.Cast<object>());
                Assert.Contains("// Adapter: DS1410E, Port: LPT0", form.Log());
            }
        }

        [Fact]
        public void ParallelAdapterOpensOnItsPortAndFailsWithoutOne()
        {
            // The devices are set before the form exists, since NewForm is given no ROMs here.
            Network(Rom1);
            using (OneWireIO form = NewForm())
            {
                form.Get<ComboBox>("adapterCombo").SelectedIndex = 2;
                ComboBox ports = form.Get<ComboBox>("portCombo");
                // Choosing adapter index 2 fills the port list with 15 entries ending in LPT14 and
                // shows the adapter's part number.
                Assert.Equal(15, ports.Items.Count);
                Assert.Equal("LPT14", ports.Items[14]);
                Assert.Equal("DS1410E", form.Get<TextBox>("textAdapterPartNum").Text);

                Assert.True(form.OpenAdapterPort());
                Assert.Contains("// Adapter: DS1410E, Port: LPT0", form.Log());

                // With no port selected, opening returns false and the status box shows text
                // starting with the error prefix.
                ports.SelectedIndex = -1;
                Assert.False(form.OpenAdapterPort());
                Assert.StartsWith("Error: ", form.Get<TextBox>("textAdapterOpen").Text);
            }
        }

        [Fact]
        public void ResetLogsPresenceAndTheSpeedOfTheSpeedBox()
        {
            using (OneWireIO form = Open(Rom1))
            {
                // One reset runs at the default speed and one after switching to index 1, so the
                // log must hold one frame tagged <STD> and one tagged <OVR>.
                form.Press("resetButton");
                form.Get<ComboBox>("comboSpeed").SelectedIndex = 1;
                form.Press("resetButton");
                Assert.Contains("<STD> RP", form.Log());
                Assert.Contains("<OVR> RN", form.Log());
            }
        }

        [Fact]
        public void SearchFindsEveryDeviceOnePerCallThenEndsAndStartsOver()
        {
            // Each press yields one device, in the order Rom3, Rom1, Rom2, which differs from the
            // order passed to Open.
            using (OneWireIO form = Open(Rom1, Rom2, Rom3))
            {
                TextBox rom = form.Get<TextBox>("textBoxROM");
                List<string> found = new List<string>();
                form.Press("onewireSearchButton");
                found.Add(rom.Text);
                for (int i = 0; i < 2; i++)
                {
                    form.Press("searchROMNextButton");
                    found.Add(rom.Text);
                }
                Assert.Equal(new[] { Rom3, Rom1, Rom2 }, found);

                // With an empty ROM box, the press after the last device logs the end of the
                // search, and the press after that starts over at Rom3.
                rom.Text = "";
                form.Press("searchROMNextButton");
                Assert.Equal("", rom.Text);
                Assert.Contains("// End of Search", form.Log());
                form.Press("searchROMNextButton");
                Assert.Equal(Rom3, rom.Text);
            }
        }

        [Fact]
        public void ReadRomVerifiesTheCrcOfOneDeviceAndFlagsSeveral()
        {
            using (OneWireIO form = Open(Rom2))
            {
                form.Press("readROMButton");
                Assert.Equal(Rom2, form.Get<TextBox>("textBoxROM").Text);
                Assert.Contains("RP 33 [2D] [B1] [36] [07] [00] [00] [00] [79]", form.Log());
                Assert.Contains("// CRC8 in ROM verified", form.Log());
            }
            // With two devices both answering, the bytes read fail the CRC8 check and the log
            // marks an error.
            using (OneWireIO form = Open(Rom1, Rom2))
            {
                form.Press("readROMButton");
                Assert.Contains("<< ERROR, CRC8 in ROM is invalid", form.Log());
            }
        }

        [Fact]
        public void OverdriveSkipAndMatchRomSwitchToOverdriveAndSelect()
        {
            using (OneWireIO form = Open(Rom1, Rom2))
            {
                ComboBox speed = form.Get<ComboBox>("comboSpeed");
                // The command is logged at standard speed before the <OVR> tag, and the speed box
                // moves to index 1.
                form.Press("resetODSkipROMButton");
                Assert.Equal(1, speed.SelectedIndex);
                Assert.Contains("<STD> RP 3C <OVR>", form.Log());

                // Match ROM sends the ROM in the text box, so the later Read ROM is logged at
                // <OVR> and returns Rom2's bytes.
                form.Get<TextBox>("textBoxROM").Text = Rom2;
                form.Press("resetODMatchROMButton");
                Assert.Equal(1, speed.SelectedIndex);
                form.Press("readROMButton");
                Assert.Contains("<OVR> RP 33 [2D] [B1] [36] [07] [00] [00] [00] [79]", form.Log());
            }
        }

        [Fact]
        public void SkipMatchAndResumeLogTheirFrames()
        {
            using (OneWireIO form = Open(Rom1))
            {
                // Match ROM takes the ROM from the text box, so the box is filled before the
                // button is pressed.
                form.Get<TextBox>("textBoxROM").Text = Rom1;
                form.Press("resetSkipROMbutton");
                form.Press("resetMatchROMButton");
                form.Press("resumeButton");
                Assert.Contains("RP CC", form.Log());
                Assert.Contains("RP 55 " + Rom1, form.Log());
                Assert.Contains("RP A5", form.Log());
            }
        }

        [Fact]
        public void WriteAndReadBytesReadTheRomAndKeepTheCommand()
        {
            using (OneWireIO form = Open(Rom3))
            {
                ComboBox bytes = form.Get<ComboBox>("bytesTextBox");
                // The spaces around the command are trimmed when it is stored, as the first
                // history item shows.
                bytes.Text = " 33 ";
                form.Press("resetButton");
                form.Press("touchByteButton");
                form.Press("readBytesButton");
                // Touch Byte writes 33, and Read Bytes then returns the eight bracketed ROM bytes.
                Assert.Contains("RP 33 [28] [1A] [3F] [5C] [06] [00] [00] [7A]", form.Log());
                Assert.Equal("33", bytes.Items[0]);
            }
        }

        [Fact]
        public void BitsAndPowerDeliveryAreLogged()
        {
            using (OneWireIO form = Open(Rom3))
            {
                form.Press("resetButton");
                // The pullup requested before the byte is logged after it, as <SP_ON> following
                // 33.
                form.Press("strongPullupButton");
                form.Get<ComboBox>("bytesTextBox").Text = "33";
                form.Press("touchByteButton");
                form.Press("readBitButton");
                form.Press("strongPullupBitButton");
                for (int i = 0; i < 3; i++)
                    form.Press("readBitButton");
                form.Press("zeroBitButton");
                form.Press("oneBitButton");
                form.Press("setPowerNormalButton");
                Assert.Contains("33 <SP_ON> [0] ", form.Log());
                // Read bits are logged in brackets and written bits as bare 0 and 1, and Set Power
                // Normal closes the frame with <SP_OFF>.
                Assert.Contains("[0] <SP_ON> [0] [1] 0 1 <SP_OFF> ", form.Log());
            }
        }

        [Fact]
        public void FileMenuCopiesTheWholeLogToTheClipboardAndClearsIt()
        {
            using (OneWireIO form = Open(Rom2))
            {
                form.Press("readROMButton");
                // Carriage returns are removed from both sides, so only the text and line breaks
                // are compared.
                Assert.EndsWith("\n", form.Log());
                form.Get<MenuItem>("menuItemCopyLog").PerformClick();
                Assert.Equal(form.Log().Replace("\r", ""), Clipboard.GetText().Replace("\r", ""));
                form.Get<MenuItem>("menuItemClearLog").PerformClick();
                Assert.Equal("", form.Log());
            }
        }

        [Fact]
        public void ScriptsInTheLogNotationRunRepeatAndHideTheLog()
        {
            using (OneWireIO form = Open(Rom2))
            {
                // RunScript returns false when every frame matches and logs SUCCESS, including a
                // comment line and a [??] byte; the wrong byte [2C] and the unreadable [3G] both
                // make it return true.
                Assert.False(form.RunScript(
                    "// read the ROM, then skip it",
                    "<STD> RP 33 [2D] [B1] [36] [07] [00] [00] [00] [79]",
                    "<OVR> RN <STD> RP CC [1] [??] 44 <SP_ON> <DELAY5> <SP_OFF> "));
                Assert.Contains("// Script Result: SUCCESS", form.Log());
                Assert.True(form.RunScript("<STD> RP 33 [2C] "));
                Assert.True(form.RunScript("<STD> RP 33 [3G] "));

                // A repeat count of 2 logs its final round as 2 of 2.
                form.Get<NumericUpDown>("repeatScriptCount").Value = 2;
                form.Press("buttonRepeatScript");
                Assert.Contains("//-- Repeat Count: 2 of 2", form.Log());

                form.Get<CheckBox>("checkBoxHideLog").Checked = true;
                // The log length is taken first, so the substring is exactly what the hidden run
                // added, which is only the result line.
                int before = form.Log().Length;
                form.RunScript("<STD> RP 33 [2D] ");
                Assert.Equal("// Script Result: SUCCESS", form.Log().Substring(before).Trim());
            }
        }
    }
}
