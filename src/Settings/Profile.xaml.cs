/*
 * Edits the four web API settings held by the Definitions singleton and opens the profile import,
 * export and edit dialogs. Input boxes accept only typed digits, and Save copies parsed values
 * into Definitions only when all three numbers parse. Values reach disk only when WriteXML runs
 * later. When pipesOn is true, the address and port boxes are disabled but still saved as shown.
 */
using System.Windows;
using System.Windows.Input;

namespace VRItoMelbetraAAOBridge.Settings
{
    /**
     * Shows the Profile (= Main Settings Window)
     */
    public partial class Profile : Window
    {
        public Profile(bool pipesOn)
        {
            InitializeComponent();
            tbDevId.Text = Definitions.Instance.WebApiID.ToString() ?? "";
            tbWebAddress.Text = Definitions.Instance.WebApiIP;
            tbWebPort.Text = Definitions.Instance.WebApiPort.ToString() ?? "";
            tbFastTurn.Text = Definitions.Instance.FastTurnTimeout.ToString() ?? "";
            if (pipesOn) {
                tbWebAddress.IsEnabled = false;
                tbWebPort.IsEnabled = false;
            }
        }

        private void bCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void bSave_Click(object sender, RoutedEventArgs e) {
            // The preview handlers block only non-digit typing, not paste or deletion, so an empty
            // field or an out-of-range number keeps the window open and saves nothing.
            if (!int.TryParse(tbDevId.Text, out int id) || !int.TryParse(tbWebPort.Text, out int port) || !int.TryParse(tbFastTurn.Text, out int fastTurn)) return;
            Definitions.Instance.WebApiID = id;
            Definitions.Instance.WebApiIP = tbWebAddress.Text;
            Definitions.Instance.WebApiPort = port;
            Definitions.Instance.FastTurnTimeout = fastTurn;
            Close();
        }

        /// <summary>
        /// Wired as a text-input handler: a typed piece that int.Parse rejects, such as a letter or
        /// a lone "-", is marked handled and never reaches the box.
        /// </summary>
        private void tbDevId_TextChanged(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int.Parse(e.Text);
            }
            catch
            {
                e.Handled = true;
            }
        }

        private void tbWebPort_TextChanged(object sender, TextCompositionEventArgs e)
        {
            try
            {
                int.Parse(e.Text);
            }
            catch
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Each of these dialogs is modal and owned by this window, so this handler waits until it
        /// closes.
        /// </summary>
        private void bExport_Click(object sender, RoutedEventArgs e) {
            ExportDisplayProfiles epd = new ExportDisplayProfiles();
            epd.Owner = this;
            epd.ShowDialog();
        }

        private void bImport_Click(object sender, RoutedEventArgs e) {
            ImportDisplayProfiles epd = new ImportDisplayProfiles();
            epd.Owner = this;
            epd.ShowDialog();
        }

        private void bEditProfs_Click(object sender, RoutedEventArgs e) {
            EditDisplayProfile epd = new EditDisplayProfile();
            epd.Owner = this;
            epd.ShowDialog();
        }

        private void bEditRadio_Click(object sender, RoutedEventArgs e) {
            EditRadioProfile rp = new EditRadioProfile();
            rp.Owner = this;
            rp.ShowDialog();
        }

        /// <summary>
        /// Same digit-only filter as for the ID and port boxes.
        /// </summary>
        private void tbFastTurn_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            try {
                int.Parse(e.Text);
            } catch {
                e.Handled = true;
            }
        }
    }
}
