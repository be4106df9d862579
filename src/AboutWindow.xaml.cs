/*
 * Once its controls are loaded, the window fills its name and version labels from the running
 * assembly's name. The close button simply closes the window.
 */
using System.Reflection;
using System.Windows;

namespace IRManager
{
    /// <summary>
    /// Shows the program's name and version
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            // This has to run first, because lblName and lblVersion exist only after the markup is
            // loaded.
            InitializeComponent();
            AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
            lblName.Content = assemblyName.Name;
            lblVersion.Content = "Version " + assemblyName.Version;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
