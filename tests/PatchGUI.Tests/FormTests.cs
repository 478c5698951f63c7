/*
 * Tests the PatchGUI window end to end. Each test builds small ISO images with DiscUtils and
 * writes xdelta patches with the xdelta3 program into the shared base directory. It then opens the
 * form and checks labels, radio buttons, buttons, the progress bar and the texts of message boxes.
 * Patches must be written before Open, since the tests expect the form to have read them once
 * shown. Pump drives the message loop while the timers in Open and in the save-dialog test close
 * each modal window, so no call blocks the test.
 */
using DiscUtils.Iso9660;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace GarreNix.App.PatchGUI.Tests
{
    /// <summary>
    /// Drives the real form: patch files are put beside the test assembly, where LoadPatchs looks,
    /// and message boxes are read and closed with their own button.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// Shared by every test of the class, unlike dir, so patches must be cleared before and
        /// after each test or the form would load those of another.
        /// </summary>
        private static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A new folder per test instance for images and outputs, removed with its contents in
        /// Dispose.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "PatchGUI.Tests." + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Texts of the message boxes closed by the timer in Open, in the order they appeared;
        /// tests wait on its count.
        /// </summary>
        private readonly List<string> messages = new();

        public FormTests()
        {
            Directory.CreateDirectory(dir);
            // Clears patches an earlier run could have left behind.
            RemovePatches();
        }

        public void Dispose()
        {
            RemovePatches();
            Directory.Delete(dir, true);
        }

        private static void RemovePatches()
        {
            foreach (string file in Directory.GetFiles(BaseDir, "patchSO*.xdelta"))
            {
                // A patch made immutable by Patching_WritesPatchTarget cannot be deleted until the
                // attribute is cleared.
                Chattr("-i", file);
                File.Delete(file);
            }
        }

        /// <summary>
        /// Builds a Joliet image with one root file holding the given ASCII text and 300000 random
        /// bytes in DATA.BIN. The same seed gives the same bytes, so seed 2 yields an image the
        /// patch does not fit.
        /// </summary>
        private string Iso(string name, string rootFile, string rootFileText, int seed)
        {
            var data = new byte[300000];
            new Random(seed).NextBytes(data);
            var builder = new CDBuilder { UseJoliet = true, VolumeIdentifier = "TEST" };
            builder.AddFile(rootFile, Encoding.ASCII.GetBytes(rootFileText));
            builder.AddFile("DATA.BIN", data);
            string path = Path.Combine(dir, name);
            builder.Build(path);
            return path;
        }

        private string PspIso(string name, string gameId, int seed = 1)
        {
            // Only gameId changes between calls; the tests expect the form to judge the image by
            // it, as ULUS-10374 draws the American-version message.
            return Iso(name, "UMD_DATA.BIN", gameId + "|0000000000000001|0001|G", seed);
        }

        private string Ps2Iso(string name, string gameFile, int seed = 1)
        {
            // The root file's name is what varies here, its text is always BOOT; SLES_820.29 draws
            // the disc 2 message.
            return Iso(name, gameFile, "BOOT", seed);
        }

        /// <summary>
        /// Writes a patch beside the program with Debian's xdelta3, from source to a copy of it with
        /// other bytes, and returns the path of that expected target.
        /// </summary>
        private string PatchBesideProgram(string patchName, string source)
        {
            byte[] bytes = File.ReadAllBytes(source);
            // Flips 100 bytes, offsets 40000 to 40099, by XOR, so the target differs from the
            // source only there; the images are larger than the 300000 data bytes, so the range
            // exists.
            for (int i = 40000; i < 40100; i++)
            {
                bytes[i] ^= 0x5a;
            }
            string target = source + ".target";
            File.WriteAllBytes(target, bytes);
            // -e encodes, -f overwrites a patch left from an earlier call, and -s names the
            // source; the patch goes into BaseDir where the form will find it.
            var process = Process.Start(new ProcessStartInfo("xdelta3", $"-e -f -s \"{source}\" \"{target}\" \"{Path.Combine(BaseDir, patchName)}\"") { UseShellExecute = false });
            process.WaitForExit();
            // Stops the test at once if xdelta3 failed to build the patch.
            Assert.Equal(0, process.ExitCode);
            return target;
        }

        private static void Chattr(string flag, string path)
        {
            // Waits for chattr so the attribute is in place before the file is opened or deleted;
            // its exit code is not checked.
            Process.Start(new ProcessStartInfo("chattr", $"{flag} \"{path}\"") { UseShellExecute = false }).WaitForExit();
        }

        private Form Open()
        {
            var form = new Form();
            // Every modal window that the form opens is read, then closed by clicking its button.
            var closer = new System.Windows.Forms.Timer { Interval = 100 };
            // Polls every 100 ms, so a message box opened while a button click is being handled is
            // still closed and the click returns.
            closer.Tick += (s, e) =>
            {
                // ToList copies the list first, because closing a box changes OpenForms during the
                // loop.
                foreach (System.Windows.Forms.Form box in Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                {
                    if (box.GetType().Name == "MessageBoxForm")
                    {
                        // Reads the text from the box's non-public msgbox_text field before it is
                        // closed.
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.Controls.OfType<Button>().First().PerformClick();
                    }
                }
            };
            // Disposing the timer with the form keeps it from ticking into later tests.
            form.Disposed += (s, e) => closer.Dispose();
            closer.Start();
            // Show rather than ShowDialog, so the test keeps control and pumps messages itself.
            form.Show();
            return form;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls; Single fails the test if the name is missing or found
            // twice.
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the message loop until done holds or 60 seconds pass, letting timers and UI-thread
        /// work run; the final assert fails on time-out.
        /// </summary>
        private static void Pump(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        private static void Choose(Form form, string source, string target)
        {
            Find<TextBox>(form, "txtBoxPatchedISO").Text = target;
            // Source is set last; the tests then expect lblError and btnPatch to reflect it right
            // away, with no pumping.
            Find<TextBox>(form, "txtboxOriginalISO").Text = source;
        }

        [Fact]
        public void Start_KeepsHighestVersionOfEachGameAndShowsSelector()
        {
            string iso = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.1.xdelta", iso);
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", iso);
            PatchBesideProgram("patchSO3_disc1_FR1.0.0.xdelta", iso);
            // Two versions of SO1, disc 1 of SO3 and an SO9 patch: the form must keep 1.0.2,
            // select SO1 first, show SO3 disc 1, hide SO2 and still start with the SO9 file
            // present.
            PatchBesideProgram("patchSO9_FR1.0.3.xdelta", iso);

            using Form form = Open();

            Assert.Equal("Patch FR - Star Ocean First Departure (PSP)", Find<Label>(form, "lblTitle").Text);
            Assert.Equal("Version 1.0.2", Find<Label>(form, "lblVersion").Text);
            Assert.True(Find<GroupBox>(form, "gbGame").Visible);
            Assert.True(Find<RadioButton>(form, "rbSO1").Checked);
            Assert.True(Find<RadioButton>(form, "rbSO3_1").Visible);
            Assert.False(Find<RadioButton>(form, "rbSO2").Visible);
            // The window title must have its %s placeholder filled in.
            Assert.DoesNotContain("%s", form.Text);
        }

        [Fact]
        public void Start_WithoutPatch_ShowsMessageAndCloses()
        {
            Form form = Open();
            // With no patch at all, one message is expected and the form hides itself.
            Pump(() => messages.Count == 1 && !form.Visible);

            Assert.Equal("Fichier xdelta introuvable.", messages[0]);
            form.Dispose();
        }

        [Fact]
        public void SwitchingGame_LoadsItsPatch()
        {
            string iso = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", iso);
            PatchBesideProgram("patchSO3_disc2_FR1.1.0.xdelta", iso);
            using Form form = Open();
            // With patches for SO1 and SO3 disc 2, the form is expected to start on SO3 disc 2.
            Assert.True(Find<RadioButton>(form, "rbSO3_2").Checked);

            // Switching game must reload title and version from that game's patch.
            Find<RadioButton>(form, "rbSO1").PerformClick();

            Assert.Equal("Patch FR - Star Ocean First Departure (PSP)", Find<Label>(form, "lblTitle").Text);
            Assert.Equal("Version 1.0.2", Find<Label>(form, "lblVersion").Text);
        }

        [Fact]
        public void CheckingOriginalIso_AcceptsEuropeanPspImage()
        {
            string iso = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", iso);
            using Form form = Open();

            Choose(form, iso, Path.Combine(dir, "out.iso"));

            // An empty error label means the image passed the check.
            Assert.Equal("", Find<Label>(form, "lblError").Text);
            Assert.True(Find<Button>(form, "btnPatch").Enabled);
        }

        [Fact]
        public void CheckingOriginalIso_RefusesOtherImagesWithTheirMessage()
        {
            string so1 = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", so1);
            PatchBesideProgram("patchSO3_disc1_FR1.0.0.xdelta", so1);
            using Form form = Open();
            TextBox original = Find<TextBox>(form, "txtboxOriginalISO");
            Label error = Find<Label>(form, "lblError");

            // Each refused image replaces the previous message: wrong region, wrong game, then a
            // PS2 image for a PSP patch.
            original.Text = PspIso("us.iso", "ULUS-10374");
            Assert.Equal("Vous avez indiqué la version américaine du jeu. Le patch nécessite la version européenne du jeu.", error.Text);
            original.Text = PspIso("so2.iso", "ULES-01187");
            Assert.Equal("Le patch concerne Star Ocean First Departure, pas Second Evolution. Bien tenté :)", error.Text);
            original.Text = Ps2Iso("ps2.iso", "SLES_820.28");
            Assert.Equal("Il ne s'agit pas d'un disque ISO au format PSP", error.Text);
            // After a refused image the patch button stays disabled.
            Assert.False(Find<Button>(form, "btnPatch").Enabled);

            // Once SO3 disc 1 is selected, a PS2 image whose root file names disc 2 is refused.
            Find<RadioButton>(form, "rbSO3_1").PerformClick();
            original.Text = Ps2Iso("disc2.iso", "SLES_820.29");
            Assert.Equal("Vous avez indiqué le disque 2 du jeu. Le patch nécessite le disque 1.", error.Text);
        }

        [Fact]
        public void ChoosingPatchedIso_SuggestsNameAndEnablesPatch()
        {
            string iso = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", iso);
            using Form form = Open();
            string target = Path.Combine(dir, "so1_fr.iso");
            string? suggested = null;
            // The user reads the suggested name, types the full path of the target and saves.
            var user = new System.Windows.Forms.Timer { Interval = 200 };
            user.Tick += (s, e) =>
            {
                // The save dialog is any open window other than the tested form and message boxes;
                // ticks before it opens return early.
                var dialog = Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => !(f is Form) && f.GetType().Name != "MessageBoxForm");
                if (dialog == null) return;
                // Stopped so the same dialog is not handled twice; it is started again before each
                // click.
                user.Stop();
                var all = new List<Control>();
                void Walk(Control c) { foreach (Control child in c.Controls) { all.Add(child); Walk(child); } }
                Walk(dialog);
                // The file name box is the combo box that is empty or already shows a .iso name.
                ComboBox name = all.OfType<ComboBox>().First(c => c.Text == "" || c.Text.EndsWith(".iso"));
                suggested = name.Text;
                name.Text = target;
                // Clicking Save closes the dialog, which lets the modal call made by
                // btnSavePatchedISO return.
                all.OfType<Button>().First(b => b.Text.Contains("Save")).PerformClick();
            };
            // With no source chosen yet, there is nothing to patch.
            user.Start();
            // First round: a target is chosen but no source yet.
            Find<Button>(form, "btnSavePatchedISO").PerformClick();
            Assert.False(Find<Button>(form, "btnPatch").Enabled);

            Find<TextBox>(form, "txtboxOriginalISO").Text = iso;
            user.Start();
            Find<Button>(form, "btnSavePatchedISO").PerformClick();
            user.Dispose();

            // For this patch the form is expected to suggest so1_fr.iso.
            Assert.Equal("so1_fr.iso", suggested);
            Assert.Equal(target, Find<TextBox>(form, "txtBoxPatchedISO").Text);
            Assert.True(Find<Button>(form, "btnPatch").Enabled);
        }

        /// <summary>
        /// PSP games go through the xdelta decoder, PS2 discs through XDelta3.ApplyPatch.
        /// </summary>
        [Theory]
        [InlineData("patchSO1_FR1.0.2.xdelta", "UMD_DATA.BIN", "ULES-01154|0000000000000001|0001|G")]
        [InlineData("patchSO3_disc1_FR1.0.0.xdelta", "SLES_820.28", "BOOT")]
        public void Patching_WritesPatchTarget(string patchName, string rootFile, string rootFileText)
        {
            // Seed 1 for both rows, so the image the patch was built from is the one chosen.
            string iso = Iso("original.iso", rootFile, rootFileText, 1);
            string expected = PatchBesideProgram(patchName, iso);
            // The patch file cannot be written to, as when installed read-only.
            Chattr("+i", Path.Combine(BaseDir, patchName));
            using Form form = Open();
            string output = Path.Combine(dir, "out.iso");
            Choose(form, iso, output);

            // Patching finishes only while the loop is pumped; it is done when the single box is
            // closed and btnPatch is enabled again.
            Find<Button>(form, "btnPatch").PerformClick();
            Pump(() => messages.Count == 1 && Find<Button>(form, "btnPatch").Enabled);

            Assert.Equal("Opération terminée.", messages[0]);
            // On success the progress bar must end at 100.
            Assert.Equal(100, Find<ProgressBar>(form, "progressBar").Value);
            // The output must match, byte for byte, the target xdelta3 encoded.
            Assert.Equal(File.ReadAllBytes(expected), File.ReadAllBytes(output));
        }

        [Fact]
        public void Patching_RefusesSameFileAndOtherContent()
        {
            string iso = PspIso("so1.iso", "ULES-01154");
            PatchBesideProgram("patchSO1_FR1.0.2.xdelta", iso);
            PatchBesideProgram("patchSO3_disc1_FR1.0.0.xdelta", Ps2Iso("so3.iso", "SLES_820.28"));
            using Form form = Open();
            Label error = Find<Label>(form, "lblError");

            // The same path for source and target is refused at once, before any work, so no
            // pumping is needed.
            Choose(form, iso, iso);
            Find<Button>(form, "btnPatch").PerformClick();
            Assert.Equal("Le fichier source doit être différent du fichier de destination.", error.Text);

            // Seed 2 gives other DATA.BIN bytes, so the PSP decoder rejects the image and the
            // error starts with the mismatch text.
            Choose(form, PspIso("other.iso", "ULES-01154", seed: 2), Path.Combine(dir, "out.iso"));
            Find<Button>(form, "btnPatch").PerformClick();
            Pump(() => messages.Count == 1 && Find<Button>(form, "btnPatch").Enabled);
            Assert.StartsWith("Erreur : Le fichier source ne semble pas correspondre à l'ISO d'origine.", error.Text);

            Find<RadioButton>(form, "rbSO3_1").PerformClick();
            Choose(form, Ps2Iso("other3.iso", "SLES_820.28", seed: 2), Path.Combine(dir, "out3.iso"));
            Find<Button>(form, "btnPatch").PerformClick();
            // The count is 2 because the box from the PSP failure is still in messages.
            Pump(() => messages.Count == 2 && Find<Button>(form, "btnPatch").Enabled);
            // On the PS2 path the same mismatch is expected to come out as an unknown error.
            Assert.Equal("Erreur : Erreur inconnue.", error.Text);
        }
    }
}
