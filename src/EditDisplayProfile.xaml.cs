/*
 * Edits the display profiles held by the shared Definitions instance. Choosing a profile in the
 * combo box loads its top and bottom strings into two editors. A 500 ms DispatcherTimer evaluates
 * both editors into the preview boxes, and refreshes the evaluator's values first when ckLive is
 * checked. The timer starts on Loaded and stops on Closing. Save, Update and Delete each write the
 * XML, clear currentProfile and repopulate the combo box, which blanks the editors.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
	/// <summary>
	/// Interaction logic for EditDisplayProfile.xaml
	/// </summary>
	public partial class EditDisplayProfile : Window
	{
		private Definitions profile = Definitions.Instance;
		private DisplayProfile currentProfile;
		private DisplayStringEvaluator evaluator = new DisplayStringEvaluator();
		private DispatcherTimer updateTimer;

		public EditDisplayProfile()
		{
			InitializeComponent();
			this.Loaded += new RoutedEventHandler(EditDisplayProfile_Loaded);
			Closing += this.EditDisplayProfile_Closing;

			updateTimer = new DispatcherTimer();
			updateTimer.Interval = new TimeSpan(0, 0, 0, 0, 500); // Refresh every 500ms
			updateTimer.Tick += new EventHandler(UpdateTimer_Tick);
		}

		private void EditDisplayProfile_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			updateTimer.Stop();
		}

		private void EditDisplayProfile_Loaded(object sender, RoutedEventArgs e)
		{
			PopulateCombobox();
			updateTimer.Start();
		}

		private void PopulateCombobox()
		{
			tbDispTL.Text = "";
			tbDispBL.Text = "";
			tbMainDispTp.Text = "";
			tbMainDispBt.Text = "";
			cbProfiles.Items.Clear();
			foreach (DisplayProfile p in profile.GetAllProfiles())
			{
				cbProfiles.Items.Add(p);
			}
		}

		private void cbProfiles_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (cbProfiles.SelectedItem != null)
			{
				currentProfile = (DisplayProfile)cbProfiles.SelectedItem;
				// The left and right halves are joined into one editor, so "AB" and "CD" show as
				// "ABCD". Save and Update write the whole text back to the Left field and blank
				// the Right.
				tbDispTL.Text = currentProfile.MainDisplayTopLeft + currentProfile.MainDisplayTopRight;
				tbDispBL.Text = currentProfile.MainDisplayBottomLeft + currentProfile.MainDisplayBottomRight;
				// The evaluator is prepared from the editor text only here, when a profile is
				// selected.
				InitDisplayStrings();
			}
		}

		private void bSaveProf_Click(object sender, RoutedEventArgs e)
		{
			// Save always creates a new profile with a fresh Guid, even when one is selected, so
			// saving twice gives two profiles.
			DisplayProfile p = new DisplayProfile();
			p.guid = Guid.NewGuid();
			p.description = tbProfName.Text;
			p.MainDisplayTopLeft = tbDispTL.Text;
			p.MainDisplayTopRight = "";
			p.MainDisplayBottomLeft = tbDispBL.Text;
			p.MainDisplayBottomRight = "";
			Definitions.Instance.AddProfile(p);
			profile.WriteXML();
			currentProfile = null;
			PopulateCombobox();
		}

		private void bDelProf_Click(object sender, RoutedEventArgs e)
		{
			if (currentProfile != null)
			{
				int mappings = Definitions.Instance.GetNumberOfProfileMappings(currentProfile.guid);
				// Because of the short-circuit, the confirmation appears only when the profile has
				// one or more mappings; with zero it deletes at once.
				if (mappings == 0 || MessageBox.Show("Profile <" + currentProfile.description + "> is assigned to aircraft.\nReally delete?", "VriBridge", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
				{
					Definitions.Instance.DeleteProfile(currentProfile.guid);
					profile.WriteXML();
					currentProfile = null;
					PopulateCombobox();
				}
			}
		}

		public void InitDisplayStrings()
		{
			evaluator.InitDisplayStrings(tbDispTL.Text, tbDispBL.Text);
		}

		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
			if (ckLive.IsChecked == true)
			{
				evaluator.UpdateValues();
			}

			// A string that fails to evaluate, such as one still being typed, leaves the previous
			// preview text in place, and the next tick tries again.
			try
			{
				tbMainDispTp.Text = evaluator.EvalDisplayString(tbDispTL.Text);
			}
			catch
			{
			}

			try
			{
				tbMainDispBt.Text = evaluator.EvalDisplayString(tbDispBL.Text);
			}
			catch
			{
			}
		}

		private void bUpdateProf_Click(object sender, RoutedEventArgs e)
		{
			if (cbProfiles.SelectedItem != null)
			{
				// Only the two display strings and the page list change, so the description and
				// Guid are kept.
				if (currentProfile != null)
				{
					currentProfile.MainDisplayTopLeft = tbDispTL.Text;
					currentProfile.MainDisplayTopRight = "";
					currentProfile.MainDisplayBottomLeft = tbDispBL.Text;
					currentProfile.MainDisplayBottomRight = "";

					if (currentProfile.Pages != null)
					{
						// Page Guids with no matching profile are gathered first and removed in a
						// second loop, so Pages is not changed while it is being enumerated.
						List<Guid> delPages = new List<Guid>();
						foreach (Guid pageGuid in currentProfile.Pages)
						{
							bool found = false;
							foreach (DisplayProfile prof in profile.GetAllProfiles())
							{
								if (prof.guid.Equals(pageGuid))
								{
									found = true;
									break;
								}
							}

							if (found == false)
								delPages.Add(pageGuid);
						}
						foreach (Guid delPage in delPages)
						{
							currentProfile.Pages.Remove(delPage);
						}
					}
					profile.WriteXML();
					currentProfile = null;
					PopulateCombobox();
				}
			}
		}

		private void bExport_Click(object sender, RoutedEventArgs e)
		{
			ExportDisplayProfiles rp = new ExportDisplayProfiles();
			rp.Owner = this;
			rp.ShowDialog();
		}

		private void bImport_Click(object sender, RoutedEventArgs e)
		{
			ImportDisplayProfiles rp = new ImportDisplayProfiles();
			rp.Owner = this;
			rp.ShowDialog();
		}

		private void bPages_Click(object sender, RoutedEventArgs e)
		{
			// This passes the selected profile, which is null after a save, update or delete until
			// another one is picked.
			ManageDisplayPages rp = new ManageDisplayPages(currentProfile);
			rp.Owner = this;
			rp.ShowDialog();
		}
	}
}
