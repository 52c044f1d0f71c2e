using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// One form at a time: they share the registry, the display and ONEWIRE_NETWORK.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OneWireIO.Tests
{
    /// <summary>
    /// Works the real form as Main starts it, its adapter opened by the form itself on a bus
    /// whose devices the test names.
    /// </summary>
    internal static class Bench
    {
        public const string Rom1 = "2D 54 D2 EF 00 00 00 2B";
        public const string Rom2 = "2D B1 36 07 00 00 00 79";
        public const string Rom3 = "28 1A 3F 5C 06 00 00 7A";

        /// <summary>A new form; unless keepSettings, it starts with no saved settings.</summary>
        public static OneWireIO NewForm(bool keepSettings = false)
        {
            if (!keepSettings)
                Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\Maxim Integrated Products\OneWireAPI.NET\OneWireIO", false);
            return new OneWireIO();
        }

        public static void Network(params string[] roms)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, roms);
            Environment.SetEnvironmentVariable("ONEWIRE_NETWORK", file);
        }

        /// <summary>A form with the parallel adapter open on LPT0, showing the 1-Wire Communication tab.</summary>
        public static OneWireIO Open(params string[] roms)
        {
            Network(roms);
            OneWireIO form = NewForm();
            form.Get<ComboBox>("adapterCombo").SelectedIndex = 2;
            Assert.True(form.OpenAdapterPort());
            form.Show();
            form.Get<TabControl>("tabControl").SelectedIndex = 1;
            return form;
        }

        public static T Get<T>(this OneWireIO form, string field)
        {
            return (T)typeof(OneWireIO).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        public static void Press(this OneWireIO form, string button)
        {
            form.Get<Button>(button).PerformClick();
        }

        public static string Log(this OneWireIO form)
        {
            return form.Get<RichTextBox>("oneWireIOTextBox").Text;
        }

        /// <summary>Runs the lines as a script file; returns whether it failed.</summary>
        public static bool RunScript(this OneWireIO form, params string[] lines)
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, lines);
            return (bool)typeof(OneWireIO).GetMethod("RunScript", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(form, new object[] { file });
        }
    }
}
