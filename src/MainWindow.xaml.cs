/*
 * Keeps the device list of the shared Definitions on screen and drives each device's
 * VriDeviceControl. The constructor loads the XML, attaches a control to each device and connects
 * those marked AutoConnect. A one-second timer then refreshes the status of the selected device.
 * Choosing profiles in the combo boxes stores them on the device and as a mapping for the aircraft
 * it currently reports, and each profile or device change is followed by WriteXML. Closing
 * disconnects all devices and saves the window position.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VRItoMelbetraAAOBridge.Helpers;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Lists the panels, connects them and opens the device and settings windows.
    /// </summary>
    public partial class MainWindow : Window
    {
        private Definitions profile = Definitions.Instance;
        private DispatcherTimer statusTimer = new DispatcherTimer();
        // Set while the combo boxes are filled for the selected device, so filling them is no choice.
        private bool showingDevice;

        public MainWindow()
        {
            InitializeComponent();
            // Loading must come first, since the device list and profiles bound below come from
            // it.
            profile.ReadXML();
            Left = Properties.Settings.Default.MainWindowLocationLeft;
            Top = Properties.Settings.Default.MainWindowLocationTop;
            Title += " " + profile.version;
            lbDevices.ItemsSource = profile.VriDevices;
            foreach (Device device in profile.VriDevices)
            {
                // The instance is not stored here: the VriDeviceControl constructor sets
                // device.myControl to itself, which Connect and the handlers below use.
                new VriDeviceControl(device);
                if (device.AutoConnect)
                    Connect(device);
            }
            // DispatcherTimer ticks on the UI thread; polling picks up AircraftTitle, which
            // VriDeviceControl sets from its own timer thread.
            statusTimer.Interval = TimeSpan.FromSeconds(1);
            statusTimer.Tick += (sender, e) => ShowStatus();
            statusTimer.Start();
            ShowStatus();
        }

        private Device SelectedDevice
        {
            get { return lbDevices.SelectedItem as Device; }
        }

        private void Connect(Device device)
        {
            try
            {
                device.myControl.Connect();
            }
            catch (Exception ex)
            {
                // A failed open, such as a missing or busy port, is logged and shown; the device
                // stays disconnected and the other devices still connect.
                profile.logIt("Connect " + device.DeviceName + ": " + ex.Message);
                MessageBox.Show("Can't connect <" + device.DeviceName + "> on " + device.ComPort + ":\n" + ex.Message, "VriBridge");
            }
        }

        private void ShowStatus()
        {
            Device device = SelectedDevice;
            bool connected = device != null && device.myControl.IsConnected;
            imgConnected.Source = new BitmapImage(new Uri(connected ? Definitions.iconConnected : Definitions.iconDisConnected));
            tbAircraft.Text = device == null ? "" : device.myControl.AircraftTitle;
        }

        private void lbDevices_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Device device = SelectedDevice;
            // Setting ItemsSource and SelectedItem raises the combo boxes' SelectionChanged; the
            // flag makes those handlers return, so showing a device writes no mapping.
            showingDevice = true;
            cbDisplayProfile.ItemsSource = new List<DisplayProfile>(profile.GetAllProfiles());
            cbDisplayProfile.SelectedItem = device == null ? null : profile.GetProfile(device.lastDisplayProfile);
            // defRad always heads the radio list and stands for no radio mapping; a device whose
            // last radio profile is not found shows it.
            List<RadioProfile> radios = new List<RadioProfile> { profile.defRad };
            radios.AddRange(profile.GetAllRadios());
            cbRadioProfile.ItemsSource = radios;
            cbRadioProfile.SelectedItem = device == null ? null : profile.GetRadio(device.lastRadioProfile) ?? profile.defRad;
            showingDevice = false;
            ShowStatus();
        }

        private void cbDisplayProfile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Device device = SelectedDevice;
            DisplayProfile chosen = cbDisplayProfile.SelectedItem as DisplayProfile;
            if (showingDevice || device == null || chosen == null)
                return;
            device.lastDisplayProfile = chosen.guid;
            // The choice is mapped to the title the device reports right now, so it applies to
            // that aircraft.
            profile.AddDisplayMapping(device.myControl.AircraftTitle, chosen.guid);
            profile.WriteXML();
        }

        private void cbRadioProfile_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            Device device = SelectedDevice;
            RadioProfile chosen = cbRadioProfile.SelectedItem as RadioProfile;
            if (showingDevice || device == null || chosen == null)
                return;
            device.lastRadioProfile = chosen.guid;
            // Reference comparison with defRad: picking it removes the aircraft's radio mapping
            // instead of adding one.
            if (chosen == profile.defRad)
                profile.RemoveRadioMapping(device.myControl.AircraftTitle, chosen.guid);
            else
                profile.AddRadioMapping(device.myControl.AircraftTitle, chosen.guid);
            profile.WriteXML();
        }

        private void bConnect_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedDevice != null)
                Connect(SelectedDevice);
            ShowStatus();
        }

        private void bDisconnect_Click(object sender, RoutedEventArgs e)
        {
            SelectedDevice?.myControl.Disconnect();
            ShowStatus();
        }

        private void bAddDevice_Click(object sender, RoutedEventArgs e)
        {
            AddDevice dlg = new AddDevice(new List<string>(SerialPort.GetPortNames()));
            dlg.Owner = this;
            // The control is created before the device joins the list, so myControl is set by the
            // time ShowStatus or a button reads it.
            dlg.OnDeviceAdded += device =>
            {
                new VriDeviceControl(device);
                profile.VriDevices.Add(device);
                lbDevices.Items.Refresh();
                profile.WriteXML();
            };
            dlg.ShowDialog();
        }

        private void bEditDevice_Click(object sender, RoutedEventArgs e)
        {
            Device device = SelectedDevice;
            if (device == null)
                return;
            // The dialog edits a copy, which is merged back after it closes, whichever way it was
            // closed.
            Device copy = new Device();
            copy.Merge(device);
            EditDevice dlg = new EditDevice(new List<string>(SerialPort.GetPortNames()), copy);
            dlg.Owner = this;
            // Test commands from the dialog go to the live port; SendCommand does nothing while
            // the device is disconnected.
            dlg.OnSendCommand += device.myControl.SendCommand;
            dlg.ShowDialog();
            device.Merge(copy);
            lbDevices.Items.Refresh();
            profile.WriteXML();
        }

        private void bSettings_Click(object sender, RoutedEventArgs e)
        {
            Profile dlg = new Profile(profile.VriDevices.Any(device => device.myControl.IsConnected));
            dlg.Owner = this;
            dlg.ShowDialog();
            profile.WriteXML();
            // The profile editors may have changed the lists the combo boxes offer.
            lbDevices_SelectionChanged(null, null);
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            // Disconnect stops each display timer and closes each port before the settings are
            // written.
            foreach (Device device in profile.VriDevices)
                device.myControl.Disconnect();
            profile.WriteXML();
            // The position is saved to user settings and restored in the constructor.
            Properties.Settings.Default.MainWindowLocationLeft = Left;
            Properties.Settings.Default.MainWindowLocationTop = Top;
            Properties.Settings.Default.Save();
        }
    }
}
