/*
 * Lets the user edit the ordered list of page guids kept in a DisplayProfile. The constructor
 * fills cbProfiles with every profile from Definitions.Instance and then builds lbPages from the
 * profile's Pages list. The Up, Down, Del and Add handlers each change lbPages and Pages together,
 * so row i keeps showing Pages[i]. Edits go straight into the Pages list of the profile passed in,
 * and closing the window has no separate save step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VRItoMelbetraAAOBridge.Settings;

using Microsoft.Win32;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Interaction logic for ManageDisplayPages.xaml
    /// </summary>
    public partial class ManageDisplayPages : Window
    {
        private Definitions profile = Definitions.Instance;
        private DisplayProfile currentProfile = null;

        public ManageDisplayPages(DisplayProfile prof)
        {
            InitializeComponent();

            currentProfile = prof;

            // A profile with no pages gets an empty list here, so PopulateListbox and the handlers
            // can call RemoveAll, RemoveAt and Add without null checks.
            if(prof.Pages == null)
                prof.Pages = new List<Guid>();

            // cbProfiles has to be filled before PopulateListbox runs, because PopulateListbox
            // looks guids up in cbProfiles.Items and removes every one it can't find; with an
            // empty combo box every page would be dropped.
            foreach (DisplayProfile p in profile.GetAllProfiles())
            {
                this.cbProfiles.Items.Add(p);
            }

            PopulateListbox();
        }

        /// <summary>
        /// Row i of lbPages shows Pages[i], because Up, Down and Del work on both lists at the same
        /// index. A guid with no matching entry in cbProfiles is dropped from Pages, as ReadXML
        /// does.
        /// </summary>
        private void PopulateListbox()
        {
            this.lbPages.Items.Clear();
            currentProfile.Pages.RemoveAll(g => !this.cbProfiles.Items.Cast<DisplayProfile>().Any(p => p.guid.Equals(g)));
            foreach (Guid g in currentProfile.Pages)
            {
                foreach (DisplayProfile p in this.cbProfiles.Items)
                {
                    if (p.guid.Equals(g))
                    {
                        DisplayPage dp = new DisplayPage(g, p);
                        this.lbPages.Items.Add(dp);
                        // Only the first profile with a matching guid gives the row, so each guid
                        // adds one row.
                        break;
                    }
                }
            }


        }

        private void bUp_Click(object sender, RoutedEventArgs e)
        {
            // SelectedIndex is -1 with nothing selected and 0 on the first row; neither can move
            // up.
            if (this.lbPages.SelectedIndex > 0)
            {
                int currentIndex = this.lbPages.SelectedIndex;
                // The item is read before the swap because its row is overwritten next. Trace:
                // rows A,B,C with C selected (index 2) become A,C,B, and Pages is swapped at the
                // same two indexes.
                DisplayPage currentSelectedItem = (DisplayPage)this.lbPages.SelectedItem;

                this.lbPages.Items[currentIndex] = this.lbPages.Items[currentIndex - 1];
                this.lbPages.Items[currentIndex - 1] = currentSelectedItem;

                currentProfile.Pages[currentIndex] = currentProfile.Pages[currentIndex - 1];
                currentProfile.Pages[currentIndex - 1] = currentSelectedItem.guid;

            }
        }

        private void bDown_Click(object sender, RoutedEventArgs e)
        {
            // Rules out no selection (-1) and the last row, which has nothing below it.
            if (this.lbPages.SelectedIndex >= 0 && this.lbPages.SelectedIndex < this.lbPages.Items.Count - 1)
            {


                int currentIndex = this.lbPages.SelectedIndex;
                DisplayPage currentSelectedItem = (DisplayPage)this.lbPages.SelectedItem;
                this.lbPages.Items[currentIndex] = this.lbPages.Items[currentIndex + 1];
                this.lbPages.Items[currentIndex + 1] = currentSelectedItem;


                currentProfile.Pages[currentIndex] = currentProfile.Pages[currentIndex + 1];
                currentProfile.Pages[currentIndex + 1] = currentSelectedItem.guid;
            }
        }

        private void bDel_Click(object sender, RoutedEventArgs e)
        {
            if (this.lbPages.SelectedItem != null)
            {
                // bAdd lets the same guid appear more than once, so the row goes by its index.
                int index = this.lbPages.SelectedIndex;
                // The index is read once, before either removal, so both lists lose the same
                // position.
                currentProfile.Pages.RemoveAt(index);
                this.lbPages.Items.RemoveAt(index);
            }
        }

        private void bClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void bAdd_Click(object sender, RoutedEventArgs e)
        {
            if(this.cbProfiles.SelectedItem != null)
            {
                DisplayProfile dp = (DisplayProfile)this.cbProfiles.SelectedItem;
                // Appending to both lists keeps row i matched to Pages[i]; picking the same
                // profile twice adds it twice.
                currentProfile.Pages.Add(dp.guid);
                this.lbPages.Items.Add(new DisplayPage( dp.guid, dp));
            }
        }
    }
}
