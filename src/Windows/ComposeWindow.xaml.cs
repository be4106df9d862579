namespace IRManager.Windows
{
	using System.Windows;
	using System.Windows.Controls;

	using IRManager.Model;
	using IRManager.Persistance.Factories;

	/// <summary>
	/// Window use to compose a group from the stored codes
	/// </summary>
	public partial class ComposeWindow : Window
	{
		#region Attributes

		/// <summary>
		/// The group being composed, handed to the naming window by Finish
		/// </summary>
		private IRGroup _iRGroup = new IRGroup();

		#endregion

		#region Constructors

		/// <summary>
		/// ComposeWindow Constructor
		/// </summary>
		public ComposeWindow()
		{
			InitializeComponent();
			lbIRCodes.ItemsSource = AbstractDAOFactory.GetDAOFactory().GetIRCodeDAO().ResearchAll();
		}

		#endregion

		#region Events methods

		/// <summary>
		/// Appends the selected code to the group; a code may be added more than once, each time in
		/// its own item so that the selection tells them apart.
		/// </summary>
		private void btnAdd_Click(object sender, RoutedEventArgs e)
		{
			if (lbIRCodes.SelectedItem != null)
			{
				ListBoxItem item = new ListBoxItem();
				item.Content = lbIRCodes.SelectedItem;
				lbGroupCodes.Items.Add(item);
			}
		}

		private void btnRemove_Click(object sender, RoutedEventArgs e)
		{
			if (lbGroupCodes.SelectedIndex >= 0)
			{
				lbGroupCodes.Items.RemoveAt(lbGroupCodes.SelectedIndex);
			}
		}

		/// <summary>
		/// Hands the group, its codes in the listed order, to the window that names and saves it
		/// </summary>
		private void btnFinish_Click(object sender, RoutedEventArgs e)
		{
			foreach (ListBoxItem item in lbGroupCodes.Items)
			{
				_iRGroup.IRCodes.Add((IRCode)item.Content);
			}
			LearningNameWindow learningNameWindow = new LearningNameWindow(_iRGroup);
			learningNameWindow.Show();
			Close();
		}

		private void btnCancel_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		#endregion

	}// End ComposeWindow
}// End namespace
