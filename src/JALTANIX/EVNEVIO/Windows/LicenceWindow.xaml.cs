/*
 * Licence activation dialog: it shows the machine's installation number and collects a last name,
 * first name and licence number. It then activates either by asking the Licence object for an
 * activation number over the internet, or by taking a number the user types in. Both buttons copy
 * the form into the shared licence object and store a parsed activation number when there is one.
 * They then call CheckLicence, which asks the licence whether it is activated and counts attempts.
 * A success, or the third failed check, closes the window, while text changes in the boxes enable
 * or disable the two buttons.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IRManager.Sources.LicenceManagement;

namespace JALTANIX.EVNEVIO.Windows {
    /// <summary>
    /// Interaction logic for LicenceWindow.xaml
    /// </summary>
    public partial class LicenceWindow : Window {
        private Licence licence;
        /// <summary>
        /// Counts calls to CheckLicence over the window's life; it is never reset, so the third
        /// failed check closes the dialog.
        /// </summary>
        private int cptTries;
        private JALTANIX.Logging.Logger logger;
        private String installationNumber;
        private System.Resources.ResourceManager res;
        public LicenceWindow() {
            InitializeComponent();
            FillInstallationLabel();
            logger = new JALTANIX.Logging.Logger( this.GetType() );
            licence = new Licence();
            licence.InstallationNumber = Licence.GetInstallationNumber();
            res = IRManager.Configuration.Constants.GetResourceManager();
        }
        // To display a '0' if installation number is empty
        private void FillInstallationLabel() {
            installationNumber = Licence.GetInstallationNumber();
            if( installationNumber.Length == 0 ) {
                lblInstallationNumber.Text = "0";
            } else {
                // Round-tripping through Int64 drops leading zeros, e.g. "00042" shows as "42";
                // the stored text must parse as a 64-bit integer or this throws during
                // construction.
                lblInstallationNumber.Text = Convert.ToInt64( installationNumber ).ToString();
            }
        }

        private bool saveLicenceFile() {
            licence.Save();
            return true;
        }
        private void btnInternetActivation_PreviewMouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e ) {
            bool messageAlreadyShown = false;
            // Get the text
            string lastName = tbxLastName.Text;
            string firstName = tbxFirstName.Text;
            string licenceNumber = tbxNoLicence.Text;
            // The number sent is the label text, i.e. the normalised form built in
            // FillInstallationLabel, which replaces the raw value the constructor put on the
            // licence.
            string installationNumber = lblInstallationNumber.Text;
            // Update licence properties
            licence.LastName = lastName;
            licence.FirstName = firstName;
            licence.LicenceNumber = licenceNumber;
            licence.InstallationNumber = installationNumber;
            // Test if fields are filled
            if( !string.IsNullOrEmpty( licenceNumber ) && !string.IsNullOrEmpty( lastName ) && !string.IsNullOrEmpty( firstName ) ) {
                String activationNumber = licence.activation_internet();
                activationNumber = activationNumber.Replace( "\n", "" ); // To remove the extra return
                // Replies "Error 101" to "Error 105" are mapped to their localised messages; any
                // other reply is treated as the activation number.
                if( activationNumber == "Error 101" ) {
                    MessageBox.Show( res.GetString("Error101"), res.GetString("ApplicationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                } else if( activationNumber == "Error 102" ) {
                    MessageBox.Show( res.GetString("Error102"), res.GetString("ApplicationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                } else if( activationNumber == "Error 103" ) {
                    MessageBox.Show( res.GetString("Error103"), res.GetString("ApplicationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                } else if( activationNumber == "Error 104" ) {
                    MessageBox.Show( res.GetString("Error104"), res.GetString("ApplicationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                } else if( activationNumber == "Error 105" ) {
                    MessageBox.Show( res.GetString("Error105"), res.GetString("ApplicationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                } else {
                    // If the activation is OK, store it and re-verify //
                    try {
                        // A reply that is not an integer, or is out of Int64 range, throws here
                        // and is ignored, as is a failing Save; e.g. "123456" stores 123456.
                        licence.ActivationNumber = Convert.ToInt64( activationNumber );
                        licence.Save();
                    } catch( Exception ) {
                    }
                }
                // Runs after error replies too, so every press with filled fields counts as one
                // attempt, and the licence's own check decides the outcome.
                CheckLicence( messageAlreadyShown );
            } else {
                MessageBox.Show( res.GetString("InteretActivationFieldsRequired"), res.GetString("ActivationFailed"), MessageBoxButton.OK, MessageBoxImage.Information );
            }
        }
        /// <summary>
        /// With messageAlreadyShow false, every failed check before the third shows the failure
        /// message: calls 1 and 2 fail with a message, call 3 shows it and closes the window.
        /// Returns the licence's activation state.
        /// </summary>
        private bool CheckLicence( bool messageAlreadyShow ) {
            cptTries++;
            bool result = licence.IsLicenceActivated();
            if( !result ) {
                if( cptTries >= 3 ) {
                    MessageBox.Show( res.GetString("ActivationFailedBody"), res.GetString("ActivationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                    this.Close();
                } else {
                    if( !messageAlreadyShow ) {
                        MessageBox.Show( res.GetString("ActivationFailedBody"), res.GetString("ActivationFailed"), MessageBoxButton.OK, MessageBoxImage.Error );
                    }
                }
            } else {
                MessageBox.Show( res.GetString("ActivationSucceedBody"), res.GetString("ActivationSucceed"), MessageBoxButton.OK, MessageBoxImage.Information );
                this.Close();
            }
            return result;
        }
        private void btnManualActivation_PreviewMouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e ) {
            string lastName = tbxLastName.Text;
            string firstName = tbxFirstName.Text;
            string licenceNumber = tbxNoLicence.Text;
            string installationNumber = lblInstallationNumber.Text;
            var activationNumber = tbxActivationNumber.Text;
            // Update licence properties
            licence.LastName = lastName;
            licence.FirstName = firstName;
            licence.LicenceNumber = licenceNumber;
            licence.InstallationNumber = installationNumber;
            // An empty activation box skips the check and does not count as an attempt; text that
            // fails to parse is ignored but is still checked.
            if( !string.IsNullOrEmpty( activationNumber ) ) {
                try {
                    licence.ActivationNumber = Convert.ToInt64( activationNumber );
                    licence.Save();           
                } catch( Exception ) {
                }
                CheckLicence( false );
            }
            // The box is cleared whatever the outcome, so a rejected number must be typed again.
            tbxActivationNumber.Clear();
        }
        private void TextBoxs_TextChanged( object sender, TextChangedEventArgs e ) {
            // The manual button is only enabled here when all three fields and the activation box
            // hold text, and only disabled when a field is empty and the activation box is too;
            // otherwise it keeps its previous state.
            if( tbxFirstName.Text.Length > 0 && tbxLastName.Text.Length > 0 && tbxNoLicence.Text.Length > 0 ) {
                btnInternetActivation.IsEnabled = true;
                if( tbxActivationNumber.Text.Length > 0 ) {
                    btnManualActivation.IsEnabled = true;
                }
            } else {
                btnInternetActivation.IsEnabled = false;
                if( tbxActivationNumber.Text.Length == 0 ) {
                    btnManualActivation.IsEnabled = false;
                }
            }
        }
    }
}
