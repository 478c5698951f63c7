namespace GarreNix.App.PatchGUI
{
    partial class Form
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer? components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        ///  true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form));
            pnlOriginalISO = new System.Windows.Forms.Panel();
            btnBrowseOriginalISO = new System.Windows.Forms.Button();
            txtboxOriginalISO = new System.Windows.Forms.TextBox();
            lblOriginalISO = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            btnSavePatchedISO = new System.Windows.Forms.Button();
            txtBoxPatchedISO = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            lblTitle = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            btnPatch = new System.Windows.Forms.Button();
            btnUpdate = new System.Windows.Forms.Button();
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            lblError = new System.Windows.Forms.Label();
            saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            gbGame = new System.Windows.Forms.GroupBox();
            rbSO3_2 = new System.Windows.Forms.RadioButton();
            rbSO3_1 = new System.Windows.Forms.RadioButton();
            rbSO2 = new System.Windows.Forms.RadioButton();
            rbSO1 = new System.Windows.Forms.RadioButton();
            lblVersion = new System.Windows.Forms.Label();
            pnlOriginalISO.SuspendLayout();
            panel1.SuspendLayout();
            gbGame.SuspendLayout();
            SuspendLayout();
            // 
            // pnlOriginalISO
            // 
            pnlOriginalISO.BackColor = System.Drawing.Color.Transparent;
            pnlOriginalISO.BackgroundImage = (System.Drawing.Image)resources.GetObject("pnlOriginalISO.BackgroundImage");
            pnlOriginalISO.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            pnlOriginalISO.Controls.Add(btnBrowseOriginalISO);
            pnlOriginalISO.Controls.Add(txtboxOriginalISO);
            pnlOriginalISO.Controls.Add(lblOriginalISO);
            pnlOriginalISO.ForeColor = System.Drawing.SystemColors.ControlText;
            pnlOriginalISO.Location = new System.Drawing.Point(12, 76);
            pnlOriginalISO.Name = "pnlOriginalISO";
            pnlOriginalISO.Size = new System.Drawing.Size(776, 100);
            pnlOriginalISO.TabIndex = 0;
            // 
            // btnBrowseOriginalISO
            // 
            btnBrowseOriginalISO.Location = new System.Drawing.Point(630, 31);
            btnBrowseOriginalISO.Name = "btnBrowseOriginalISO";
            btnBrowseOriginalISO.Size = new System.Drawing.Size(101, 23);
            btnBrowseOriginalISO.TabIndex = 2;
            btnBrowseOriginalISO.Text = "Parcourir";
            btnBrowseOriginalISO.UseVisualStyleBackColor = true;
            btnBrowseOriginalISO.Click += btnBrowseOriginalISO_Click;
            // 
            // txtboxOriginalISO
            // 
            txtboxOriginalISO.Location = new System.Drawing.Point(20, 31);
            txtboxOriginalISO.Name = "txtboxOriginalISO";
            txtboxOriginalISO.ReadOnly = true;
            txtboxOriginalISO.Size = new System.Drawing.Size(604, 23);
            txtboxOriginalISO.TabIndex = 1;
            txtboxOriginalISO.TextChanged += txtboxOriginalISO_TextChanged;
            // 
            // lblOriginalISO
            // 
            lblOriginalISO.AutoSize = true;
            lblOriginalISO.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblOriginalISO.ForeColor = System.Drawing.Color.White;
            lblOriginalISO.Location = new System.Drawing.Point(20, 13);
            lblOriginalISO.Name = "lblOriginalISO";
            lblOriginalISO.Size = new System.Drawing.Size(403, 15);
            lblOriginalISO.TabIndex = 0;
            lblOriginalISO.Text = "Fichier ISO original de Star Ocean First Departure (version européenne)";
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.Transparent;
            panel1.BackgroundImage = (System.Drawing.Image)resources.GetObject("panel1.BackgroundImage");
            panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            panel1.Controls.Add(btnSavePatchedISO);
            panel1.Controls.Add(txtBoxPatchedISO);
            panel1.Controls.Add(label1);
            panel1.ForeColor = System.Drawing.SystemColors.ControlText;
            panel1.Location = new System.Drawing.Point(12, 182);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(776, 100);
            panel1.TabIndex = 1;
            // 
            // btnSavePatchedISO
            // 
            btnSavePatchedISO.Location = new System.Drawing.Point(630, 31);
            btnSavePatchedISO.Name = "btnSavePatchedISO";
            btnSavePatchedISO.Size = new System.Drawing.Size(101, 23);
            btnSavePatchedISO.TabIndex = 2;
            btnSavePatchedISO.Text = "Enregistrer sous";
            btnSavePatchedISO.UseVisualStyleBackColor = true;
            btnSavePatchedISO.Click += btnSavePatchedISO_Click;
            // 
            // txtBoxPatchedISO
            // 
            txtBoxPatchedISO.Location = new System.Drawing.Point(20, 31);
            txtBoxPatchedISO.Name = "txtBoxPatchedISO";
            txtBoxPatchedISO.ReadOnly = true;
            txtBoxPatchedISO.Size = new System.Drawing.Size(604, 23);
            txtBoxPatchedISO.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            label1.ForeColor = System.Drawing.Color.White;
            label1.Location = new System.Drawing.Point(20, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(108, 15);
            label1.TabIndex = 0;
            label1.Text = "Fichier ISO patché";
            // 
            // lblTitle
            // 
            lblTitle.AutoSize = true;
            lblTitle.BackColor = System.Drawing.Color.SteelBlue;
            lblTitle.Font = new System.Drawing.Font("Segoe UI Black", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lblTitle.ForeColor = System.Drawing.Color.White;
            lblTitle.Location = new System.Drawing.Point(22, 9);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(479, 30);
            lblTitle.TabIndex = 2;
            lblTitle.Text = "Patch FR - Star Ocean First Departure (PSP)";
            lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // progressBar
            // 
            progressBar.Location = new System.Drawing.Point(22, 326);
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(730, 23);
            progressBar.TabIndex = 5;
            // 
            // btnPatch
            // 
            btnPatch.BackColor = System.Drawing.Color.Transparent;
            btnPatch.BackgroundImage = (System.Drawing.Image)resources.GetObject("btnPatch.BackgroundImage");
            btnPatch.Cursor = System.Windows.Forms.Cursors.Hand;
            btnPatch.Enabled = false;
            btnPatch.FlatAppearance.BorderSize = 0;
            btnPatch.FlatStyle = System.Windows.Forms.FlatStyle.System;
            btnPatch.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            btnPatch.ForeColor = System.Drawing.Color.Black;
            btnPatch.Location = new System.Drawing.Point(357, 410);
            btnPatch.Name = "btnPatch";
            btnPatch.Size = new System.Drawing.Size(133, 33);
            btnPatch.TabIndex = 6;
            btnPatch.Text = "Patcher !";
            btnPatch.UseVisualStyleBackColor = false;
            btnPatch.Click += btnPatch_Click;
            // 
            // btnUpdate
            // 
            btnUpdate.Location = new System.Drawing.Point(653, 415);
            btnUpdate.Name = "btnUpdate";
            btnUpdate.Size = new System.Drawing.Size(135, 23);
            btnUpdate.TabIndex = 7;
            btnUpdate.Text = "Vérifier les mises à jour";
            btnUpdate.UseVisualStyleBackColor = true;
            btnUpdate.Visible = false;
            btnUpdate.Click += btnUpdate_Click;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "Version européenne de Star Ocean First Departure (*.iso)|*.iso";
            // 
            // lblError
            // 
            lblError.AutoSize = true;
            lblError.BackColor = System.Drawing.Color.LightGray;
            lblError.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblError.ForeColor = System.Drawing.Color.Red;
            lblError.Location = new System.Drawing.Point(22, 294);
            lblError.Name = "lblError";
            lblError.Size = new System.Drawing.Size(31, 15);
            lblError.TabIndex = 8;
            lblError.Text = "        ";
            // 
            // saveFileDialog
            // 
            saveFileDialog.Filter = "Version traduite de Star Ocean First Departure (*.iso)|*.iso";
            // 
            // gbGame
            // 
            gbGame.Controls.Add(rbSO3_2);
            gbGame.Controls.Add(rbSO3_1);
            gbGame.Controls.Add(rbSO2);
            gbGame.Controls.Add(rbSO1);
            gbGame.Location = new System.Drawing.Point(22, 358);
            gbGame.Name = "gbGame";
            gbGame.Size = new System.Drawing.Size(329, 85);
            gbGame.TabIndex = 9;
            gbGame.TabStop = false;
            gbGame.Text = "Jeu";
            // 
            // rbSO3_2
            // 
            rbSO3_2.AutoSize = true;
            rbSO3_2.Location = new System.Drawing.Point(6, 61);
            rbSO3_2.Name = "rbSO3_2";
            rbSO3_2.Size = new System.Drawing.Size(212, 19);
            rbSO3_2.TabIndex = 3;
            rbSO3_2.TabStop = true;
            rbSO3_2.Text = "Till the End of Time (PS2 - Disque 2)";
            rbSO3_2.UseVisualStyleBackColor = true;
            rbSO3_2.Click += rbSO3_2_Click;
            // 
            // rbSO3_1
            // 
            rbSO3_1.AutoSize = true;
            rbSO3_1.Location = new System.Drawing.Point(6, 38);
            rbSO3_1.Name = "rbSO3_1";
            rbSO3_1.Size = new System.Drawing.Size(212, 19);
            rbSO3_1.TabIndex = 2;
            rbSO3_1.TabStop = true;
            rbSO3_1.Text = "Till the End of Time (PS2 - Disque 1)";
            rbSO3_1.UseVisualStyleBackColor = true;
            rbSO3_1.Click += rbSO3_1_Click;
            // 
            // rbSO2
            // 
            rbSO2.AutoSize = true;
            rbSO2.Location = new System.Drawing.Point(146, 18);
            rbSO2.Name = "rbSO2";
            rbSO2.Size = new System.Drawing.Size(148, 19);
            rbSO2.TabIndex = 1;
            rbSO2.Text = "Second Evolution (PSP)";
            rbSO2.UseVisualStyleBackColor = true;
            rbSO2.Click += rbSO2_Click;
            // 
            // rbSO1
            // 
            rbSO1.AutoSize = true;
            rbSO1.Checked = true;
            rbSO1.Location = new System.Drawing.Point(7, 18);
            rbSO1.Name = "rbSO1";
            rbSO1.Size = new System.Drawing.Size(133, 19);
            rbSO1.TabIndex = 0;
            rbSO1.TabStop = true;
            rbSO1.Text = "First Departure (PSP)";
            rbSO1.UseVisualStyleBackColor = true;
            rbSO1.Click += rbSO1_Click;
            // 
            // lblVersion
            // 
            lblVersion.AutoSize = true;
            lblVersion.BackColor = System.Drawing.Color.SteelBlue;
            lblVersion.Font = new System.Drawing.Font("Segoe UI Black", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            lblVersion.ForeColor = System.Drawing.Color.White;
            lblVersion.Location = new System.Drawing.Point(22, 43);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new System.Drawing.Size(133, 30);
            lblVersion.TabIndex = 10;
            lblVersion.Text = "Version %s";
            lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Form
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.so1_bgs;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            ClientSize = new System.Drawing.Size(796, 451);
            Controls.Add(lblVersion);
            Controls.Add(gbGame);
            Controls.Add(lblError);
            Controls.Add(btnUpdate);
            Controls.Add(btnPatch);
            Controls.Add(progressBar);
            Controls.Add(lblTitle);
            Controls.Add(panel1);
            Controls.Add(pnlOriginalISO);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form";
            Text = "Star Ocean Patcher %s";
            Load += Form_Load;
            pnlOriginalISO.ResumeLayout(false);
            pnlOriginalISO.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            gbGame.ResumeLayout(false);
            gbGame.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private Panel pnlOriginalISO;
        private Label lblOriginalISO;
        private Button btnBrowseOriginalISO;
        private TextBox txtboxOriginalISO;
        private Panel panel1;
        private Button btnSavePatchedISO;
        private TextBox txtBoxPatchedISO;
        private Label label1;
        private Label lblTitle;
        private ProgressBar progressBar;
        private Button btnPatch;
        private Button btnUpdate;
        private OpenFileDialog openFileDialog;
        private Label lblError;
        private SaveFileDialog saveFileDialog;
        private GroupBox gbGame;
        private RadioButton rbSO2;
        private RadioButton rbSO1;
        private RadioButton rbSO3_2;
        private RadioButton rbSO3_1;
        private Label lblVersion;
    }
}
