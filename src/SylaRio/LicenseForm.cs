/*
 * Fills the license dialog on load. It lists every application ID and loads the license file, then
 * ShowLicenseInfo shows the file, location type, client and date and ticks the applications the
 * license covers. Errors from the license library appear in message boxes and do not close the
 * form.
 */
using System;
using System.Windows.Forms;

namespace SylaRio
{
    public partial class LicenseForm : Form
    {
        public LicenseForm()
        {
            InitializeComponent();
        }

        private void LicenseForm_Load(object sender, EventArgs e)
        {
            lvApplications.Columns.Add("Applicaties", -2);
            lvApplications.Items.Clear();

            foreach (BelsaFen.ApplicationID eApplication in Enum.GetValues(typeof(BelsaFen.ApplicationID)))
            {
                // LAST_ITEM is not an application, so it is left out of the list.
                if (eApplication != BelsaFen.ApplicationID.LAST_ITEM)
                {
                    ListViewItem oListViewItemApplication = lvApplications.Items.Add(BelsaFen.TalmenexLicense.GetAppName(eApplication));
                    // The list view sorts items by name, so item order differs from enum order.
                    // The numeric ID is therefore kept in Tag and parsed back in ShowLicenseInfo.
                    oListViewItemApplication.Tag = ((int)eApplication).ToString();
                }
            }
            // Width -2 lets the list view size the column itself once the items are present; the
            // width it reports is then trimmed by 2 pixels.
            lvApplications.Columns[0].Width = -2;
            lvApplications.Columns[0].Width = lvApplications.Columns[0].Width - 2;


            BelsaFen.TalmenexLicense.XMLPath = "";
            // ShowLicenseInfo still runs after a failed load, so the dialog shows whatever the
            // license class currently holds.
            if (BelsaFen.TalmenexLicense.LoadFile(null) == false)
            {
                MessageBox.Show(this, BelsaFen.TalmenexLicense.GetError(), 
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            ShowLicenseInfo();
        }

        void ShowLicenseInfo()
        {
            txtFilename.Text = BelsaFen.TalmenexLicense.XMLPath;
            // Location types outside 0 to 3 leave the label at its designer text "None".
            switch(BelsaFen.TalmenexLicense.LicensedLocationType)
            {
                case 0: lblFileType.Text = "Application defined"; break;
                case 1: lblFileType.Text = "Application folder"; break;
                case 2: lblFileType.Text = "Registry defined"; break;
                case 3: lblFileType.Text = "Shared location"; break;
            }

            // If decryption fails, the client, date and check boxes stay empty.
            if (BelsaFen.TalmenexLicense.DecriptLicense() == false)
            {
                MessageBox.Show(this, BelsaFen.TalmenexLicense.GetError(),
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            textClient.Text = BelsaFen.TalmenexLicense.LicensedClient;
            txtDate.Text = BelsaFen.TalmenexLicense.LicenseDate.ToLongDateString();
            if (BelsaFen.TalmenexLicense.LicenseDate < DateTime.Now)
            {
                lblDateExpired.Text = "Expired!";
            }
            else
            {
                lblDateExpired.Text = "Date OK";
            }

            if (BelsaFen.TalmenexLicense.HasExpired(BelsaFen.ApplicationID.SylaRio) == true)
            {
                MessageBox.Show(this, BelsaFen.TalmenexLicense.GetError(),
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }

            int nIndex;
            for(nIndex = 0; nIndex < lvApplications.Items.Count; nIndex++)
            {
                lvApplications.Items[nIndex].Checked = 
                    BelsaFen.TalmenexLicense.IsApplicationSelected(
                        (BelsaFen.ApplicationID)int.Parse(lvApplications.Items[nIndex].Tag.ToString()));
            }
        }
    }
}
