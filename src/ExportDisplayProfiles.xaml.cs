/*
 * Lists every display profile and radio profile from Definitions as checkable items, each carrying
 * its profile object in Tag. Export gathers the checked ones into one DisplayProfileDatabase and
 * serializes it to an XML file picked in a save dialog. After a successful write, closing the
 * timed message box also closes this window.
 */
using System.Collections.Generic;
using System.Windows;
using System.IO;
using System.Xml.Serialization;
using System;
using Microsoft.Win32;

namespace VRItoMelbetraAAOBridge
{
	public partial class ExportDisplayProfiles : Window
	{
		private Settings.Definitions profile = Settings.Definitions.Instance;

		public ExportDisplayProfiles()
		{
			InitializeComponent();

			this.Loaded += new RoutedEventHandler(ExportDisplayProfiles_Loaded);
		}

		private void ExportDisplayProfiles_Loaded(object sender, RoutedEventArgs e)
		{
			List<CheckableItem> exportItems = new List<CheckableItem>();
			foreach (DisplayProfile dp in profile.GetAllProfiles())
			{
				CheckableItem item = new CheckableItem();
				item.Value = dp.description;
				item.Tag = dp;
				exportItems.Add(item);
			}
			foreach (RadioProfile rp in profile.GetAllRadios())
			{
				CheckableItem item = new CheckableItem();
				item.Value = rp.description;
				item.Tag = rp;
				exportItems.Add(item);
			}
			// BExport_Click walks this same list and reads each item's IsChecked.
			tvItems.ItemsSource = exportItems;
		}

		private void BClose_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		private void BExport_Click(object sender, RoutedEventArgs e)
		{
			DisplayProfileDatabase output = new DisplayProfileDatabase();
			// Both lists are created even when nothing is checked, so their counts can be tested
			// below.
			output.displayProfiles = new List<DisplayProfile>();
			output.radioProfiles = new List<RadioProfile>();

			foreach (CheckableItem item in tvItems.ItemsSource)
			{
				if (item.IsChecked == true)
				{
					if (item.Tag != null)
					{
						if (item.Tag is DisplayProfile)
						{
							output.displayProfiles.Add((DisplayProfile)item.Tag);
						}
						else if (item.Tag is RadioProfile)
						{
							output.radioProfiles.Add((RadioProfile)item.Tag);
						}
					}
				}
			}
			// The save dialog opens when at least one profile of either kind is checked.
			if (output.displayProfiles.Count > 0 || output.radioProfiles.Count > 0)
			{
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.FileName = "AAO_VRI_Bridge_DisplayProfiles.xml";
				dlg.DefaultExt = ".xml";
				dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				dlg.Filter = "AAO XML File (.xml)|*.xml";
				// If the dialog is cancelled, nothing is written and the window stays open.
				if (dlg.ShowDialog() == true)
				{
					XmlSerializer serializer = new XmlSerializer(typeof(DisplayProfileDatabase));
					// The writer replaces any existing file, and disposing it flushes the output
					// before the message appears.
					using (StreamWriter writer = new StreamWriter(dlg.FileName))
					{
						serializer.Serialize(writer, output);
					}
					TimedMessageBox msg = new TimedMessageBox("Export finished", 3);
					msg.Owner = this;
					// Closed is hooked before ShowDialog, so dismissing the message also closes
					// the export window.
					msg.Closed += Tmb_Closed;
					msg.ShowDialog();
				}
			}
		}

		private void Tmb_Closed(object sender, EventArgs e)
		{
			this.Close();
		}
	}
}
