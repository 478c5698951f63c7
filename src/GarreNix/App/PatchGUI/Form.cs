/*
 * Drives a window that applies a chosen xdelta patch to a source ISO image and writes a new image.
 * At load, LoadPatchs scans the program folder for patch files, keeps the newest per game key and
 * selects one, and LoadPatchUI then retitles the window and rechecks the source. Each change of
 * source path runs ChangePath, which opens the image, reads its game id and compares it with the
 * accepted id for the selected game, reporting through SetError. An empty message plus a chosen
 * target is what enables the patch button. btnPatch_Click runs the patch on a worker task, through
 * XDelta3.ApplyPatch with polled file-size progress for the so3 keys or through the streaming
 * decoder with its own progress events, and sends UI changes from the worker back through Invoke.
 * The field patch is shared state read by the check, the UI loader and the patch run; LoadPatchs
 * and the radio handlers set it.
 */
using DiscUtils.Iso9660;
using PleOps.XdeltaSharp.Decoder;
using System;
using System.Windows.Forms;
using DiscUtils.Streams;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using GarreNix.App.PatchGUI.Properties;
using System.Threading;

namespace GarreNix.App.PatchGUI
{
    public partial class Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Accepted game ids, compared with the id read from the image; SO2_EU_ID also appears in
        /// IsSO1Valid, so that image is rejected there with a message naming the other title.
        /// </summary>
        private const string SO1_EU_ID = "ULES-01154";
        private const string SO2_EU_ID = "ULES-01187";

        /// <summary>
        /// SO3_DISC2_EU_ID is accepted by no check here; IsSO3Disc1Valid uses it only to tell the
        /// user that the second disc was given.
        /// </summary>
        private const string SO3_DISC1_EU_ID = "SLES-82028";
        private const string SO3_DISC2_EU_ID = "SLES-82029";

        /// <summary>
        /// Holds at most one entry per game key after LoadPatchs, the highest version found for it;
        /// the radio handlers look entries up by key.
        /// </summary>
        private List<Patch> patchList = new();
        /// <summary>
        /// Currently selected patch, read by CheckISOGameOk, GetGameId, LoadPatchUI and
        /// btnPatch_Click; it stays null until LoadPatchs picks one.
        /// </summary>
        private Patch patch;

        /// <summary>
        /// Display form of patch.Version, built by LoadPatchUI.
        /// </summary>
        private string version;

        public Form()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message and recomputes whether patching is allowed: only an empty message
        /// together with a chosen target enables the button. The source path is not looked at here,
        /// so ChangePath disables the button itself after clearing the message for an empty source.
        /// </summary>
        private void SetError(string error)
        {
            lblError.Text = error;
            btnPatch.Enabled = string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(txtBoxPatchedISO.Text);
        }

