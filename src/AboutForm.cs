/*
 * Shows an About dialog with product branding, the EULA read from license.rtf in the install
 * folder, a grid of component versions and the license details held in a LicenseInfoMessage. On
 * load it subscribes to the main form's session events and asks for version info. The event
 * handlers store the incoming message in a property and then use BeginInvoke, so the grid or
 * license controls are filled on the form's UI thread. On closing it unsubscribes and clears the
 * main form's AboutForm reference.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CaldaVan.ClientManager;
using CaldaVan.CommonUtil;
using CaldaVan.ISMessaging;
using CaldaVan.ProductImages;

namespace CaldaVan.DesktopClient
{
    public partial class AboutForm : Form
    {
        #region Constructors

        public AboutForm( LicenseInfoMessage licenseInfo )
        {
            InitializeComponent();

            LicenseInfo = licenseInfo;

            pictureBox1.Image = Loader.GetImage ( "banner.png" );
            // The button only works with a live session, because OnOfflineUpdate passes that
            // session to OfflineUpdateForm.
            offlineUpdateButton.Enabled = DesktopClientForm.MainForm.Session != null;
        }

        #endregion

        #region Utilities

        private void OnVersionInfo ( object sender, MessageArgs e )
        {
            // Stored before BeginInvoke so the queued UpdateVersionInfo reads it; if a newer
            // message arrives before that call runs, the newer one is what gets shown.
            VersionInfo = ( VersionInfoMessage ) e.Message;
            BeginInvoke ( new UpdateVersionInfoDelegate ( UpdateVersionInfo ) );
        }

        private void OnLicenseUpdated ( object sender, EventArgs e )
        {
            // Replaces the value given to the constructor with the session's current license data.
            LicenseInfo = DesktopClientForm.MainForm.Session.LicenseInfo;

            BeginInvoke ( new UpdateLicenseDelegate ( UpdateLicense ) );
        }

        public void UpdateVersionInfo()
        {
            versionGrid.Rows.Clear();

            foreach ( VersionInfoMessage.VersionInfo versionInfo in VersionInfo.VersionInfoList )
            {
                // Cloning the template keeps the grid's row styling; CreateCells makes three cells
                // whose placeholder values are overwritten just below.
                DataGridViewRow row = versionGrid.RowTemplate.Clone() as DataGridViewRow;

                row.CreateCells ( versionGrid, new object[] { "File", "Version", "Date" } );

                // Keeps the text before the first comma, e.g. "Foo.Client, Version=1.0" becomes
                // "Foo.Client"; with no comma, IndexOf gives -1 and Substring throws
                // ArgumentOutOfRangeException.
                row.Cells[0].Value = versionInfo.Filename.Substring ( 0, versionInfo.Filename.IndexOf ( "," ) );
                row.Cells[1].Value = versionInfo.Version;
                row.Cells[2].Value = versionInfo.Date;

                versionGrid.Rows.Add ( row );
            }

            // Sorting runs once, after all rows are added.
            versionGrid.Sort ( fileColumn, System.ComponentModel.ListSortDirection.Ascending );
        }

        public void UpdateLicense()
        {
            // With no license data, every label keeps the text it already had.
            if ( LicenseInfo != null )
            {
                string label;

                switch ( LicenseInfo.Brand )
                {
                    case LicenseInfoMessage.Brands.CaldaVan:
                        label = "CaldaVan";
                        break;
                    case LicenseInfoMessage.Brands.Masc:
                        label = "MASC";
                        break;
                    case LicenseInfoMessage.Brands.LincPlus:
                        label = "LiNC-PLUS";
                        break;
                    default:
                        label = ProductInfo.Current.ProductName;
                        break;
                }

                // Example: brand Masc with the AccessControl model gives "MASC AC".
                label += LicenseInfo.Model == LicenseInfoMessage.Models.AccessControl ? " AC" : string.Empty;
                productLabel.Text = label;

                keyNumber.Text = LicenseInfo.KeyNumber;

                moduleList.DataSource = LicenseInfo.LicenseModules;

                // When the license is not valid, the number and expiration labels are not touched
                // and keep their earlier text.
                if ( LicenseInfo.LicenseValid )
                {
                    licenseNumber.Text = LicenseInfo.LicenseNumber;
                    licenseExpiration.Text = LicenseInfo.LicenseCanExpire ? LicenseInfo.LicenseExpiration.ToShortDateString () : "Permanent";
                }

                if ( LicenseInfo.SMAValid )
                {
                    smaNumber.Text = LicenseInfo.SMANumber;
                    smaExpiration.Text = LicenseInfo.SMAExpiration.ToShortDateString();
                }

                foreach ( LicenseInfoMessage.LicenseCapacity capacity in LicenseInfo.LicenseCapacities )
                {
                    // int.MaxValue stands for no limit; e.g. 10 licensed with 3 used gives "10 (3
                    // used)". Capacities not matched below are ignored.
                    string result = string.Format ( "{0} ({1} used)", ( capacity.AmountLicensed == int.MaxValue ) ? "Unlimited" : capacity.AmountLicensed.ToString(), capacity.AmountUsed );

                    switch ( capacity.Capacity )
                    {
                        case LicenseInfoMessage.Capacities.Clients:
                            clients.Text = result;
                            break;
                        case LicenseInfoMessage.Capacities.Readers:
                            readers.Text = result;
                            break;
                        case LicenseInfoMessage.Capacities.IoNodes:
                            io.Text = result;
                            break;
                        case LicenseInfoMessage.Capacities.Cameras:
                            cameras.Text = result;
                            break;
                    }
                }

                // Cleared first so repeated updates do not add duplicate entries; moduleList needs
                // no clearing because its DataSource is replaced instead.
                driverClassList.Items.Clear();

                foreach ( LicenseInfoMessage.LicenseDriverClass driverClass in LicenseInfo.LicenseDriverClasses )
                {
                    driverClassList.Items.Add ( string.Format ( "{0} {1} ({2} used)", driverClass.AmountLicensed, driverClass.DriverClass, driverClass.AmountUsed ) );
                }
            }
        }

        #endregion

        #region Event Handlers

        private void OnLoad ( object sender, EventArgs e )
        {
            // Handlers are attached before GetVersionInfo is called so that the reply reaches
            // OnVersionInfo.
            if ( DesktopClientForm.MainForm.Session != null )
            {
                DesktopClientForm.MainForm.Session.LicenseUpdated += OnLicenseUpdated;
                DesktopClientForm.MainForm.Session.VersionInfo += OnVersionInfo;
                DesktopClientForm.MainForm.Session.GetVersionInfo();
            }

            // Temporary value; UpdateLicense at the end of OnLoad overwrites it when license data
            // is present.
            productLabel.Text = ProductInfo.Current.Brand;

            // The licensee line is hidden for a company name that starts with the prefix compared
            // here. Otherwise the name is appended to the designer text, which happens only once
            // because OnLoad runs once.
            licenseLabel.Visible = !ProductInfo.Current.CompanyName.StartsWith("MELVANIA");
            if ( licenseLabel.Visible )
            {
                licenseLabel.Text += ProductInfo.Current.CompanyName;
            }

            versionLabel.Text = ProductInfo.Current.Version;

            // Any read or RTF parsing error is swallowed, which leaves the EULA tab empty.
            string file = ProductInfo.Current.InstallPath + "\\license.rtf";

            if ( File.Exists( file ) )
            {
                try
                {
                    StreamReader stream = new StreamReader ( file, Encoding.Default );

                    string text = stream.ReadToEnd();

                    stream.Close();

                    richTextBox.Rtf = text;
                } 
                catch ( Exception )
                {
                }
            }

            // A logo in the install folder replaces the banner set in the constructor; if it fails
            // to load, the banner stays.
            string logoFile = Path.Combine(ProductInfo.Current.InstallPath, "logo.png");
            if (File.Exists(logoFile))
            {
                try
                {
                    pictureBox1.Image = Image.FromFile(logoFile);
                }
                catch (Exception)
                {
                }
            }
            // Runs last so the license-based product name wins over the brand set above.
            UpdateLicense();
        }

        private void OnCancel ( object sender, EventArgs e )
        {
            Close();
        }

        private void OnFormClosing ( object sender, FormClosingEventArgs e )
        {
            // Undoes the subscriptions made in OnLoad so the session no longer calls into this
            // form once it is closed.
            if ( DesktopClientForm.MainForm.Session != null )
            {
                DesktopClientForm.MainForm.Session.LicenseUpdated -= OnLicenseUpdated;
                DesktopClientForm.MainForm.Session.VersionInfo -= OnVersionInfo;
            }

            // Clearing the reference lets the main form see that no About dialog is open.
            DesktopClientForm.MainForm.AboutForm = null;
        }

        private void OnOfflineUpdate ( object sender, EventArgs e )
        {
            OfflineUpdateForm form = new OfflineUpdateForm ( DesktopClientForm.MainForm.Session );

            // Modal: this blocks until the offline update dialog is closed.
            form.ShowDialog();
        }

        #endregion

        #region Attributes

        private LicenseInfoMessage LicenseInfo { get; set; }
        private VersionInfoMessage VersionInfo { get; set; }

        #endregion

        #region Delegates

        public delegate void UpdateVersionInfoDelegate();

        public delegate void UpdateLicenseDelegate();

        #endregion
    }
}
