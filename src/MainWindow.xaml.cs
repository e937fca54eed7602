using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Windows;
using VRItoMelbetraAAOBridge.Helpers;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Lists the panels and opens the device and settings windows.
    /// </summary>
    public partial class MainWindow : Window
    {
        private Definitions profile = Definitions.Instance;

        public MainWindow()
        {
            InitializeComponent();
            profile.ReadXML();
            Left = Properties.Settings.Default.MainWindowLocationLeft;
            Top = Properties.Settings.Default.MainWindowLocationTop;
            Title += " " + profile.version;
            lbDevices.ItemsSource = profile.VriDevices;
        }

        private void bAddDevice_Click(object sender, RoutedEventArgs e)
        {
            AddDevice dlg = new AddDevice(new List<string>(SerialPort.GetPortNames()));
            dlg.Owner = this;
            dlg.OnDeviceAdded += device =>
            {
                profile.VriDevices.Add(device);
                lbDevices.Items.Refresh();
                profile.WriteXML();
            };
            dlg.ShowDialog();
        }

        private void bEditDevice_Click(object sender, RoutedEventArgs e)
        {
            Device device = lbDevices.SelectedItem as Device;
            if (device == null)
                return;
            Device copy = new Device();
            copy.Merge(device);
            EditDevice dlg = new EditDevice(new List<string>(SerialPort.GetPortNames()), copy);
            dlg.Owner = this;
            dlg.ShowDialog();
            device.Merge(copy);
            lbDevices.Items.Refresh();
            profile.WriteXML();
        }

        private void bSettings_Click(object sender, RoutedEventArgs e)
        {
            Profile dlg = new Profile(false);
            dlg.Owner = this;
            dlg.ShowDialog();
            profile.WriteXML();
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            profile.WriteXML();
            Properties.Settings.Default.MainWindowLocationLeft = Left;
            Properties.Settings.Default.MainWindowLocationTop = Top;
            Properties.Settings.Default.Save();
        }
    }
}
