/*
 * Builds the main window around one iTunes application object. The first library source goes into
 * an upper grid and the first iPod source into a lower one. The form keeps the Options menu and
 * Settings.Default in step: the constructor reads the settings into the menu, and SaveOptions
 * writes the whole menu back whenever any option changes. Sync matches the iPod's file tracks to
 * library tracks and merges play counts, ratings and play dates. It reports its progress through
 * the status bar helpers. On Load, the form checks the registration and then, if enabled, looks
 * for upgrades.
 */
using System;
using System.Windows.Forms;
using iTunesLib;
using telbeRex.Properties;

namespace telbeRex
{
    public partial class telbeRexMainForm : Form
    {
        /// <summary>
        /// Shared with other code in the assembly, and also used by Sync to search the library
        /// playlist.
        /// </summary>
        internal iTunesApp iTApp;
        private telbeRexGridControl upperGrid;
        private telbeRexGridControl lowerGrid;

        public telbeRexMainForm()
        {
            InitializeComponent();

            iTApp = new iTunesApp();
            IITSource library = null;
            IITSource iPod = null;
            // Only the first source of each kind is kept; later libraries or iPods are ignored,
            // and a kind that is absent leaves its variable null for the grid.
            foreach (IITSource source in iTApp.Sources)
            {
                if (library == null && source.Kind == ITSourceKind.ITSourceKindLibrary)
                {
                    library = source;
                }
                if (iPod == null && source.Kind == ITSourceKind.ITSourceKindIPod)
                {
                    iPod = source;
                }
            }
            upperGrid = new telbeRexGridControl(library, iTApp.Sources);
            upperGrid.Dock = DockStyle.Fill;
            gridsSplitContainer.Panel1.Controls.Add(upperGrid);
            lowerGrid = new telbeRexGridControl(iPod, iTApp.Sources);
            lowerGrid.Dock = DockStyle.Fill;
            gridsSplitContainer.Panel2.Controls.Add(lowerGrid);

            includeTrackNumberInFilenameToolStripMenuItem.Checked = Settings.Default.copyIncludeTrackNumber;
            importIntoITunesToolStripMenuItem.Checked = Settings.Default.copyImportIntoITunes;
            fastStartUpToolStripMenuItem.Checked = Settings.Default.fastStartUp;
            checkUpgradeToolStripMenuItem.Checked = Settings.Default.CheckUpgrade;
            // The settings store the flags as a uint; each menu check shows one bit of it.
            SyncOption syncOptions = (SyncOption)Settings.Default.SyncOptions;
            syncPlayCountsToolStripMenuItem.Checked = (syncOptions & SyncOption.PlayCounts) != 0;
            syncRatingsToolStripMenuItem.Checked = (syncOptions & SyncOption.Ratings) != 0;
            syncPlayDatesToolStripMenuItem.Checked = (syncOptions & SyncOption.PlayDates) != 0;
            // The rule's items are SyncRatingsOption's names in the order of their values, 1 to 5.
            syncRatingOptionToolStripComboBox.Items.AddRange(Enum.GetNames(typeof(SyncRatingsOption)));
            // The stored rule runs from 1 while the combo index runs from 0, so a stored 3 selects
            // index 2; SaveOptions adds the 1 back.
            syncRatingOptionToolStripComboBox.SelectedIndex = (int)Settings.Default.SyncRatingOption - 1;
            // The handler is attached only after the initial index is set, so loading the saved
            // choice does not at once write the settings again.
            syncRatingOptionToolStripComboBox.SelectedIndexChanged += new EventHandler(this.SaveOptions);

            // With fast start-up on, neither grid loads its default playlist here.
            if (!Settings.Default.fastStartUp)
            {
                upperGrid.SetDefaultPlayList();
                lowerGrid.SetDefaultPlayList();
            }
        }

        /// <summary>
        /// Read on each access, so a folder picked later through Copy Location is seen at once.
        /// </summary>
        internal string MusicDirectoryPath
        {
            get { return Settings.Default.copyLocation; }
        }

        internal void SetStatusBarText(string text)
        {
            statusToolStripStatusLabel.Text = text;
            // The repaint makes the text visible at once, even while a long loop such as Sync
            // keeps the UI thread busy.
            statusStrip.Refresh();
        }

