/*
 * Runs a Windows Forms tool that drives a 1-Wire network through a DalSemi.OneWire port adapter
 * and logs every exchange in a colored rich text box. The Setup tab chooses an adapter type and
 * port and opens the adapter. Those choices and the recent command list are loaded from a per-user
 * registry key in the constructor and written back in Dispose. The communication tab's handlers
 * issue resets, ROM commands, bit and byte transfers, strong pull-up and pulse operations on the
 * shared adapter field, which stays null until an open succeeds, and they catch adapter exceptions
 * into the log. OWSearch keeps its walk state in ROM_NO and the Last* fields between calls, and
 * SelectDevice uses use_resume and inOverdrive to choose between overdrive entry, Resume, Match
 * ROM and Skip ROM. RunScript replays text written in the log's own notation, such as a log saved
 * with Save Script.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DalSemi.OneWire.Adapter;
using DalSemi.OneWire;
using System.IO.Ports;
using System.IO;

namespace OneWireIO
{
    /// <summary>
    /// The single form holds both the UI and all the 1-Wire logic. Every handler runs on the UI
    /// thread, so each adapter call and each Thread.Sleep here blocks the window until it returns.
    /// </summary>
    public class OneWireIO : System.Windows.Forms.Form
    {
        #region UI data members

        private System.Windows.Forms.Button onewireSearchButton;
        private System.Windows.Forms.Button resetMatchROMButton;
        private System.Windows.Forms.Button resetODMatchROMButton;
        private System.Windows.Forms.Button resetSkipROMbutton;
        private System.Windows.Forms.Button resetODSkipROMButton;

        #endregion

        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.Label labelReadBytes;


        /// <summary>
        /// Shown in the window title, in the log header written by the constructor, in every
        /// message box caption and in the Help box together with AppVersion.
        /// </summary>
        private string AppTitle = "1-Wire IO Evaluation Program";
        private string AppVersion = "Version 2.7";

        /// <summary>
        /// Registry key the constructor opens writable; it is null when nothing has been saved yet,
        /// and Dispose then creates it. Every value is stored as a string, with flags as "1" or "0"
        /// and combo selections as index numbers.
        /// </summary>
        private Microsoft.Win32.RegistryKey key;
        /// <summary>
        /// Compared by refreshDeviceList with the low seven bits of the first ROM byte of each
        /// search result, to decide which devices go into the device list and which are only
        /// counted.
        /// </summary>
        private const byte family_code = 0x2D;
        /// <summary>
        /// Null until setAdapter or OpenAdapterPort succeeds, and set back to null when an open
        /// fails. Most handlers call it without a null check and rely on their catch block to log
        /// the exception.
        /// </summary>
        private DalSemi.OneWire.Adapter.PortAdapter adapter;

        private int address;
        private int length;
        private System.Windows.Forms.Button oneBitButton;
        private System.Windows.Forms.Button zeroBitButton;
        private System.Windows.Forms.Button strongPullupButton;
        private System.Windows.Forms.Button setPowerNormalButton;

        // variables used by the tabs
        private string selectedAdapterName;
        /// <summary>
        /// Eight-byte registration number taken from the selected device list entry; SelectDevice
        /// sends it after 55h or 69h. refreshDeviceList and an unchecked search box set it to null.
        /// </summary>
        private byte[] selectedDevice;
        private System.Windows.Forms.TabPage tabRaw;
        private System.Windows.Forms.StatusBar StatusBar;
        private System.Windows.Forms.MenuItem menuItemCopyLog;
        private System.Windows.Forms.StatusBarPanel AdapterStatus;
        private System.Windows.Forms.StatusBarPanel Status;
        private System.Windows.Forms.TabPage setupTab;
        private System.Windows.Forms.Button touchByteButton;
        private System.Windows.Forms.RichTextBox oneWireIOTextBox;
        private System.Windows.Forms.TextBox textAdapterType;
        private System.Windows.Forms.TextBox textPartNumber;
        private System.Windows.Forms.TextBox textPort;
        private System.Windows.Forms.ComboBox adapterCombo;
        private System.Windows.Forms.TextBox textAdapterPartNum;
        private System.Windows.Forms.ComboBox portCombo;
        private System.Windows.Forms.TextBox textAdapterOpen;
        private System.Windows.Forms.TextBox textStatus;
        private System.Windows.Forms.NumericUpDown readBytesCount;
        private System.Windows.Forms.Button readBytesButton;
        private System.Windows.Forms.ComboBox bytesTextBox;
        private System.Windows.Forms.Label labelPowerDelivery;
        private System.Windows.Forms.CheckBox checkResume;
        private System.Windows.Forms.TextBox textSelectMethod;
        private System.Windows.Forms.TextBox textSkipROMWarning;
        private System.Windows.Forms.CheckBox checkOverdrive;
        private System.Windows.Forms.ComboBox comboOverdrive;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem menuFile;
        private System.Windows.Forms.MenuItem menuItemExit;
        private System.Windows.Forms.Button buttonOpenAdapter;
        /// <summary>
        /// Read by statusWrite to decide whether to append a line break after non-empty text. Both
        /// writer methods set it to false after writing, and the constructor's header goes through
        /// statusWriteLN, so from then on statusWrite appends text inline and an empty string is
        /// what ends a line.
        /// </summary>
        private bool newline = true;
        private System.Windows.Forms.ComboBox comboDeviceList;
        private System.Windows.Forms.TextBox textOverdriveDirections;
        private System.Windows.Forms.TextBox textOverdrive;
        private System.Windows.Forms.TextBox textDevice;
        private System.Windows.Forms.CheckBox checkSearchROM;
        private System.Windows.Forms.ComboBox comboSelectMethod;
        private System.Windows.Forms.Button refreshButton;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabControl;
        /// <summary>
        /// Entry i is 1 when the 4-bit value i has an odd number of set bits, for example index 7
        /// (0111) gives 1 and index 3 (0011) gives 0. do_crc16 combines two lookups into the parity
        /// of a whole byte.
        /// </summary>
        private int[] oddparity = { 0, 1, 1, 0, 1, 0, 0, 1, 1, 0, 0, 1, 0, 1, 1, 0 };
        private System.Windows.Forms.CheckBox autoOpenCheck;
        /// <summary>
        /// True once SelectDevice has matched selectedDevice with 55h or 69h. While it is true and
        /// the Resume box is checked, the next selection sends A5h instead of repeating the ROM.
        /// Failures, Skip ROM, a device change and a tab change clear it.
        /// </summary>
        private bool use_resume;
        /// <summary>
        /// True once SelectDevice has moved the device to overdrive. While set, SelectDevice skips
        /// the overdrive entry step and resets at the adapter's current speed instead of forcing
        /// regular speed. Every failure path clears it together with use_resume.
        /// </summary>
        private bool inOverdrive;
        private System.Windows.Forms.GroupBox lowLevelBox;
        private System.Windows.Forms.ComboBox comboSpeed;
        private System.Windows.Forms.Button readBitButton;
        private System.Windows.Forms.TextBox textBoxROM;
        private System.Windows.Forms.Label labelROM;
        private System.Windows.Forms.Button strongPullupBitButton;
        private System.Windows.Forms.Button searchROMNextButton;
        /// <summary>
        /// 256-byte mirror of device memory indexed by address. ReadMem stores each byte it reads
        /// at addr + offset, and the block write copies its 8-byte row from here before merging new
        /// bytes, so bytes never read stay 0 in the merged row.
        /// </summary>
        private byte[] memimage;
        private byte[] romimage;
        private System.Windows.Forms.MenuItem menuItemClearLog;
        private System.Windows.Forms.Button readROMButton;
        private System.Windows.Forms.Button resumeButton;
        /// <summary>
        /// Running value for do_crc8. Each caller sets it to 0 before feeding bytes, and it is
        /// shared by OWSearch and the Read ROM handler.
        /// </summary>
        private int crc8;
        private System.Windows.Forms.TextBox searchCommandText;
        private System.Windows.Forms.Label labelSearchCommand;

        /// <summary>
        /// The ROM found by the latest search pass, with bit 1 of the walk in the least significant
        /// bit of byte 0. OWSearch also reads it on the next pass to repeat the path taken before
        /// LastDiscrepancy.
        /// </summary>
        private byte[] ROM_NO;
        /// <summary>
        /// 1-based bit position, 1 to 64, of the last conflict where the previous pass chose 0; 0
        /// means no such conflict. The next pass takes 1 at this position.
        /// </summary>
        private int LastDiscrepancy;
        /// <summary>
        /// Set when the last 0 chosen at a conflict lies in bits 1 to 8, the first ROM byte; it is
        /// reset together with the other search fields.
        /// </summary>
        private int LastFamilyDiscrepancy;
        /// <summary>
        /// Set when a pass ends with no conflict left at which 0 was chosen. The next OWSearch call
        /// then logs End of Search without touching the bus, returns false and clears the state.
        /// </summary>
        private bool LastDeviceFlag;
        /// <summary>
        /// Tab index recorded by tabControl_SelectedIndexChanged after its checks pass.
        /// </summary>
        private int lasttab;


        private System.Windows.Forms.MenuItem menuItemSeparator;
        /// <summary>
        /// Running value for do_crc16, zeroed before the Write Scratchpad command byte so the
        /// command, both address bytes, the data and the two returned CRC bytes all go into one
        /// value.
        /// </summary>
        private int crc16;
        /// <summary>
        /// Set when a strong pull-up has been armed for after the next bit. The next bit read or
        /// write logs &lt;SP_ON&gt; and clears it; afterbyte does the same for bytes.
        /// </summary>
        private bool afterbit;
        private bool afterbyte;
        /// <summary>
        /// Count of search results whose family bits do not match family_code, shown in
        /// textOtherDevices after a refresh.
        /// </summary>
        private int other_cnt;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.TextBox textOtherDevices;


        /// <summary>
        /// True while a script runs, so the writer methods skip Focus and ScrollToCaret for every
        /// token and the log does not jump with each write.
        /// </summary>
        private bool mask_scroll;
        /// <summary>
        /// While true, statusWrite and statusWriteLN return at once and write nothing, line breaks
        /// included. RunScript lifts it briefly so the pass or fail line still shows.
        /// </summary>
        private bool hide_log_mode;
        private System.Windows.Forms.GroupBox ROMGroup;
        private System.Windows.Forms.GroupBox DeviceGroup;
        private System.Windows.Forms.GroupBox AdapterGroup;
        private System.Windows.Forms.GroupBox KeyGroup;
        private System.Windows.Forms.RichTextBox logKey;
        private System.Windows.Forms.Button button7VPulse;
        private System.Windows.Forms.Button buttonPOR;
        private System.Windows.Forms.MenuItem menuItemRunScript;
        private System.Windows.Forms.MenuItem menuScript;
        private System.Windows.Forms.MenuItem menuItemSaveScript;
        private System.Windows.Forms.Button buttonRepeatScript;
        private System.Windows.Forms.NumericUpDown repeatScriptCount;
        private System.Windows.Forms.CheckBox checkBoxHideLog;
        private System.Windows.Forms.Button button12VPulse;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Path of the last script RunScript processed; Repeat Last Script runs it again, and the
        /// button is enabled only after a first run.
        /// </summary>
        private string LastScriptName = "";
        /// <summary>
        /// The log's legend: sent traffic and tags in TX_COLOR, bytes and bits read back in
        /// RX_COLOR, // lines in COMMENT_COLOR, and &lt;&lt;...&gt;&gt; messages in ERROR_COLOR,
        /// which the writers also give a yellow background.
        /// </summary>
        private Color COMMENT_COLOR = Color.Black, RX_COLOR = Color.Red, TX_COLOR = Color.Blue, ERROR_COLOR = Color.Purple;

        private enum Block
        {
            Page0,
            Page1,
            Page2,
            Page3,
            ProtectPage0,
            ProtectPage1,
            ProtectPage2,
            ProtectPage3,
            ProtectReg,
            Factory,
            ManufacturerID,
            Reserved88to8F
        }


        /// <summary>
        /// Sets default control values, then overrides them from the registry key, opens a saved
        /// adapter, allocates the buffers, writes the log header, optionally auto-opens the
        /// selected port and builds the legend. Setting SelectedIndex or Checked here raises the
        /// same change handlers a user click would.
        /// </summary>
        public OneWireIO()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.Title = "Select Script";

            checkResume.Checked = false;
            comboSelectMethod.SelectedIndex = 0;
            checkOverdrive.Checked = false;
            checkSearchROM.Checked = true;
            autoOpenCheck.Checked = false;
            
            // Raises adapterCombo_SelectedIndexChanged, which fills the port list with USB0 to
            // USB15 and sets selectedAdapterName before USB1 is picked on the next line.
            adapterCombo.SelectedIndex = 0;
            portCombo.SelectedIndex = 1;

            use_resume = false;
            inOverdrive = false;
            lasttab = 0;
            other_cnt = 0;

            // first get port names available - no includes not-present USB ports
            string[] ports = SerialPort.GetPortNames();

            // populate COM port combo box manually
            portCombo.Items.Clear();
            for (int i=0; i < ports.Length; i++)
                portCombo.Items.Add(ports[i]);

            // These locals hide the adapter field inside the constructor; setAdapter still works
            // on the field.
            string adapter = null, port = null;
            // Opened writable so Dispose can save into it; when the key does not exist all the
            // defaults set above stay in effect.
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Maxim Integrated Products\OneWireAPI.NET\OneWireIO", true);
            if (key != null)
            {
                string str;

                // get last defaults
                str = (string)key.GetValue("Adapter", null);
                // When the saved index differs from the current one,
                // adapterCombo_SelectedIndexChanged runs and rebuilds the port list for that
                // adapter type before the saved port name is looked up in it below.
                adapterCombo.SelectedIndex = int.Parse(str, System.Globalization.NumberStyles.Integer);

                // get port
                str = (string)key.GetValue("Port", null);
                // The saved port is selected when it is still in the list; otherwise the first
                // entry is used, or none at all when the list is empty.
                if (str != null)
                {
                    if (portCombo.Items.Contains(str))
                        portCombo.SelectedIndex = portCombo.Items.IndexOf(str);
                    else if (portCombo.Items.Count > 0)
                        portCombo.SelectedIndex = 0;
                    else
                        portCombo.SelectedIndex = -1;
                }
                else
                    portCombo.SelectedIndex = -1;

                str = (string)key.GetValue("AutoOpen", null);
                if (str != null)
                    autoOpenCheck.Checked = (str == "1");
                else
                    autoOpenCheck.Checked = false;

                // A key with no Resume value turns Resume on, unlike the off state set before the
                // key was read.
                str = (string)key.GetValue("Resume", null);
                if (str != null)
                    checkResume.Checked = (str == "1");
                else
                    checkResume.Checked = true;

                str = (string)key.GetValue("SelectMethod", null);
                if (str != null)
                    comboSelectMethod.SelectedIndex = int.Parse(str, System.Globalization.NumberStyles.Integer);
                else
                    comboSelectMethod.SelectedIndex = 0;

                
                str = (string)key.GetValue("Overdrive", null);
                if (str != null)
                    checkOverdrive.Checked = (str == "1");
                else
                    checkOverdrive.Checked = true;

                // Setting Checked raises checkOverdrive_CheckedChanged only when the value
                // changes, so the visibility is set here as well to cover a value that was already
                // in place.
                textOverdrive.Visible = checkOverdrive.Checked;
                textOverdriveDirections.Visible = checkOverdrive.Checked;
                comboOverdrive.Visible = checkOverdrive.Checked;

                str = (string)key.GetValue("OverdriveMethod", null);
                if (str != null)
                    comboOverdrive.SelectedIndex = int.Parse(str, System.Globalization.NumberStyles.Integer);
                else
                    comboOverdrive.SelectedIndex = 0;

                // Search-ROM is not available for any non-memory banks generically
                str = (string)key.GetValue("Search", null);
                if (str != null)
                    checkSearchROM.Checked = (str == "1");
                else
                    checkSearchROM.Checked = true;


                // Match ROM, used directly or as the overdrive method, needs a ROM from the device
                // list. A change here runs checkSearchROM_CheckedChanged, which does not search because
                // the adapter field is still null.
                if (comboSelectMethod.SelectedIndex == 0 || (comboOverdrive.SelectedIndex == 0 && checkOverdrive.Checked))
                {
                    if (!checkSearchROM.Checked)
                        checkSearchROM.Checked = true;
                }


                // Same reason as for the overdrive controls: the search box's change handler does
                // not run when the restored value equals the default.
                comboDeviceList.Visible = checkSearchROM.Checked;
                textDevice.Visible = checkSearchROM.Checked;
                refreshButton.Visible = checkSearchROM.Checked;

                textOtherDevices.Text = "";
                textOtherDevices.Visible = checkSearchROM.Checked;

                // get other defaults
                adapter = (string)key.GetValue("adapterName");
                port = (string)key.GetValue("adapterPort");

                // add commands to MRU
                int i = 0;
                string command;
                // Entries MRU0, MRU1 and so on are read until the first missing index, which is
                // the same naming Dispose writes.
                while ((command = (string)key.GetValue("MRU" + i)) != null)
                {
                    bytesTextBox.Items.Add(command);
                    i++;
                }
            }

            // setAdapter catches and logs its own failures; this block also logs anything that
            // still escapes it and marks the status bar.
            try
            {
                // see if we can set adapter
                if (adapter != null &&
                    port != null)
                {
                    // now set adapter
                    setAdapter(adapter, port);
                }
            }
            catch (Exception ex)
            {
                addText("Failure: " + ex.Message + "\n" + ex.StackTrace + "\n" + (ex.InnerException != null ? ex.InnerException.Message : ""), Color.Red);
                AdapterStatus.Text = "Not Loaded";
                adapter = null;
            }

            // Allocated after setAdapter has run, so nothing in the open sequence may use these
            // buffers.
            memimage = new byte[256];
            romimage = new byte[8];
            ROM_NO = new byte[8];

            statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
            statusWriteLN("// " + AppTitle + " - " + AppVersion, COMMENT_COLOR);
            bool openAdapter = false;
            // Auto-open uses selectedAdapterName as left by the adapter combo. For USB the port
            // list is rebuilt here because it was replaced by serial names above, and USB1 is
            // selected again before opening.
            if (autoOpenCheck.Checked)
            {
                if (adapterCombo.SelectedIndex == 0)  //USB
                {
                    textAdapterPartNum.Text = "DS9490R/B";
                    // populate port combo manually
                    portCombo.Items.Clear();


                    // not really possible to get list of active USB ports at an arbitrary moment
                    // so, list ports from USB0 to USB15
                    for (int i = 0; i < 16; i++)
                        portCombo.Items.Add("USB" + i.ToString());

                    // default index 1 to second USB port option to skip
                    // the pure DS9097U which doesn't work with OneWireViewer
                    portCombo.SelectedIndex = 1;
                    
                    selectedAdapterName = "{DS9490}";
                }
                
                openAdapter = this.OpenAdapterPort();
            }
            #region Log Window Key
            // Each legend entry changes SelectionColor before each AppendText, so every token is
            // shown in the same color the log itself uses for it.
            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("<STD>");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("    - standard communication speed" + System.Environment.NewLine);
            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("<OVR>");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("    - overdrive communication speed" + System.Environment.NewLine);
            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("R");
            logKey.SelectionColor = RX_COLOR;
            logKey.AppendText("P");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("       - Reset and presence pulse" + System.Environment.NewLine);

            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("R");
            logKey.SelectionColor = RX_COLOR;
            logKey.AppendText("N");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("       - Reset and no presence pulse" + System.Environment.NewLine);

            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("HH");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("       - write byte to device in hex format" + System.Environment.NewLine);
            logKey.SelectionColor = RX_COLOR;
            logKey.AppendText("[HH]");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("     - read byte from device in hex format" + System.Environment.NewLine);

            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("B");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("        - write bit to device in binary format" + System.Environment.NewLine);
            logKey.SelectionColor = RX_COLOR;
            logKey.AppendText("[B]");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("      - read bit from device in binary format" + System.Environment.NewLine);

            logKey.AppendText("//       - line comment " + System.Environment.NewLine);

            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("<SP_ON>");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("  - strong pull-up ON" + System.Environment.NewLine);

            logKey.SelectionColor = TX_COLOR;
            logKey.AppendText("<SP_OFF>");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText(" - strong pull-up OFF" + System.Environment.NewLine);

            logKey.SelectionColor = ERROR_COLOR;
            logKey.AppendText("<<>>");
            logKey.SelectionColor = COMMENT_COLOR;
            logKey.AppendText("     - error message"+System.Environment.NewLine);
            #endregion
            this.Text = AppTitle;
            // Moving the speed combo from no selection to index 0 runs
            // comboSpeed_SelectedIndexChanged, which logs <STD> and sets regular speed; this
            // follows setAdapter, which leaves the adapter at overdrive speed. Any exception there
            // is written to the log by the handler.
            comboSpeed.SelectedIndex = 0;

            // always open in one-wire terminal tab
            if (openAdapter)
                tabControl.SelectedIndex = 1;

        }


        /// 
        /// Clean up any resources being used.
        /// 
        protected override void Dispose(bool disposing)
        {
            // remember state

            // first create key if it does not exist
            if (key == null)
                key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Maxim Integrated Products\OneWireAPI.NET\OneWireIO");

            // Values are written in order, and a throw skips everything after it, including the
            // MRU list and key.Close(). With no port selected, the last saved port is kept.
            try
            {
                // write defaults
                key.SetValue("Adapter", adapterCombo.SelectedIndex.ToString());
                if (portCombo.SelectedIndex >= 0)
                    key.SetValue("Port", portCombo.Items[portCombo.SelectedIndex]);
                key.SetValue("AutoOpen", (this.autoOpenCheck.Checked ? 1 : 0).ToString());
                key.SetValue("Resume", (checkResume.Checked ? 1 : 0).ToString());
                key.SetValue("SelectMethod", comboSelectMethod.SelectedIndex.ToString());
                key.SetValue("Overdrive", (checkOverdrive.Checked ? 1 : 0).ToString());
                key.SetValue("OverdriveMethod", comboOverdrive.SelectedIndex.ToString());
                key.SetValue("Search", (checkSearchROM.Checked ? 1 : 0).ToString());
                // The device list index is saved as -1 when nothing is selected.
                key.SetValue("Device", comboDeviceList.SelectedIndex.ToString());

                // save previous command items in the MRU
                for (int i = 0; i < bytesTextBox.Items.Count; i++)
                    key.SetValue("MRU" + i, bytesTextBox.Items[i].ToString());

                // close
                key.Close();
            }
            catch { }
            // end the exclusive session and
            // release the 1-Wire network resource
            if (adapter != null)
            {
                // EndExclusive comes before Dispose so the exclusive session is released first.
                // Exceptions are swallowed so the form's own disposal below still runs.
                try
                {
                    adapter.EndExclusive();
                    adapter.Dispose();
                    adapter = null;
                }
                catch { }
            }

            // Components are disposed only on an explicit dispose, following the usual
            // Dispose(bool) pattern.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        ///
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OneWireIO));
            this.onewireSearchButton = new System.Windows.Forms.Button();
            this.resetMatchROMButton = new System.Windows.Forms.Button();
            this.resetODMatchROMButton = new System.Windows.Forms.Button();
            this.resetSkipROMbutton = new System.Windows.Forms.Button();
            this.resetODSkipROMButton = new System.Windows.Forms.Button();
            this.StatusBar = new System.Windows.Forms.StatusBar();
            this.AdapterStatus = new System.Windows.Forms.StatusBarPanel();
            this.Status = new System.Windows.Forms.StatusBarPanel();
            this.touchByteButton = new System.Windows.Forms.Button();
            this.oneWireIOTextBox = new System.Windows.Forms.RichTextBox();
            this.readBytesCount = new System.Windows.Forms.NumericUpDown();
            this.readBytesButton = new System.Windows.Forms.Button();
            this.bytesTextBox = new System.Windows.Forms.ComboBox();
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuItemClearLog = new System.Windows.Forms.MenuItem();
            this.menuItemCopyLog = new System.Windows.Forms.MenuItem();
            this.menuItemSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemExit = new System.Windows.Forms.MenuItem();
            this.menuScript = new System.Windows.Forms.MenuItem();
            this.menuItemRunScript = new System.Windows.Forms.MenuItem();
            this.menuItemSaveScript = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.resetButton = new System.Windows.Forms.Button();
            this.labelReadBytes = new System.Windows.Forms.Label();
            this.oneBitButton = new System.Windows.Forms.Button();
            this.zeroBitButton = new System.Windows.Forms.Button();
            this.ROMGroup = new System.Windows.Forms.GroupBox();
            this.labelSearchCommand = new System.Windows.Forms.Label();
            this.searchCommandText = new System.Windows.Forms.TextBox();
            this.resumeButton = new System.Windows.Forms.Button();
            this.readROMButton = new System.Windows.Forms.Button();
            this.searchROMNextButton = new System.Windows.Forms.Button();
            this.labelROM = new System.Windows.Forms.Label();
            this.textBoxROM = new System.Windows.Forms.TextBox();
            this.strongPullupBitButton = new System.Windows.Forms.Button();
            this.setPowerNormalButton = new System.Windows.Forms.Button();
            this.strongPullupButton = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.setupTab = new System.Windows.Forms.TabPage();
            this.KeyGroup = new System.Windows.Forms.GroupBox();
            this.logKey = new System.Windows.Forms.RichTextBox();
            this.DeviceGroup = new System.Windows.Forms.GroupBox();
            this.textOtherDevices = new System.Windows.Forms.TextBox();
            this.refreshButton = new System.Windows.Forms.Button();
            this.textDevice = new System.Windows.Forms.TextBox();
            this.comboDeviceList = new System.Windows.Forms.ComboBox();
            this.checkSearchROM = new System.Windows.Forms.CheckBox();
            this.textOverdriveDirections = new System.Windows.Forms.TextBox();
            this.textOverdrive = new System.Windows.Forms.TextBox();
            this.comboOverdrive = new System.Windows.Forms.ComboBox();
            this.checkOverdrive = new System.Windows.Forms.CheckBox();
            this.textSkipROMWarning = new System.Windows.Forms.TextBox();
            this.textSelectMethod = new System.Windows.Forms.TextBox();
            this.comboSelectMethod = new System.Windows.Forms.ComboBox();
            this.checkResume = new System.Windows.Forms.CheckBox();
            this.AdapterGroup = new System.Windows.Forms.GroupBox();
            this.autoOpenCheck = new System.Windows.Forms.CheckBox();
            this.textStatus = new System.Windows.Forms.TextBox();
            this.textAdapterOpen = new System.Windows.Forms.TextBox();
            this.buttonOpenAdapter = new System.Windows.Forms.Button();
            this.portCombo = new System.Windows.Forms.ComboBox();
            this.textAdapterPartNum = new System.Windows.Forms.TextBox();
            this.textPort = new System.Windows.Forms.TextBox();
            this.textPartNumber = new System.Windows.Forms.TextBox();
            this.textAdapterType = new System.Windows.Forms.TextBox();
            this.adapterCombo = new System.Windows.Forms.ComboBox();
            this.tabRaw = new System.Windows.Forms.TabPage();
            this.lowLevelBox = new System.Windows.Forms.GroupBox();
            this.checkBoxHideLog = new System.Windows.Forms.CheckBox();
            this.repeatScriptCount = new System.Windows.Forms.NumericUpDown();
            this.buttonRepeatScript = new System.Windows.Forms.Button();
            this.buttonPOR = new System.Windows.Forms.Button();
            this.button7VPulse = new System.Windows.Forms.Button();
            this.labelPowerDelivery = new System.Windows.Forms.Label();
            this.readBitButton = new System.Windows.Forms.Button();
            this.comboSpeed = new System.Windows.Forms.ComboBox();
            this.button12VPulse = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.AdapterStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.readBytesCount)).BeginInit();
            this.ROMGroup.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.setupTab.SuspendLayout();
            this.KeyGroup.SuspendLayout();
            this.DeviceGroup.SuspendLayout();
            this.AdapterGroup.SuspendLayout();
            this.tabRaw.SuspendLayout();
            this.lowLevelBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repeatScriptCount)).BeginInit();
            this.SuspendLayout();
            // 
            // onewireSearchButton
            // 
            this.onewireSearchButton.Location = new System.Drawing.Point(8, 48);
            this.onewireSearchButton.Name = "onewireSearchButton";
            this.onewireSearchButton.Size = new System.Drawing.Size(152, 24);
            this.onewireSearchButton.TabIndex = 0;
            this.onewireSearchButton.Text = "Reset - Search-ROM (first)";
            this.onewireSearchButton.Click += new System.EventHandler(this.onewireSearchButton_Click);
            // 
            // resetMatchROMButton
            // 
            this.resetMatchROMButton.Location = new System.Drawing.Point(8, 112);
            this.resetMatchROMButton.Name = "resetMatchROMButton";
            this.resetMatchROMButton.Size = new System.Drawing.Size(136, 24);
            this.resetMatchROMButton.TabIndex = 4;
            this.resetMatchROMButton.Text = "Reset - Match ROM";
            this.resetMatchROMButton.Click += new System.EventHandler(this.resetMatchROMButton_Click);
            // 
            // resetODMatchROMButton
            // 
            this.resetODMatchROMButton.Location = new System.Drawing.Point(152, 112);
            this.resetODMatchROMButton.Name = "resetODMatchROMButton";
            this.resetODMatchROMButton.Size = new System.Drawing.Size(136, 24);
            this.resetODMatchROMButton.TabIndex = 5;
            this.resetODMatchROMButton.Text = "Reset - OD Match ROM";
            this.resetODMatchROMButton.Click += new System.EventHandler(this.resetODMatchROMButton_Click);
            // 
            // resetSkipROMbutton
            // 
            this.resetSkipROMbutton.Location = new System.Drawing.Point(8, 80);
            this.resetSkipROMbutton.Name = "resetSkipROMbutton";
            this.resetSkipROMbutton.Size = new System.Drawing.Size(136, 24);
            this.resetSkipROMbutton.TabIndex = 6;
            this.resetSkipROMbutton.Text = "Reset - Skip ROM";
            this.resetSkipROMbutton.Click += new System.EventHandler(this.resetSkipROMbutton_Click);
            // 
            // resetODSkipROMButton
            // 
            this.resetODSkipROMButton.Location = new System.Drawing.Point(152, 80);
            this.resetODSkipROMButton.Name = "resetODSkipROMButton";
            this.resetODSkipROMButton.Size = new System.Drawing.Size(136, 24);
            this.resetODSkipROMButton.TabIndex = 7;
            this.resetODSkipROMButton.Text = "Reset - OD Skip ROM";
            this.resetODSkipROMButton.Click += new System.EventHandler(this.resetODSkipROMButton_Click);
            // 
            // StatusBar
            // 
            this.StatusBar.Location = new System.Drawing.Point(0, 571);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.AdapterStatus,
            this.Status});
            this.StatusBar.ShowPanels = true;
            this.StatusBar.Size = new System.Drawing.Size(512, 22);
            this.StatusBar.TabIndex = 7;
            this.StatusBar.Text = "Normal";
            // 
            // AdapterStatus
            // 
            this.AdapterStatus.Name = "AdapterStatus";
            this.AdapterStatus.Text = "Adapter Not Loaded";
            this.AdapterStatus.Width = 200;
            // 
            // Status
            // 
            this.Status.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.Status.Name = "Status";
            this.Status.Text = "Normal";
            this.Status.Width = 295;
            // 
            // touchByteButton
            // 
            this.touchByteButton.Location = new System.Drawing.Point(8, 80);
            this.touchByteButton.Name = "touchByteButton";
            this.touchByteButton.Size = new System.Drawing.Size(88, 24);
            this.touchByteButton.TabIndex = 9;
            this.touchByteButton.Text = "Write Bytes";
            this.touchByteButton.Click += new System.EventHandler(this.touchByteButton_Click);
            // 
            // oneWireIOTextBox
            // 
            this.oneWireIOTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.oneWireIOTextBox.Font = new System.Drawing.Font("Courier New", 9F);
            this.oneWireIOTextBox.Location = new System.Drawing.Point(8, 393);
            this.oneWireIOTextBox.Name = "oneWireIOTextBox";
            this.oneWireIOTextBox.Size = new System.Drawing.Size(472, 143);
            this.oneWireIOTextBox.TabIndex = 0;
            this.oneWireIOTextBox.TabStop = false;
            this.oneWireIOTextBox.Text = "";
            this.oneWireIOTextBox.WordWrap = false;
            // 
            // readBytesCount
            // 
            this.readBytesCount.Font = new System.Drawing.Font("Courier New", 9F);
            this.readBytesCount.Location = new System.Drawing.Point(112, 48);
            this.readBytesCount.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.readBytesCount.Name = "readBytesCount";
            this.readBytesCount.Size = new System.Drawing.Size(48, 21);
            this.readBytesCount.TabIndex = 12;
            this.readBytesCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.readBytesCount.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // readBytesButton
            // 
            this.readBytesButton.Location = new System.Drawing.Point(8, 48);
            this.readBytesButton.Name = "readBytesButton";
            this.readBytesButton.Size = new System.Drawing.Size(88, 24);
            this.readBytesButton.TabIndex = 13;
            this.readBytesButton.Text = "Read Bytes";
            this.readBytesButton.Click += new System.EventHandler(this.readBytesButton_Click);
            // 
            // bytesTextBox
            // 
            this.bytesTextBox.Font = new System.Drawing.Font("Courier New", 9F);
            this.bytesTextBox.Location = new System.Drawing.Point(112, 80);
            this.bytesTextBox.MaxDropDownItems = 10;
            this.bytesTextBox.Name = "bytesTextBox";
            this.bytesTextBox.Size = new System.Drawing.Size(336, 23);
            this.bytesTextBox.TabIndex = 8;
            this.bytesTextBox.Text = "33 FF FF FF FF FF FF FF FF";
            this.bytesTextBox.DoubleClick += new System.EventHandler(this.bytesTextBox_DoubleClick);
            this.bytesTextBox.Click += new System.EventHandler(this.bytesTextBox_Click);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuScript,
            this.menuHelp});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemClearLog,
            this.menuItemCopyLog,
            this.menuItemSeparator,
            this.menuItemExit});
            this.menuFile.Text = "File";
            // 
            // menuItemClearLog
            // 
            this.menuItemClearLog.Index = 0;
            this.menuItemClearLog.Text = "Clear Log";
            this.menuItemClearLog.Click += new System.EventHandler(this.menuItemClearLog_Click);
            // 
            // menuItemCopyLog
            // 
            this.menuItemCopyLog.Index = 1;
            this.menuItemCopyLog.Text = "Copy Log to Clipboard";
            this.menuItemCopyLog.Click += new System.EventHandler(this.menuItemCopyLog_Click);
            // 
            // menuItemSeparator
            // 
            this.menuItemSeparator.Index = 2;
            this.menuItemSeparator.Text = "-";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Index = 3;
            this.menuItemExit.Text = "Exit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuScript
            // 
            this.menuScript.Index = 1;
            this.menuScript.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRunScript,
            this.menuItemSaveScript});
            this.menuScript.Text = "Script";
            // 
            // menuItemRunScript
            // 
            this.menuItemRunScript.Index = 0;
            this.menuItemRunScript.Text = "Run Script";
            this.menuItemRunScript.Click += new System.EventHandler(this.menuItemRunScript_Click);
            // 
            // menuItemSaveScript
            // 
            this.menuItemSaveScript.Index = 1;
            this.menuItemSaveScript.Text = "Save Script";
            this.menuItemSaveScript.Click += new System.EventHandler(this.menuItemSaveScript_Click);
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 2;
            this.menuHelp.Text = "Help";
            this.menuHelp.Click += new System.EventHandler(this.menuHelp_Click);
            // 
            // resetButton
            // 
            this.resetButton.Location = new System.Drawing.Point(8, 16);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(88, 24);
            this.resetButton.TabIndex = 2;
            this.resetButton.Text = "1-Wire Reset";
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // labelReadBytes
            // 
            this.labelReadBytes.Location = new System.Drawing.Point(168, 48);
            this.labelReadBytes.Name = "labelReadBytes";
            this.labelReadBytes.Size = new System.Drawing.Size(80, 24);
            this.labelReadBytes.TabIndex = 18;
            this.labelReadBytes.Text = "Number of Bytes to Read";
            this.labelReadBytes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelReadBytes.Click += new System.EventHandler(this.labelReadBytes_Click);
            // 
            // oneBitButton
            // 
            this.oneBitButton.Location = new System.Drawing.Point(256, 112);
            this.oneBitButton.Name = "oneBitButton";
            this.oneBitButton.Size = new System.Drawing.Size(88, 24);
            this.oneBitButton.TabIndex = 19;
            this.oneBitButton.Text = "Write 1 Bit";
            this.oneBitButton.Click += new System.EventHandler(this.oneBitButton_Click);
            // 
            // zeroBitButton
            // 
            this.zeroBitButton.Location = new System.Drawing.Point(360, 112);
            this.zeroBitButton.Name = "zeroBitButton";
            this.zeroBitButton.Size = new System.Drawing.Size(88, 24);
            this.zeroBitButton.TabIndex = 20;
            this.zeroBitButton.Text = "Write 0 Bit";
            this.zeroBitButton.Click += new System.EventHandler(this.zeroBitButton_Click);
            // 
            // ROMGroup
            // 
            this.ROMGroup.Controls.Add(this.labelSearchCommand);
            this.ROMGroup.Controls.Add(this.searchCommandText);
            this.ROMGroup.Controls.Add(this.resumeButton);
            this.ROMGroup.Controls.Add(this.readROMButton);
            this.ROMGroup.Controls.Add(this.searchROMNextButton);
            this.ROMGroup.Controls.Add(this.labelROM);
            this.ROMGroup.Controls.Add(this.textBoxROM);
            this.ROMGroup.Controls.Add(this.onewireSearchButton);
            this.ROMGroup.Controls.Add(this.resetODSkipROMButton);
            this.ROMGroup.Controls.Add(this.resetSkipROMbutton);
            this.ROMGroup.Controls.Add(this.resetODMatchROMButton);
            this.ROMGroup.Controls.Add(this.resetMatchROMButton);
            this.ROMGroup.Location = new System.Drawing.Point(8, 241);
            this.ROMGroup.Name = "ROMGroup";
            this.ROMGroup.Size = new System.Drawing.Size(472, 146);
            this.ROMGroup.TabIndex = 22;
            this.ROMGroup.TabStop = false;
            this.ROMGroup.Text = "ROM Level";
            // 
            // labelSearchCommand
            // 
            this.labelSearchCommand.Location = new System.Drawing.Point(328, 48);
            this.labelSearchCommand.Name = "labelSearchCommand";
            this.labelSearchCommand.Size = new System.Drawing.Size(56, 24);
            this.labelSearchCommand.TabIndex = 27;
            this.labelSearchCommand.Text = "Search Command";
            this.labelSearchCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // searchCommandText
            // 
            this.searchCommandText.Location = new System.Drawing.Point(392, 48);
            this.searchCommandText.Name = "searchCommandText";
            this.searchCommandText.Size = new System.Drawing.Size(32, 20);
            this.searchCommandText.TabIndex = 26;
            this.searchCommandText.Text = "F0";
            // 
            // resumeButton
            // 
            this.resumeButton.Location = new System.Drawing.Point(296, 80);
            this.resumeButton.Name = "resumeButton";
            this.resumeButton.Size = new System.Drawing.Size(136, 24);
            this.resumeButton.TabIndex = 25;
            this.resumeButton.Text = "Reset - Resume";
            this.resumeButton.Click += new System.EventHandler(this.resumeButton_Click);
            // 
            // readROMButton
            // 
            this.readROMButton.Location = new System.Drawing.Point(296, 112);
            this.readROMButton.Name = "readROMButton";
            this.readROMButton.Size = new System.Drawing.Size(136, 24);
            this.readROMButton.TabIndex = 24;
            this.readROMButton.Text = "Reset - Read ROM";
            this.readROMButton.Click += new System.EventHandler(this.readROMButton_Click);
            // 
            // searchROMNextButton
            // 
            this.searchROMNextButton.Location = new System.Drawing.Point(168, 48);
            this.searchROMNextButton.Name = "searchROMNextButton";
            this.searchROMNextButton.Size = new System.Drawing.Size(152, 24);
            this.searchROMNextButton.TabIndex = 23;
            this.searchROMNextButton.Text = "Reset - Search-ROM (next)";
            this.searchROMNextButton.Click += new System.EventHandler(this.searchROMNextButton_Click);
            // 
            // labelROM
            // 
            this.labelROM.Location = new System.Drawing.Point(8, 16);
            this.labelROM.Name = "labelROM";
            this.labelROM.Size = new System.Drawing.Size(240, 24);
            this.labelROM.TabIndex = 22;
            this.labelROM.Text = "ROM to use with ROM commands                  (auto filled with Search-ROM and" +
                " Read-ROM)";
            this.labelROM.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxROM
            // 
            this.textBoxROM.Location = new System.Drawing.Point(304, 16);
            this.textBoxROM.Name = "textBoxROM";
            this.textBoxROM.Size = new System.Drawing.Size(144, 20);
            this.textBoxROM.TabIndex = 12;
            this.textBoxROM.DoubleClick += new System.EventHandler(this.textBoxROM_DoubleClick);
            // 
            // strongPullupBitButton
            // 
            this.strongPullupBitButton.Location = new System.Drawing.Point(199, 147);
            this.strongPullupBitButton.Name = "strongPullupBitButton";
            this.strongPullupBitButton.Size = new System.Drawing.Size(136, 40);
            this.strongPullupBitButton.TabIndex = 3;
            this.strongPullupBitButton.Text = "Start Strong-Pullup after next Bit";
            this.strongPullupBitButton.Click += new System.EventHandler(this.strongPullupBitButton_Click);
            // 
            // setPowerNormalButton
            // 
            this.setPowerNormalButton.Location = new System.Drawing.Point(343, 147);
            this.setPowerNormalButton.Name = "setPowerNormalButton";
            this.setPowerNormalButton.Size = new System.Drawing.Size(104, 40);
            this.setPowerNormalButton.TabIndex = 2;
            this.setPowerNormalButton.Text = "Set Power Normal";
            this.setPowerNormalButton.Click += new System.EventHandler(this.setPowerNormalButton_Click);
            // 
            // strongPullupButton
            // 
            this.strongPullupButton.Location = new System.Drawing.Point(55, 147);
            this.strongPullupButton.Name = "strongPullupButton";
            this.strongPullupButton.Size = new System.Drawing.Size(136, 40);
            this.strongPullupButton.TabIndex = 1;
            this.strongPullupButton.Text = "Start Strong-Pullup after next Byte";
            this.strongPullupButton.Click += new System.EventHandler(this.strongPullupButton_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.setupTab);
            this.tabControl.Controls.Add(this.tabRaw);
            this.tabControl.Location = new System.Drawing.Point(8, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(496, 568);
            this.tabControl.TabIndex = 26;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // setupTab
            // 
            this.setupTab.Controls.Add(this.KeyGroup);
            this.setupTab.Controls.Add(this.DeviceGroup);
            this.setupTab.Controls.Add(this.AdapterGroup);
            this.setupTab.Location = new System.Drawing.Point(4, 22);
            this.setupTab.Name = "setupTab";
            this.setupTab.Size = new System.Drawing.Size(488, 542);
            this.setupTab.TabIndex = 2;
            this.setupTab.Text = "Setup";
            // 
            // KeyGroup
            // 
            this.KeyGroup.Controls.Add(this.logKey);
            this.KeyGroup.Location = new System.Drawing.Point(8, 152);
            this.KeyGroup.Name = "KeyGroup";
            this.KeyGroup.Size = new System.Drawing.Size(472, 240);
            this.KeyGroup.TabIndex = 6;
            this.KeyGroup.TabStop = false;
            this.KeyGroup.Text = "1-Wire Log Key";
            // 
            // logKey
            // 
            this.logKey.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.logKey.Font = new System.Drawing.Font("Courier New", 9F);
            this.logKey.Location = new System.Drawing.Point(16, 24);
            this.logKey.Name = "logKey";
            this.logKey.ReadOnly = true;
            this.logKey.Size = new System.Drawing.Size(432, 200);
            this.logKey.TabIndex = 2;
            this.logKey.TabStop = false;
            this.logKey.Text = "";
            this.logKey.WordWrap = false;
            // 
            // DeviceGroup
            // 
            this.DeviceGroup.Controls.Add(this.textOtherDevices);
            this.DeviceGroup.Controls.Add(this.refreshButton);
            this.DeviceGroup.Controls.Add(this.textDevice);
            this.DeviceGroup.Controls.Add(this.comboDeviceList);
            this.DeviceGroup.Controls.Add(this.checkSearchROM);
            this.DeviceGroup.Controls.Add(this.textOverdriveDirections);
            this.DeviceGroup.Controls.Add(this.textOverdrive);
            this.DeviceGroup.Controls.Add(this.comboOverdrive);
            this.DeviceGroup.Controls.Add(this.checkOverdrive);
            this.DeviceGroup.Controls.Add(this.textSkipROMWarning);
            this.DeviceGroup.Controls.Add(this.textSelectMethod);
            this.DeviceGroup.Controls.Add(this.comboSelectMethod);
            this.DeviceGroup.Controls.Add(this.checkResume);
            this.DeviceGroup.Location = new System.Drawing.Point(8, 152);
            this.DeviceGroup.Name = "DeviceGroup";
            this.DeviceGroup.Size = new System.Drawing.Size(472, 328);
            this.DeviceGroup.TabIndex = 1;
            this.DeviceGroup.TabStop = false;
            this.DeviceGroup.Text = "Device Selection Methods";
            this.DeviceGroup.Visible = false;
            // 
            // textOtherDevices
            // 
            this.textOtherDevices.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOtherDevices.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textOtherDevices.Location = new System.Drawing.Point(32, 280);
            this.textOtherDevices.Multiline = true;
            this.textOtherDevices.Name = "textOtherDevices";
            this.textOtherDevices.ReadOnly = true;
            this.textOtherDevices.Size = new System.Drawing.Size(320, 16);
            this.textOtherDevices.TabIndex = 46;
            this.textOtherDevices.Text = "(0) non-DS2431 Devices found on network";
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(280, 240);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(112, 32);
            this.refreshButton.TabIndex = 45;
            this.refreshButton.Text = "Refresh Selection";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // textDevice
            // 
            this.textDevice.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textDevice.Location = new System.Drawing.Point(32, 232);
            this.textDevice.Multiline = true;
            this.textDevice.Name = "textDevice";
            this.textDevice.ReadOnly = true;
            this.textDevice.Size = new System.Drawing.Size(184, 16);
            this.textDevice.TabIndex = 44;
            this.textDevice.Text = "DS2431 Device Selection";
            // 
            // comboDeviceList
            // 
            this.comboDeviceList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDeviceList.Location = new System.Drawing.Point(32, 248);
            this.comboDeviceList.Name = "comboDeviceList";
            this.comboDeviceList.Size = new System.Drawing.Size(208, 21);
            this.comboDeviceList.TabIndex = 43;
            this.comboDeviceList.SelectedIndexChanged += new System.EventHandler(this.comboDeviceList_SelectedIndexChanged);
            // 
            // checkSearchROM
            // 
            this.checkSearchROM.Checked = true;
            this.checkSearchROM.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkSearchROM.Location = new System.Drawing.Point(32, 200);
            this.checkSearchROM.Name = "checkSearchROM";
            this.checkSearchROM.Size = new System.Drawing.Size(408, 32);
            this.checkSearchROM.TabIndex = 42;
            this.checkSearchROM.Text = "Use Search-ROM to find first available DS2431 (Recommended)";
            this.checkSearchROM.CheckedChanged += new System.EventHandler(this.checkSearchROM_CheckedChanged);
            // 
            // textOverdriveDirections
            // 
            this.textOverdriveDirections.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOverdriveDirections.Location = new System.Drawing.Point(216, 152);
            this.textOverdriveDirections.Multiline = true;
            this.textOverdriveDirections.Name = "textOverdriveDirections";
            this.textOverdriveDirections.ReadOnly = true;
            this.textOverdriveDirections.Size = new System.Drawing.Size(232, 40);
            this.textOverdriveDirections.TabIndex = 41;
            this.textOverdriveDirections.Text = "Overdrive selection will only be done once to get device into overdrive";
            this.textOverdriveDirections.Visible = false;
            // 
            // textOverdrive
            // 
            this.textOverdrive.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textOverdrive.Location = new System.Drawing.Point(32, 144);
            this.textOverdrive.Multiline = true;
            this.textOverdrive.Name = "textOverdrive";
            this.textOverdrive.ReadOnly = true;
            this.textOverdrive.Size = new System.Drawing.Size(96, 16);
            this.textOverdrive.TabIndex = 40;
            this.textOverdrive.Text = "Overdrive Selection";
            this.textOverdrive.Visible = false;
            // 
            // comboOverdrive
            // 
            this.comboOverdrive.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboOverdrive.Items.AddRange(new object[] {
            "Overdrive Match-ROM",
            "Overdrive Skip-ROM"});
            this.comboOverdrive.Location = new System.Drawing.Point(32, 160);
            this.comboOverdrive.Name = "comboOverdrive";
            this.comboOverdrive.Size = new System.Drawing.Size(152, 21);
            this.comboOverdrive.TabIndex = 39;
            this.comboOverdrive.Visible = false;
            this.comboOverdrive.SelectedIndexChanged += new System.EventHandler(this.comboOverdrive_SelectedIndexChanged);
            // 
            // checkOverdrive
            // 
            this.checkOverdrive.Location = new System.Drawing.Point(32, 112);
            this.checkOverdrive.Name = "checkOverdrive";
            this.checkOverdrive.Size = new System.Drawing.Size(248, 24);
            this.checkOverdrive.TabIndex = 38;
            this.checkOverdrive.Text = "Use \'Overdrive\' speed when possible";
            this.checkOverdrive.CheckedChanged += new System.EventHandler(this.checkOverdrive_CheckedChanged);
            // 
            // textSkipROMWarning
            // 
            this.textSkipROMWarning.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textSkipROMWarning.Location = new System.Drawing.Point(152, 48);
            this.textSkipROMWarning.Multiline = true;
            this.textSkipROMWarning.Name = "textSkipROMWarning";
            this.textSkipROMWarning.ReadOnly = true;
            this.textSkipROMWarning.Size = new System.Drawing.Size(312, 24);
            this.textSkipROMWarning.TabIndex = 37;
            this.textSkipROMWarning.Text = "WARNING, use SKIP-ROM only on networks with only 1 device!";
            // 
            // textSelectMethod
            // 
            this.textSelectMethod.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textSelectMethod.Location = new System.Drawing.Point(32, 24);
            this.textSelectMethod.Multiline = true;
            this.textSelectMethod.Name = "textSelectMethod";
            this.textSelectMethod.ReadOnly = true;
            this.textSelectMethod.Size = new System.Drawing.Size(120, 16);
            this.textSelectMethod.TabIndex = 31;
            this.textSelectMethod.Text = "ROM Selection Method";
            // 
            // comboSelectMethod
            // 
            this.comboSelectMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSelectMethod.Items.AddRange(new object[] {
            "Match-ROM",
            "Skip-ROM"});
            this.comboSelectMethod.Location = new System.Drawing.Point(32, 40);
            this.comboSelectMethod.Name = "comboSelectMethod";
            this.comboSelectMethod.Size = new System.Drawing.Size(104, 21);
            this.comboSelectMethod.TabIndex = 30;
            this.comboSelectMethod.SelectedIndexChanged += new System.EventHandler(this.comboSelectMethod_SelectedIndexChanged);
            // 
            // checkResume
            // 
            this.checkResume.Location = new System.Drawing.Point(32, 80);
            this.checkResume.Name = "checkResume";
            this.checkResume.Size = new System.Drawing.Size(248, 24);
            this.checkResume.TabIndex = 0;
            this.checkResume.Text = "Use \'Resume\' command when possible";
            // 
            // AdapterGroup
            // 
            this.AdapterGroup.Controls.Add(this.autoOpenCheck);
            this.AdapterGroup.Controls.Add(this.textStatus);
            this.AdapterGroup.Controls.Add(this.textAdapterOpen);
            this.AdapterGroup.Controls.Add(this.buttonOpenAdapter);
            this.AdapterGroup.Controls.Add(this.portCombo);
            this.AdapterGroup.Controls.Add(this.textAdapterPartNum);
            this.AdapterGroup.Controls.Add(this.textPort);
            this.AdapterGroup.Controls.Add(this.textPartNumber);
            this.AdapterGroup.Controls.Add(this.textAdapterType);
            this.AdapterGroup.Controls.Add(this.adapterCombo);
            this.AdapterGroup.Location = new System.Drawing.Point(8, 8);
            this.AdapterGroup.Name = "AdapterGroup";
            this.AdapterGroup.Size = new System.Drawing.Size(472, 136);
            this.AdapterGroup.TabIndex = 0;
            this.AdapterGroup.TabStop = false;
            this.AdapterGroup.Text = "1-Wire Adapter";
            // 
            // autoOpenCheck
            // 
            this.autoOpenCheck.Location = new System.Drawing.Point(376, 88);
            this.autoOpenCheck.Name = "autoOpenCheck";
            this.autoOpenCheck.Size = new System.Drawing.Size(88, 24);
            this.autoOpenCheck.TabIndex = 37;
            this.autoOpenCheck.Text = "Auto-Open";
            // 
            // textStatus
            // 
            this.textStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textStatus.Location = new System.Drawing.Point(184, 80);
            this.textStatus.Multiline = true;
            this.textStatus.Name = "textStatus";
            this.textStatus.ReadOnly = true;
            this.textStatus.Size = new System.Drawing.Size(96, 16);
            this.textStatus.TabIndex = 36;
            this.textStatus.Text = "Status";
            // 
            // textAdapterOpen
            // 
            this.textAdapterOpen.BackColor = System.Drawing.SystemColors.HighlightText;
            this.textAdapterOpen.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAdapterOpen.ForeColor = System.Drawing.Color.Yellow;
            this.textAdapterOpen.Location = new System.Drawing.Point(184, 96);
            this.textAdapterOpen.Multiline = true;
            this.textAdapterOpen.Name = "textAdapterOpen";
            this.textAdapterOpen.ReadOnly = true;
            this.textAdapterOpen.Size = new System.Drawing.Size(168, 16);
            this.textAdapterOpen.TabIndex = 35;
            // 
            // buttonOpenAdapter
            // 
            this.buttonOpenAdapter.Location = new System.Drawing.Point(32, 80);
            this.buttonOpenAdapter.Name = "buttonOpenAdapter";
            this.buttonOpenAdapter.Size = new System.Drawing.Size(120, 32);
            this.buttonOpenAdapter.TabIndex = 34;
            this.buttonOpenAdapter.Text = "Open Adapter/Port";
            this.buttonOpenAdapter.Click += new System.EventHandler(this.buttonOpenAdapter_Click);
            // 
            // portCombo
            // 
            this.portCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.portCombo.Location = new System.Drawing.Point(280, 40);
            this.portCombo.Name = "portCombo";
            this.portCombo.Size = new System.Drawing.Size(96, 21);
            this.portCombo.TabIndex = 33;
            // 
            // textAdapterPartNum
            // 
            this.textAdapterPartNum.BackColor = System.Drawing.SystemColors.HighlightText;
            this.textAdapterPartNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAdapterPartNum.Location = new System.Drawing.Point(152, 40);
            this.textAdapterPartNum.Multiline = true;
            this.textAdapterPartNum.Name = "textAdapterPartNum";
            this.textAdapterPartNum.ReadOnly = true;
            this.textAdapterPartNum.Size = new System.Drawing.Size(96, 16);
            this.textAdapterPartNum.TabIndex = 32;
            this.textAdapterPartNum.TextChanged += new System.EventHandler(this.textAdapterPartNum_TextChanged);
            // 
            // textPort
            // 
            this.textPort.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textPort.Location = new System.Drawing.Point(280, 24);
            this.textPort.Multiline = true;
            this.textPort.Name = "textPort";
            this.textPort.ReadOnly = true;
            this.textPort.Size = new System.Drawing.Size(96, 16);
            this.textPort.TabIndex = 31;
            this.textPort.Text = "Adapter Port";
            // 
            // textPartNumber
            // 
            this.textPartNumber.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textPartNumber.Location = new System.Drawing.Point(152, 24);
            this.textPartNumber.Multiline = true;
            this.textPartNumber.Name = "textPartNumber";
            this.textPartNumber.ReadOnly = true;
            this.textPartNumber.Size = new System.Drawing.Size(96, 16);
            this.textPartNumber.TabIndex = 30;
            this.textPartNumber.Text = "Adapter Part #";
            // 
            // textAdapterType
            // 
            this.textAdapterType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textAdapterType.Location = new System.Drawing.Point(32, 24);
            this.textAdapterType.Multiline = true;
            this.textAdapterType.Name = "textAdapterType";
            this.textAdapterType.ReadOnly = true;
            this.textAdapterType.Size = new System.Drawing.Size(96, 16);
            this.textAdapterType.TabIndex = 29;
            this.textAdapterType.Text = "Adapter Port Type";
            // 
            // adapterCombo
            // 
            this.adapterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.adapterCombo.Items.AddRange(new object[] {
            "USB",
            "Serial (COM)",
            "Parallel (LPT)"});
            this.adapterCombo.Location = new System.Drawing.Point(32, 40);
            this.adapterCombo.Name = "adapterCombo";
            this.adapterCombo.Size = new System.Drawing.Size(104, 21);
            this.adapterCombo.TabIndex = 0;
            this.adapterCombo.SelectedIndexChanged += new System.EventHandler(this.adapterCombo_SelectedIndexChanged);
            // 
            // tabRaw
            // 
            this.tabRaw.Controls.Add(this.lowLevelBox);
            this.tabRaw.Controls.Add(this.oneWireIOTextBox);
            this.tabRaw.Controls.Add(this.ROMGroup);
            this.tabRaw.Location = new System.Drawing.Point(4, 22);
            this.tabRaw.Name = "tabRaw";
            this.tabRaw.Size = new System.Drawing.Size(488, 542);
            this.tabRaw.TabIndex = 1;
            this.tabRaw.Text = "1-Wire Communication";
            // 
            // lowLevelBox
            // 
            this.lowLevelBox.Controls.Add(this.button12VPulse);
            this.lowLevelBox.Controls.Add(this.checkBoxHideLog);
            this.lowLevelBox.Controls.Add(this.repeatScriptCount);
            this.lowLevelBox.Controls.Add(this.buttonRepeatScript);
            this.lowLevelBox.Controls.Add(this.buttonPOR);
            this.lowLevelBox.Controls.Add(this.button7VPulse);
            this.lowLevelBox.Controls.Add(this.readBitButton);
            this.lowLevelBox.Controls.Add(this.comboSpeed);
            this.lowLevelBox.Controls.Add(this.resetButton);
            this.lowLevelBox.Controls.Add(this.labelReadBytes);
            this.lowLevelBox.Controls.Add(this.readBytesButton);
            this.lowLevelBox.Controls.Add(this.readBytesCount);
            this.lowLevelBox.Controls.Add(this.bytesTextBox);
            this.lowLevelBox.Controls.Add(this.touchByteButton);
            this.lowLevelBox.Controls.Add(this.oneBitButton);
            this.lowLevelBox.Controls.Add(this.zeroBitButton);
            this.lowLevelBox.Controls.Add(this.strongPullupButton);
            this.lowLevelBox.Controls.Add(this.strongPullupBitButton);
            this.lowLevelBox.Controls.Add(this.setPowerNormalButton);
            this.lowLevelBox.Controls.Add(this.labelPowerDelivery);
            this.lowLevelBox.Location = new System.Drawing.Point(8, 8);
            this.lowLevelBox.Name = "lowLevelBox";
            this.lowLevelBox.Size = new System.Drawing.Size(472, 227);
            this.lowLevelBox.TabIndex = 26;
            this.lowLevelBox.TabStop = false;
            this.lowLevelBox.Text = "+";
            // 
            // checkBoxHideLog
            // 
            this.checkBoxHideLog.AutoSize = true;
            this.checkBoxHideLog.Location = new System.Drawing.Point(397, 40);
            this.checkBoxHideLog.Name = "checkBoxHideLog";
            this.checkBoxHideLog.Size = new System.Drawing.Size(69, 17);
            this.checkBoxHideLog.TabIndex = 26;
            this.checkBoxHideLog.Text = "Hide Log";
            this.checkBoxHideLog.UseVisualStyleBackColor = true;
            this.checkBoxHideLog.CheckedChanged += new System.EventHandler(this.checkBoxHideLog_CheckedChanged);
            // 
            // repeatScriptCount
            // 
            this.repeatScriptCount.Font = new System.Drawing.Font("Courier New", 9F);
            this.repeatScriptCount.Location = new System.Drawing.Point(419, 13);
            this.repeatScriptCount.Maximum = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.repeatScriptCount.Name = "repeatScriptCount";
            this.repeatScriptCount.Size = new System.Drawing.Size(48, 21);
            this.repeatScriptCount.TabIndex = 25;
            this.repeatScriptCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.repeatScriptCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonRepeatScript
            // 
            this.buttonRepeatScript.Enabled = false;
            this.buttonRepeatScript.Location = new System.Drawing.Point(296, 13);
            this.buttonRepeatScript.Name = "buttonRepeatScript";
            this.buttonRepeatScript.Size = new System.Drawing.Size(117, 24);
            this.buttonRepeatScript.TabIndex = 24;
            this.buttonRepeatScript.Text = "Repeat Last Script";
            this.buttonRepeatScript.Click += new System.EventHandler(this.buttonRepeatScript_Click);
            // 
            // buttonPOR
            // 
            this.buttonPOR.Location = new System.Drawing.Point(199, 190);
            this.buttonPOR.Name = "buttonPOR";
            this.buttonPOR.Size = new System.Drawing.Size(136, 24);
            this.buttonPOR.TabIndex = 23;
            this.buttonPOR.Text = "POR (1 second)";
            this.buttonPOR.Click += new System.EventHandler(this.buttonPOR_Click);
            // 
            // button7VPulse
            // 
            this.button7VPulse.Location = new System.Drawing.Point(55, 190);
            this.button7VPulse.Name = "button7VPulse";
            this.button7VPulse.Size = new System.Drawing.Size(136, 24);
            this.button7VPulse.TabIndex = 22;
            this.button7VPulse.Text = "7V Pulse (100ms)";
            this.button7VPulse.Click += new System.EventHandler(this.button7VPulse_Click);
            // 
            // labelPowerDelivery
            // 
            this.labelPowerDelivery.Location = new System.Drawing.Point(6, 147);
            this.labelPowerDelivery.Name = "labelPowerDelivery";
            this.labelPowerDelivery.Size = new System.Drawing.Size(55, 32);
            this.labelPowerDelivery.TabIndex = 21;
            this.labelPowerDelivery.Text = "Power Delivery:";
            this.labelPowerDelivery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // readBitButton
            // 
            this.readBitButton.Location = new System.Drawing.Point(254, 48);
            this.readBitButton.Name = "readBitButton";
            this.readBitButton.Size = new System.Drawing.Size(88, 24);
            this.readBitButton.TabIndex = 19;
            this.readBitButton.Text = "Read Bit";
            this.readBitButton.Click += new System.EventHandler(this.readBitButton_Click);
            // 
            // comboSpeed
            // 
            this.comboSpeed.Items.AddRange(new object[] {
            "Speed - Standard",
            "Speed - Overdrive"});
            this.comboSpeed.Location = new System.Drawing.Point(112, 16);
            this.comboSpeed.Name = "comboSpeed";
            this.comboSpeed.Size = new System.Drawing.Size(168, 21);
            this.comboSpeed.TabIndex = 3;
            this.comboSpeed.SelectedIndexChanged += new System.EventHandler(this.comboSpeed_SelectedIndexChanged);
            // 
            // button12VPulse
            // 
            this.button12VPulse.Location = new System.Drawing.Point(343, 190);
            this.button12VPulse.Name = "button12VPulse";
            this.button12VPulse.Size = new System.Drawing.Size(104, 24);
            this.button12VPulse.TabIndex = 27;
            this.button12VPulse.Text = "12V 1-Wire Pulse";
            this.button12VPulse.Click += new System.EventHandler(this.button12VPulse_Click);
            // 
            // OneWireIO
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(512, 593);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.StatusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(424, 450);
            this.Name = "OneWireIO";
            this.Text = "DS2431 Evaluation Program";
            this.Load += new System.EventHandler(this.OneWireIO_Load);
            this.Resize += new System.EventHandler(this.OneWireIO_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.AdapterStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.readBytesCount)).EndInit();
            this.ROMGroup.ResumeLayout(false);
            this.ROMGroup.PerformLayout();
            this.tabControl.ResumeLayout(false);
            this.setupTab.ResumeLayout(false);
            this.KeyGroup.ResumeLayout(false);
            this.DeviceGroup.ResumeLayout(false);
            this.DeviceGroup.PerformLayout();
            this.AdapterGroup.ResumeLayout(false);
            this.AdapterGroup.PerformLayout();
            this.tabRaw.ResumeLayout(false);
            this.lowLevelBox.ResumeLayout(false);
            this.lowLevelBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.repeatScriptCount)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region UI Event handlers

        ///
        /// The main entry point for the application.
        /// 
        [STAThread]
        static void Main()
        {
            // Main is marked STAThread, which Windows Forms needs for the clipboard and the file
            // dialogs used by the menus.
            Application.Run(new OneWireIO());
        }

        /// <summary>
        /// Sends a reset at standard speed, then 69h, then switches to overdrive and sends the
        /// eight ROM bytes from the ROM box. Speed changes go through comboSpeed, whose handler
        /// sets the adapter speed and logs the tag.
        /// </summary>
        private void resetODMatchROMButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region comments
                // An empty string makes statusWrite end the current log line, so the comment and
                // the traffic after it start on a fresh line.
                statusWrite("", TX_COLOR);
                statusWrite("// Overdrive Match ROM, FORMAT: 69h (command), change to overdrive, " +
                    "Registration Number (8 bytes)", COMMENT_COLOR);
                #endregion

                // Setting SelectedIndex raises comboSpeed_SelectedIndexChanged only when the index
                // actually changes; if it is already 0, the adapter is assumed to be at standard
                // speed already.
                comboSpeed.SelectedIndex = 0;
                if (OWReset())
                {
                    adapter.PutByte(0x69);
                    statusWrite("69 ", TX_COLOR);
                    comboSpeed.SelectedIndex = 1;
                    // FromHex ignores spaces and other non-hex characters, so "2F B1 36 07 00 00
                    // 00 03" and "2FB13607000000003" give the same bytes; anything other than
                    // eight bytes shows the warning and stops.
                    byte[] data = FromHex(textBoxROM.Text);
                    if (data.Length != 8)
                    {
                        MessageBox.Show("WARNING, There must be 8 hex bytes in the ROM text box " +
                            "to use Match-ROM." + Environment.NewLine + "For example: 2F B1 36 07 00 00 00 03.",
                            AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    adapter.DataBlock(data, 0, 8);
                    statusWrite(ToHex(data, 0, 8), TX_COLOR);
                    statusWrite("", RX_COLOR);
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Reset, 55h, then the eight ROM bytes at whatever speed the speed combo currently
        /// selects.
        /// </summary>
        private void resetMatchROMButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region comments
                statusWrite("", TX_COLOR);
                statusWrite("// Match ROM, FORMAT: 55h (command), Registration Number (8 bytes)", COMMENT_COLOR);
                #endregion

                // The command is sent only when OWReset saw a presence or alarm response; with no
                // device only the R N line appears.
                if (OWReset())
                {
                    adapter.PutByte(0x55);
                    statusWrite("55 ", TX_COLOR);
                    byte[] data = FromHex(textBoxROM.Text);
                    if (data.Length != 8)
                    {
                        MessageBox.Show("WARNING, There must be 8 hex bytes in the ROM text box " +
                            "to use Match-ROM." + Environment.NewLine + "For example: 2F B1 36 07 00 00 00 03.",
                            AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    adapter.DataBlock(data, 0, 8);
                    statusWrite(ToHex(data, 0, 8), TX_COLOR);
                    statusWrite("", RX_COLOR);
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Reset followed by CCh only; no ROM is needed, so the ROM box is not read.
        /// </summary>
        private void resetSkipROMbutton_Click(object sender, System.EventArgs e)
        {
            try
            {
                #region comments
                statusWrite("", TX_COLOR);
                statusWrite("// Skip-ROM, FORMAT: CCh (command)", COMMENT_COLOR);
                #endregion

                if (OWReset())
                {
                    adapter.PutByte(0xCC);
                    statusWrite("CC ", TX_COLOR);
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }

        ///
        /// Get Reset clicked event handler.
        /// 
        public bool OWReset()
        {
            // Logs the speed tag taken from comboSpeed rather than from the adapter, then R,
            // resets, and logs P or N. It returns true only for a presence or alarm result. Any
            // exception, including one from a missing adapter, is logged and gives false, so
            // callers send nothing after it.
            try
            {
                statusWrite("", TX_COLOR);
                #region Comments

                if (comboSpeed.SelectedIndex == 1) statusWrite("<OVR> ", TX_COLOR);
                else statusWrite("<STD> ", TX_COLOR);
                statusWrite("R", TX_COLOR);
                #endregion
                // do reset
                DalSemi.OneWire.Adapter.OWResetResult presence = adapter.Reset();

                // An alarm result also means at least one device answered, so it is treated like a
                // plain presence.
                if (presence == OWResetResult.OW_RESET_PRESENCE ||
                    presence == OWResetResult.OW_RESET_ALARM)
                {
                    #region Comments
                    statusWrite("P ", RX_COLOR);
                    #endregion
                    return true;
                }
                else
                {
                    #region Comments
                    statusWrite("N ", RX_COLOR);
                    #endregion
                    return false;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
                return false;
            }

        }

        /// <summary>
        /// Reset at standard speed, 3Ch, then the speed combo moves to overdrive so later traffic
        /// from this tab goes out at overdrive speed.
        /// </summary>
        private void resetODSkipROMButton_Click(object sender, System.EventArgs e)
        {

            try
            {
                #region comments
                statusWrite("", TX_COLOR);
                statusWrite("// Overdrive Skip-ROM, FORMAT: 3Ch (command), change to overdrive", COMMENT_COLOR);
                #endregion

                comboSpeed.SelectedIndex = 0;
                if (OWReset())
                {
                    adapter.PutByte(0x3C);
                    statusWrite("3C ", TX_COLOR);
                    comboSpeed.SelectedIndex = 1;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Starts a fresh search with the first byte of the search command box as the command;
        /// extra bytes in the box are ignored.
        /// </summary>
        private void onewireSearchButton_Click(object sender, System.EventArgs e)
        {
            byte[] cmd = FromHex(searchCommandText.Text);
            if (cmd.Length < 1)
            {
                MessageBox.Show("WARNING, There must be a Search Command in the search command text box." +
                    Environment.NewLine + "Typical choices are: F0 or EC.",
                    AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            statusWrite("", COMMENT_COLOR);
            // The second argument only picks the <OVR> or <STD> tag written to the log; OWSearch
            // does not change the adapter speed.
            if (OWSearch(true, (comboSpeed.SelectedIndex == 1), cmd[0]))
            {
                // On success the found ROM becomes the ROM used by the Match ROM and Overdrive
                // Match ROM buttons.
                textBoxROM.Text = ToHex(ROM_NO, 0, 8);
            }

        }

        /// <summary>
        /// Puts the typed command at the top of the recent list when it is new, then writes each
        /// parsed byte with PutByte, logging it before sending.
        /// </summary>
        private void touchByteButton_Click(object sender, System.EventArgs e)
        {
            bytesTextBox.Text = bytesTextBox.Text.Trim();
            // Contains compares whole strings, so "33 FF" and "33FF" are stored as two entries
            // even though both send the same bytes.
            if (!bytesTextBox.Items.Contains(bytesTextBox.Text))
            {
                bytesTextBox.Items.Insert(0, bytesTextBox.Text);
            }

            try
            {
                if (bytesTextBox.Text.Length > 0)
                {
                    byte[] nums = FromHex(bytesTextBox.Text);

                    for (int i = 0; i < nums.Length; i++)
                    {
                        statusWrite(nums[i].ToString("X2") + " ", TX_COLOR);
                        adapter.PutByte(nums[i]);
                        // The pull-up was armed before this byte, so <SP_ON> is logged after the
                        // first byte only and the flag is cleared.
                        if (afterbyte)
                        {
                            statusWrite("<SP_ON> ", TX_COLOR);
                            afterbyte = false;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Same recent-list handling as Write Bytes, but it checks for a missing adapter, forces
        /// regular speed, resets, and logs through addText in fixed colors. The byte array is
        /// logged once before DataBlock under Send and again after it under Recv.
        /// </summary>
        private void resetTouchBytesButton_Click(object sender, System.EventArgs e)
        {
            bytesTextBox.Text = bytesTextBox.Text.Trim();
            if (!bytesTextBox.Items.Contains(bytesTextBox.Text))
            {
                bytesTextBox.Items.Insert(0, bytesTextBox.Text);
            }

            if (adapter != null)
            {
                try
                {
                    {
                        // do reset
                        adapter.Speed = OWSpeed.SPEED_REGULAR;
                        addText("Reset: " + adapter.Speed + " - " + adapter.Reset(), Color.Blue);

                        if (bytesTextBox.Text.Length > 0)
                        {
                            byte[] nums = FromHex(bytesTextBox.Text);

                            // write and read these bytes
                            addText("Send: " + adapter.Speed, Color.Green);
                            addText(ToHex(nums, 0, nums.Length), Color.Green);
                            adapter.DataBlock(nums, 0, nums.Length);

                            // display results
                            addText("Recv: " + adapter.Speed, Color.Black);
                            addText(ToHex(nums, 0, nums.Length), Color.Black);
                        }
                    }

                }
                catch (Exception ex)
                {
                    addText("Failure: " + ex.Message + "\n" + ex.StackTrace + "\n" + (ex.InnerException != null ? ex.InnerException.Message : ""), Color.Red);
                }
            }
            else
            {
                addText("No Adapter", Color.Red);
            }

        }

        private void odResetTouchBytes_Click(object sender, System.EventArgs e)
        {

        }

        private void readBytesButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                int data;
                // The count comes from a control limited to 0 through 256; 0 reads nothing.
                for (int i = 0; i < readBytesCount.Value; i++)
                {
                    data = adapter.GetByte();
                    statusWrite("[" + data.ToString("X2") + "] ", RX_COLOR);
                    if (afterbyte)
                    {
                        statusWrite("<SP_ON> ", TX_COLOR);
                        afterbyte = false;
                    }
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }

        /// <summary>
        /// Appends a whole line in the given color, scrolls to it, then moves focus back to the
        /// command box and selects its text so the next typing replaces the command. Unlike
        /// statusWrite it ignores hide_log_mode and mask_scroll.
        /// </summary>
        private void addText(string text, Color col)
        {
            try
            {
                oneWireIOTextBox.SelectionColor = col;
                oneWireIOTextBox.AppendText(text + Environment.NewLine);
                oneWireIOTextBox.Focus();
                oneWireIOTextBox.ScrollToCaret();
                bytesTextBox.Focus();
                bytesTextBox.SelectAll();
            }
            catch (Exception ex)
            {
                System.Console.Out.WriteLine(ex);
            }
        }

        /// <summary>
        /// An empty string appends only a line break and leaves colors alone. Other text is written
        /// in the given color, on yellow for errors and white otherwise, followed by a line break
        /// only while newline is still true. Exceptions from the text box go to the console so
        /// logging never breaks a transfer.
        /// </summary>
        private void statusWrite(string str, Color col)
        {
            if (hide_log_mode)
                return;
            try
            {
                if (str.Length == 0)
                {
                    oneWireIOTextBox.AppendText(Environment.NewLine);
                }
                else
                {
                    oneWireIOTextBox.SelectionColor = col;
                    
                    // make it more visible if its an error
                    if (col == ERROR_COLOR)
                        oneWireIOTextBox.SelectionBackColor = System.Drawing.Color.Yellow;
                    else
                        oneWireIOTextBox.SelectionBackColor = System.Drawing.Color.White;

                    if (newline)
                        oneWireIOTextBox.AppendText(str + Environment.NewLine);
                    else
                       oneWireIOTextBox.AppendText(str);

                    // use scroll lock
                    if (!mask_scroll)
                    {
                        oneWireIOTextBox.Focus();
                        oneWireIOTextBox.ScrollToCaret();
                    }

                    newline = false;
                }
            }
            catch (Exception ex)
            {
                System.Console.Out.WriteLine(ex);
            }
        }

        /// <summary>
        /// Always appends a line break, so an empty string produces a blank line, where statusWrite
        /// would only end the current line.
        /// </summary>
        private void statusWriteLN(string str, Color col)
        {
            if (hide_log_mode)
                return;
            try
            {
                oneWireIOTextBox.SelectionColor = col;

                // make it more visible if its an error
                if (col == ERROR_COLOR)
                    oneWireIOTextBox.SelectionBackColor = System.Drawing.Color.Yellow;
                else
                    oneWireIOTextBox.SelectionBackColor = System.Drawing.Color.White;

                oneWireIOTextBox.AppendText(str + Environment.NewLine);

                // use scroll lock
                if (!mask_scroll)
                {
                    oneWireIOTextBox.Focus();
                    oneWireIOTextBox.ScrollToCaret();
                }

                newline = false;
            }
            catch (Exception ex)
            {
                System.Console.Out.WriteLine(ex);
            }
        }

        private void clearTextButton_Click(object sender, System.EventArgs e)
        {

        }

        private void pureDS9097U_Click(object sender, System.EventArgs e)
        {
        }

        private void DS9097U_Click(object sender, System.EventArgs e)
        {
        }

        private void DS1410E_Click(object sender, System.EventArgs e)
        {
        }

        private void DS9490_Click(object sender, System.EventArgs e)
        {
        }

        private void DS9097E_Click(object sender, System.EventArgs e)
        {
        }

        // ----- SET various Adapter stuff -----
        private void setAdapter(String adapterName, String portName)
        {
            // Closes any current adapter, gets one from AccessProvider by name and port, claims
            // exclusive use with BeginExclusive, and then runs a fixed series of resets and 3Ch
            // bytes at both speeds, ending at overdrive speed. On failure it logs to the console
            // and the window, disposes any partly opened adapter and leaves the field null.
            try
            {
                // check for already probided
                if (adapter != null)
                {
                    adapter.EndExclusive();
                    adapter.Dispose();
                    adapter = null;
                }

                // get the adapter object
                adapter = DalSemi.OneWire.AccessProvider.GetAdapter(adapterName, portName);

                // check for good adapter
                if (adapter != null)
                {
                    // update status
                    AdapterStatus.Text = adapter.ToString();

                    // of the adapter
                    adapter.BeginExclusive(true);

                    // get the most robust comm
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                    adapter.Reset();
                    adapter.PutByte(0x3c);
                    adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                    adapter.PutByte(0x3c);
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                    adapter.Reset();
                    adapter.PutByte(0x3c);
                    adapter.PutByte(0x3c);
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                    adapter.Reset();
                    adapter.PutByte(0x3c);
                    adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to set adapter: " + e.Message);
                Console.WriteLine("StackTrace = " + e.StackTrace);
                addText("Failure: " + e.Message + "\n" + e.StackTrace + "\n" + (e.InnerException != null ? e.InnerException.Message : ""), Color.Red);
                AdapterStatus.Text = "Not Loaded";

                if (adapter != null)
                    adapter.Dispose();
                adapter = null;
            }

        }

        ///
        /// Get Exit clicked event handler.
        /// 
        private void menuItemExit_Click(object sender, System.EventArgs e)
        {
            // Closing the main form ends Application.Run and disposes the form, and Dispose saves
            // the settings to the registry.
            Close();
        }

        ///
        /// Get Reset clicked event handler.
        /// 
        private void resetButton_Click(object sender, System.EventArgs e)
        {
            // The result is not used here; OWReset already logged P or N.
            OWReset();
        }

        ///
        /// Get Overdrive Reset clicked event handler.
        /// 
        private void odResetButton_Click(object sender, System.EventArgs e)
        {
            // Sets overdrive speed and logs a reset and its result through addText; unlike most
            // handlers it checks for a missing adapter first.
            if (adapter != null)
            {
                try
                {

                    adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                    addText("Reset: " + adapter.Speed + " - " + adapter.Reset(), Color.Blue);

                }
                catch (Exception ex)
                {
                    addText("Failure: " + ex.Message + "\n" + ex.StackTrace + "\n" + (ex.InnerException != null ? ex.InnerException.Message : ""), Color.Red);
                }
            }
            else
            {
                addText("No Adapter", Color.Red);
            }
        }

        /// <summary>
        /// Writes a 0 bit. A pull-up armed for after the next bit takes effect here, so
        /// &lt;SP_ON&gt; is logged once and the flag cleared.
        /// </summary>
        private void zeroBitButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                adapter.PutBit(false);
                statusWrite("0 ", TX_COLOR);
                if (afterbit)
                {
                    statusWrite("<SP_ON> ", TX_COLOR);
                    afterbit = false;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Same as the 0-bit handler but writes a 1.
        /// </summary>
        private void oneBitButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                adapter.PutBit(true);
                statusWrite("1 ", TX_COLOR);
                if (afterbit)
                {
                    statusWrite("<SP_ON> ", TX_COLOR);
                    afterbit = false;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }

        private void menuItem25_Click(object sender, System.EventArgs e)
        {
        }

        private void menuItem26_Click(object sender, System.EventArgs e)
        {


        }

        private void menuItem27_Click(object sender, System.EventArgs e)
        {
        }

        private void startAfterByteRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        private void startAfterBitRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Asks the adapter to start strong pull-up after the next byte. Only afterbyte records it,
        /// so the byte handlers can place &lt;SP_ON&gt; in the log; Set Power Normal ends the
        /// pull-up.
        /// </summary>
        private void strongPullupButton_Click(object sender, System.EventArgs e)
        {
            #region Comments
            statusWrite("", COMMENT_COLOR);
            statusWriteLN("// Set power delivery after next byte", COMMENT_COLOR);
            #endregion
            try
            {
                adapter.StartPowerDelivery(DalSemi.OneWire.Adapter.OWPowerStart.POWER_AFTER_BYTE);
                afterbyte = true;
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        private void setPowerNormalButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The tag is logged before the call, so a failing SetPowerNormal shows <SP_OFF>
                // followed by the error.
                statusWrite("<SP_OFF> ", TX_COLOR);
                adapter.SetPowerNormal();
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }
        #endregion

        #region Private utility methods

        ///
        /// Format a hex string from a buffer
        /// 
        /// buffer to convert
        /// returned string 
        private static string ToHex(byte[] buff, int off, int len)
        {
            // The first byte is always read at buff[off], so len must be at least 1; each further
            // byte is preceded by a space, so {0x2F, 0xB1} gives "2F B1".
            System.Text.StringBuilder result = new System.Text.StringBuilder(buff.Length * 3);
            result.Append(buff[off].ToString("X2"));
            for (int i = 1; i < len; i++)
            {
                result.Append(" ");
                result.Append(buff[off + i].ToString("X2"));
            }

            return result.ToString();
        }

        /// <summary>
        /// Upper-cases the text, drops every character that is not 0 to 9 or A to F, and turns each
        /// pair of digits into one byte, so "33 ff-0a" becomes "33FF0A" and then {0x33, 0xFF,
        /// 0x0A}. It expects an even number of hex digits to remain.
        /// </summary>
        private static byte[] FromHex(string s)
        {
            // strip all invalid chars
            s = System.Text.RegularExpressions.Regex.Replace(s.ToUpper(), "[^0-9A-F]", "");

            // create array to hold processed buffer
            byte[] nums = new byte[s.Length / 2];
            // convert every two chars into one byte
            for (int i = 0; i < s.Length; i += 2)
            {
                nums[i / 2] = byte.Parse(s.Substring(i, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            }

            return nums;
        }
        // Private utility methods

        #endregion

        private void labelReadBytes_Click(object sender, EventArgs e)
        {
            // The log's first two lines, or as many as it has.
            string clip = String.Join(Environment.NewLine, oneWireIOTextBox.Lines, 0,
                               Math.Min(2, oneWireIOTextBox.Lines.Length));
            // Passing true keeps the copied text on the clipboard after the program exits.
            Clipboard.SetDataObject(clip, true);
        }


        private void comboMemorySelector_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void menuItemCopyLog_Click(object sender, System.EventArgs e)
        {
            // SelectAll() selects nothing under Mono when the log ends with a line break
            oneWireIOTextBox.Select(0, oneWireIOTextBox.TextLength);
            // Copy works on the current selection, which is why the whole text is selected first.
            oneWireIOTextBox.Copy();
        }

        private void readButton_Click(object sender, System.EventArgs e)
        {

        }

        private void textAdapterPartNum_TextChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Overdrive Match ROM needs a ROM from the device list, so search is switched on, which
        /// raises checkSearchROM_CheckedChanged and refreshes the list when an adapter is open.
        /// </summary>
        private void comboOverdrive_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboOverdrive.SelectedIndex == 0 && !checkSearchROM.Checked)
                checkSearchROM.Checked = true;
        }

        /// <summary>
        /// Leaving the Setup tab without an open adapter is undone. Setting SelectedIndex back to 0
        /// raises this handler again with index 0, which passes the check and runs the reset steps
        /// below.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabControl.SelectedIndex != 0 && adapter == null)
            {
                MessageBox.Show("The 1-Wire Adapter/Port must be opened before proceeding to the Memory or Raw tab." +
                        Environment.NewLine + "Click OK to return to the Setup tab.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                this.tabControl.SelectedIndex = 0;
                return;
            }
            // SelectDevice changes the adapter speed directly, not through the combo, so the combo
            // can already read 0 while the device is in overdrive. Toggling to 1 and back makes
            // the handler run and put the adapter back to regular speed.
            comboSpeed.SelectedIndex = 0;
            if (inOverdrive)
            {
                comboSpeed.SelectedIndex = 1;
                comboSpeed.SelectedIndex = 0;                
            }

            // Selection state is cleared so the next SelectDevice starts with a full reset and
            // overdrive entry or Match ROM.
            use_resume = false;
            inOverdrive = false;
            afterbit = false;
            afterbyte = false;
            lasttab = tabControl.SelectedIndex;
        }


        /// <summary>
        /// For each adapter type sets the part number label, rebuilds the port list and sets the
        /// adapter name passed to AccessProvider.GetAdapter. The serial branch lists the port names
        /// the system reports and leaves no port selected.
        /// </summary>
        private void adapterCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (adapterCombo.SelectedIndex == 0)  //USB
            {
                textAdapterPartNum.Text = "DS9490R/B";
                // populate port combo manually
                portCombo.Items.Clear();
                // not really possible to get list of active USB ports at an arbitrary moment
                // so, list ports from USB0 to USB15
                for (int i=0; i<16; i++)
                    portCombo.Items.Add("USB" + i.ToString());

                // default index 1 to second USB port option to skip
                // the pure DS9097U which doesn't work with OneWireViewer
                portCombo.SelectedIndex = 1;
                
                selectedAdapterName = "{DS9490}";
            }
            else if (adapterCombo.SelectedIndex == 1) //Serial
            {
                textAdapterPartNum.Text = "DS9097U";
                
                string[] ports = SerialPort.GetPortNames();

                // populate COM port combo box
                portCombo.Items.Clear();
                for (int i=0; i<ports.Length; i++)
                    portCombo.Items.Add(ports[i]);

                selectedAdapterName = "{DS9097U}";
            }
            else if (adapterCombo.SelectedIndex == 2) //Parallel
            {
                textAdapterPartNum.Text = "DS1410E";
                // populate port combo manually
                portCombo.Items.Clear();
                // not really possible to get list of active parallel ports, so list LPT0 to LPT14
                for (int i=0; i<15; i++)
                    portCombo.Items.Add("LPT" + i.ToString());
                portCombo.SelectedIndex = 0;

                selectedAdapterName = "{DS1410E}";
            }

        }

        /// <summary>
        /// The result of the open is shown by OpenAdapterPort itself, so it is not used here.
        /// </summary>
        private void buttonOpenAdapter_Click(object sender, System.EventArgs e)
        {
            OpenAdapterPort();
        }

        /// <summary>
        /// Closes any current adapter, then opens the selected port with selectedAdapterName. Any
        /// exception, including one from having no port selected, is shown in the open label and
        /// the status bar, leaves the field null and returns false. Unlike setAdapter it does not
        /// call BeginExclusive or set a speed.
        /// </summary>
        public bool OpenAdapterPort()
        {
            // default the adapter not open flag
            textAdapterOpen.Text = "";
            // Get the highlighted port
            Object port = portCombo.SelectedItem;

            // Open that port
            try
            {
                // check for already probided
                if (adapter != null)
                {
                    adapter.EndExclusive();
                    adapter.Dispose();
                    adapter = null;
                }

                // try and open new port
                adapter = DalSemi.OneWire.AccessProvider.GetAdapter(selectedAdapterName, port.ToString());
                // OK if we didn't get an exception!!
                textAdapterOpen.ForeColor = Color.Green;
                textAdapterOpen.Text = "Success";
                AdapterStatus.Text = adapter.ToString();
                Status.Text = "Normal";
                statusWriteLN("// Adapter: " + textAdapterPartNum.Text + ", Port: " + port.ToString(), COMMENT_COLOR);

                return true;
            }
            catch (Exception x)
            {
                // problem getting adapter
                textAdapterOpen.ForeColor = Color.Red;
                textAdapterOpen.Text = "Error: " + x.Message;
                AdapterStatus.Text = "Adapter Open Failure";
                Status.Text = "ERROR: " + x.Message;
                adapter = null;
                return false;

            }//end catch

        }

        /// <summary>
        /// Rebuilds the device list from a full search at regular speed and returns how many listed
        /// devices were found. A failure logs the error, clears the selection state and returns 0.
        /// </summary>
        private int refreshDeviceList(int family)
        {
            try
            {
                selectedDevice = null;

                comboDeviceList.Items.Clear();

                // The false argument to OWSearch only chooses the <STD> log tag; the speed itself
                // is set on this line.
                adapter.Speed = OWSpeed.SPEED_REGULAR;
                bool another_device = OWSearch(true, false, 0xF0);
                other_cnt = 0;
                // Each later call continues the walk without starting over; after the last device
                // OWSearch returns false once and clears its state, which ends the loop.
                while (another_device == true)
                {
                    // Only the low seven bits of the first ROM byte are compared, so both 0x2D and
                    // 0xAD match family_code 0x2D.
                    if (family == (ROM_NO[0] & 0x7f))
                        comboDeviceList.Items.Add(ToHex(ROM_NO, 0, 8));
                    else
                        other_cnt++;

                    // get another device without resetting
                    another_device = OWSearch(false, false, 0xF0);
                }

                textOtherDevices.Text = "(" + other_cnt.ToString() + ") non-DS2431 Devices found on network";
                
                // Clear left nothing selected, so selecting index 0 always raises
                // comboDeviceList_SelectedIndexChanged, which fills selectedDevice and the ROM
                // box.
                if (comboDeviceList.Items.Count > 0)
                    comboDeviceList.SelectedIndex = 0;
                return comboDeviceList.Items.Count;
            }
            catch (Exception x)
            {
                #region Comments
                statusWrite("<<" + x.Message + ">>", ERROR_COLOR);
                use_resume = false;
                inOverdrive = false;
                statusWrite("", ERROR_COLOR);
                #endregion
                return 0;
            }

        }
        /// <summary>
        /// Parses the chosen entry into selectedDevice and copies it into the ROM box. The
        /// selection state is cleared because Resume and overdrive refer to the device matched
        /// earlier.
        /// </summary>
        private void comboDeviceList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            object o = comboDeviceList.SelectedItem;
            if (o == null)
                return;
            selectedDevice = FromHex(o.ToString());
            textBoxROM.Text = o.ToString();
            statusWriteLN("// Registration Number selected: " + o.ToString(), COMMENT_COLOR);
            // no longer match ROM
            use_resume = false;
            inOverdrive = false;
        }

        /// <summary>
        /// Besides showing or hiding the overdrive controls, switching overdrive on with Overdrive
        /// Match ROM selected forces search on, since that method needs a device ROM.
        /// </summary>
        private void checkOverdrive_CheckedChanged(object sender, System.EventArgs e)
        {
            this.textOverdrive.Visible = this.checkOverdrive.Checked;
            this.textOverdriveDirections.Visible = this.checkOverdrive.Checked;
            this.comboOverdrive.Visible = this.checkOverdrive.Checked;

            if (checkOverdrive.Checked && comboOverdrive.SelectedIndex == 0 && !checkSearchROM.Checked)
                checkSearchROM.Checked = true;
        }

        /// <summary>
        /// Shows the device list controls only while search is on. Checking it refreshes the list
        /// when an adapter is open; unchecking empties the list and drops selectedDevice.
        /// </summary>
        private void checkSearchROM_CheckedChanged(object sender, System.EventArgs e)
        {
            this.comboDeviceList.Visible = checkSearchROM.Checked;
            this.textDevice.Visible = checkSearchROM.Checked;
            this.refreshButton.Visible = checkSearchROM.Checked;

            if (this.checkSearchROM.Checked)
                textOtherDevices.Text = "";
            this.textOtherDevices.Visible = checkSearchROM.Checked;

            if (checkSearchROM.Checked)
            {
                if (adapter != null)
                    refreshDeviceList(family_code);
            }
            else
            {
                comboDeviceList.Items.Clear();
                other_cnt = 0;
                selectedDevice = null;
            }
        }

        // ----- Various 1-Wire subroutines used by this program -----
        private bool SelectDevice()
        {
            // With overdrive wanted and not yet active, one call resets at regular speed and sends
            // 69h plus the ROM, or 3Ch, then switches the adapter to overdrive and returns without
            // a normal selection. Otherwise it resets at standard speed, or at overdrive once
            // active, and sends A5h, 55h plus the ROM, or CCh. A missing presence or any exception
            // clears the state and returns false.
            try
            {
                if (checkOverdrive.Checked && !inOverdrive)
                {
                    #region Comments
                    statusWrite("// ___Device Select: put in Overdrive,  ", COMMENT_COLOR);
                    if (comboOverdrive.SelectedIndex == 0)
                        statusWrite("Overdrive Match ROM, FORMAT: 69h (command), change to overdrive, " +
                            "Registration Number (8 bytes)", COMMENT_COLOR);
                    else if (comboOverdrive.SelectedIndex == 1)
                        statusWrite("Overdrive Skip-ROM, FORMAT: 3Ch (command), change to overdrive", COMMENT_COLOR);
                    statusWrite("", RX_COLOR);
                    statusWrite("<STD> R", TX_COLOR);
                    #endregion
                    
                    // do first reset in regular speed
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                    DalSemi.OneWire.Adapter.OWResetResult presence = adapter.Reset();
                    if (presence == OWResetResult.OW_RESET_PRESENCE ||
                        presence == OWResetResult.OW_RESET_ALARM)
                    {
                        #region Comments
                        statusWrite("P ", RX_COLOR);
                        #endregion
                        if (comboOverdrive.SelectedIndex == 0)
                        {
                            // Overdrive Match ROM
                            adapter.PutByte(0x69);
                            #region Comments
                            statusWrite("69 <OVR> ", TX_COLOR);
                            #endregion
                            adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                            // selectedDevice must hold eight bytes here, which means search is on
                            // and a matching device is selected.
                            adapter.DataBlock(selectedDevice, 0, 8);
                            statusWrite(ToHex(selectedDevice, 0, 8), TX_COLOR);
                            statusWrite("", RX_COLOR);
                            // A ROM was matched, so a later selection may use Resume; the Skip ROM
                            // entry below does not allow it.
                            use_resume = true;
                            inOverdrive = true;
                        }
                        else if (comboOverdrive.SelectedIndex == 1)
                        {
                            // Overdrive Skip ROM
                            adapter.PutByte(0x3C);
                            #region Comments
                            statusWrite("3C <OVR> ", TX_COLOR);
                            #endregion
                            adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                            statusWrite("", RX_COLOR);
                            use_resume = false;
                            inOverdrive = true;
                        }
                        return true;
                    }
                    else
                    {
                        #region Comments
                        statusWrite("N ", RX_COLOR);
                        statusWrite("", RX_COLOR);
                        #endregion
                        use_resume = false;
                        inOverdrive = false;
                        return false;
                    }
                }
                #region Comments
                statusWrite("// ___Device Select: ", COMMENT_COLOR);
                if (comboSelectMethod.SelectedIndex == 0)
                {
                    if (checkResume.Checked && use_resume)
                        statusWrite("Resume, FORMAT: A5h (command)", COMMENT_COLOR);
                    else
                        statusWrite("Match ROM, FORMAT: 55h (command), Registration Number (8 bytes)", COMMENT_COLOR);
                }
                else if (comboSelectMethod.SelectedIndex == 1)
                    statusWrite("Skip-ROM, FORMAT: CCh (command)", COMMENT_COLOR);
                statusWrite("", RX_COLOR);
                #endregion
                // Once the device is in overdrive, the adapter keeps overdrive speed for the
                // reset; otherwise regular speed is forced.
                if (inOverdrive)
                {
                    #region Comments
                    statusWrite("<OVR> ", TX_COLOR);
                    #endregion
                }
                else
                {
                    #region Comments
                    statusWrite("<STD> ", TX_COLOR);
                    #endregion
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                }
                #region Comments
                statusWrite("R", TX_COLOR);
                #endregion
                // do first reset in regular speed
                DalSemi.OneWire.Adapter.OWResetResult presence2 = adapter.Reset();
                if (presence2 == OWResetResult.OW_RESET_PRESENCE ||
                    presence2 == OWResetResult.OW_RESET_ALARM)
                {
                    #region Comments
                    statusWrite("P ", RX_COLOR);
                    #endregion
                    if (comboSelectMethod.SelectedIndex == 0)
                    {
                        // Match ROM
                        if (checkResume.Checked && use_resume)
                        {
                            adapter.PutByte(0xA5);
                            #region Comments
                            statusWrite("A5 ", TX_COLOR);
                            statusWrite("", TX_COLOR);
                            #endregion
                        }
                        else
                        {
                            adapter.PutByte(0x55);
                            #region Comments
                            statusWrite("55 ", TX_COLOR);
                            #endregion
                            adapter.DataBlock(selectedDevice, 0, 8);
                            statusWrite(ToHex(selectedDevice, 0, 8), TX_COLOR);
                            statusWrite("", RX_COLOR);
                            // Enables Resume for the next selection of the same device.
                            use_resume = true;
                        }
                    }
                    else if (comboSelectMethod.SelectedIndex == 1)
                    {
                        // Skip ROM
                        adapter.PutByte(0xCC);
                        #region Comments
                        statusWrite("CC ", TX_COLOR);
                        statusWrite("", RX_COLOR);
                        #endregion
                        use_resume = false;
                    }
                    return true;
                }
                else
                {
                    #region Comments
                    statusWrite("N ", RX_COLOR);
                    statusWrite("", RX_COLOR);
                    #endregion
                    use_resume = false;
                    inOverdrive = false;
                    return false;
                }
            }
            catch (Exception x)
            {
                #region Comments
                statusWrite("<<" + x.Message + ">>", ERROR_COLOR);
                #endregion
                use_resume = false;
                inOverdrive = false;
                #region Comments
                statusWrite("", ERROR_COLOR);
                #endregion
                return false;
            }
        }
        /// <summary>
        /// Selects the device, sends F0h with the two address bytes, reads ln bytes into xram and
        /// into memimage starting at addr, then logs a summary. addr + ln must stay within 256, the
        /// size of memimage. It returns false if selection fails or any transfer throws.
        /// </summary>
        private bool ReadMem(int addr, int ln)
        {
            byte[] xram = new byte[256];

            // Set up destination
            if (SelectDevice())
            {
                try
                {
                    #region Comments
                    statusWriteLN("// Read Memory, FORMAT: F0h (command), TA1 TA2 (address), read page data", COMMENT_COLOR);
                    statusWrite("F0 ", TX_COLOR);
                    #endregion
                    adapter.PutByte(0xF0);
                    int rgadr = addr & 0xFF;
                    #region Comments
                    statusWrite(rgadr.ToString("X2") + " ", TX_COLOR);
                    #endregion
                    adapter.PutByte(rgadr); //Write T[7:0] starting address
                    // Address high byte; for addresses below 0x100 it is 00.
                    rgadr = (addr >> 8) & 0xFF;
                    #region Comments
                    statusWrite(rgadr.ToString("X2") + " ", TX_COLOR); // Write T[15:8] XXX
                    #endregion
                    adapter.PutByte(rgadr); //Write T[15:8] XXX
                    // Read extra data
                    int cnt;
                    for (cnt = 0; cnt < ln; cnt++)
                    {
                        xram[cnt] = (byte)adapter.GetByte();
                        statusWrite("[" + xram[cnt].ToString("X2") + "] ", RX_COLOR);
                        memimage[addr + cnt] = xram[cnt];
                    }
                    statusWrite("", RX_COLOR);
                    #region Comments
                    statusWrite("// Address " + addr.ToString("X2") + "h,  length " + ln.ToString() + ", data read: ", COMMENT_COLOR);
                    // Summaries longer than eight bytes are printed in rows of eight, for example
                    // ln = 20 gives rows of 8, 8 and 4 bytes.
                    if (ln > 8)
                    {
                        statusWrite("", COMMENT_COLOR);
                        for (int i = 0; i < ln; i += 8)
                        {
                            int j = ln - i;
                            if (j > 8) j = 8;
                            statusWriteLN("//    " + toHexString(xram, i, j, 32, true), COMMENT_COLOR);
                        }
                    }
                    else
                    {
                        statusWrite(toHexString(xram, 0, ln, 32, true), COMMENT_COLOR);
                        statusWrite("", COMMENT_COLOR);
                    }
                    #endregion
                    return true;
                }
                catch (Exception x)
                {
                    #region Comments
                    statusWrite("<<" + x.Message + ">>", ERROR_COLOR);
                    #endregion
                    use_resume = false;
                    inOverdrive = false;
                    #region Comments
                    statusWrite("", ERROR_COLOR);
                    #endregion
                }
            }
            return false;
        }

        /// <summary>
        /// Writes each byte as two hex digits, with a space between bytes when space is true and a
        /// CR LF before every byteBreak-th byte. With byteBreak 2, {0x01, 0x02, 0x03} gives "01 02
        /// " then a line break then "03". count must be at least 1 for the initial capacity.
        /// </summary>
        private string toHexString(byte[] buffer, int offset, int count, int byteBreak, bool space)
        {
            System.Text.StringBuilder buf = new System.Text.StringBuilder(count * 3 - 1);
            int i;

            for (i = 0; i < count; i++)
            {
                if (i != 0)
                {
                    if (space)
                        buf.Append(" ");
                    if (i % byteBreak == 0)
                        buf.Append("\r\n");
                }

                buf.Append(buffer[offset + i].ToString("X2"));
            }

            return buf.ToString();
        }
        //------------------------------ Device 431-specific functions ----------------------------

        private void computePageMACButton_Click(object sender, System.EventArgs e)
        {

        }

        private void generateButton_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Bitwise CRC-8: the byte is XORed into the low bits, then eight right shifts each XOR in
        /// 0x8C when the bit shifted out was 1. The code treats crc8 == 0 after all eight ROM
        /// bytes, the last of which is the stored CRC, as a valid ROM.
        /// </summary>
        public void do_crc8(int data)
        {
            crc8 ^= data;

            for (int i = 0; i < 8; i++)
            {
                if ((crc8 & 1) == 1)
                {
                    crc8 = ((crc8 >> 1) ^ 0x8c);
                }
                else
                {
                    crc8 >>= 1;
                }
            }

        }
        /// <summary>
        /// Selects the device, sends 0Fh, TA1, TA2 and ln data bytes while feeding each into crc16.
        /// When the data ends on the last byte of an 8-byte row, the device's two CRC bytes are
        /// read and checked. Otherwise the scratchpad is selected again and read back with AAh,
        /// checking TA1, TA2, the ES byte and every data byte.
        /// </summary>
        private bool DS2431_write_scratchpad(int addr, int ln, byte[] data)
        {
            try
            {
                // Write page data into scratchpad
                if (SelectDevice())
                {
                    #region Comments
                    statusWriteLN("// Write Scratchpad, FORMAT: 0Fh (command), TA1 TA2 (address), data bytes, 2-byte CRC16", COMMENT_COLOR);
                    #endregion
                    crc16 = 0;
                    #region Comments
                    statusWrite("0F ", TX_COLOR);
                    #endregion
                    adapter.PutByte(0x0F);
                    do_crc16(0x0F);
                    int rgadr = addr & 0xFF;
                    #region Comments
                    statusWrite(rgadr.ToString("X2") + " ", TX_COLOR);
                    #endregion
                    adapter.PutByte(rgadr); //Write T[7:0]
                    do_crc16(rgadr);
                    rgadr = (addr >> 8) & 0xFF;
                    #region Comments
                    statusWrite(rgadr.ToString("X2") + " ", TX_COLOR);
                    #endregion
                    adapter.PutByte(rgadr); //Write T[15:8] XXX
                    do_crc16(rgadr);

                    for (int cnt = 0; cnt < ln; cnt++)
                    {
                        #region Comments
                        statusWrite(data[cnt].ToString("X2") + " ", TX_COLOR);
                        #endregion
                        adapter.PutByte(data[cnt]);
                        do_crc16(data[cnt]);
                    }
                    // (addr + ln - 1) & 7 is the offset of the last byte written within its row.
                    // addr 0x10 with ln 8 gives 0x17 & 7 = 7 and takes the CRC path; addr 0x10
                    // with ln 3 gives 2 and takes the read-back path.
                    if (((addr + ln - 1) & 7) == 7)
                    {
                        for (int cnt = 0; cnt < 2; cnt++)
                        {
                            rgadr = (byte)adapter.GetByte();
                            statusWrite("[" + rgadr.ToString("X2") + "] ", RX_COLOR);
                            do_crc16(rgadr);
                        }
                        statusWrite("", RX_COLOR);
                        #region Comments
                        // Both CRC bytes returned by the device have been fed in as well, and the
                        // code treats 0xB001 as the passing value; any other value clears the
                        // selection state.
                        if (crc16 == 0xB001)
                        {
                            statusWriteLN("// CRC16 verified to be correct", COMMENT_COLOR);
                            return true;
                        }
                        #endregion
                        statusWriteLN("<<CRC16 incorrect, device may not be connected>>", ERROR_COLOR);
                        use_resume = false;
                        inOverdrive = false;
                        return false;
                    }
                    statusWrite("", RX_COLOR);

                    // now read back the scratchpad to check it
                    if (SelectDevice())
                    {
                        #region Comments
                        statusWriteLN("// Read Scratchpad, FORMAT: AAh (command), TA1 TA2 (address), ES (offset)," +
                            "data bytes, 2-byte CRC16", COMMENT_COLOR);
                        statusWrite("AA ", TX_COLOR);
                        #endregion
                        adapter.PutByte(0xAA);
                        rgadr = addr & 0xFF;
                        // The first byte after AAh is compared with TA1, the low address byte.
                        int data_dx = adapter.GetByte();
                        #region Comments
                        statusWrite("[" + data_dx.ToString("X2") + "] ", RX_COLOR);
                        #endregion
                        if (rgadr != data_dx)
                        {
                            statusWrite("", RX_COLOR);
                            #region Comments
                            statusWriteLN("<< ERROR, TA1 address byte not correct >>", ERROR_COLOR);
                            #endregion
                            return false;
                        }
                        rgadr = (addr >> 8) & 0xFF;
                        data_dx = adapter.GetByte();
                        #region Comments
                        statusWrite("[" + data_dx.ToString("X2") + "] ", RX_COLOR);
                        #endregion
                        if (rgadr != data_dx)
                        {
                            statusWrite("", RX_COLOR);
                            #region Comments
                            statusWriteLN("<< ERROR, TA2 address byte not correct >>", ERROR_COLOR);
                            #endregion
                            return false;
                        }
                        data_dx = adapter.GetByte();
                        #region Comments
                        statusWrite("[" + data_dx.ToString("X2") + "] ", RX_COLOR);
                        #endregion
                        // ES must equal the offset of the last byte written, so in the ln 3 at
                        // 0x10 example it must read 02.
                        if (data_dx != ((ln + addr - 1) & 7))
                        {
                            statusWrite("", RX_COLOR);
                            #region Comments
                            statusWriteLN("<< ERROR, ES byte not correct >>", ERROR_COLOR);
                            #endregion
                            return false;
                        }
                        for (int cnt = 0; cnt < ln; cnt++)
                        {
                            data_dx = adapter.GetByte();
                            #region Comments
                            statusWrite("[" + data_dx.ToString("X2") + "] ", RX_COLOR);
                            #endregion
                            if (data_dx != data[cnt])
                            {
                                statusWrite("", RX_COLOR);
                                #region Comments
                                statusWriteLN("<< ERROR, data byte read back not correct >>", ERROR_COLOR);
                                #endregion
                                return false;
                            }
                        }
                        statusWrite("", RX_COLOR);
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch (Exception x)
            {
                #region Comments
                statusWriteLN("<< " + x.Message + " >>", ERROR_COLOR);
                #endregion
                use_resume = false;
                inOverdrive = false;
                return false;
            }
        }

        /// <summary>
        /// Builds a full 8-byte row: the row at addr &amp; 0xF8 is copied from memimage, then len
        /// new bytes replace it from offset addr &amp; 7. For addr 0x0B and len 3, row 0x08 is used
        /// and its bytes 3 to 5 are replaced. Only pg[0..7] are sent, then the scratchpad is copied
        /// to memory and memimage is updated only after a valid confirmation byte.
        /// </summary>
        private bool DS2431_write_block(byte addr, byte[] data, int len)
        {
            byte[] pg = new byte[128];
            try
            {
                // update page with new data
                for (int i = 0; i < 8; i++)
                    pg[i] = memimage[i + (addr & 0xF8)];
                // load new data
                for (int i = 0; i < len; i++)
                    pg[i + (addr & 7)] = data[i];

                #region Comments
                statusWriteLN("// Put new data to write in the scratchpad", COMMENT_COLOR);
                #endregion
                // The row is always aligned and eight bytes long, so (row + 7) & 7 is 7 and the
                // scratchpad write always ends with the CRC check, never the read-back.
                if (DS2431_write_scratchpad(addr & (0xF8), 8, pg))
                {
                    if (SelectDevice())
                    {
                        #region Comments
                        statusWriteLN("// Copy Scratchpad, FORMAT: 55h (command), TA1 TA2 (address), ES (offset)," +
                            " delay for EE write, confirmation byte", COMMENT_COLOR);
                        statusWrite("55 ", TX_COLOR);
                        #endregion
                        adapter.PutByte(0x55);
                        int reg_addr = (addr & (0xF8)) & 0xFF;
                        #region Comments
                        statusWrite(reg_addr.ToString("X2") + " ", TX_COLOR);
                        #endregion
                        adapter.PutByte(reg_addr); //Write T[7:0]
                        // addr is a byte, so shifting the masked value right by 8 always gives 0
                        // and TA2 is sent as 00.
                        reg_addr = ((addr & (0xF8)) >> 8) & 0xFF;
                        #region Comments
                        statusWrite(reg_addr.ToString("X2") + " ", TX_COLOR);
                        #endregion
                        adapter.PutByte(reg_addr); //Write T[15:8] XXX
                        #region Comments
                        statusWrite("07 <SP_ON> ", TX_COLOR);
                        #endregion
                        // Pull-up is armed before the 07h byte so strong power begins right after
                        // it, during the 10 ms wait below.
                        adapter.StartPowerDelivery(DalSemi.OneWire.Adapter.OWPowerStart.POWER_AFTER_BYTE);
                        adapter.PutByte(0x07);
                        #region Comments
                        statusWrite("", TX_COLOR);
                        #endregion
                        System.Threading.Thread.Sleep(10); // wait for EE write to complete
                        #region Comments
                        statusWriteLN("// Delay to allow for compute EEPROM write to complete, tPROG = 10ms (max)", COMMENT_COLOR);
                        #endregion
                        adapter.SetPowerNormal();
                        #region Comments
                        statusWrite("<SP_OFF> ", TX_COLOR);
                        #endregion
                        {
                            int confirm = (byte)adapter.GetByte();
                            #region Comments
                            statusWriteLN("[" + confirm.ToString("X2") + "] ", RX_COLOR);
                            #endregion
                            // Both accepted values are compared, and anything else ends the write
                            // without changing memimage.
                            if (confirm == 0xAA || confirm == 0x55)
                            {
                                #region Comments
                                statusWriteLN("// Confirmation byte toggle valid ", COMMENT_COLOR);
                                #endregion
                            }
                            else
                            {
                                #region Comments
                                statusWriteLN("<< ERROR, write-complete toggle not detected >>", ERROR_COLOR);
                                #endregion
                                return false;
                            }
                            // copy new data in memory image here
                            for (int i = 0; i < len; i++)
                                memimage[addr + i] = data[i];

                            #region Comments
                            statusWriteLN("// Address " + addr.ToString("X2") + "h, length " + len.ToString()
                                + ", data: " + toHexString(data, 0, len, 32, true), COMMENT_COLOR);
                            #endregion
                            return true;
                        }
                    }
                    return false;
                }
                return false;
            }
            catch (Exception x)
            {
                #region Comments
                statusWriteLN("<< " + x.Message + " >>", ERROR_COLOR);
                #endregion
                use_resume = false;
                inOverdrive = false;
                return false;
            }
        }

        /// <summary>
        /// Splits on spaces, CR and LF, parses each non-empty token as hex and keeps its low 8
        /// bits, so "1FF" gives 0xFF. Any token that fails to parse makes the whole result an empty
        /// array.
        /// </summary>
        private byte[] toByteArray(string strData)
        {
            string[] items = strData.Split(new char[] { ' ', '\r', '\n' });
            ArrayList bytes = new ArrayList(items.Length);
            try
            {
                for (int i = 0; i < items.Length; i++)
                    if (items[i].Length > 0)
                        bytes.Add((byte)int.Parse(items[i], System.Globalization.NumberStyles.HexNumber));

                byte[] bytes2 = new byte[bytes.Count];
                bytes.CopyTo(0, bytes2, 0, bytes2.Length);
                return bytes2;
            }
            catch (Exception)
            {
                return new byte[0];
            }
        }

        private void anonymousComputePageMAC_Click(object sender, System.EventArgs e)
        {

        }

        private void loadFirstSecretButton_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Adds one byte to crc16 without a table: the byte is XORed with crc16's low byte, crc16
        /// is shifted right by 8, 0xC001 is XORed in when that combined byte has odd parity, and
        /// the combined byte shifted left by 6 and by 7 is XORed in. Only the low 8 bits of data
        /// are used.
        /// </summary>
        public void do_crc16(int data)
        {
            data = (data ^ (crc16 & 0xff)) & 0xff;
            crc16 >>= 8;

            if ((oddparity[data & 0xf] ^ oddparity[data >> 4]) > 0) crc16 ^= 0xc001;
            data <<= 6;
            crc16 ^= data;
            data <<= 1;
            crc16 ^= data;
        }

        private void writeButton_Click(object sender, System.EventArgs e)
        {

        }

        private void comboWriteAddress_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        private void computeNextSecretButton_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Walks the ROM tree one bit at a time. For each position it reads the bit and its
        /// complement; differing values mean every remaining device agrees, and equal zeros mean a
        /// conflict resolved by LastDiscrepancy. For example, two ROMs first differing at bit 5:
        /// the first pass picks 0 there, so LastDiscrepancy = 5; the second picks 1 there, picks no
        /// later 0, and sets LastDeviceFlag; the third logs End of Search and returns false.
        /// </summary>
        public bool OWSearch(bool resetsearch, bool do_overdrive, byte cmd)
        {
            try
            {
                // A reset search forgets the previous path, so every conflict is resolved as a new
                // one and the smallest ROM on that path is found first.
                if (resetsearch)
                {
                    LastDiscrepancy = 0;
                    LastDeviceFlag = false;
                    LastFamilyDiscrepancy = 0;
                }

                // id_bit_number is the 1-based bit position 1..64, not a byte index, and reaches
                // 65 after a full pass. ROM_BYTE_NUM and ROM_BYTE_MASK address the same bit, least
                // significant bit of byte 0 first.
                int id_bit_number = 1;
                int LastZero = 0;
                int ROM_BYTE_NUM = 0;
                byte ROM_BYTE_MASK = 1;
                bool a, b, search_direction;

                bool done = false;
                // The CRC covers all eight ROM bytes, so a fully valid ROM leaves crc8 at 0 by the
                // end.
                crc8 = 0;

                if (LastDeviceFlag == false)
                {
                    #region comments
                    statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
                    statusWriteLN("// Device search, state reset = " + resetsearch.ToString(), COMMENT_COLOR);
                    if (cmd == 0xF0)
                        statusWriteLN("// Search-ROM, FORMAT: F0h (command), [read bit, read compliment, write direction bit] * 64", COMMENT_COLOR);
                    else if (cmd == 0xEC)
                        statusWriteLN("// Conditional Search-ROM, FORMAT: ECh (command), [read bit, read compliment, write direction bit] * 64", COMMENT_COLOR);
                    else
                        statusWriteLN("// Custom Search-ROM, FORMAT: " + cmd.ToString("X2") + "h (command), [read bit, read compliment, write direction bit] * 64", COMMENT_COLOR);

                    if (do_overdrive) statusWrite("<OVR> ", TX_COLOR);
                    else statusWrite("<STD> ", TX_COLOR);
                    statusWrite("R", TX_COLOR);
                    #endregion

                    DalSemi.OneWire.Adapter.OWResetResult presence = adapter.Reset();
                    // With no device answering, the state is cleared and false returned without
                    // logging N.
                    if (presence != OWResetResult.OW_RESET_PRESENCE &&
                        presence != OWResetResult.OW_RESET_ALARM)
                    {

                        LastDiscrepancy = 0;
                        LastDeviceFlag = false;
                        LastFamilyDiscrepancy = 0;
                        return false;
                    }

                    #region comments
                    statusWrite("P ", RX_COLOR);
                    #endregion

                    // The logged names are F0h for Search ROM and ECh for Conditional Search ROM;
                    // any other byte is sent as given and logged as a custom search.
                    adapter.PutByte(cmd);
                    #region comments
                    statusWrite(cmd.ToString("X2") + " ", TX_COLOR);
                    statusWrite("", TX_COLOR);
                    #endregion
                    do
                    {
                        // read a bit
                        a = adapter.GetBit();
                        if (a) statusWrite("[1] ", RX_COLOR);
                        else statusWrite("[0] ", RX_COLOR);


                        // read the complement bit
                        b = adapter.GetBit();
                        if (b) statusWrite("[1] ", RX_COLOR);
                        else statusWrite("[0] ", RX_COLOR);

                        // Both bits 1 means no device answered at this position. The loop stops
                        // early with id_bit_number below 65, so the pass is reported as not
                        // finding a device and the state is cleared below.
                        if (a == true && b == true)
                        {
                            // no devices participating in search
                            break;
                        }
                        else
                        {
                            // Exactly one of the two reads is 1, so every device still taking part
                            // has that value and it is followed.
                            if (a != b)
                            {
                                // bit write value for search
                                if (a == true) search_direction = true;
                                else search_direction = false;
                            }
                            else
                            {
                                // if this discrepancy if before the Last Discrepancy
                                // on a previous next then pick the same as last time
                                if (id_bit_number < LastDiscrepancy)
                                {
                                    // Before the last conflict, the previous pass's bit is
                                    // repeated so the walk retraces the same path down to it.
                                    if ((ROM_NO[ROM_BYTE_NUM] & ROM_BYTE_MASK) > 0)
                                        search_direction = true;
                                    else
                                        search_direction = false;
                                }
                                else
                                {
                                    // if equal to last pick 1, if not then pick 0
                                    if (id_bit_number == LastDiscrepancy)
                                        search_direction = true;
                                    else
                                        search_direction = false;
                                }

                                // if 0 was picked then record its position in LastZero
                                if (search_direction == false)
                                {
                                    LastZero = id_bit_number;

                                    // check for Last discrepancy in family
                                    if (LastZero < 9)
                                        LastFamilyDiscrepancy = LastZero;
                                }
                            }
                        }

                        // set or clear the bit in the ROM byte ROM_BYTE_NUM
                        // with mask ROM_BYTE_MASK
                        if (search_direction == true)
                        {
                            ROM_NO[ROM_BYTE_NUM] |= ROM_BYTE_MASK;
                        }
                        else
                        {
                            ROM_NO[ROM_BYTE_NUM] &= (byte)~ROM_BYTE_MASK;
                        }

                        // write it in so search continues
                        adapter.PutBit(search_direction == true);
                        #region comments
                        statusWrite(((search_direction == true) ? 1 : 0).ToString() + " ", TX_COLOR);
                        #endregion

                        // increment the bit counter
                        id_bit_number++;

                        // shift the bit mask left
                        ROM_BYTE_MASK <<= 1;

                        // if the mask is 0 the go to new ROM_SN# byte and reset mask
                        if (ROM_BYTE_MASK == 0)
                        {
                            #region comments
                            statusWrite("", COMMENT_COLOR);
                            statusWriteLN("// ROM BYTE #" + ROM_BYTE_NUM + " is " + ROM_NO[ROM_BYTE_NUM].ToString("X2")
                                + "h ", COMMENT_COLOR);
                            #endregion
                            // Each ROM byte goes into the CRC as soon as its eight bits are
                            // complete.
                            do_crc8(ROM_NO[ROM_BYTE_NUM]);  // accumulate the CRC
                            ROM_BYTE_NUM++;
                            ROM_BYTE_MASK = 1;
                        }
                    }
                    while (ROM_BYTE_NUM < 8);  //loop until through all ROM bytes 0-7


                    // if the search was successful then
                    if ((id_bit_number >= 65) &&
                        crc8 == 0)
                    {
                        LastDiscrepancy = LastZero;
                        if (LastDiscrepancy == 0)
                        {
                            LastDeviceFlag = true;
                        }
                        #region comments
                        statusWriteLN("// CRC8 is correct, last discrepancy at bit " + LastDiscrepancy.ToString()
                            + ", Last device flag = " + LastDeviceFlag.ToString(), COMMENT_COLOR);
                        statusWriteLN("// Device found: " + ToHex(ROM_NO, 0, 8), COMMENT_COLOR);
                        #endregion
                        // indicates a device was found
                        done = true;
                    }
                    else
                    {
                        #region comments
                        statusWrite("", COMMENT_COLOR);
                        statusWriteLN("// Search-ROM sequence did not find a device ", COMMENT_COLOR);
                        #endregion
                    }
                }
                else
                {
                    #region comments
                    statusWriteLN("// End of Search ", COMMENT_COLOR);
                    #endregion
                }


                // if no device found then reset the counters so next 'search' will be like a first
                if (!done || ROM_NO[0] == 0)
                {
                    LastDiscrepancy = 0;
                    LastDeviceFlag = false;
                    LastFamilyDiscrepancy = 0;
                    done = false;
                }

                return done;
            }
            catch (Exception x)
            {
                #region Comments
                statusWrite("<<" + x.Message + ">>", ERROR_COLOR);
                #endregion
                use_resume = false;
                inOverdrive = false;
                #region Comments
                statusWrite("", ERROR_COLOR);
                #endregion
                return false;
            }
        }

        /// <summary>
        /// Refreshes the device list; the count it returns is not used here.
        /// </summary>
        private void refreshButton_Click(object sender, EventArgs e)
        {
            refreshDeviceList(family_code);
        }

        /// <summary>
        /// Match ROM needs a device ROM, so selecting it forces search on, which triggers a list
        /// refresh when an adapter is open.
        /// </summary>
        private void comboSelectMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (comboSelectMethod.SelectedIndex == 0 && !checkSearchROM.Checked)
                checkSearchROM.Checked = true;
        }

        /// <summary>
        /// Runs on every index change, including the ones set by code, so the logged speed tag and
        /// the adapter speed change together. The catch logs the error when the adapter is missing.
        /// </summary>
        private void comboSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {

            try
            {
                if (comboSpeed.SelectedIndex == 0)
                {
                    statusWrite("<STD> ", TX_COLOR);
                    adapter.Speed = OWSpeed.SPEED_REGULAR;
                }
                else
                {
                    statusWrite("<OVR> ", TX_COLOR);
                    adapter.Speed = OWSpeed.SPEED_OVERDRIVE;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }

        /// <summary>
        /// Reads one time slot and logs [1] or [0]; a pull-up armed for after the next bit is
        /// logged here once.
        /// </summary>
        private void readBitButton_Click(object sender, EventArgs e)
        {
            try
            {
                bool bit = adapter.GetBit();
                if (bit)
                    statusWrite("[1] ", RX_COLOR);
                else statusWrite("[0] ", RX_COLOR);
                if (afterbit)
                {
                    statusWrite("<SP_ON> ", TX_COLOR);
                    afterbit = false;
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Asks the adapter to start strong pull-up after the next bit and sets afterbit so the bit
        /// handlers log &lt;SP_ON&gt; at that point.
        /// </summary>
        private void strongPullupBitButton_Click(object sender, EventArgs e)
        {
            #region Comments
            statusWrite("", COMMENT_COLOR);
            statusWriteLN("// Set power delivery after next bit", COMMENT_COLOR);
            #endregion
            try
            {
                adapter.StartPowerDelivery(DalSemi.OneWire.Adapter.OWPowerStart.POWER_AFTER_BIT);
                afterbit = true;
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Continues the walk from LastDiscrepancy without clearing it. After the last device it
        /// returns false once and clears the state, so the click after that starts from the first
        /// device again; the ROM box is left as it was on false.
        /// </summary>
        private void searchROMNextButton_Click(object sender, EventArgs e)
        {
            byte[] cmd = FromHex(searchCommandText.Text);
            if (cmd.Length < 1)
            {
                MessageBox.Show("WARNING, There must be a Search Command in the search command text box." +
                    Environment.NewLine + "Typical choices are: F0 or EC.",
                    AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            statusWrite("", COMMENT_COLOR);
            if (OWSearch(false, (comboSpeed.SelectedIndex == 1), cmd[0]))
            {
                textBoxROM.Text = ToHex(ROM_NO, 0, 8);
            }

        }

        private void deviceAddressList_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void menuItemClearLog_Click(object sender, EventArgs e)
        {
            oneWireIOTextBox.Clear();
        }

        /// <summary>
        /// Reset, 33h, then eight bytes read and fed into the CRC. The ROM box is updated even when
        /// the CRC check fails, and the failure is only logged.
        /// </summary>
        private void readROMButton_Click(object sender, EventArgs e)
        {
            byte[] num = new byte[8];
            try
            {
                #region Comments
                statusWrite("", TX_COLOR);
                statusWrite("// Read ROM, FORMAT: 33h (command), read Registration Number (8 bytes)", COMMENT_COLOR);
                #endregion
                if (OWReset())
                {
                    adapter.PutByte(0x33);
                    #region Comments
                    statusWrite("33 ", TX_COLOR);
                    #endregion
                    crc8 = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        num[i] = (byte)adapter.GetByte();
                        #region Comments
                        statusWrite("[" + num[i].ToString("X2") + "] ", RX_COLOR);
                        #endregion
                        do_crc8(num[i]);
                    }
                    textBoxROM.Text = ToHex(num, 0, 8);
                    #region Comments
                    statusWrite("", COMMENT_COLOR);
                    if (crc8 == 0)
                        statusWriteLN("// CRC8 in ROM verified ", COMMENT_COLOR);
                    else
                        statusWriteLN("<< ERROR, CRC8 in ROM is invalid, more then one 1-Wire device may be present>> ", ERROR_COLOR);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }

        private void resumeButton_Click(object sender, EventArgs e)
        {

            try
            {
                #region Comments
                statusWrite("", TX_COLOR);
                statusWrite("// Resume Command, FORMAT: A5h (command)", COMMENT_COLOR);
                #endregion
                // Sends only A5h after the reset; no ROM and no selection state are used or
                // changed.
                if (OWReset())
                {
                    adapter.PutByte(0xA5);
                    #region Comments
                    statusWrite("A5 ", TX_COLOR);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        private void menuHelp_Click(object sender, EventArgs e)
        {
            MessageBox.Show(AppTitle + Environment.NewLine + AppVersion, AppTitle);
        }
        private void comboNextPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }
        private void refreshSPButton_Click(object sender, System.EventArgs e)
        {

        }

        private void OneWireIO_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The tab control fills the client area less margins for the status bar, and each group
        /// box is widened to the tab width less 24 pixels while keeping its height.
        /// </summary>
        private void OneWireIO_Resize(object sender, EventArgs e)
        {
            this.tabControl.Size = new Size(this.ClientSize.Width - 16, this.ClientSize.Height - 24);
            this.AdapterGroup.Size = new Size(this.tabControl.ClientRectangle.Width - 24, this.AdapterGroup.Size.Height);
            this.DeviceGroup.Size = new Size(this.tabControl.ClientRectangle.Width - 24, this.DeviceGroup.Size.Height);
            this.lowLevelBox.Size = new Size(this.tabControl.ClientRectangle.Width - 24, this.lowLevelBox.Size.Height);
            this.ROMGroup.Size = new Size(this.tabControl.ClientRectangle.Width - 24, this.ROMGroup.Size.Height);
        }

        private void textSecret_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textChallenge_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void Pg3InputBox_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textNewData_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textWriteSecret_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textNextSecret_TextChanged(object sender, System.EventArgs e)
        {

        }

        private void textPartialSecret_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textNewSecret_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textNextSecret_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void bytesTextBox_DoubleClick(object sender, System.EventArgs e)
        {

        }

        private void textBoxROM_DoubleClick(object sender, EventArgs e)
        {
            // A double-click selects a word; cutting the selection to two characters leaves a
            // single hex byte selected from the selection start.
            textBoxROM.SelectionLength = 2;
        }

        private void bytesTextBox_Click(object sender, EventArgs e)
        {
            // A click that selected three characters, such as "FF ", is trimmed to the two hex
            // digits.
            if (bytesTextBox.SelectionLength == 3)
                bytesTextBox.SelectionLength = 2;
        }

        private void button7VPulse_Click(object sender, EventArgs e)
        {
            statusWrite("", COMMENT_COLOR);
            statusWriteLN("// 7V Pulse", COMMENT_COLOR);
            try
            {
                // The pulse starts at once rather than after a later bit or byte.
                adapter.Start7VPulse(DalSemi.OneWire.Adapter.OWPowerStart.POWER_IMMEDIATE);
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        private void buttonPOR_Click(object sender, EventArgs e)
        {
            statusWrite("", COMMENT_COLOR);
            statusWriteLN("// POR, 1 second", COMMENT_COLOR);
            try
            {
                // StartBreak holds the line for one second while the UI thread sleeps, then
                // SetPowerNormal releases it.
                adapter.StartBreak();
                System.Threading.Thread.Sleep(1000);
                adapter.SetPowerNormal();
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }
        }

        /// <summary>
        /// Runs each selected file in turn. RunScript returns true on error, so err records whether
        /// any script failed. The summary box appears only for two or more files; a single script's
        /// result is only in the log.
        /// </summary>
        private void menuItemRunScript_Click(object sender, EventArgs e)
        {
            bool err = false;
            int cnt = 0;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = @".\";
            dialog.Filter = @"Text files (*.txt)|*.txt|All files (*.*)|*.*";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = false;
            dialog.Multiselect = true;

            if (dialog.ShowDialog() != DialogResult.OK) return;

            foreach (string file in dialog.FileNames)
            {
                ++cnt;
                if (RunScript(file))
                    err = true;
            }

            // if more than one script
            if (cnt > 1)
            {
                if (err)
                    MessageBox.Show("WARNING, Error detected in the results of one of the scripts.",
                                AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show("No erros detected.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        
            }
        }

        /// <summary>
        /// Replays a text script written in the log's own notation, so a log saved with Save Script
        /// can be run again. Each line is either a // comment or space-separated tokens dispatched
        /// on their first character: R resets, &lt;...&gt; is a control tag, [..] reads and checks,
        /// and hex digits write. Returns true when the file could not be read, any check failed or
        /// any line threw.
        /// </summary>
        private bool RunScript(string file)
        {
            bool error = false;
            // An unreadable file leaves this empty, so the header, FAIL result and footer are
            // still logged.
            string[] lines = new string[0];
            try
            {
                lines = File.ReadAllLines(file);
            }
            catch (Exception ex)
            {
                // a script that can't be read fails like a line that throws
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                error = true;
            }
            statusWriteLN("", COMMENT_COLOR);
            statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
            statusWriteLN("// Running Script (" + DateTime.Now + "): " + file, COMMENT_COLOR);
            statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
            // spNext is set when a look-ahead has already armed the pull-up for the following
            // <SP_ON>, which then only logs. spActive is set by a delay, so a later <SP_OFF> does
            // not add its own 200 ms wait. In "CC <SP_ON> <DELAY10> <SP_OFF>", CC arms the pull-up
            // after the byte, the delay waits 10 ms and <SP_OFF> ends power at once.
            bool spNext = false;
            bool spActive = false;

            // stop auto-scrolling the log window
            mask_scroll = true;
            foreach (string line in lines)
            {
                try
                {
                    // Lines starting with // are echoed but never executed, so the comment lines
                    // in a saved log replay only as text.
                    if (line.StartsWith("//"))
                    {
                        statusWriteLN(line, COMMENT_COLOR);
                    }
                    else
                    {
                        // Splitting on single spaces gives empty tokens for repeated spaces; those
                        // are skipped below.
                        string[] p = line.Split(new char[] { ' ' });
                        for (int c = 0; c < p.GetLength(0); c++)
                        {
                            if (p[c].Length == 0) continue;

                            char[] chars = p[c].ToCharArray();
                            // Any token starting with R resets. A saved log records a reset as
                            // "RP" or "RN", and the second letter is ignored rather than checked.
                            if (chars[0] == 'R') // reset
                            {
                                statusWrite("R", TX_COLOR);
                                DalSemi.OneWire.Adapter.OWResetResult presence = adapter.Reset();
                                if (presence == OWResetResult.OW_RESET_PRESENCE ||
                                    presence == OWResetResult.OW_RESET_ALARM)
                                    statusWrite("P ", RX_COLOR);
                                else
                                    statusWrite("N ", RX_COLOR);
                            }
                            else if (chars[0] == '<')
                            {
                                // Speed tags go through the speed combo so its handler sets the
                                // adapter speed; when the combo is already at that speed no change
                                // event fires, so only the tag is logged.
                                if (p[c].StartsWith("<STD>"))
                                {
                                    if (comboSpeed.SelectedIndex == -1)
                                        comboSpeed.SelectedIndex = 0;
                                    else if (comboSpeed.SelectedIndex == 0)
                                        statusWrite("<STD> ", TX_COLOR);
                                    else
                                        comboSpeed.SelectedIndex = 0;
                                    continue;
                                }
                                else if (p[c].StartsWith("<OVR>"))
                                {
                                    if (comboSpeed.SelectedIndex == -1)
                                        comboSpeed.SelectedIndex = 1;
                                    else if (comboSpeed.SelectedIndex == 1)
                                        statusWrite("<OVR> ", TX_COLOR);
                                    else
                                        comboSpeed.SelectedIndex = 1;
                                    continue;
                                }
                                else if (p[c].StartsWith("<SP_ON>"))
                                {
                                    // Without a look-ahead arming it, the pull-up starts
                                    // immediately.
                                    if (!spNext) adapter.StartPowerDelivery(OWPowerStart.POWER_IMMEDIATE);
                                    statusWrite("<SP_ON> ", TX_COLOR);
                                }
                                else if (p[c].StartsWith("<SP_OFF>"))
                                {
                                    if (!spActive)
                                    {
                                        statusWrite("<DELAY200> ", TX_COLOR);
                                        System.Threading.Thread.Sleep(200);
                                    }
                                    adapter.SetPowerNormal();
                                    statusWrite("<SP_OFF> ", TX_COLOR);
                                    spActive = false;
                                }
                                else if (p[c].StartsWith("<7VPULSE>"))
                                {
                                    adapter.Start7VPulse(OWPowerStart.POWER_IMMEDIATE);
                                    statusWrite("<7VPULSE> ", TX_COLOR);
                                }
                                else if (p[c].StartsWith("<12VPULSE>"))
                                {
                                    adapter.StartProgramPulse(OWPowerStart.POWER_IMMEDIATE);
                                    statusWrite("<12VPULSE> ", TX_COLOR);
                                }
                                else if (p[c].StartsWith("<PAUSE>"))
                                {
                                    statusWrite("<PAUSE> ", TX_COLOR);
                                    MessageBox.Show("Pause detected in script, click OK to continue", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else if (p[c].StartsWith("<POWERDOWN>"))
                                {
                                    adapter.StartBreak();
                                    statusWrite("<POWERDOWN> ", TX_COLOR);
                                }
                                else if (p[c].StartsWith("<DELAY"))
                                {
                                    // The text after "<DELAY" is scanned up to ">" and its digits
                                    // form a millisecond count, so "<DELAY200>" waits 200 ms and
                                    // "<DELAY1x5>" waits 15 ms. "<DELAY>" leaves only ">", which
                                    // is shorter than two characters and skipped.
                                    string str = p[c].Substring(6, p[c].Length - 6);
                                    if (str.Length < 2)
                                        continue;

                                    // check each character for an end character
                                    int d = 0;
                                    for (int i = 0; i < str.Length; i++)
                                    {
                                        // if its an end character then count is complete
                                        if (str[i] == '>') 
                                            break;

                                        // if its between '0' and '9' then add numerical value
                                        if (str[i] >= '0' && str[i] <= '9')
                                        {
                                            // shift value by a base of 10
                                            d *= 10;
                                            // add value of str[i]
                                            d += str[i] - '0';
                                        }
                                    }
                                    statusWrite("<DELAY" + d.ToString()+"> ", TX_COLOR);
                                    System.Threading.Thread.Sleep(d);
                                    spActive = true;
                                }
                                else if (p[c].StartsWith("<<"))
                                {
                                    // An error marker from a saved log is echoed as a comment, and
                                    // break leaves the token loop, so the rest of this line is
                                    // skipped and the next line runs.
                                    statusWrite("// "+line, COMMENT_COLOR);
                                    // stop all script operations
                                    break;
                                }
                                continue;
                            }

                            // "[1]", "[0]" and "[?]" read a bit; "[A5]" or "[??]" read a byte. A
                            // value other than the expected one is logged in the error color and
                            // marks the script failed, but the script keeps running.
                            if (chars[0] == '[')
                            {
                                if (p[c].Length == 3)
                                {
                                    // When the next token is <SP_ON>, the pull-up is armed before
                                    // this transfer so it starts right after it.
                                    if (c + 1 < p.GetLength(0)) // look ahead
                                    {
                                        if (p[c + 1].StartsWith("<SP_ON>"))
                                        {
                                            adapter.StartPowerDelivery(OWPowerStart.POWER_AFTER_BIT);
                                            spNext = true;
                                        }
                                        else spNext = false;
                                    }
                                    bool bit = adapter.GetBit();
                                    if (chars[1] == '?')
                                    {
                                        if (bit)
                                            statusWrite("[1] ", RX_COLOR);
                                        else statusWrite("[0] ", RX_COLOR);
                                    }
                                    else if ((bit == true && chars[1] == '1') || (bit == false && chars[1] == '0'))
                                    {
                                        if (bit)
                                            statusWrite("[1] ", RX_COLOR);
                                        else statusWrite("[0] ", RX_COLOR);
                                    }
                                    else
                                    {
                                        if (bit)
                                            statusWrite("[1] ", ERROR_COLOR);
                                        else statusWrite("[0] ", ERROR_COLOR);
                                        error = true;
                                    }
                                }
                                else if (p[c].Length == 4)
                                {
                                    if (c + 1 < p.GetLength(0)) // look ahead
                                    {
                                        if (p[c + 1].StartsWith("<SP_ON>"))
                                        {
                                            adapter.StartPowerDelivery(OWPowerStart.POWER_AFTER_BYTE);
                                            spNext = true;
                                        }
                                        else spNext = false;
                                    }
                                    // get a byte and send what was specified
                                    int responce = adapter.GetByte();
                                    if (chars[1] == '?')
                                    {
                                        statusWrite("[" + responce.ToString("X2") + "] ", RX_COLOR);
                                    }
                                    else
                                    {
                                        // FromHex drops the brackets, so "[3C]" gives {0x3C}.
                                        byte[] chk = FromHex(p[c]);
                                        if (responce != chk[0])
                                        {
                                            statusWrite("[" + responce.ToString("X2") + "] ", ERROR_COLOR);
                                            error = true;
                                        }
                                        else
                                            statusWrite("[" + responce.ToString("X2") + "] ", RX_COLOR);
                                    }
                                }
                            }
                            else if ((chars[0] >= '0' && chars[0] <= '9') || (chars[0] >= 'A' && chars[0] <= 'F'))
                            {
                                if (p[c].Length == 1)
                                {
                                    if (c + 1 < p.GetLength(0)) // look ahead
                                    {
                                        if (p[c + 1].StartsWith("<SP_ON>"))
                                        {
                                            adapter.StartPowerDelivery(OWPowerStart.POWER_AFTER_BIT);
                                            spNext = true;
                                        }
                                        else spNext = false;
                                    }

                                    // send only one bit
                                    if (chars[0] == '0')
                                    {
                                        adapter.PutBit(false);
                                        statusWrite("0 ", TX_COLOR);
                                    }
                                    else if (chars[0] == '1')
                                    {
                                        adapter.PutBit(true);
                                        statusWrite("1 ", TX_COLOR);
                                    }
                                }
                                else if (p[c].Length == 2)
                                {
                                    if (c + 1 < p.GetLength(0)) // look ahead
                                    {
                                        if (p[c + 1].StartsWith("<SP_ON>"))
                                        {
                                            adapter.StartPowerDelivery(OWPowerStart.POWER_AFTER_BYTE);
                                            spNext = true;
                                        }
                                        else spNext = false;
                                    }

                                    // send what was specified
                                    byte[] send = FromHex(p[c]);
                                    adapter.PutByte(send[0]);
                                    statusWrite(send[0].ToString("X2") + " ", TX_COLOR);
                                }
                            }
                        }
                        statusWriteLN("", COMMENT_COLOR);
                    }
                }
                catch
                {
                    // Any exception, for example with no adapter open, marks the script failed and
                    // moves on to the next line.
                    statusWrite("// ERROR: " + line, ERROR_COLOR);
                    error = true;
                }
            }
            // resume auto-scrolling the log window
            mask_scroll = false;

            // Hide-log mode is lifted just for the result line, so the outcome is visible even
            // when the traffic was hidden.
            bool save_state = this.hide_log_mode;
            if (save_state)
                this.hide_log_mode = false;
            if (error)
                statusWriteLN("// Script Result: FAIL", COMMENT_COLOR);
            else
                statusWriteLN("// Script Result: SUCCESS", COMMENT_COLOR);
            if (save_state)
                this.hide_log_mode = true;
            
            statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
            statusWriteLN("// End Script: " + file, COMMENT_COLOR);
            statusWriteLN("//------------------------------------------------------------------------------------", COMMENT_COLOR);
            // Recorded even for a file that could not be read, so Repeat Last Script becomes
            // available either way.
            LastScriptName = file;
            buttonRepeatScript.Enabled = true;
            return error;
        }

        private void menuItemSaveScript_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.InitialDirectory = @".\";
            dialog.Filter = @"Text files (*.txt)|*.txt|All files (*.*)|*.*";
            dialog.FilterIndex = 0;
            dialog.RestoreDirectory = false;

            if (dialog.ShowDialog() != DialogResult.OK) return;

            // The log text is written as it is, which is the notation RunScript reads back.
            File.WriteAllText(dialog.FileName, oneWireIOTextBox.Text);

        }

        private void buttonRepeatScript_Click(object sender, EventArgs e)
        {
            // Runs the last script as many times as the counter says, so 0 runs nothing; the error
            // result of each run is not used.
            for (int i = 1; i <= repeatScriptCount.Value; i++)
            {
                this.RunScript(LastScriptName);
                if (repeatScriptCount.Value > 1)
                    statusWriteLN("//-- Repeat Count: " + i.ToString() + " of " + repeatScriptCount.Value.ToString() 
                                +" ------------------------------------", COMMENT_COLOR);
            }
        }

        private void checkBoxHideLog_CheckedChanged(object sender, EventArgs e)
        {
            // Takes effect at the next log write; text already in the log stays.
            this.hide_log_mode = checkBoxHideLog.Checked;
        }

        private void button12VPulse_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("WARNING, The following operation will put a 12V 512us pulse on the 1-Wire. "+
                "Any non EPROM will be damaged!" + Environment.NewLine + "CANCEL to abort operation or OK to continue.",
                AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
            {
                statusWriteLN("// Operation Aborted", COMMENT_COLOR);
                return;
            }

            try
            {
                // StartProgramPulse reports whether the pulse completed, and false is logged as an
                // error.
                if (adapter.StartProgramPulse(OWPowerStart.POWER_IMMEDIATE))
                    statusWrite("<12VPULSE> ", TX_COLOR);
                else
                    statusWrite("<< ERROR, pulse did not complete >>", ERROR_COLOR);
            }
            catch (Exception ex)
            {
                statusWrite("<<" + ex.Message + ">>", ERROR_COLOR);
                statusWrite("", ERROR_COLOR);
            }

        }
    }




}
