using System;
using System.IO;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace dalnoNex
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Drive letter without the trailing backslash, so it can be joined to paths starting with
        /// a backslash; for example, a System folder of C:\Windows\System32 gives the root "C:\"
        /// and then "C:".
        /// </summary>
        private string systemDrive = Path.GetPathRoot(Environment.GetFolderPath(System.Environment.SpecialFolder.System)).Replace(@"\", "");
        private string reaperX64Path = "";
        private string reaperTempPath = "";

        private bool bComplete;

        public MainWindow()
        {
            InitializeComponent();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textBlockSuccess.Visibility = Visibility.Hidden;
            txtBoxRunInfo.Visibility = Visibility.Hidden;
            bComplete = false;

            reaperX64Path = systemDrive + @"\Program Files\REAPER (x64)";
        }
        private void btnInstall_Click(object sender, RoutedEventArgs e)
        {
            // A second call after success, for example by pressing I, closes the window instead of
            // copying again.
            if (bComplete)
            {
                this.Close();
                return;
            }

            // Check for x64
            string pluginNamex64 = "reaper_elvezoRPI.dll";

            string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string pluginFolderPath = appDataPath + @"\REAPER\UserPlugins\";

            // Delete old plugin
            string oldPluginPath = systemDrive + @"\Program Files\REAPER (x64)\Plugins\" + pluginNamex64;
            // Any failure removing the older copy under Program Files is ignored so the install
            // still goes ahead.
            try
            {
                if (File.Exists(oldPluginPath))
                    File.Delete(oldPluginPath);
            }
            catch { }

            // Find x64 plugin
            string pluginX64Path = AppDomain.CurrentDomain.BaseDirectory + @"\elvezoRPIx64.dll";
            if (!File.Exists(pluginX64Path))
            {
                MessageBox.Show("'elvezoRPIx64.dll' file NOT found!" + "\r\n\r\nPath: " + pluginX64Path);
                return;
            }

            // x64 Install
            try
            {
                // After a browse this field is empty, so the browsed folder is used instead of the
                // default Program Files path.
                if (reaperX64Path == "")
                    reaperX64Path = reaperTempPath;
                // The plugin is copied into the Plugins folder of a browsed REAPER folder, else into
                // the roaming AppData REAPER\UserPlugins folder, overwriting any earlier copy.
                if (reaperTempPath != "")
                    pluginFolderPath = reaperX64Path + @"\Plugins\";
                // Passing true overwrites an existing plugin file; a missing target folder or
                // denied access lands in the catch below.
                File.Copy(pluginX64Path, pluginFolderPath + pluginNamex64, true);
                btnx64Browse.Visibility = Visibility.Hidden;
                textBlockSuccess.Visibility = Visibility.Visible;
                SystemSounds.Beep.Play();
                btnSkip.Content = "Next";
                bComplete = true;
            }
            catch (Exception ex)
            {
                SystemSounds.Beep.Play();
                MessageBox.Show("Copy Error: " + ex.Message);
                txtBoxRunInfo.Visibility = Visibility.Visible;
            }

            if (bComplete) 
            {
                btnx64Browse.Visibility = Visibility.Hidden;
                SystemSounds.Beep.Play();
                txtBoxRunInfo.Visibility = Visibility.Visible;
                txtBoxRunInfo.Text = "Successfully Installed!";
                btnSkip.Content = "Next";

                // Disable Buttons
                btnInstall.IsEnabled = false;
                // The dimmed, disabled button marks the install as done; only a browse turns it
                // back on.
                btnInstall.Opacity = .3;
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.I)
            {                
                // The install handler ignores its sender and event arguments, so nulls are passed.
                btnInstall_Click(null, null);     
                e.Handled = true;
            }
        }

        private void Btnx64Browse_Click(object sender, RoutedEventArgs e)
        {
            // Clearing this path makes the install handler fall back to the folder picked here.
            reaperX64Path = "";
            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.InitialDirectory = systemDrive;
            openFileDialog.Filter = "Executable files|*.exe|All files|*.*";
            
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The directory of the chosen executable becomes the REAPER folder; for example,
                // D:\REAPER\reaper.exe gives D:\REAPER, so the plugin goes to D:\REAPER\Plugins\.
                reaperTempPath = Path.GetDirectoryName(openFileDialog.FileName);
                btnInstall.IsEnabled = true;
                btnInstall_Click(null, null);
            }
        }

        private void CheckButtonx64_Checked(object sender, RoutedEventArgs e)
        {
            // Checking the box selects the last browsed folder as the REAPER path, or an empty
            // path if nothing was browsed.
            if (checkButtonx64.IsEnabled)
                reaperX64Path = reaperTempPath;                
        }

        private void CheckButtonx64_Unchecked(object sender, RoutedEventArgs e)
        {
            if (checkButtonx64.IsEnabled)
                reaperX64Path = "";
        }
        private void CheckButtonx86_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void CheckButtonx86_Unchecked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// After a successful install this button reads "Next", but either way it just closes the
        /// window.
        /// </summary>
        private void btnSkip_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