        /// <summary>
        /// A value past the maximum shows a full bar.
        /// </summary>
        internal void SetStatusBarProgress(int minimum, int maximum, int value)
        {
            statusToolStripProgressBar.Minimum = minimum;
            // With maximum 100 and value 120, Maximum becomes 120 and Value 120, so the bar is
            // full rather than out of range.
            statusToolStripProgressBar.Maximum = Math.Max(maximum, value);
            statusToolStripProgressBar.Value = value;
        }

        /// <summary>
        /// The source of the grid that does not show the named source.
        /// </summary>
        internal IITSource GetOtherGridSource(string sourceName)
        {
            // If the upper grid shows the named source, the lower grid's source is returned; in
            // every other case, including an upper grid with no source, the upper grid's source is
            // returned.
            if (upperGrid.Source != null && upperGrid.Source.Name == sourceName)
            {
                return lowerGrid.Source;
            }
            return upperGrid.Source;
        }

        /// <summary>
        /// Matches each file track of the iPod's library playlist to the library track with the same
        /// name, artist, album and track number, and brings play counts, ratings and play dates
        /// together as Settings.SyncOptions says.
        /// </summary>
        internal void Sync(IITIPodSource iPod)
        {
            IITLibraryPlaylist iPodLibrary = upperGrid.GetLibraryPlayList(iPod);
            // Play-count records are fetched by the iPod library playlist's name and tagged with
            // the iPod's name before any read.
            PlayCountManager playCounts = FastIPodReaderManager.Instance().GetIPodReader(iPodLibrary.Name).PlayCountMgr;
            playCounts.IPodName = iPod.Name;
            // The stored counts are read only once per reader; later syncs reuse what is already
            // in memory.
            if (!playCounts.HavePlayCountsBeenRead())
            {
                playCounts.ReadPlayCounts();
            }

            SyncOption syncOptions = (SyncOption)Settings.Default.SyncOptions;
            string labelText = "Syncing " + iPod.Name;
            SetStatusBarText(labelText);
            IITTrackCollection tracks = iPodLibrary.Tracks;
            // Starts at 1 so that after the nth track the bar shows n of tracks.Count; tracks that
            // are skipped or unmatched still advance it.
            int count = 1;
            foreach (IITTrack iPodTrack in tracks)
            {
                IITTrack iTunesTrack = null;
                // Only file tracks are searched for; other kinds leave iTunesTrack null and are
                // passed over.
                if (iPodTrack.Kind == ITTrackKind.ITTrackKindFile)
                {
                    iTunesTrack = telbeRexGridControl.SearchPlaylistForTrack(iTApp.LibraryPlaylist, iPodTrack.Name, iPodTrack.Artist, iPodTrack.Album, iPodTrack.TrackNumber);
                }
                if (iTunesTrack != null)
                {
                    if ((syncOptions & SyncOption.PlayCounts) != 0)
                    {
                        // Only the plays made on the iPod since the last sync are added.
                        iTunesTrack.PlayedCount += iPodTrack.PlayedCount - Math.Max(playCounts.GetPlayCount(iPodTrack.TrackDatabaseID), 0);
                        // Recording the current iPod count means the next sync adds only newer
                        // plays: with 12 on the iPod and 9 stored, 3 are added now and 12 is
                        // stored. A negative stored value counts as zero, so all 12 would be
                        // added.
                        playCounts.AddPlayCount(iPodTrack.TrackDatabaseID, iPodTrack.PlayedCount);
                    }
                    if ((syncOptions & SyncOption.Ratings) != 0)
                    {
                        // The chained assignment gives both tracks the same rating, chosen by the
                        // stored rule.
                        iPodTrack.Rating = iTunesTrack.Rating = SyncRating((SyncRatingsOption)Settings.Default.SyncRatingOption, iPodTrack, iTunesTrack);
                    }
                    if ((syncOptions & SyncOption.PlayDates) != 0)
                    {
                        // Both tracks end up with the later of their two play dates.
                        iPodTrack.PlayedDate = iTunesTrack.PlayedDate = iPodTrack.PlayedDate > iTunesTrack.PlayedDate ? iPodTrack.PlayedDate : iTunesTrack.PlayedDate;
                    }
                }
                SetStatusBarProgress(0, tracks.Count, count);
                count++;
            }
            if ((syncOptions & SyncOption.PlayCounts) != 0)
            {
                // The updated counts are written only after every track is done, and only when
                // play counts are being synced.
                playCounts.SavePlayCounts();
            }
            SetStatusBarText(labelText + " - Finished");
            // Progress goes back to zero once the sync is finished.
            SetStatusBarProgress(0, tracks.Count, 0);
        }