        /// <summary>
        /// Opens the image read-only and decides whether it matches the selected game, returning
        /// false after setting a message for each kind of mismatch. Any failure to open or parse
        /// the image is caught here and turned into a message, so callers only see false.
        /// </summary>
        private bool CheckISOGameOk(string path)
        {
            try
            {
                // CDReader reads the ISO 9660 file system; the true argument asks DiscUtils to use
                // Joliet names when present.
                using (FileStream fs = File.OpenRead(path))
                using (var cd = new CDReader(fs, true))
                {
                    // Images for so1 and so2 must carry UMD_DATA.BIN at the root, since GetGameId
                    // reads their id from it.
                    if (this.patch.Game == "so1" || this.patch.Game == "so2")
                    {
                        if (!cd.FileExists("UMD_DATA.BIN"))
                        {
                            SetError("Il ne s'agit pas d'un disque ISO au format PSP");
                            return false;
                        }
                    }
                    string gameid = GetGameId(cd);
                    if (string.IsNullOrEmpty(gameid))
                    {
                        SetError("Identifiant du jeu introuvable.");
                        return false;
                    }
                    // so3_disc2 has no case, so for it any image with a readable id passes.
                    switch (this.patch.Game)
                    {
                        case "so1":
                            return IsSO1Valid(gameid);
                        case "so2":
                            return IsSO2Valid(gameid);
                        case "so3_disc1":
                            return IsSO3Disc1Valid(gameid);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                SetError("Erreur lors de la lecture du fichier ISO: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads the game id in one of two ways. For so1 and so2 it is the first '|'-separated
        /// field of the first line of UMD_DATA.BIN, and an empty file gives null. For the other
        /// keys it is built from a root file name.
        /// </summary>
        private string? GetGameId(CDReader cd)
        {
            if (this.patch.Game == "so1" || this.patch.Game == "so2")
            {
                using var stream = cd.OpenFile("UMD_DATA.BIN", FileMode.Open);
                using var reader = new StreamReader(stream, Encoding.UTF8);
                string[]? umd_data = reader.ReadLine()?.Split('|');
                return umd_data?.FirstOrDefault();
            }

            // Takes the first root entry whose name has both an underscore and a dot, in the order
            // the reader lists them.
            var gameFile = cd.GetFiles("")
            .Where(file => file.Contains("_") && file.Contains("."))
            .FirstOrDefault();

            if (gameFile == null)
            {
                return null;
            }
            
            // Worked example: an entry such as "\SLES_820.28;1" loses its ";1" suffix, then '_'
            // becomes '-', and the backslash and dot are dropped, giving "SLES-82028", which
            // equals SO3_DISC1_EU_ID.
            return gameFile.Split(';')[0].Replace("_", "-").Replace("\\", "").Replace(".", "");
        }

        /// <summary>
        /// Returns true only for SO1_EU_ID. Known ids of other releases and of the other title each
        /// set their own message, and any unlisted id sets a generic one; all of these return
        /// false.
        /// </summary>
        private bool IsSO1Valid(string gameid)
        {
            switch (gameid)
            {
                case SO1_EU_ID:
                    return true;
                case "ULJM-05290":
                case "ULJM-05590":
                case "ULJM-05298":
                    SetError("Vous avez indiqué la version japonaise du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "UCAS-40188":
                case "UCAS-40294":
                    SetError("Vous avez indiqué la version asiatique du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "UCKS-45081":
                    SetError("Vous avez indiqué la version coréenne du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "ULUS-10374":
                    SetError("Vous avez indiqué la version américaine du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "ULJM-05591":
                case "ULJM-05325":
                case "ULUS-10375":
                case "UCAS-40203":
                case SO2_EU_ID:
                    SetError("Le patch concerne Star Ocean First Departure, pas Second Evolution. Bien tenté :)");
                    break;
                default:
                    SetError("Le jeu PSP ne correspond pas à Star Ocean First Departure.");
                    break;
            }
            return false;
        }

        /// <summary>
        /// Counterpart of IsSO1Valid for so2: SO2_EU_ID is the only id accepted, and the ids
        /// accepted or listed as so1 releases there are rejected here as the other title.
        /// </summary>
        private bool IsSO2Valid(string gameid)
        {
            switch (gameid)
            {
                case SO2_EU_ID:
                    return true;
                case "ULJM-05325":
                case "ULJM-05591":
                    SetError("Vous avez indiqué la version japonaise du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "UCAS-40203":
                    SetError("Vous avez indiqué la version asiatique du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "ULUS-10375":
                    SetError("Vous avez indiqué la version américaine du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "ULUS-10374":
                case "ULJM-05590":
                case "ULJM-05290":
                case "ULJM-05298":
                case "UCAS-40294":
                case "UCAS-40188":
                case "UCKS-45081":
                    SetError("Le patch concerne Star Ocean Second Evolution, pas First Departure. Bien tenté :)");
                    break;
                default:
                    SetError("Le jeu PSP ne correspond pas à Star Ocean Second Evolution.");
                    break;
            }
            return false;
        }

        /// <summary>
        /// Accepts only SO3_DISC1_EU_ID; the second-disc id gets its own message so the user knows
        /// which disc to pick.
        /// </summary>
        private bool IsSO3Disc1Valid(string gameid)
        {
            switch (gameid)
            {
                case SO3_DISC1_EU_ID:
                    return true;
                case "SLPM-65209":
                case "SLPM-65438":
                case "SLPM-65439":
                case "SLPM-66478":
                case "SLPM-66479":
                    SetError("Vous avez indiqué la version japonaise du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "SCAJ-20070":
                case "SCAJ-20071":
                case "SCPS-55019":
                    SetError("Vous avez indiqué la version asiatique du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case "SLUS-20488":
                case "SLUS-20891":
                    SetError("Vous avez indiqué la version américaine du jeu. Le patch nécessite la version européenne du jeu.");
                    break;
                case SO3_DISC2_EU_ID:
                    SetError("Vous avez indiqué le disque 2 du jeu. Le patch nécessite le disque 1.");
                    break;
                default:
                    SetError("Le jeu ne correspond pas à Star Ocean Till the End of Time.");
                    break;
            }
            return false;
        }

        /// <summary>
        /// Validates a newly chosen source path and leaves the result in lblError and btnPatch. An
        /// empty path clears the message and disables patching, and a missing file sets an error.
        /// Otherwise CheckISOGameOk either sets its own error or the message is cleared here, which
        /// enables patching if a target is chosen.
        /// </summary>
        private void ChangePath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                SetError("");
                btnPatch.Enabled = false;
                return;
            }

            if (!File.Exists(path))
            {
                SetError("Le fichier ISO source est inaccessible ou inexistant.");
                return;
            }

            try
            {
                if (CheckISOGameOk(path))
                {
                    SetError("");
                }
            }
            catch (Exception ex)
            {
                SetError("Une erreur s'est produite lors de la lecture du fichier ISO: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds patchList from files named patchSO*.xdelta in the program folder and selects
        /// the first patch to show.
        /// </summary>
        private void LoadPatchs()
        {
            var currentPath = AppDomain.CurrentDomain.BaseDirectory;
            patchList.Clear();
            try
            {
                // BaseDirectory normally ends with a separator, so GetDirectoryName returns that
                // folder itself rather than its parent.
                var files = Directory.GetFiles(Path.GetDirectoryName(currentPath) ?? string.Empty, "patchSO*.xdelta");
                foreach (string file in files)
                {
                    try
                    {
                        var filename = Path.GetFileNameWithoutExtension(file);
                        // Names shorter than 11 characters cannot hold a game key and version, and
                        // would make the Substring calls below throw.
                        if (filename.Length < 11) continue;
                        // Names longer than 16 characters are read as having a six-character disc
                        // part at index 8, such as "_disc1" in "patchSO3_disc1...", which gives
                        // the key "so3_disc1". A so1 or so2 name that long also gets a suffix and
                        // is then skipped by the key filter, so those names must stay at 16
                        // characters or fewer.
                        var discSuffix = filename.Length > 16 ? filename.Substring(8, 6).ToLower()  : string.Empty;
                        var game = filename.Substring(5, 3).ToLower() + discSuffix;
                        if (game != "so1" && game != "so2" && game != "so3_disc1" && game != "so3_disc2") continue;
                        // The version starts three characters after the key and its optional disc
                        // part, at index 11, or 17 with a disc part. Every dot after the first is
                        // removed so the text parses as one decimal: "1.0.2" becomes "1.02".
                        var versionText = filename.Substring(11 + discSuffix.Length);
                        var versionPart = versionText.Contains(".")
                            ? versionText.Substring(0, versionText.IndexOf('.') + 1) + versionText.Substring(versionText.IndexOf('.') + 1).Replace(".", "")
                            : versionText;
                        // Parsed with en-US so the dot is the decimal separator whatever the
                        // system culture; text that does not parse throws, and the empty catch
                        // skips that file.
                        Decimal version = Convert.ToDecimal(versionPart, new CultureInfo("en-US"));
                        // Keeps one entry per key: a higher version replaces the stored one, while
                        // an equal or lower one is ignored, so the first file listed wins ties.
                        var existingPatch = patchList.FirstOrDefault(p => p.Game == game);
                        if (existingPatch != null && existingPatch.Version < version)
                        {
                            patchList.Remove(existingPatch);
                            patchList.Add(new Patch { Game = game, Version = version, Path = file });
                        }
                        else if (existingPatch == null)
                        {
                            patchList.Add(new Patch { Game = game, Version = version, Path = file });
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                // With no usable patch the program is asked to exit; Application.Exit does not
                // stop this method, hence the return.
                if (patchList.Count == 0)
                {
                    MessageBox.Show("Fichier xdelta introuvable.", "Erreur");
                    btnPatch.Enabled = false;
                    Application.Exit();
                    return;
                }
                else
                {
                    // A radio button is shown only for a key that has a patch, which is what lets
                    // the click handlers call First without failing to find a match.
                    rbSO1.Visible = patchList.Any(p=> p.Game == "so1");
                    rbSO2.Visible = patchList.Any(p=> p.Game == "so2");
                    rbSO3_1.Visible = patchList.Any(p => p.Game == "so3_disc1"); 
                    rbSO3_2.Visible = patchList.Any(p => p.Game == "so3_disc2");
                    int countVisibleRadio = (new[] { rbSO1.Visible, rbSO2.Visible, rbSO3_1.Visible, rbSO3_2.Visible }).Count(v => v);
                    // The group is hidden when only one game is available, as there is nothing to
                    // choose.
                    gbGame.Visible = countVisibleRadio > 1;
                    // Since patchList already holds one entry per key, this selects the key whose
                    // patch has the highest version; OrderByDescending is stable, so equal
                    // versions keep list order.
                    var patchesToLoad = patchList.OrderByDescending(p => p.Version).GroupBy(p => p.Game).Select(g => g.First()).ToList();
                    patch = patchesToLoad.First();
                    // Setting Checked in code does not raise Click, so LoadPatchUI is called
                    // explicitly below.
                    switch (patch.Game)
                    {
                        case "so1":
                            rbSO1.Checked = true;
                            break;
                        case "so2":
                            rbSO2.Checked = true;
                            break;
                        case "so3_disc1":
                            rbSO3_1.Checked = true;
                            break;
                        case "so3_disc2":
                            rbSO3_2.Checked = true;
                            break;
                    }
                    LoadPatchUI();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur lors du chargement des patchs: " + ex.Message, "Erreur");
                btnPatch.Enabled = false;
            }
        }

        /// <summary>
        /// Applies the selected patch to the window. It sets the labels, background image and
        /// dialog filters for the key, then the title and version text.
        /// </summary>
        private void LoadPatchUI()
        {
            var gameTitle = "";
            switch (patch.Game)
            {
                case "so1":
                    gameTitle = "First Departure (PSP)";
                    lblOriginalISO.Text = "Fichier ISO original de Star Ocean First Departure (version européenne)";
                    this.BackgroundImage = Resources.so1_bgs;
                    openFileDialog.Filter = "Version européenne de Star Ocean First Departure (*.iso)|*.iso";
                    saveFileDialog.Filter = "Version traduite de Star Ocean First Departure (*.iso)|*.iso";
                    break;
                case "so2":
                    gameTitle = "Second Evolution (PSP)";
                    lblOriginalISO.Text = "Fichier ISO original de Star Ocean Second Evolution (version européenne)";
                    this.BackgroundImage = Resources.so2_bgs;
                    openFileDialog.Filter = "Version européenne de Star Ocean Second Evolution (*.iso)|*.iso";
                    saveFileDialog.Filter = "Version traduite de Star Ocean Second Evolution (*.iso)|*.iso";

                    break;
                case "so3_disc1":
                    gameTitle = "Till the End of Time (PS2 - Disque 1)";
                    lblOriginalISO.Text = "Fichier ISO original du disque 1 de Star Ocean Till the End of Time (version européenne)";
                    this.BackgroundImage = Resources.so3_bgs;
                    openFileDialog.Filter = "Disque 1 de la version européenne de Star Ocean Till the End of Time (*.iso)|*.iso";
                    saveFileDialog.Filter = "Version traduite du disque 1 de Star Ocean Till the End of Time (*.iso)|*.iso";
                    break;
                case "so3_disc2":
                    gameTitle = "Till the End of Time (PS2 - Disque 2)";
                    lblOriginalISO.Text = "Fichier ISO original du disque 2 de Star Ocean Till the End of Time (version européenne)";
                    this.BackgroundImage = Resources.so3_bgs;
                    openFileDialog.Filter = "Disque 2 de la version européenne de Star Ocean Till the End of Time (*.iso)|*.iso";
                    saveFileDialog.Filter = "Version traduite du disque 2 de Star Ocean Till the End of Time (*.iso)|*.iso";
                    break;
            }
            version = Convert.ToString(patch.Version, CultureInfo.GetCultureInfo("en-US"));
            // Undoes the dot folding done when loading: 1.02 prints as "1.02" and shows as "1.0" +
            // "." + "2" = "1.0.2". Shorter versions, such as a whole number, are shown as they are.
            if (version.Length > 3)
            {
                version = version.Substring(0, 3) + "." + version.Substring(3);
            }
            lblTitle.Text = $"Patch FR - Star Ocean {gameTitle}";
            lblVersion.Text = $"Version {version}";
            // The chosen source is checked again against the newly selected game.
            ChangePath(txtboxOriginalISO.Text);
        }
        /// <summary>
        /// LoadPatchs runs first, so patch is set before any handler needs it. The error label is
        /// then cleared, and the %s placeholder in the window title is filled with the product
        /// version.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            LoadPatchs();
            lblError.Text = "";
            this.Text = this.Text.Replace("%s", Application.ProductVersion);
        }

        private void btnBrowseOriginalISO_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtboxOriginalISO.Text = openFileDialog.FileName;
                // Setting Text above already raises TextChanged, which runs ChangePath, so a new
                // file is checked twice. When the same file is picked again, Text does not change
                // and only this call runs.
                ChangePath(openFileDialog.FileName);
            }
        }

        private void txtboxOriginalISO_TextChanged(object sender, EventArgs e)
        {
            ChangePath(txtboxOriginalISO.Text);
        }
        
        private void btnSavePatchedISO_Click(object sender, EventArgs e)
        {
            // Suggests a target name from the source: "game.iso" gives "game_fr.iso".
            if(!string.IsNullOrEmpty(txtboxOriginalISO.Text))
            {
                string filename = Path.GetFileNameWithoutExtension(txtboxOriginalISO.Text);
                saveFileDialog.FileName = filename + "_fr.iso";
            }
            else
            {
                saveFileDialog.FileName = "";
            }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtBoxPatchedISO.Text = saveFileDialog.FileName;
                // The patch button is enabled only if a source is chosen and its check left no error.
                if (string.IsNullOrEmpty(lblError.Text) && !string.IsNullOrEmpty(txtboxOriginalISO.Text))
                {
                    btnPatch.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Applies the selected patch from source to target on a worker task. Controls are disabled
        /// for the run and re-enabled in the finally block whatever the outcome, and the game group
        /// is hidden and then restored to its earlier visibility.
        /// </summary>
        private async void btnPatch_Click(object sender, EventArgs e)
        {
            if (patchList.Count == 0)
            {
                btnPatch.Enabled = false;
                return;
            }
            // Both paths are made absolute so the same file given in two forms compares equal.
            var sourceIso = Path.GetFullPath(txtboxOriginalISO.Text);
            var targetIso = Path.GetFullPath(txtBoxPatchedISO.Text);

            if (sourceIso == targetIso)
            {
                SetError("Le fichier source doit être différent du fichier de destination.");
                return;
            }

            var destRoot = Path.GetPathRoot(targetIso);
            if (destRoot != null && !destRoot.StartsWith(@"\\"))
            {
                // Uses the source size as the estimate of the output size. The check is skipped
                // when the target path has no root or is on a network share, which DriveInfo refuses.
                long sourceSize = new FileInfo(sourceIso).Length;      
                var drive = new DriveInfo(destRoot);
                if (drive.AvailableFreeSpace < sourceSize)
                {
                    SetError("Espace disque insuffisant pour créer le fichier patché.");
                    return;
                }
            }


            // Saved before hiding, so the finally block shows the group again only if LoadPatchs
            // had shown it.
            bool gbGameVisibleTemp = gbGame.Visible;
            try
            {
                SetError("");
                gbGame.Visible = false;
                btnPatch.Enabled = false;
                btnBrowseOriginalISO.Enabled = false;
                btnSavePatchedISO.Enabled = false;
                btnUpdate.Enabled = false;
                progressBar.Value = 0;

                // The so3 keys use XDelta3.ApplyPatch on file paths instead of the stream decoder;
                // the return after the task still runs the finally block.
                if (patch.Game == "so3_disc1" || patch.Game == "so3_disc2")
                {
                    await Task.Run(() =>
                    {
                        long estimatedFinalSize = new FileInfo(sourceIso).Length;
          
                        // XDelta3.ApplyPatch reports no progress, so the target file size is
                        // polled every 1000 ms against the source size. For example, 700 MB
                        // written of a 1400 MB source shows 50. The value is capped at 99 until
                        // completion sets 100, and never goes down, so a tick still running then
                        // cannot undo the 100. An empty source makes the division throw, and the
                        // empty catch swallows it.
                        System.Threading.Timer progressTimer = new System.Threading.Timer(state =>
                        {
                            try
                            {
                                if (File.Exists(targetIso))
                                {
                                    long currentSize = new FileInfo(targetIso).Length;
                                    int progressPercentage = (int)((currentSize * 100L) / estimatedFinalSize);
                                    progressPercentage = Math.Min(progressPercentage, 99); 
                                    // The timer callback runs on a thread-pool thread, so the bar
                                    // is updated through Invoke, which waits for the UI thread.
                                    this.Invoke(() => progressBar.Value = Math.Max(progressBar.Value, progressPercentage));
                                }
                            }
                            catch
                            {
                            }
                        }, null, 0, 1000);
          
                        try
                        {
                            // Zero is taken as success; any other value is shown as a number with
                            // a generic message.
                            int result = XDelta3.ApplyPatch(sourceIso, patch.Path, targetIso);
                  
                            // Stops new ticks before 100 is set. The second Dispose in finally has
                            // no further effect here and covers an exception from ApplyPatch,
                            // which then reaches the outer catch after the await.
                            progressTimer.Dispose();
                  
                            this.Invoke(() =>
                            {
                                progressBar.Value = 100;
                      
                                if (result == 0)
                                {
                                    MessageBox.Show("Opération terminée.", "Opération terminée", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    const string unknownError = "Erreur inconnue.";
                                    SetError($"Erreur : {unknownError}");
                                    MessageBox.Show($"Une erreur s'est produite:\n{result}: {unknownError}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            });
                        }
                        finally
                        {
                            progressTimer.Dispose();
                        }
                    });
                    return;
                }

                // Other keys stream the patch through the decoder, and FileMode.Create overwrites
                // an existing target.
                await Task.Run(() =>
                {
                    try
                    {
                        using (FileStream source = File.OpenRead(sourceIso))
                        using (FileStream patch = new FileStream(this.patch.Path, FileMode.Open, FileAccess.Read))
                        using (FileStream target = new FileStream(targetIso, FileMode.Create))
                        using (var decoder = new PleOps.XdeltaSharp.Decoder.Decoder(source, patch, target))
                        {
                            // The reported value is multiplied by 100, so 0.5 shows 50; it is
                            // raised on the worker thread, hence Invoke.
                            decoder.ProgressChanged += (progress) => { progressBar.Invoke(() => progressBar.Value = Convert.ToInt32(progress * 100)); };

                            decoder.Run();

                            this.Invoke(() =>
                            {
                                MessageBox.Show("Opération terminée.", "Opération terminée", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from the stream branch are handled inside the task, so they never
                        // reach the outer catch. "Invalid checksum" from the decoder is replaced
                        // by a message saying the source does not match the expected image.
                        this.Invoke(() =>
                        {
                            string innerMessage = ex.Message;
                            if (innerMessage == "Invalid checksum")
                            {
                                innerMessage = "Le fichier source ne semble pas correspondre à l'ISO d'origine.\nVeuillez vérifier qu'il ne s'agit pas d'une version déjà patchée.";
                            }
                            SetError($"Erreur : {innerMessage}");
                            MessageBox.Show($"Une erreur s'est produite:\n{innerMessage}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        });
                    }
                });
            }
            catch (Exception ex)
            {
                // Reached by exceptions from the so3 task or from the UI steps before it; the same
                // checksum message mapping is repeated here.
                string innerMessage = ex.Message;
                if (innerMessage == "Invalid checksum")
                {
                    innerMessage = "Le fichier source ne semble pas correspondre à l'ISO d'origine.\nVeuillez vérifier qu'il ne s'agit pas d'une version déjà patchée.";
                }
                SetError($"Erreur : {innerMessage}");
                MessageBox.Show($"Une erreur s'est produite:\n{innerMessage}", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Re-enabled after any outcome, without the SetError condition, until the next
                // path change recomputes it.
                btnPatch.Enabled = true;
                btnBrowseOriginalISO.Enabled = true;
                btnSavePatchedISO.Enabled = true;
                btnUpdate.Enabled = true;
                gbGame.Visible = gbGameVisibleTemp;
            }
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
        }
      
        /// <summary>
        /// Each radio handler selects the patch for its key and redraws the window, which also
        /// rechecks the chosen source against the new game.
        /// </summary>
        private void rbSO1_Click(object sender, EventArgs e)
        {
            patch = patchList.First(p => p.Game == "so1");
            LoadPatchUI();
        }

        private void rbSO2_Click(object sender, EventArgs e)
        {
            patch = patchList.First(p => p.Game == "so2");
            LoadPatchUI();
            
        }

        private void rbSO3_1_Click(object sender, EventArgs e)
        {
            patch = patchList.First(p => p.Game == "so3_disc1");
            LoadPatchUI();
        }

        private void rbSO3_2_Click(object sender, EventArgs e)
        {
            patch = patchList.First(p => p.Game == "so3_disc2");
            LoadPatchUI();
        }
    }
}
