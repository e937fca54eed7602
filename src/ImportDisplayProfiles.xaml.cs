/*
 * Window that, once loaded, asks for an XML file and deserializes it as a DisplayProfileDatabase.
 * Its display profiles, then its radio profiles, are listed as checkable items whose Tag holds the
 * profile object. Import hands each checked profile to the shared Settings.Definitions instance
 * through AddProfile or AddRadio, then closes after a confirmation message. A cancelled file
 * dialog, a failed read or a file without display profiles closes the window straight away.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Xml.Serialization;
using VRItoMelbetraAAOBridge.Settings;

namespace VRItoMelbetraAAOBridge
{
    /// <summary>
    /// Interaction logic for ImportDisplayProfiles.xaml
    /// </summary>
    public partial class ImportDisplayProfiles : Window
    {
        /// <summary>
        /// Shared settings instance; BImport_Click adds the chosen profiles to it.
        /// </summary>
        Settings.Definitions profile = Settings.Definitions.Instance;
        /// <summary>
        /// Deserialized file content; the item Tags point at the profile objects inside it.
        /// </summary>
        private DisplayProfileDatabase importList;
        public ImportDisplayProfiles()
        {
            InitializeComponent();
            this.Loaded += ImportDisplayProfiles_Loaded;
        }

        private void ImportDisplayProfiles_Loaded(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "*.xml";
            dlg.DefaultExt = ".xml";
            dlg.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            dlg.Filter = "AAO XML File (.xml)|*.xml";

            // ShowDialog returns a nullable bool, so only an explicit true goes on, while false or
            // null falls through to Close.
            var res = dlg.ShowDialog();
            if (res == true)
            {
                try
                {
                    var dspItemList = new List<CheckableItem>();
                    XmlSerializer serializer = new XmlSerializer(typeof(DisplayProfileDatabase));
                    using (StreamReader reader = new StreamReader(dlg.FileName))
                    {
                        this.importList = (DisplayProfileDatabase)serializer.Deserialize(reader);
                    }
                    // Radio profiles are listed only when display profiles exist, so a file
                    // holding only radio profiles ends in Close with no message.
                    if (this.importList != null && this.importList.displayProfiles != null)
                    {
                        foreach (var item in this.importList.displayProfiles)
                        {
                            CheckableItem itmDisp = new CheckableItem();
                            itmDisp.Value = item.description;
                            itmDisp.Tag = item;
                            dspItemList.Add(itmDisp);
                        }
                        if (this.importList.radioProfiles != null)
                        {
                            foreach (var item in this.importList.radioProfiles)
                            {
                                CheckableItem itmRdio = new CheckableItem();
                                itmRdio.Value = item.description;
                                itmRdio.Tag = item;
                                dspItemList.Add(itmRdio);
                            }
                        }
                        this.tvItems.ItemsSource = dspItemList;
                        // Returning skips the Close at the end, keeping the window open for
                        // selection.
                        return;
                    }
                }
                catch (Exception ex)
                {
                    // The error text appears in a TimedMessageBox owned by this window, after
                    // which control falls through to Close.
                    var msg = new TimedMessageBox("Import failed: " + ex.Message, 3) { Owner = this };
                    msg.ShowDialog();
                }
            }
            this.Close();
        }

        private void BClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BImport_Click(object sender, RoutedEventArgs e)
        {
            // Casts every entry to CheckableItem; ItemsSource is set only on the path that keeps
            // the window open, so it is filled whenever this button can be clicked.
            foreach (CheckableItem item in this.tvItems.ItemsSource)
            {
                if (item.IsChecked && item.Tag != null)
                {
                    // The Tag type picks the target collection, and tags of any other type are
                    // skipped.
                    if(item.Tag is DisplayProfile)
                    {
                        var dp = (DisplayProfile)item.Tag;
                        profile.AddProfile(dp);
                    }
                    else if(item.Tag is RadioProfile)
                    {
                        var rp = (RadioProfile)item.Tag;
                        profile.AddRadio(rp);
                    }
                }
            }
            var msg = new TimedMessageBox("Import finished", 3) { Owner = this };
            // The window closes only when the message box has closed, through Tmb_Closed.
            msg.Closed += Tmb_Closed;
            msg.ShowDialog();

        }
        private void Tmb_Closed(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