        /// <summary>
        /// The rating that both tracks get under the rule; on equal play dates the library's rating
        /// is the last played.
        /// </summary>
        private static int SyncRating(SyncRatingsOption rule, IITTrack iPodTrack, IITTrack iTunesTrack)
        {
            switch (rule)
            {
                case SyncRatingsOption.IPodWins:
                    return iPodTrack.Rating;
                case SyncRatingsOption.ITunesWins:
                    return iTunesTrack.Rating;
                case SyncRatingsOption.HighestWins:
                    return Math.Max(iPodTrack.Rating, iTunesTrack.Rating);
                case SyncRatingsOption.LowestWins:
                    return Math.Min(iPodTrack.Rating, iTunesTrack.Rating);
                default:
                    // The remaining rule takes the rating of the track played most recently.
                    return iPodTrack.PlayedDate > iTunesTrack.PlayedDate ? iPodTrack.Rating : iTunesTrack.Rating;
            }
        }

        private void telbeRexMainForm_Load(object sender, EventArgs e)
        {
            // The registration prompt always comes before the upgrade check.
            WebsiteHelper websiteHelper = new WebsiteHelper();
            if (!websiteHelper.IsRegistered())
            {
                string text = "This copy of telbeRex is unregistered.";
                DateTime installedDate = websiteHelper.GetInstalledDate();
                // DateTime.MinValue means no install date was found, so the day count is left out
                // of the message.
                if (installedDate != DateTime.MinValue)
                {
                    text += " It was installed " + UtilHelper.Diff(DateTime.Today, installedDate) + " days ago.";
                }
                if (MessageBox.Show(text + "\r\nGo to the purchase page?", "telbeRex", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                {
                    WebsiteHelper.GoToPurchasePage();
                }
            }

            if (Settings.Default.CheckUpgrade)
            {
                bool connectOk = true;
                if (WebsiteHelper.IsNewerVersionAvailable(ref connectOk))
                {
                    if (MessageBox.Show("A newer version of telbeRex is available.\r\nSee the version history?", "telbeRex", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        WebsiteHelper.GoToVersionPage();
                    }
                }
                else if (!connectOk)
                {
                    SetStatusBarText("Could not connect to check for upgrades");
                }
            }
        }

        /// <summary>
        /// One handler serves every option item and the rating combo. It rebuilds all the settings
        /// from the current menu state, so it does not matter which item fired it.
        /// </summary>
        private void SaveOptions(object sender, EventArgs e)
        {
            Settings.Default.copyIncludeTrackNumber = includeTrackNumberInFilenameToolStripMenuItem.Checked;
            Settings.Default.copyImportIntoITunes = importIntoITunesToolStripMenuItem.Checked;
            Settings.Default.fastStartUp = fastStartUpToolStripMenuItem.Checked;
            Settings.Default.CheckUpgrade = checkUpgradeToolStripMenuItem.Checked;
            // Starts with no flags set, so an unchecked item clears its bit.
            SyncOption syncOptions = 0;
            if (syncPlayCountsToolStripMenuItem.Checked)
            {
                syncOptions |= SyncOption.PlayCounts;
            }
            if (syncRatingsToolStripMenuItem.Checked)
            {
                syncOptions |= SyncOption.Ratings;
            }
            if (syncPlayDatesToolStripMenuItem.Checked)
            {
                syncOptions |= SyncOption.PlayDates;
            }
            Settings.Default.SyncOptions = (uint)syncOptions;
            Settings.Default.SyncRatingOption = (uint)(syncRatingOptionToolStripComboBox.SelectedIndex + 1);
            // The settings are saved at once on each change, not when the form closes.
            Settings.Default.Save();
        }

        private void copyLocationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // The dialog opens at the saved folder, and the setting changes only when the user
                // presses OK.
                folderBrowserDialog.SelectedPath = Settings.Default.copyLocation;
                if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                {
                    Settings.Default.copyLocation = folderBrowserDialog.SelectedPath;
                    Settings.Default.Save();
                }
            }
        }

        private void homePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebsiteHelper.GoToMainPage();
        }

        private void supportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebsiteHelper.GoToHelpPage();
        }

        private void purchaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebsiteHelper.GoToPurchasePage();
        }

        private void versionHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WebsiteHelper.GoToVersionPage();
        }

        private void registerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is modal over this form and is disposed when it closes.
            using (telbeRexRegisterForm registerForm = new telbeRexRegisterForm())
            {
                registerForm.ShowDialog(this);
            }
        }
    }
}
