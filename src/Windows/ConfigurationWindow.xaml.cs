namespace IRManager.Windows
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	using JALTANIX.Logging;
	using IRManager.Configuration;
	
	/// <summary>
	/// Window use to modify configuration
	/// </summary>
	public partial class ConfigurationWindow : Window
	{
		#region Constructors
		
		#region ConfigurationWindow
		
		/// <summary>
		/// ConfigurationWindow Constructor
		/// </summary>
		public ConfigurationWindow()
		{
			InitializeComponent();
			Load();
		}
		
		#endregion
		
		#endregion
		
		#region Events methods

		#region cbLanguage_SelectionChanged
			
		/// <summary>
		/// Use to refresh all labels of the software when the configurations.language is changed
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">SelectionChangedEventArgs</param>
		private void cbLanguage_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// SelectedIndex is -1 when nothing is selected, and that value is passed straight to
			// ChangeLanguage.
			int languageIndex = (sender as ComboBox).SelectedIndex;
			// Takes effect as soon as the selection changes, so the language has already switched
			// even if the window is later closed with Cancel.
			IRManager.I18N.LanguageManager.ChangeLanguage(languageIndex);
		}
		
		#endregion
		
		#region cbxIsAskStopCode_Checked
		
		private void cbxIsAskStopCode_Checked(object sender, RoutedEventArgs e)
		{
			// Both Checked and Unchecked are routed here, so this handler keeps the two boxes in
			// step in either direction.
			if(cbxIsAskStopCode.IsChecked.Value)
			{
				cbxIsGewaCodeByDefault.IsEnabled=true;
			}
			else
			{
				// The Gewa default only matters when the stop code is asked for; it is disabled
				// and cleared so it can never be saved as true on its own.
				cbxIsGewaCodeByDefault.IsEnabled=false;
				cbxIsGewaCodeByDefault.IsChecked=false;
			}
		}
		#endregion
		
		#region btnSave_Click
		
		/// <summary>
		/// Save and close the window
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnSave_Click(object sender, RoutedEventArgs e)
		{		
			// Saves before closing; Cancel only closes, so edits other than the language are
			// dropped.
			Save();
			Close();
		}
		
		#endregion
		
		#region btnCancel_Click
		
		/// <summary>
		/// Cancel and close the window
		/// </summary>
		/// <param name="sender">Object</param>
		/// <param name="e">EventArgs</param>
		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
		
		#endregion

		#endregion
		
		#region Methods

		#region Load
		
		/// <summary>
		/// Load configuration from .config file and show it on the window
		/// </summary>
		private void Load()
		{		
			Config conf=Config.GetConfig();
				
			// Licence details are optional; with no licence the labels keep their empty content.
			IRManager.Sources.LicenceManagement.Licence licence = IRManager.Sources.LicenceManagement.Licence.Get();
			if(licence!=null)
			{
				this.lblLicenceNumber.Content=licence.LicenceNumber;
				lblActivationNumber.Content=licence.ActivationNumber;
				lblInstallationNumber.Content=licence.InstallationNumber;
				lblLastName.Content=licence.LastName;
				lblFirstName.Content=licence.FirstName;
			}


            // Setting the index raises cbLanguage_SelectionChanged, so loading also reapplies the
            // stored language.
            cbLanguage.SelectedIndex = conf.Language;
			cbxIsSplashScreenAtStartup.IsChecked=conf.IsSplashScreenAtStartup;
			// Assigning IsChecked fires cbxIsAskStopCode_Checked when the value changes, which may
			// disable and clear the Gewa box before it is set below.
			cbxIsAskStopCode.IsChecked=conf.IsAskStopCode;
			// Runs after the ask-stop-code box, so a stored true can still be shown here even
			// while the box is disabled.
			cbxIsGewaCodeByDefault.IsChecked=conf.IsGewaCodeByDefault;
			cbxIsAutomaticUpdate.IsChecked=conf.IsAutomaticUpdate;
		}
		
		#endregion
		
		#region Save
		
		/// <summary>
		/// Save the configuration in .config file
		/// </summary>
		private void Save()
		{	
			Config conf=Config.GetConfig();	
			
			conf.Language=cbLanguage.SelectedIndex;		
			// Value is safe because these boxes are not three-state and were given a value in
			// Load.
			conf.IsSplashScreenAtStartup=cbxIsSplashScreenAtStartup.IsChecked.Value;
			conf.IsAskStopCode=cbxIsAskStopCode.IsChecked.Value;
			conf.IsGewaCodeByDefault=cbxIsGewaCodeByDefault.IsChecked.Value;
			conf.IsAutomaticUpdate=cbxIsAutomaticUpdate.IsChecked.Value;
			conf.save();
		}
		
		#endregion
		
		#endregion
		
	}// End ConfigurationWindow
}// End namespace
