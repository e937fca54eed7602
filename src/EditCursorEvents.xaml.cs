/*
 * Dialog that edits the two ordered string lists CursorPosMinusEvents and CursorPosPlusEvents of
 * one RadioPanelDefinition. On load the lists are copied into two list boxes, and the add, delete
 * and up/down buttons change only those boxes. Nothing reaches the definition until Save, which
 * replaces the contents of both lists with the box contents and closes; closing any other way
 * leaves the definition as it was. After each add or delete, PlausiCheck enables Save only when
 * both boxes hold the same number of entries, and each box takes at most four.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Interaction logic for EditCursorEvents.xaml
    /// </summary>
    public partial class EditCursorEvents : Window
    {
        Settings.Definitions profile = Settings.Definitions.Instance;
        /// <summary>
        /// Definition edited in place: bSave_Click writes into its lists, so the caller sees the
        /// changes on the same object.
        /// </summary>
        RadioPanelDefinition myDef;
        public EditCursorEvents(RadioPanelDefinition def)
        {
            InitializeComponent();
            this.Loaded += EditCursorEvents_Loaded;
            myDef = def;
        }

        private void EditCursorEvents_Loaded(object sender, RoutedEventArgs e)
        {
            // Four fixed positions, the same number as the four-entry cap in the add handlers.
            lbCursorPos.Items.Add("1");
            lbCursorPos.Items.Add("2");
            lbCursorPos.Items.Add("3");
            lbCursorPos.Items.Add("4");
            PopulateListboxes();
        }

        /// <summary>
        /// Copies each definition list into its box item by item, and a null list leaves its box
        /// empty. From here on the boxes hold their own entries, so edits reach myDef only through
        /// bSave_Click.
        /// </summary>
        private void PopulateListboxes()
        {
            lbMinusEvts.Items.Clear();
            if (myDef.CursorPosMinusEvents != null)
            {
                foreach (var item in myDef.CursorPosMinusEvents)
                {
                    lbMinusEvts.Items.Add(item);
                }
            }
            lbPlusEvts.Items.Clear();
            if (myDef.CursorPosPlusEvents != null)
            {
                foreach (var item in myDef.CursorPosPlusEvents)
                {
                    lbPlusEvts.Items.Add(item);
                }
            }
        }

        private void BClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void bAddMinus_Click(object sender, RoutedEventArgs e)
        {
            // Empty text is ignored and a fifth entry is refused without notice; PlausiCheck runs
            // either way.
            if (tbMinus.Text != null && tbMinus.Text.Length > 0)
            { 
                if(lbMinusEvts.Items.Count < 4)
                {
                    lbMinusEvts.Items.Add(tbMinus.Text);
                }
            }
            PlausiCheck();
        }

        private void bDelMinus_Click(object sender, RoutedEventArgs e)
        {
            if(lbMinusEvts.SelectedItem != null)
            {
                lbMinusEvts.Items.Remove(lbMinusEvts.SelectedItem);
            }
            PlausiCheck();
        }

        private void bAddPlus_Click(object sender, RoutedEventArgs e)
        {
            if (tbPlus.Text != null && tbPlus.Text.Length > 0)
            {
                if (lbPlusEvts.Items.Count < 4)
                {
                    lbPlusEvts.Items.Add(tbPlus.Text);
                }
            }
            PlausiCheck();
        }

        private void bDelPlus_Click(object sender, RoutedEventArgs e)
        {
            if (lbPlusEvts.SelectedItem != null)
            {
                lbPlusEvts.Items.Remove(lbPlusEvts.SelectedItem);
            }
            PlausiCheck();
        }

        /// <summary>
        /// Compares counts only: 2 minus and 2 plus entries enable Save, while 2 and 3 disable it
        /// and turn its text red. Content is not checked.
        /// </summary>
        private void PlausiCheck()
        {
            int minCnt = lbMinusEvts.Items.Count;
            int plsCnt = lbPlusEvts.Items.Count;
            if(minCnt != plsCnt)
            {
                bSave.IsEnabled = false;
                bSave.Foreground = Brushes.Red;
            }
            else
            {
                bSave.IsEnabled = true;
                bSave.Foreground = Brushes.AntiqueWhite;
            }
        }

        private void bSave_Click(object sender, RoutedEventArgs e)
        {
            // A null list is created first so the Clear and Add calls below have a list to work
            // on.
            if(myDef.CursorPosPlusEvents == null)
            {
                myDef.CursorPosPlusEvents = new System.Collections.Generic.List<string>();
            }
            if (myDef.CursorPosMinusEvents == null)
            {
                myDef.CursorPosMinusEvents = new System.Collections.Generic.List<string>();
            }
            // Contents are replaced rather than the list object, so anything else holding the same
            // List sees the new entries.
            myDef.CursorPosPlusEvents.Clear();
            foreach (var item in lbPlusEvts.Items)
            {
                // The cast holds because the box only ever receives strings, from the text box or
                // from the definition's lists.
                myDef.CursorPosPlusEvents.Add((string)item);
            }
            myDef.CursorPosMinusEvents.Clear();
            foreach (var item in lbMinusEvts.Items)
            {
                myDef.CursorPosMinusEvents.Add((string) item);
            }
            this.Close();
        }

        private void bMinusUp_Click(object sender, RoutedEventArgs e)
        {
            // Up means the index before. With nothing selected, SelectedIndex is -1 and
            // FlipPosInList leaves the list alone.
            FlipPosInList(lbMinusEvts, lbMinusEvts.SelectedIndex, lbMinusEvts.SelectedIndex - 1);
        }
        private void bPlusUp_Click(object sender, RoutedEventArgs e)
        {
            FlipPosInList(lbPlusEvts, lbPlusEvts.SelectedIndex, lbPlusEvts.SelectedIndex - 1);
        }

        private void bPlusDn_Click(object sender, RoutedEventArgs e)
        {
            FlipPosInList(lbPlusEvts, lbPlusEvts.SelectedIndex, lbPlusEvts.SelectedIndex + 1);
        }

        private void bMinusDn_Click(object sender, RoutedEventArgs e)
        {
            FlipPosInList(lbMinusEvts, lbMinusEvts.SelectedIndex, lbMinusEvts.SelectedIndex + 1);
        }
        /// <summary>
        /// Swaps the entries at the two indexes when both lie inside the list, and otherwise does
        /// nothing; moving index 0 up asks for -1, so nothing changes. The old entry is kept
        /// through ToString, which for these string items is the string itself.
        /// </summary>
        private void FlipPosInList(ListBox li, int posOld, int posNew)
        {
            if(posOld >= 0 && posOld < li.Items.Count && posNew >= 0 && posNew < li.Items.Count)
            {
                var strOld = li.Items[posOld].ToString();
                li.Items[posOld] = li.Items[posNew];
                li.Items[posNew] = strOld;
            }
        }
    }
}
