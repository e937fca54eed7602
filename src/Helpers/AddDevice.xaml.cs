namespace VRItoMelbetraAAOBridge.Helpers {
    using System.Collections.Generic;
    using System.Windows;

    public partial class AddDevice : Window {
        public delegate void DeviceAdded(Device device);

        public event DeviceAdded OnDeviceAdded;

        /// <summary>
        /// Fills the port drop-down from the caller's list; an empty list leaves nothing to select,
        /// so adding can never succeed.
        /// </summary>
        public AddDevice(List<string> comPorts) {
            InitializeComponent();
            this.cbComPorts.Items.Clear();
            foreach (string comPort in comPorts)
                this.cbComPorts.Items.Add(comPort);
        }

        private void BClearLabel_Click(object sender, RoutedEventArgs e) {
            this.tbLabel.Text = "";
        }

        private void bCancelKeyMod_Click(object sender, RoutedEventArgs e) {
            this.Close();
        }

        private void bKeyAdd_Click(object sender, RoutedEventArgs e) {
            // A click with no port selected or an empty label does nothing and leaves the window
            // open.
            if (this.cbComPorts.SelectedItem != null && this.tbLabel.Text != null && this.tbLabel.Text.Length > 0) {
                // Non-numeric channel text also aborts silently; typed zero or negative values
                // still pass.
                if (!int.TryParse(this.tbChannel.Text, out int channel))
                    return;
                Device device = new Device();
                // Only index 1 gives MCP_COMBO_I; any other index, including -1 for no selection,
                // gives the Boeing type.
                device.devtype = this.cbDeviceType.SelectedIndex == 1 ? DEVICE_TYPE.MCP_COMBO_I : DEVICE_TYPE.MCP_COMBO_II_BOEING;
                device.ComPort = this.cbComPorts.SelectedItem.ToString();
                device.Channel = channel;
                device.DeviceName = this.tbLabel.Text;
                device.lastDisplayProfile = Settings.Definitions.Instance.defDp.guid;
                device.InitializeRadios();
                device.InitializeButtons();
                // The device reaches subscribers before the window closes; with no subscriber it
                // is discarded.
                this.OnDeviceAdded?.Invoke(device);
                this.Close();
            }
        }

        private void tbChannel_MouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e) {
            if (!int.TryParse(this.tbChannel.Text, out int channel))
                return;
            // Scrolling up raises the channel without limit, while scrolling down stops at 1.
            if (e.Delta > 0)
                ++channel;
            else if (channel > 1)
                --channel;
            this.tbChannel.Text = channel.ToString();
        }
    }
}
