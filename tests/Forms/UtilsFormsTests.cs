/*
 * Tests form helpers that walk a control tree and act on every control in it, plus helpers for the
 * pointer, the folder browser, the startup registry entry, fonts, memory, sounds and UI flags.
 * MakeForm builds the shared tree: a panel holding a text box and a date picker, with a combo box
 * beside it. The constructor and Dispose reset the branding, so a custom property set in one test
 * never reaches another. The UI culture and the side-bar flag are process state, so the tests that
 * change them restore them in finally blocks.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrireVel.Common;
using BrireVel.Common.Branding;
using Microsoft.Win32;
using Xunit;

namespace BrireVel.Tests.Forms
{
    public class UtilsFormsTests : IDisposable
    {
        public UtilsFormsTests()
        {
            TestSupport.ResetBranding();
        }

        public void Dispose()
        {
            TestSupport.ResetBranding();
        }

        /// <summary>
        /// The out parameters give tests direct references to nested controls. The form holds four
        /// controls in all, two of them inside the panel.
        /// </summary>
        private static Form MakeForm(out TextBox text, out DateTimePicker picker, out Panel panel)
        {
            Form form = new Form();
            panel = new Panel();
            text = new TextBox();
            picker = new DateTimePicker();
            panel.Controls.Add(text);
            panel.Controls.Add(picker);
            form.Controls.Add(panel);
            form.Controls.Add(new ComboBox());
            return form;
        }

        [Fact]
        public void GetAllControls_WalksEveryDescendant()
        {
            TextBox text; DateTimePicker picker; Panel panel;
            using (Form form = MakeForm(out text, out picker, out panel))
            {
                Control[] all = UtilsForms.GetAllControls(form);

                // Panel, combo box, text box and picker make four. Controls inside the panel are
                // included, and the form itself is not.
                Assert.Equal(4, all.Length);
                Assert.Contains(text, all);
                Assert.DoesNotContain(form, all);
                // The hashtable variant is keyed by control; here it starts from the panel instead
                // of the form.
                Assert.True(UtilsForms.GetAllControlsHashtable(panel).ContainsKey(picker));
            }
        }

        [Fact]
        public void SetDateTimePickersFormat_UsesTheUiCulturesShortDate()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // de-DE's short date pattern is dd.MM.yyyy, so matching it shows the UI culture was
            // used.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            TextBox text; DateTimePicker picker; Panel panel;
            try
            {
                using (Form form = MakeForm(out text, out picker, out panel))
                {
                    UtilsForms.SetDateTimePickersFormat(form);

                    Assert.Equal(DateTimePickerFormat.Custom, picker.Format);
                    // The picker is switched to a Custom format holding the culture's short date
                    // pattern.
                    Assert.Equal("dd.MM.yyyy", picker.CustomFormat);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void SetEditableControlsCustomBackColor_TakesTheBrandingsColour()
        {
            TextBox text; DateTimePicker picker; Panel panel;
            using (Form form = MakeForm(out text, out picker, out panel))
            {
                Color panelColor = panel.BackColor;
                UtilsForms.SetEditableControlsCustomBackColor(form);
                // Without the custom property, editable controls keep their own colour.
                Assert.NotEqual(Color.Yellow.ToArgb(), text.BackColor.ToArgb());

                // The property holds the colour as the decimal string of its ARGB value.
                BrandingManager.GetBranding().SetCustomProperty("EDITABLE_CONTROLS_BACKCOLOR", Color.Yellow.ToArgb().ToString());
                UtilsForms.SetEditableControlsCustomBackColor(form);

                Assert.Equal(Color.Yellow.ToArgb(), text.BackColor.ToArgb());
                Assert.Equal(Color.Yellow.ToArgb(), picker.BackColor.ToArgb());
                // The panel is not an editable control, so it keeps the colour it had.
                Assert.Equal(panelColor, panel.BackColor);
            }
        }

        [Fact]
        public void IsMouseOverControl_ComparesThePointerWithTheControlsArea()
        {
            using (Form form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(100, 100), Size = new Size(300, 200) })
            {
                Button button = new Button { Location = new Point(10, 10), Size = new Size(80, 40) };
                form.Controls.Add(button);
                form.Show();
                // DoEvents lets the form finish showing, so screen positions and the pointer check
                // reflect the real window.
                Application.DoEvents();

                Cursor.Position = button.PointToScreen(new Point(20, 20));
                Application.DoEvents();
                Assert.True(UtilsForms.IsMouseOverControl(button));

                // (200, 20) in button coordinates lies right of the 80-pixel-wide button but still
                // inside the form.
                Cursor.Position = button.PointToScreen(new Point(200, 20));
                Application.DoEvents();
                Assert.False(UtilsForms.IsMouseOverControl(button));
                // A null control gives false rather than an exception.
                Assert.False(UtilsForms.IsMouseOverControl(null));
            }
        }

        [Fact]
        public void BrowseForFolder_GivesTheChosenFolderOrNull()
        {
            string chosen = "not asked";
            // With no callback, the dialog is closed without a choice, so the call returns null
            // and exactly one dialog is recorded.
            Assert.Equal(new[] { "Pick one" }.Length, TestSupport.AnswerDialogs(() => chosen = UtilsForms.BrowseForFolder("Pick one")).Count);
            Assert.Null(chosen);

            TestSupport.AnswerDialogs(() => chosen = UtilsForms.BrowseForFolder(), form =>
            {
                Control[] controls = UtilsForms.GetAllControls(form);
                TreeView tree = controls.OfType<TreeView>().First();
                // Choosing the first root node and pressing OK should give back a non-empty path.
                tree.SelectedNode = tree.Nodes[0];
                controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            Assert.False(string.IsNullOrEmpty(chosen));
        }

        [Fact]
        public void LaunchOnWindowsStartup_IsWrittenToTheRunKey()
        {
            // The Run key is created if absent, so the test does not depend on the profile already
            // having it.
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();

            UtilsForms.EnableLaunchOnWindowsStartup("BrireVel Test", "/opt/brirevel/app.exe");
            Assert.True(UtilsForms.IsLaunchOnWindowsStartupEnabled("BrireVel Test"));
            Assert.Equal("/opt/brirevel/app.exe", Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue("BrireVel Test"));

            UtilsForms.DisableLaunchOnWindowsStartup("BrireVel Test");
            Assert.False(UtilsForms.IsLaunchOnWindowsStartupEnabled("BrireVel Test"));
            // Disabling again, when no value is left, must not throw.
            UtilsForms.DisableLaunchOnWindowsStartup("BrireVel Test");
        }

        [Fact]
        public void IsFontInstalled_KnowsInstalledFamilies()
        {
            string installed = new InstalledFontCollection().Families[0].Name;

            Assert.True(UtilsForms.IsFontInstalled(installed));
            // The upper-cased name still matches, so the lookup ignores case.
            Assert.True(UtilsForms.IsFontInstalled(installed.ToUpper()));
            Assert.False(UtilsForms.IsFontInstalled("No Such Font Family"));
        }

        /// <summary>
        /// Its finalizer sets a static flag, which shows whether a collection ran it.
        /// </summary>
        private class Finalized
        {
            public static bool Ran;
            ~Finalized() { Ran = true; }
        }

        [Fact]
        public void FlushMemory_CollectsAndRunsFinalizers()
        {
            Finalized.Ran = false;
            // The object is made on another thread so nothing in this method keeps it reachable;
            // the sleep gives that thread time to end.
            new Thread(() => new Finalized()).Start();
            Thread.Sleep(100);

            UtilsForms.FlushMemory();

            // Ran is true right after the call, so FlushMemory both collects and waits for pending
            // finalizers.
            Assert.True(Finalized.Ran);
        }

        [Fact]
        public void PlayNotifyingSound_DoesNothingWhileTheSettingIsOff()
        {
            // With the setting "False" nothing plays and no dialog appears.
            SettingsManager.Instance["PlaySoundOnNotifying"] = "False";

            Assert.Empty(TestSupport.AnswerDialogs(() => UtilsForms.PlayNotifyingSound()));
        }

        [Fact]
        public void Pm4UiFlags_SideBarUiForcesPm4Ui()
        {
            try
            {
                UtilsForms.EnablePM4UI = false;
                Assert.False(UtilsForms.EnablePM4UI);
                UtilsForms.IsInPM4SideBarUI = true;
                // While the side-bar flag is on, EnablePM4UI reads true even though it was set to
                // false.
                Assert.True(UtilsForms.EnablePM4UI);
            }
            finally
            {
                // Both flags are static, so the side-bar flag is cleared for later tests.
                UtilsForms.IsInPM4SideBarUI = false;
            }
        }
    }
}
