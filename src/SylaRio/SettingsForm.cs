/*
 * Edits the application settings and the watch folder list in one dialog. It loads them with
 * ImportFunctions.LoadSettings on Load and writes them with SaveSettings only when OK succeeds.
 * The list box mirrors m_aFolders index for index, and one panel of controls shows the folder at
 * m_nSelected. Changing the selection first writes the controls back into the old folder
 * (StoreFolder) and then shows the new one (ShowFolder). So a handler that rebuilds the list must
 * store first, and must reset m_nSelected where the old index no longer points at the same folder;
 * m_bFilling mutes the selection handler while the list box is rebuilt or relabelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SylaRio
{
    public partial class SettingsForm : Form
    {
        private ApplicationData m_Application = new ApplicationData();
        private List<FolderData> m_aFolders = new List<FolderData>();
        /// <summary>
        /// Index of the folder the panel shows, in both m_aFolders and lstFolders; -1 means none,
        /// which disables the panel and makes StoreFolder do nothing.
        /// </summary>
        private int m_nSelected = -1;
        /// <summary>
        /// True while code changes the list box items, so the SelectedIndexChanged those changes
        /// may raise does not store or switch folders.
        /// </summary>
        private bool m_bFilling = false;

        public SettingsForm()
        {
            InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            foreach (object oValue in Enum.GetValues(typeof(Alchemy.auLicense))) cmbAlchemyLicense.Items.Add(oValue);
            foreach (object oValue in Enum.GetValues(typeof(LogServer.eLogType))) cmbLogLevel.Items.Add(oValue);
            foreach (object oValue in Enum.GetValues(typeof(eWatcherType))) cmbWatcherType.Items.Add(oValue);

            // On failure the dialog still opens, showing whatever m_Application and m_aFolders
            // hold.
            if (ImportFunctions.LoadSettings(ref m_Application, ref m_aFolders) == false)
            {
                MessageBox.Show(this, "Error reading settings: " + ImportFunctions.m_sSettingsFile,
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            txtWorkingFolder.Text = m_Application.sWorkingFolder;
            // The NumericUpDown throws on a value outside its range, so the interval is brought into it.
            numTimer.Value = Math.Max(numTimer.Minimum, Math.Min(numTimer.Maximum, m_Application.nTimer));
            cmbAlchemyLicense.SelectedItem = m_Application.eAlchemyLicense;
            txtLogServerIP.Text = m_Application.sLogServer_IP;
            txtLogServerPort.Text = m_Application.sLogServer_Port;
            txtLogServerName.Text = m_Application.sLogServer_Name;
            cmbLogLevel.SelectedItem = m_Application.eLogServer_Level;

            FillFolderList();
            // Selecting the first folder raises SelectedIndexChanged, which sets m_nSelected to 0
            // and shows it.
            if (m_aFolders.Count > 0) lstFolders.SelectedIndex = 0;
            // Needed for an empty list, where no selection event fires and the panel must still be
            // disabled and cleared.
            ShowFolder();
        }

        void FillFolderList()
        {
            m_bFilling = true;
            // Clearing can raise SelectedIndexChanged; m_bFilling makes the handler ignore it, so
            // the old m_nSelected is not used against an empty list.
            lstFolders.Items.Clear();
            for (int nIndex = 0; nIndex < m_aFolders.Count; nIndex++) lstFolders.Items.Add(FolderText(nIndex));
            m_bFilling = false;
        }

        string FolderText(int nIndex)
        {
            // Labels are one-based, e.g. index 0 with watch folder "/in" shows "1: /in"; the label
            // is rebuilt whenever the folder is stored.
            return (nIndex + 1).ToString() + ": " + m_aFolders[nIndex].sWatchFolder;
        }

        //Shows the selected watch folder in the controls
        void ShowFolder()
        {
            pnlFolder.Enabled = m_nSelected >= 0;
            // With nothing selected, a fresh FolderData fills the disabled panel so no values from
            // the last folder stay visible.
            FolderData Data = m_nSelected >= 0 ? m_aFolders[m_nSelected] : new FolderData();

            chkEnabled.Checked = Data.bEnabled;
            txtWatchFolder.Text = Data.sWatchFolder;
            txtFilter.Text = Data.sFilter;
            chkSubDir.Checked = Data.bSubDir;
            cmbWatcherType.SelectedItem = Data.Type;
            txtDatabase.Text = Data.sDatabase;
            txtDBFolder.Text = Data.sDBFolder;
            chkDeleteFiles.Checked = Data.bDeleteFiles;
            chkOcrFiles.Checked = Data.bOcrFiles;
            chkBuildDatabase.Checked = Data.bBuildDatabase;
        }

        //Keeps what the controls show in the selected watch folder
        void StoreFolder()
        {
            if (m_nSelected < 0) return;

            FolderData Data = m_aFolders[m_nSelected];
            Data.bEnabled = chkEnabled.Checked;
            Data.sWatchFolder = txtWatchFolder.Text;
            Data.sFilter = txtFilter.Text;
            Data.bSubDir = chkSubDir.Checked;
            Data.Type = (eWatcherType)cmbWatcherType.SelectedItem;
            Data.sDatabase = txtDatabase.Text;
            Data.sDBFolder = txtDBFolder.Text;
            Data.bDeleteFiles = chkDeleteFiles.Checked;
            Data.bOcrFiles = chkOcrFiles.Checked;
            Data.bBuildDatabase = chkBuildDatabase.Checked;
            // Writing the item back keeps the edits whether FolderData is a class or a struct.
            m_aFolders[m_nSelected] = Data;

            m_bFilling = true;
            // Relabels the entry in case the watch folder changed; the flag keeps any selection
            // event this raises from re-entering StoreFolder.
            lstFolders.Items[m_nSelected] = FolderText(m_nSelected);
            m_bFilling = false;
        }

        private void lstFolders_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_bFilling) return;
            // Must run before m_nSelected changes, because StoreFolder writes into the folder at
            // the old index.
            StoreFolder();
            m_nSelected = lstFolders.SelectedIndex;
            ShowFolder();
        }

        private void cmbWatcherType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Database, DB folder and the delete, OCR and build options are only used by a Simple watcher.
            gbSimple.Enabled = (cmbWatcherType.SelectedItem == null) || ((eWatcherType)cmbWatcherType.SelectedItem == eWatcherType.Simple);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Keeps edits to the current folder before the list is rebuilt.
            StoreFolder();
            FolderData Data = new FolderData();
            Data.bEnabled = true;
            Data.sWarning = "";
            Data.sWatchFolder = "";
            Data.sFilter = "*.*";
            Data.sDatabase = "";
            Data.sDBFolder = "";
            m_aFolders.Add(Data);

            FillFolderList();
            // The previous folder is already stored, so -1 makes the handler skip StoreFolder and
            // just select and show the new last entry.
            m_nSelected = -1;
            lstFolders.SelectedIndex = m_aFolders.Count - 1;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (m_nSelected < 0) return;

            m_aFolders.RemoveAt(m_nSelected);
            // Selects the folder that moved into the removed slot, or the new last one; e.g.
            // removing index 2 of 3 leaves 2 folders and selects index 1, and removing the only
            // folder gives -1.
            int nNext = Math.Min(m_nSelected, m_aFolders.Count - 1);
            // The old index now names a different folder or none, so it is cleared before the
            // selection event would store the controls into it.
            m_nSelected = -1;
            FillFolderList();
            lstFolders.SelectedIndex = nNext;
            // Covers nNext = -1, where the selection does not change and no event shows the empty,
            // disabled panel.
            ShowFolder();
        }

        private void btnLicense_Click(object sender, EventArgs e)
        {
            using (LicenseForm oDialogLicense = new LicenseForm())
            {
                oDialogLicense.ShowDialog(this);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stores edits to the folder still selected, since only a selection change would
            // otherwise keep them.
            StoreFolder();
            m_Application.sWorkingFolder = txtWorkingFolder.Text;
            m_Application.nTimer = (int)numTimer.Value;
            m_Application.eAlchemyLicense = (Alchemy.auLicense)cmbAlchemyLicense.SelectedItem;
            m_Application.sLogServer_IP = txtLogServerIP.Text;
            m_Application.sLogServer_Port = txtLogServerPort.Text;
            m_Application.sLogServer_Name = txtLogServerName.Text;
            m_Application.eLogServer_Level = (LogServer.eLogType)cmbLogLevel.SelectedItem;

            if (ImportFunctions.SaveSettings(m_Application, m_aFolders) == false)
            {
                MessageBox.Show(this, "Error writing settings: " + ImportFunctions.m_sSettingsFile,
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                // The dialog stays open with its edits after a failed save.
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
