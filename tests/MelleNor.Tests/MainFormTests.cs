using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MelleNor;
using Xunit;

// Windows Forms under Mono wants one UI thread at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelleNor.Tests
{
    public class MainFormTests
    {
        private readonly string folder;

        public MainFormTests()
        {
            // xUnit builds a new instance for every test, so each test starts in its own empty
            // folder, and every relative path below resolves there.
            folder = Path.Combine(Path.GetTempPath(), "mellenor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
        }

        /// <summary>Writes setting.txt in the test's working folder and shows the program's window.</summary>
        private static MainForm Start(params string[] settings)
        {
            // A relative name, so it lands in the folder the constructor made current; an entry of
            // "" becomes an empty line.
            File.WriteAllLines("setting.txt", settings);
            MainForm form = new MainForm();
            form.Show();
            // Pumps pending messages so work posted while the form was shown has run before the
            // test reads any control.
            Application.DoEvents();
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too; a name that is not found throws
            // IndexOutOfRangeException here rather than giving null.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
            Application.DoEvents();
        }

        /// <summary>Pumps the window's messages until the condition holds or ten seconds pass.</summary>
        private static bool WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // Gives false after 10000 ms so the calling assert fails instead of the test
                // hanging.
                if (watch.ElapsedMilliseconds > 10000) return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }

        private static string[] Stills(string outFolder)
        {
            string sub = Path.Combine(outFolder, "00000-01000");
            // Sorting by name puts Image_0001 ahead of Image_0002; a missing subfolder gives an
            // empty list rather than an exception.
            return Directory.Exists(sub) ? Directory.GetFiles(sub).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
        }

        [Fact]
        public void StartLoadsSettingsAndListsCamera_EndWritesThemBackAndCloses()
        {
            string[] settings = { Path.Combine(folder, "out"), "3", "1", "320", "240", "50" };
            MainForm form = Start(settings);

            Assert.Equal(settings[0], Find<TextBox>(form, "TB_OUTPUT_FOLDER").Text);
            Assert.Equal(3, Find<ComboBox>(form, "CB_SAVE_INTERVAL").SelectedIndex);
            Assert.True(Find<RadioButton>(form, "RB_FNLOOP_TYPE2").Checked);
            Assert.Equal("320", Find<TextBox>(form, "TB_RESO_X").Text);
            Assert.Equal("240", Find<TextBox>(form, "TB_RESO_Y").Text);
            Assert.Equal("50", Find<TextBox>(form, "TB_LOOP_MAX").Text);
            ComboBox cameras = Find<ComboBox>(form, "CB_CAMERA_LIST");
            Assert.Single(cameras.Items);
            Assert.Equal(0, cameras.SelectedIndex);

            // With the file deleted, the check after closing can only pass if B_END writes
            // setting.txt anew.
            File.Delete("setting.txt");
            Click(form, "B_END");

            Assert.True(form.IsDisposed);
            // Take(6) lets the form write further lines after the six that are compared.
            Assert.Equal(settings, File.ReadAllLines("setting.txt").Take(6).ToArray());
        }

        [Fact]
        public void OutputFolder_OpensOnTheCurrentFolderAndOkPutsThePathInTheTextBox()
        {
            string chosen = Path.Combine(folder, "chosen");
            Directory.CreateDirectory(chosen);
            MainForm form = Start(chosen, "0", "0", "640", "480", "");
            TextBox output = Find<TextBox>(form, "TB_OUTPUT_FOLDER");

            // While the dialog is open the text box is cleared, so only OK can put the path back.
            bool shown = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 300;
            // Click does not return while the dialog is open, so this tick, running in the
            // dialog's message loop, is what finds it as the one other open form and presses its
            // AcceptButton.
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form);
                if (dialog == null) return;
                timer.Stop();
                shown = true;
                output.Text = "";
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            Click(form, "B_OUTPUT_FOLDER");

            Assert.True(shown);
            Assert.Equal(chosen, output.Text);
            Click(form, "B_END");
        }

        [Fact]
        public void OpenFolder_HandsTheFolderToExplorerAsOneArgument()
        {
            string bin = Path.Combine(folder, "bin");
            Directory.CreateDirectory(bin);
            string explorer = Path.Combine(bin, "EXPLORER.EXE");
            string got = Path.Combine(folder, "got.txt");
            // The script writes its argument count and first argument, one per line; for the
            // folder "my pictures", a path split at the space would give 2 and a path ending in
            // "my" instead of 1 and the whole path.
            File.WriteAllText(explorer, "#!/bin/sh\nprintf '%s\\n' \"$#\" \"$1\" > '" + got + "'\n");
            // Without the execute bit the script could not be started as a program.
            Process.Start("chmod", "+x " + explorer).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // PATH entries are joined with ':' here, and bin goes first so a PATH lookup for
            // EXPLORER.EXE finds the script before anything else.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                string shown = Path.Combine(folder, "my pictures");
                MainForm form = Start(shown, "0", "0", "640", "480", "");
                Click(form, "B_OPEN_FOLDER");

                // The script runs as its own process, so the test waits until both lines are
                // written before reading them.
                Assert.True(WaitFor(() => File.Exists(got) && File.ReadAllLines(got).Length == 2));
                Assert.Equal(new[] { "1", shown }, File.ReadAllLines(got));
                Click(form, "B_END");
            }
            finally
            {
                // PATH belongs to the whole process, so it is restored even when an assert fails.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void TestGrabbing_DisablesMainControlUntilStop()
        {
            MainForm form = Start(folder, "0", "0", "640", "480", "");
            GroupBox main = Find<GroupBox>(form, "GB_MAIN_CONTROL");
            Button stop = Find<Button>(form, "B_TEST_GRABBING_STOP");

            Click(form, "B_TEST_GRABBING_START");
            Assert.False(main.Enabled);
            Assert.True(stop.Enabled);

            Click(form, "B_TEST_GRABBING_STOP");
            Assert.True(main.Enabled);
            Assert.False(stop.Enabled);
            Assert.True(Find<Button>(form, "B_TEST_GRABBING_START").Enabled);
            Click(form, "B_END");
        }

        [Fact]
        public void TimedCapture_SavesAnUprightStillOfTheSetSizeAndShowsItsNumber()
        {
            string outFolder = Path.Combine(folder, "out");
            // An earlier picture, number 7, whose time part holds the digits of number 1.
            string earlier = Path.Combine(outFolder, "00000-01000", "Image_0007_100015.jpg");
            Directory.CreateDirectory(Path.GetDirectoryName(earlier));
            File.WriteAllText(earlier, "");
            MainForm form = Start(outFolder, "0", "0", "320", "240", "");
            // The picture box is touched only on the window's own thread.
            Thread ui = Thread.CurrentThread;
            bool otherThread = false;
            // Records whether any invalidation of PB_IMAGE runs off the test's thread; |= keeps
            // the flag set once it is true.
            Find<PictureBox>(form, "PB_IMAGE").Invalidated += delegate { otherThread |= Thread.CurrentThread != ui; };
            Click(form, "B_EXEC_START");

            // The second grab replaces the first still in the picture box.
            Assert.True(WaitFor(() => Find<Label>(form, "L_FILEINDEX").Text == "00002"));
            Assert.False(otherThread);
            // Together these show the earlier file was not taken for picture 1 because its time
            // part contains 0001: it is kept, and a new Image_0001 still is written and sorts
            // first.
            Assert.True(File.Exists(earlier));
            Assert.Matches(@"^Image_0001_\d{6}\.jpg$", Stills(outFolder)[0]);
            using (Bitmap still = new Bitmap(Path.Combine(outFolder, "00000-01000", Stills(outFolder)[0])))
            {
                Assert.Equal(new Size(320, 240), still.Size);
                // The stand-in camera's upper half is sky blue (R 80, G 160, B 230).
                Color top = still.GetPixel(160, 10);
                Assert.InRange(top.R, 60, 100);
                Assert.InRange(top.G, 140, 180);
                Assert.InRange(top.B, 210, 250);
            }

            Click(form, "B_EXEC_STOP");
            Assert.True(Find<Button>(form, "B_EXEC_START").Enabled);
            Click(form, "B_END");
        }

        [Fact]
        public void LoopMode_WrapsAfterTheMaximumAndReplacesTheOlderFile()
        {
            string outFolder = Path.Combine(folder, "out");
            Directory.CreateDirectory(outFolder);
            // Loop type index 1 with a maximum of 2, so after pictures 1 and 2 numbering starts
            // again at 1.
            MainForm form = Start(outFolder, "0", "1", "", "", "2");
            Click(form, "B_EXEC_START");

            Assert.True(WaitFor(() => Stills(outFolder).Length > 0));
            string first = Stills(outFolder)[0];
            // Passes once a different Image_0001 name has replaced the first while the count stays
            // at two, so the wrapped picture replaced the older file rather than adding a third.
            Assert.True(WaitFor(() => Stills(outFolder).Length == 2 && Stills(outFolder)[0] != first));
            string[] stills = Stills(outFolder);
            Assert.StartsWith("Image_0001_", stills[0]);
            Assert.StartsWith("Image_0002_", stills[1]);

            Click(form, "B_EXEC_STOP");
            Click(form, "B_END");
        }

        [Fact]
        public void GetSubOutputFolder_GroupsNumbersByThousandAndMakesTheFolder()
        {
            // The form is never shown; using disposes it when the checks are done.
            using (MainForm form = new MainForm())
            {
                // Ranges include their upper end: 999 and 1000 both go to 00000-01000, and 1001 is
                // the first number in 01000-02000.
                Assert.Equal("00000-01000", form.Get_SubOutputFolder(999));
                Assert.Equal("00000-01000", form.Get_SubOutputFolder(1000));
                Assert.Equal("01000-02000", form.Get_SubOutputFolder(1001));
            }
            // The folders are made relative to the working directory, which is the test's own
            // folder.
            Assert.True(Directory.Exists(Path.Combine(folder, "00000-01000")));
            Assert.True(Directory.Exists(Path.Combine(folder, "01000-02000")));
        }
    }
}
