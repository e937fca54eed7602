/*
 * Lets the user pick a radio profile, list its pages and edit the chosen page; edits go straight
 * into the objects held by the shared Definitions, and each button writes the whole set to XML at
 * once. New profiles are added, and existing ones are deleted after a check for aircraft mappings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
	/// <summary>
	/// Interaction logic for EditRadioProfile.xaml
	/// </summary>
	public partial class EditRadioProfile : Window
	{
		private Definitions profile = Definitions.Instance;
		private RadioProfile currentProfile;
		private RadioPanelDefinition currentPage;

		public EditRadioProfile()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(EditRadioProfile_Loaded);
		}

		private void EditRadioProfile_Loaded(object sender, RoutedEventArgs e)
		{
			PopulateCombobox();
		}

		private void PopulateCombobox()
		{
			lbPages.Items.Clear();
			cbProfiles.Items.Clear();
			foreach (RadioProfile p in profile.GetAllRadios())
			{
				cbProfiles.Items.Add(p);
			}
		}

		private void cbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cbProfiles.SelectedItem != null)
			{
				// Selecting a profile only fills the page list; no page is chosen until the user
				// picks one.
				currentProfile = (RadioProfile)cbProfiles.SelectedItem;
				lbPages.Items.Clear();
				if (currentProfile.RadioDisplay != null)
				{
					foreach (RadioPanelDefinition page in currentProfile.RadioDisplay)
					{
						lbPages.Items.Add(page);
					}
				}
			}
		}

		private void lbPages_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// as yields null once the list is cleared, and ?. then leaves every text box empty, so
			// Update does nothing until a page is picked.
			currentPage = lbPages.SelectedItem as RadioPanelDefinition;
			tbLine1.Text = currentPage?.Line1;
			tbLine2.Text = currentPage?.Line2;
			tbSwapEvent.Text = currentPage?.SwapEvent;
			tbAuxEvent.Text = currentPage?.AuxEvent;
		}

		/// <summary>
		/// A new profile starts with the radio pages of an MCP Combo II.
		/// </summary>
		private void bSaveProf_Click(object sender, RoutedEventArgs e)
		{
			Device template = new Device();
			template.devtype = DEVICE_TYPE.MCP_COMBO_II_BOEING;
			template.InitializeRadios();

			RadioProfile p = new RadioProfile();
			p.guid = Guid.NewGuid();
			p.description = tbProfName.Text;
			// The new profile takes the freshly built template's page list, so its pages start
			// with the template's lines and events.
			p.RadioDisplay = template.RadioDisplay;
			profile.AddRadio(p);
			profile.WriteXML();
			currentProfile = null;
			PopulateCombobox();
		}

		private void bUpdateProf_Click(object sender, RoutedEventArgs e)
		{
			if (currentPage != null)
			{
				// currentPage is the object inside the profile's RadioDisplay list, so assigning
				// here changes the profile that WriteXML then saves.
				currentPage.Line1 = tbLine1.Text;
				currentPage.Line2 = tbLine2.Text;
				currentPage.SwapEvent = tbSwapEvent.Text;
				currentPage.AuxEvent = tbAuxEvent.Text;
				profile.WriteXML();
			}
		}

		private void bDelProf_Click(object sender, RoutedEventArgs e)
		{
			if (currentProfile != null)
			{
				// A No answer leaves the profile and its mappings as they are.
				int mappings = profile.GetNumberOfRadioMappings(currentProfile.guid);
				// Asks only when aircraft mappings still point to the profile.
				if (mappings == 0 || MessageBox.Show("Profile <" + currentProfile.description + "> is assigned to aircraft.\nReally delete?", "VriBridge", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					profile.DeleteRadio(currentProfile.guid);
					profile.WriteXML();
					currentProfile = null;
					PopulateCombobox();
				}
			}
		}

		/// <summary>
		/// EditCursorEvents changes the page's event lists in place.
		/// </summary>
		private void bCursorEvents_Click(object sender, RoutedEventArgs e)
		{
			if (currentPage != null)
			{
				EditCursorEvents rp = new EditCursorEvents(currentPage);
				rp.Owner = this;
				rp.ShowDialog();
				// Written after the dialog closes, however it was closed, since its edits are
				// already in currentPage.
				profile.WriteXML();
			}
		}
	}
}
