using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VRItoMelbetraAAOBridge.Helpers {
    public partial class EditDevice : Window {
        public delegate void CommandSend(string command);
        public event CommandSend OnSendCommand;

        private Device toEdit;

        public EditDevice(List<string> comPorts, Device toEdit) {
            InitializeComponent();
            this.Loaded += EditDevice_Loaded;
            this.Closing += EditDevice_Closing;

            cbComPorts.Items.Clear();
            foreach (string port in comPorts) {
                cbComPorts.Items.Add(port);
            }
            this.toEdit = toEdit;
        }

        /// <summary>
        /// The device's own port is added here when it is not in the scanned list, so the current
        /// selection can always be shown.
        /// </summary>
        private void EditDevice_Loaded(object sender, RoutedEventArgs e) {
            if (!cbComPorts.Items.Contains(toEdit.ComPort)) cbComPorts.Items.Add(toEdit.ComPort);
            cbComPorts.SelectedItem = toEdit.ComPort;
            // The index follows the combo order VRI, COM and assumes DEVICE_TYPE's numeric values
            // match it.
            cbDeviceType.SelectedIndex = (int)toEdit.devtype;
            cbAutoConnect.IsChecked = toEdit.AutoConnect;
            tbChannel.Text = toEdit.Channel.ToString();
            tbLabel.Text = toEdit.DeviceName;
        }

        private void EditDevice_Closing(object sender, CancelEventArgs e) {
        }

        private void BClearLabel_Click(object sender, RoutedEventArgs e) {
            tbLabel.Text = "";
        }

        private void bCancelKeyMod_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void bKeyAdd_Click(object sender, RoutedEventArgs e) {
            // Requires a port, a non-empty label and a whole-number channel. Otherwise the window
            // stays open and toEdit is left unchanged.
            if (cbComPorts.SelectedItem != null && tbLabel.Text != null && tbLabel.Text.Length > 0 && int.TryParse(tbChannel.Text, out int channel)) {
                toEdit.ComPort = cbComPorts.SelectedItem.ToString();
                toEdit.devtype = cbDeviceType.SelectedIndex == 1 ? DEVICE_TYPE.MCP_COMBO_I : DEVICE_TYPE.MCP_COMBO_II_BOEING;
                toEdit.Channel = channel;
                toEdit.DeviceName = tbLabel.Text;
                toEdit.AutoConnect = cbAutoConnect.IsChecked.Value;
                Close();
            }
        }

        /// <summary>
        /// Scrolling up increments the channel and scrolling down decrements it, never below 1. A
        /// box that holds no integer is left as it is.
        /// </summary>
        private void tbChannel_MouseWheel(object sender, MouseWheelEventArgs e) {
            if (!int.TryParse(tbChannel.Text, out int channel)) return;
            if (e.Delta > 0) {
                channel++;
            } else {
                if (channel > 1) channel--;
            }
            tbChannel.Text = channel.ToString();
        }

        private void bSendCmd_Click(object sender, RoutedEventArgs e) {
            if (OnSendCommand != null) {
                OnSendCommand(tbCmdTest.Text);
            }
        }
    }
    /// <summary>
    /// A command string together with the delay, in milliseconds, that goes with it.
    /// </summary>
    public class ComCmd {
        public int waitForMs;
        public string cmd;

        public ComCmd(string cmd, int waitForMs) {
            this.waitForMs = waitForMs;
            this.cmd = cmd;
        }
    }
}
