using System.ComponentModel;
using System.Windows.Forms;
namespace SylaRio
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbApplication = new System.Windows.Forms.GroupBox();
            this.lblWorkingFolder = new System.Windows.Forms.Label();
            this.txtWorkingFolder = new System.Windows.Forms.TextBox();
            this.lblTimer = new System.Windows.Forms.Label();
            this.numTimer = new System.Windows.Forms.NumericUpDown();
            this.lblAlchemyLicense = new System.Windows.Forms.Label();
            this.cmbAlchemyLicense = new System.Windows.Forms.ComboBox();
            this.lblLogServerIP = new System.Windows.Forms.Label();
            this.txtLogServerIP = new System.Windows.Forms.TextBox();
            this.lblLogServerPort = new System.Windows.Forms.Label();
            this.txtLogServerPort = new System.Windows.Forms.TextBox();
            this.lblLogServerName = new System.Windows.Forms.Label();
            this.txtLogServerName = new System.Windows.Forms.TextBox();
            this.lblLogLevel = new System.Windows.Forms.Label();
            this.cmbLogLevel = new System.Windows.Forms.ComboBox();
            this.gbFolders = new System.Windows.Forms.GroupBox();
            this.lstFolders = new System.Windows.Forms.ListBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.pnlFolder = new System.Windows.Forms.Panel();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.lblWatchFolder = new System.Windows.Forms.Label();
            this.txtWatchFolder = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.chkSubDir = new System.Windows.Forms.CheckBox();
            this.lblWatcherType = new System.Windows.Forms.Label();
            this.cmbWatcherType = new System.Windows.Forms.ComboBox();
            this.gbSimple = new System.Windows.Forms.GroupBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblDBFolder = new System.Windows.Forms.Label();
            this.txtDBFolder = new System.Windows.Forms.TextBox();
            this.chkDeleteFiles = new System.Windows.Forms.CheckBox();
            this.chkOcrFiles = new System.Windows.Forms.CheckBox();
            this.chkBuildDatabase = new System.Windows.Forms.CheckBox();
            this.btnLicense = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbApplication.SuspendLayout();
            this.gbFolders.SuspendLayout();
            this.pnlFolder.SuspendLayout();
            this.gbSimple.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTimer)).BeginInit();
            this.SuspendLayout();
            // 
            // gbApplication
            // 
            this.gbApplication.Controls.Add(this.lblWorkingFolder);
            this.gbApplication.Controls.Add(this.txtWorkingFolder);
            this.gbApplication.Controls.Add(this.lblTimer);
            this.gbApplication.Controls.Add(this.numTimer);
            this.gbApplication.Controls.Add(this.lblAlchemyLicense);
            this.gbApplication.Controls.Add(this.cmbAlchemyLicense);
            this.gbApplication.Controls.Add(this.lblLogServerIP);
            this.gbApplication.Controls.Add(this.txtLogServerIP);
            this.gbApplication.Controls.Add(this.lblLogServerPort);
            this.gbApplication.Controls.Add(this.txtLogServerPort);
            this.gbApplication.Controls.Add(this.lblLogServerName);
            this.gbApplication.Controls.Add(this.txtLogServerName);
            this.gbApplication.Controls.Add(this.lblLogLevel);
            this.gbApplication.Controls.Add(this.cmbLogLevel);
            this.gbApplication.Location = new System.Drawing.Point(12, 12);
            this.gbApplication.Name = "gbApplication";
            this.gbApplication.Size = new System.Drawing.Size(496, 130);
            this.gbApplication.TabIndex = 0;
            this.gbApplication.Text = "Application";
            // 
            // lblWorkingFolder
            // 
            this.lblWorkingFolder.AutoSize = true;
            this.lblWorkingFolder.Location = new System.Drawing.Point(10, 22);
            this.lblWorkingFolder.Name = "lblWorkingFolder";
            this.lblWorkingFolder.TabIndex = 1;
            this.lblWorkingFolder.Text = "Working folder:";
            // 
            // txtWorkingFolder
            // 
            this.txtWorkingFolder.Location = new System.Drawing.Point(110, 19);
            this.txtWorkingFolder.Name = "txtWorkingFolder";
            this.txtWorkingFolder.Size = new System.Drawing.Size(370, 20);
            this.txtWorkingFolder.TabIndex = 2;
            // 
            // lblTimer
            // 
            this.lblTimer.AutoSize = true;
            this.lblTimer.Location = new System.Drawing.Point(10, 48);
            this.lblTimer.Name = "lblTimer";
            this.lblTimer.TabIndex = 3;
            this.lblTimer.Text = "Interval (s):";
            // 
            // numTimer
            // 
            this.numTimer.Location = new System.Drawing.Point(110, 45);
            this.numTimer.Name = "numTimer";
            this.numTimer.Size = new System.Drawing.Size(70, 20);
            this.numTimer.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numTimer.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.numTimer.TabIndex = 4;
            // 
            // lblAlchemyLicense
            // 
            this.lblAlchemyLicense.AutoSize = true;
            this.lblAlchemyLicense.Location = new System.Drawing.Point(200, 48);
            this.lblAlchemyLicense.Name = "lblAlchemyLicense";
            this.lblAlchemyLicense.TabIndex = 5;
            this.lblAlchemyLicense.Text = "Alchemy license:";
            // 
            // cmbAlchemyLicense
            // 
            this.cmbAlchemyLicense.Location = new System.Drawing.Point(300, 45);
            this.cmbAlchemyLicense.Name = "cmbAlchemyLicense";
            this.cmbAlchemyLicense.Size = new System.Drawing.Size(180, 21);
            this.cmbAlchemyLicense.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAlchemyLicense.TabIndex = 6;
            // 
            // lblLogServerIP
            // 
            this.lblLogServerIP.AutoSize = true;
            this.lblLogServerIP.Location = new System.Drawing.Point(10, 74);
            this.lblLogServerIP.Name = "lblLogServerIP";
            this.lblLogServerIP.TabIndex = 7;
            this.lblLogServerIP.Text = "Log server IP:";
            // 
            // txtLogServerIP
            // 
            this.txtLogServerIP.Location = new System.Drawing.Point(110, 71);
            this.txtLogServerIP.Name = "txtLogServerIP";
            this.txtLogServerIP.Size = new System.Drawing.Size(120, 20);
            this.txtLogServerIP.TabIndex = 8;
            // 
            // lblLogServerPort
            // 
            this.lblLogServerPort.AutoSize = true;
            this.lblLogServerPort.Location = new System.Drawing.Point(240, 74);
            this.lblLogServerPort.Name = "lblLogServerPort";
            this.lblLogServerPort.TabIndex = 9;
            this.lblLogServerPort.Text = "Port:";
            // 
            // txtLogServerPort
            // 
            this.txtLogServerPort.Location = new System.Drawing.Point(280, 71);
            this.txtLogServerPort.Name = "txtLogServerPort";
            this.txtLogServerPort.Size = new System.Drawing.Size(60, 20);
            this.txtLogServerPort.TabIndex = 10;
            // 
            // lblLogServerName
            // 
            this.lblLogServerName.AutoSize = true;
            this.lblLogServerName.Location = new System.Drawing.Point(10, 100);
            this.lblLogServerName.Name = "lblLogServerName";
            this.lblLogServerName.TabIndex = 11;
            this.lblLogServerName.Text = "Log server name:";
            // 
            // txtLogServerName
            // 
            this.txtLogServerName.Location = new System.Drawing.Point(110, 97);
            this.txtLogServerName.Name = "txtLogServerName";
            this.txtLogServerName.Size = new System.Drawing.Size(200, 20);
            this.txtLogServerName.TabIndex = 12;
            // 
            // lblLogLevel
            // 
            this.lblLogLevel.AutoSize = true;
            this.lblLogLevel.Location = new System.Drawing.Point(320, 100);
            this.lblLogLevel.Name = "lblLogLevel";
            this.lblLogLevel.TabIndex = 13;
            this.lblLogLevel.Text = "Log level:";
            // 
            // cmbLogLevel
            // 
            this.cmbLogLevel.Location = new System.Drawing.Point(380, 97);
            this.cmbLogLevel.Name = "cmbLogLevel";
            this.cmbLogLevel.Size = new System.Drawing.Size(100, 21);
            this.cmbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLogLevel.TabIndex = 14;
            // 
            // gbFolders
            // 
            this.gbFolders.Controls.Add(this.lstFolders);
            this.gbFolders.Controls.Add(this.btnAdd);
            this.gbFolders.Controls.Add(this.btnRemove);
            this.gbFolders.Controls.Add(this.pnlFolder);
            this.gbFolders.Location = new System.Drawing.Point(12, 150);
            this.gbFolders.Name = "gbFolders";
            this.gbFolders.Size = new System.Drawing.Size(496, 282);
            this.gbFolders.TabIndex = 15;
            this.gbFolders.Text = "Watch folders";
            // 
            // lstFolders
            // 
            this.lstFolders.Location = new System.Drawing.Point(10, 20);
            this.lstFolders.Name = "lstFolders";
            this.lstFolders.Size = new System.Drawing.Size(170, 225);
            this.lstFolders.TabIndex = 16;
            this.lstFolders.SelectedIndexChanged += new System.EventHandler(this.lstFolders_SelectedIndexChanged);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(10, 250);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(80, 23);
            this.btnAdd.TabIndex = 17;
            this.btnAdd.Text = "&Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(100, 250);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(80, 23);
            this.btnRemove.TabIndex = 18;
            this.btnRemove.Text = "&Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // pnlFolder
            // 
            this.pnlFolder.Controls.Add(this.chkEnabled);
            this.pnlFolder.Controls.Add(this.lblWatchFolder);
            this.pnlFolder.Controls.Add(this.txtWatchFolder);
            this.pnlFolder.Controls.Add(this.lblFilter);
            this.pnlFolder.Controls.Add(this.txtFilter);
            this.pnlFolder.Controls.Add(this.chkSubDir);
            this.pnlFolder.Controls.Add(this.lblWatcherType);
            this.pnlFolder.Controls.Add(this.cmbWatcherType);
            this.pnlFolder.Controls.Add(this.gbSimple);
            this.pnlFolder.Location = new System.Drawing.Point(190, 16);
            this.pnlFolder.Name = "pnlFolder";
            this.pnlFolder.Size = new System.Drawing.Size(296, 260);
            this.pnlFolder.TabIndex = 19;
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(0, 4);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.TabIndex = 20;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            // 
            // lblWatchFolder
            // 
            this.lblWatchFolder.AutoSize = true;
            this.lblWatchFolder.Location = new System.Drawing.Point(0, 30);
            this.lblWatchFolder.Name = "lblWatchFolder";
            this.lblWatchFolder.TabIndex = 21;
            this.lblWatchFolder.Text = "Watch folder:";
            // 
            // txtWatchFolder
            // 
            this.txtWatchFolder.Location = new System.Drawing.Point(90, 27);
            this.txtWatchFolder.Name = "txtWatchFolder";
            this.txtWatchFolder.Size = new System.Drawing.Size(200, 20);
            this.txtWatchFolder.TabIndex = 22;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(0, 56);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.TabIndex = 23;
            this.lblFilter.Text = "Filter:";
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(90, 53);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(200, 20);
            this.txtFilter.TabIndex = 24;
            // 
            // chkSubDir
            // 
            this.chkSubDir.AutoSize = true;
            this.chkSubDir.Location = new System.Drawing.Point(0, 80);
            this.chkSubDir.Name = "chkSubDir";
            this.chkSubDir.TabIndex = 25;
            this.chkSubDir.Text = "Include subfolders";
            this.chkSubDir.UseVisualStyleBackColor = true;
            // 
            // lblWatcherType
            // 
            this.lblWatcherType.AutoSize = true;
            this.lblWatcherType.Location = new System.Drawing.Point(0, 106);
            this.lblWatcherType.Name = "lblWatcherType";
            this.lblWatcherType.TabIndex = 26;
            this.lblWatcherType.Text = "Watcher type:";
            // 
            // cmbWatcherType
            // 
            this.cmbWatcherType.Location = new System.Drawing.Point(90, 103);
            this.cmbWatcherType.Name = "cmbWatcherType";
            this.cmbWatcherType.Size = new System.Drawing.Size(200, 21);
            this.cmbWatcherType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWatcherType.TabIndex = 27;
            this.cmbWatcherType.SelectedIndexChanged += new System.EventHandler(this.cmbWatcherType_SelectedIndexChanged);
            // 
            // gbSimple
            // 
            this.gbSimple.Controls.Add(this.lblDatabase);
            this.gbSimple.Controls.Add(this.txtDatabase);
            this.gbSimple.Controls.Add(this.lblDBFolder);
            this.gbSimple.Controls.Add(this.txtDBFolder);
            this.gbSimple.Controls.Add(this.chkDeleteFiles);
            this.gbSimple.Controls.Add(this.chkOcrFiles);
            this.gbSimple.Controls.Add(this.chkBuildDatabase);
            this.gbSimple.Location = new System.Drawing.Point(0, 132);
            this.gbSimple.Name = "gbSimple";
            this.gbSimple.Size = new System.Drawing.Size(290, 122);
            this.gbSimple.TabIndex = 28;
            this.gbSimple.Text = "Simple watcher";
            // 
            // lblDatabase
            // 
            this.lblDatabase.AutoSize = true;
            this.lblDatabase.Location = new System.Drawing.Point(8, 22);
            this.lblDatabase.Name = "lblDatabase";
            this.lblDatabase.TabIndex = 29;
            this.lblDatabase.Text = "Database:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(84, 19);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(196, 20);
            this.txtDatabase.TabIndex = 30;
            // 
            // lblDBFolder
            // 
            this.lblDBFolder.AutoSize = true;
            this.lblDBFolder.Location = new System.Drawing.Point(8, 48);
            this.lblDBFolder.Name = "lblDBFolder";
            this.lblDBFolder.TabIndex = 31;
            this.lblDBFolder.Text = "DB folder:";
            // 
            // txtDBFolder
            // 
            this.txtDBFolder.Location = new System.Drawing.Point(84, 45);
            this.txtDBFolder.Name = "txtDBFolder";
            this.txtDBFolder.Size = new System.Drawing.Size(196, 20);
            this.txtDBFolder.TabIndex = 32;
            // 
            // chkDeleteFiles
            // 
            this.chkDeleteFiles.AutoSize = true;
            this.chkDeleteFiles.Location = new System.Drawing.Point(8, 72);
            this.chkDeleteFiles.Name = "chkDeleteFiles";
            this.chkDeleteFiles.TabIndex = 33;
            this.chkDeleteFiles.Text = "Delete files";
            this.chkDeleteFiles.UseVisualStyleBackColor = true;
            // 
            // chkOcrFiles
            // 
            this.chkOcrFiles.AutoSize = true;
            this.chkOcrFiles.Location = new System.Drawing.Point(8, 94);
            this.chkOcrFiles.Name = "chkOcrFiles";
            this.chkOcrFiles.TabIndex = 34;
            this.chkOcrFiles.Text = "OCR files";
            this.chkOcrFiles.UseVisualStyleBackColor = true;
            // 
            // chkBuildDatabase
            // 
            this.chkBuildDatabase.AutoSize = true;
            this.chkBuildDatabase.Location = new System.Drawing.Point(130, 72);
            this.chkBuildDatabase.Name = "chkBuildDatabase";
            this.chkBuildDatabase.TabIndex = 35;
            this.chkBuildDatabase.Text = "Build database";
            this.chkBuildDatabase.UseVisualStyleBackColor = true;
            // 
            // btnLicense
            // 
            this.btnLicense.Location = new System.Drawing.Point(12, 442);
            this.btnLicense.Name = "btnLicense";
            this.btnLicense.Size = new System.Drawing.Size(90, 23);
            this.btnLicense.TabIndex = 36;
            this.btnLicense.Text = "&License...";
            this.btnLicense.UseVisualStyleBackColor = true;
            this.btnLicense.Click += new System.EventHandler(this.btnLicense_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(352, 442);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(433, 442);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.TabIndex = 38;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(520, 477);
            this.Controls.Add(this.gbApplication);
            this.Controls.Add(this.gbFolders);
            this.Controls.Add(this.btnLicense);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SylaRio Settings";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numTimer)).EndInit();
            this.gbApplication.ResumeLayout(false);
            this.gbApplication.PerformLayout();
            this.gbFolders.ResumeLayout(false);
            this.gbFolders.PerformLayout();
            this.pnlFolder.ResumeLayout(false);
            this.pnlFolder.PerformLayout();
            this.gbSimple.ResumeLayout(false);
            this.gbSimple.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbApplication;
        private System.Windows.Forms.Label lblWorkingFolder;
        private System.Windows.Forms.TextBox txtWorkingFolder;
        private System.Windows.Forms.Label lblTimer;
        private System.Windows.Forms.NumericUpDown numTimer;
        private System.Windows.Forms.Label lblAlchemyLicense;
        private System.Windows.Forms.ComboBox cmbAlchemyLicense;
        private System.Windows.Forms.Label lblLogServerIP;
        private System.Windows.Forms.TextBox txtLogServerIP;
        private System.Windows.Forms.Label lblLogServerPort;
        private System.Windows.Forms.TextBox txtLogServerPort;
        private System.Windows.Forms.Label lblLogServerName;
        private System.Windows.Forms.TextBox txtLogServerName;
        private System.Windows.Forms.Label lblLogLevel;
        private System.Windows.Forms.ComboBox cmbLogLevel;
        private System.Windows.Forms.GroupBox gbFolders;
        private System.Windows.Forms.ListBox lstFolders;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Panel pnlFolder;
        private System.Windows.Forms.CheckBox chkEnabled;
        private System.Windows.Forms.Label lblWatchFolder;
        private System.Windows.Forms.TextBox txtWatchFolder;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox txtFilter;
        private System.Windows.Forms.CheckBox chkSubDir;
        private System.Windows.Forms.Label lblWatcherType;
        private System.Windows.Forms.ComboBox cmbWatcherType;
        private System.Windows.Forms.GroupBox gbSimple;
        private System.Windows.Forms.Label lblDatabase;
        private System.Windows.Forms.TextBox txtDatabase;
        private System.Windows.Forms.Label lblDBFolder;
        private System.Windows.Forms.TextBox txtDBFolder;
        private System.Windows.Forms.CheckBox chkDeleteFiles;
        private System.Windows.Forms.CheckBox chkOcrFiles;
        private System.Windows.Forms.CheckBox chkBuildDatabase;
        private System.Windows.Forms.Button btnLicense;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
