/*
 * Shows the tracks of one iTunes source in a read-only grid and runs actions on the selected rows
 * through the iTunes COM library. Choosing a source fills the playlist and filter lists, choosing
 * a playlist loads its file and CD tracks into trackListing, and each filter binds the grid to a
 * new list built from that full listing. For an iPod source, loading its library playlist also
 * fills trackIdList, which later maps a track's database ID to a file on the iPod through the fast
 * reader when copying. Status text, progress, settings and the other grid's source all come from
 * the hosting telbeRexMainForm, so the control must sit on that form before any handler runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using iTunesLib;
using System.Runtime.InteropServices;

namespace telbeRex
{
    public partial class telbeRexGridControl : UserControl
    {
        /// <summary>
        /// Current source. Assign it through Source, not directly, so the buttons and lists are
        /// enabled to match it.
        /// </summary>
        private IITSource source;
        /// <summary>
        /// Database IDs of the file and CD tracks of an iPod's library playlist, in load order. A
        /// track's position in this list is the index GetEncryptedDatabaseTrackId passes to the
        /// reader, so the list is only rebuilt when the library playlist itself is loaded.
        /// </summary>
        private ArrayList trackIdList = new ArrayList();
        /// <summary>
        /// Display order of the grid columns: entry i gets DisplayIndex i, so "Name" at index 2 is
        /// shown third.
        /// </summary>
        static readonly string[] columnNames = new string[] {
            "TrackDatabaseID",
                "TrackID", 
                "Name", 
                "Artist",
                "AlbumArtist",
                "Composer",
                "Album",
                "DiscNumber",
                "TrackNumber",
                "Time",
                "Year",
                "Genre",
                "PlayedDate",
                "Rating",
                "PlayedCount",
                "SizeMB",
                "BitRate",
                "BPM"};

        /// <summary>
        /// Filter choices. ApplyFilter compares the selected text with these exact strings, so a
        /// change here must be made there too.
        /// </summary>
        static readonly string[] filters = {
            "None",
            "Duplicates",
            "Missing Files",
            "Not on Other" 
        };

        /// <summary>
        /// Shown when an iTunes call fails with a COMException.
        /// </summary>
        private const string comExceptionMessage = "COM Interrrupt from iTunes. Action many not have completed. Please Retry";
        /// <summary>
        /// Shown when copying fails with an IOException.
        /// </summary>
        private const string ioExceptionMessage = "IO Exception. Action many not have completed. Please Retry";

        /// <summary>
        /// Every file or CD track of the loaded playlist. Filters never change it; they bind the
        /// grid to new lists built from it, so "None" can restore the full view.
        /// </summary>
        private SortableBindingList<telbeRexTrack> trackListing = new SortableBindingList<telbeRexTrack>();
        /// <summary>
        /// Names of the visible columns. It stays empty until the first FormatGridColumns call,
        /// which fills it with the default set.
        /// </summary>
        private List<string> visibleColumns = new List<string>();

        /// <summary>
        /// Setting the source also updates which controls are enabled.
        /// </summary>
        public IITSource Source
        {
            get { return source; }
            set { source = value; EnableDisableControls();}
        }

        /// <summary>
        /// Builds the empty control with nothing selected.
        /// </summary>
        public telbeRexGridControl()
        {
            InitializeComponent();

            // The storage labels stay hidden until SetLabels has iPod drive sizes to show.
            spaceHeaderLabel.Visible = false;
            spaceLabel.Visible = false;
            spaceLabel.Text = "";

            showingLabel.Text = "";

            // Rows come only from the bound track list, so users cannot add, delete or edit them
            // in the grid.
            telbeRexDataGridView.AllowUserToAddRows = false;
            telbeRexDataGridView.AllowUserToDeleteRows = false;
            telbeRexDataGridView.AllowUserToResizeRows = false;
            telbeRexDataGridView.ReadOnly = true;

        }

        /// <summary>
        /// Fills the source list and selects the given source by name, then fills its playlists and
        /// filters. A null source leaves the playlist and filter lists empty and the action
        /// controls disabled.
        /// </summary>
        public telbeRexGridControl(IITSource source, IITSourceCollection sources): this()
        {
            try
            {
                this.SetSources(sources);
                // The playlists are read through this field, so it is set before SetPlayLists
                // runs.
                this.Source = source;

                if (this.source != null)
                {
                    // The source's item is selected without the handler, which needs the form
                    // that the control is not on yet.
                    sourcesComboBox.SelectedIndexChanged -= sourcesComboBox_SelectedIndexChanged;
                    sourcesComboBox.SelectedItem = source.Name;
                    sourcesComboBox.SelectedIndexChanged += sourcesComboBox_SelectedIndexChanged;

                    this.SetPlayLists();
                    this.SetFilters();
                }
                // Runs a second time after the lists are filled; the Source setter has already run
                // it once.
                this.EnableDisableControls();

            }
            catch (COMException)
            {
                // Any COMException during set-up ends up here; the control is still created, with
                // whatever lists were filled before the failure.
                MessageBox.Show("Could not initialise. Please close any open dialgos in iTunes.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Enables the action controls only when a source is set. The source list and Detect button
        /// are never changed here, so another source can always be chosen.
        /// </summary>
        private void EnableDisableControls()
        {
            if (source == null)
            {
                syncButton.Enabled = false;
                deleteButton.Enabled = false;
                playListComboBox.Enabled = false;
                filterComboBox.Enabled = false;
                copyButton.Enabled = false;
                return;
            }
            else
            {
                deleteButton.Enabled = true;
                playListComboBox.Enabled = true;
                filterComboBox.Enabled = true;
                copyButton.Enabled = true;
            }
            // Sync is enabled only for iPods.
            if (source.Kind != ITSourceKind.ITSourceKindIPod)
            {
                syncButton.Enabled = false;
            }
            if (source.Kind == ITSourceKind.ITSourceKindIPod)
            {
                syncButton.Enabled = true;
            }
        }

        /// <summary>
        /// Lists the names of the source's library and user playlists; other playlist kinds are
        /// left out.
        /// </summary>
        private void SetPlayLists()
        {
            playListComboBox.Items.Clear();
            try
            {
                foreach (IITPlaylist iplayList in source.Playlists)
                {
                    if (iplayList.Kind == ITPlaylistKind.ITPlaylistKindLibrary || iplayList.Kind == ITPlaylistKind.ITPlaylistKindUser)
                    {
                        playListComboBox.Items.Add(iplayList.Name);
                    }
                }
                // Leaves no playlist chosen, so nothing loads until the user or SetDefaultPlayList
                // picks one.
                playListComboBox.SelectedIndex = -1;
            }
            catch (COMException)
            {
                // The combo box keeps any names added before the failure.
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Lists only iPod, library and shared library sources. Only names are stored, so the
        /// change handler finds the chosen source again by matching names.
        /// </summary>
        internal void SetSources(IITSourceCollection sources)
        {

            try
            {
                sourcesComboBox.Items.Clear();
                foreach (IITSource source in sources)
                {
                    if (source.Kind == ITSourceKind.ITSourceKindIPod || source.Kind == ITSourceKind.ITSourceKindLibrary || source.Kind == ITSourceKind.ITSourceKindSharedLibrary)
                    {
                        sourcesComboBox.Items.Add(source.Name);
                    }
                }
            }
            catch (COMException)
            {
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Refills the filter list from filters; entry 0 is "None".
        /// </summary>
        private void SetFilters()
        {
            filterComboBox.Items.Clear();
            foreach (string filter in filters)
            {
                filterComboBox.Items.Add(filter);
            }
        }

        /// <summary>
        /// Selects the entry that matches the source's library playlist. Setting SelectedIndex
        /// raises the change event, which loads that playlist. Nothing happens when the list is
        /// empty or no source is set.
        /// </summary>
        internal void SetDefaultPlayList()
        {
            if (playListComboBox.Items.Count > 0 && source != null)
            {
                string playListName = GetLibraryPlayList(source).Name;
                for (int i = 0; i < playListComboBox.Items.Count; i++)
                {
                    if (playListComboBox.Items[i].ToString() == playListName)
                    {
                        playListComboBox.SelectedIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Fills trackListing with the file and CD tracks of the named playlist and binds the grid
        /// to it. Status text and progress go to the main form as it runs.
        /// </summary>
        private void LoadPlayList(string plName)
        {
            String labelText = "Loading " + plName + " playList";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);

            trackListing.Clear();

            // Named lookup in the current source; the name comes from the playlist list.
            IITTrackCollection tracks = GetPlaylist(plName).Tracks;
            if (source.Kind == ITSourceKind.ITSourceKindIPod)
            {
                
                // The iPod database is read again when the reader reports a Count of zero or when
                // the library playlist is the one being loaded, so reloading the library also
                // refreshes the reader's data.
                if (FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).Count == 0 ||  playListComboBox.SelectedItem.ToString() == this.GetLibraryPlayList(source).Name)
                {
                    FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).ReadDatabase();
                }
            }

            // The grid is unbound while trackListing is filled.
            telbeRexDataGridView.DataSource = null;
            int count = 1;
            // trackIdList is cleared and refilled only for the library playlist, so loading any
            // other playlist keeps the index mapping of the last library load.
            if (playListComboBox.SelectedItem.ToString() == this.GetLibraryPlayList(source).Name)
            {
                trackIdList.Clear();
            }

            foreach (IITTrack track in tracks)
            {
                // Only file and CD tracks are listed; other kinds are skipped but still counted
                // for progress.
                if (track.Kind == ITTrackKind.ITTrackKindFile || track.Kind == ITTrackKind.ITTrackKindCD)
                {
                    // IDs are added in the same order as the library tracks, which keeps
                    // trackIdList positions aligned with what the reader expects.
                    if (playListComboBox.SelectedItem.ToString() == this.GetLibraryPlayList(source).Name)
                    {
                        trackIdList.Add(track.TrackDatabaseID);
                    }
                    trackListing.Add(new telbeRexTrack(track as IITFileOrCDTrack));
                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, tracks.Count, count);
                count++;
            }

            // Binding creates the grid columns from the track type, so the columns are formatted
            // after each bind.
            telbeRexDataGridView.DataSource = trackListing;

            FormatGridColumns();
            SetLabels();

            labelText = labelText + " - Finished";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);
            ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, tracks.Count, 0);
        }

        /// <summary>
        /// Arranges columns after every bind, which rebuilds them. The first time the default
        /// layout is applied and the resulting visible set is recorded; later binds reapply that
        /// recorded set, so column choices survive playlist loads and filter changes.
        /// </summary>
        private void FormatGridColumns()
        {
            // Display order follows columnNames, which must match the property names of
            // telbeRexTrack, or the lookup by name fails.
            for (int i = 0; i < columnNames.Length; i++)
            {
                telbeRexDataGridView.Columns[columnNames[i]].DisplayIndex = i;
            }
            // An empty list means no layout has been recorded yet.
            if (visibleColumns.Count == 0)
            {
                telbeRexDataGridView.Columns["TrackNumber"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["Rating"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["PlayedCount"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["DiscNumber"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["Year"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["BitRate"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["SizeMB"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["Time"].AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
                telbeRexDataGridView.Columns["TrackDatabaseID"].Visible = false;
                telbeRexDataGridView.Columns["TrackID"].Visible = false;
                telbeRexDataGridView.Columns["BPM"].Visible = false;
                telbeRexDataGridView.Columns["BitRate"].Visible = false;
                telbeRexDataGridView.Columns["Composer"].Visible = false;
                telbeRexDataGridView.Columns["DiscNumber"].Visible = false;
                telbeRexDataGridView.Columns["Compilation"].Visible = false;

                // Records the defaults so the next bind takes the other branch.
                this.visibleColumns = GetVisibleColumns();
            }
            else
            {
                SetVisibleColumns(this.visibleColumns);
            }
        }

        /// <summary>
        /// Returns the names of visible columns in collection order, not display order.
        /// </summary>
        internal List<string> GetVisibleColumns()
        {
            List<string> result = new List<string>();

            foreach (DataGridViewColumn column in telbeRexDataGridView.Columns)
            {
                if (column.Visible)
                {
                    result.Add(column.Name);
                }
            }
            return result;
        }

        /// <summary>
        /// Shows exactly the named columns and hides the rest. The list passed in is kept as the
        /// field itself, so it becomes the set later binds reapply.
        /// </summary>
        internal void SetVisibleColumns(List<string> visColumns)
        {
            this.visibleColumns = visColumns;
            foreach (DataGridViewColumn column in telbeRexDataGridView.Columns)
            {
                if (visColumns.Contains(column.Name))
                {
                    column.Visible = true;
                }
                else
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        /// Loads the chosen playlist with a wait cursor, then resets the filter to "None".
        /// </summary>
        private void playListComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string selectedText = this.playListComboBox.Items[playListComboBox.SelectedIndex].ToString();

            try
            {
                LoadPlayList(selectedText);
            }
            catch (COMException)
            {
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // If the filter was not already at 0 this raises its change event, which rebinds the
            // full listing; if it was, the grid already shows trackListing from the load.
            filterComboBox.SelectedIndex = 0;
            telbeRexDataGridView.Focus();
            Cursor.Current = Cursors.Default;
            // Forces a garbage collection after the load.
            GC.Collect();
        }

        /// <summary>
        /// Shows the row count and, for an iPod, its free and total drive space.
        /// </summary>
        private void SetLabels()
        {
            int dataGridTotal = telbeRexDataGridView.Rows.Count;
            int trackListingTotal = trackListing.Count;
            this.showingLabel.Text = dataGridTotal.ToString();
            // A filtered view shows shown/total, e.g. 12 duplicates out of 340 loaded tracks gives
            // "12/340"; with no filter it is just "340".
            if (dataGridTotal != trackListingTotal)
            {
                showingLabel.Text += "/" + trackListingTotal.ToString();
            }

            // Drive sizes need the iPod reader's drive letter, so they appear only for an iPod
            // source with a reader.
            if (source.Kind == ITSourceKind.ITSourceKindIPod && FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name) != null)
            {
                DriveInfo iPodInfo = new DriveInfo(FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).IPodDriveLetter);
                double totalSize = iPodInfo.TotalSize;
                double freeSpace = iPodInfo.AvailableFreeSpace;
                // Bytes are divided by 2^30, so 8,589,934,592 bytes shows as 8.00. The text is
                // free/total, e.g. "3.25Gb/8.00Gb", with the number format of the current culture.
                totalSize = totalSize / Math.Pow(2, 30);
                freeSpace = freeSpace / Math.Pow(2, 30);
                string displayText = String.Format("{0:N2}", freeSpace) + "Gb";
                displayText = displayText + "/" + String.Format("{0:N2}", totalSize) + "Gb";
                spaceHeaderLabel.Visible = true;
                spaceLabel.Visible = true;
                spaceLabel.Text = displayText;
            }
        }

        /// <summary>
        /// Binds the grid to the list for the chosen filter, then formats the columns and labels.
        /// Every filter scans the full trackListing, not the view currently shown.
        /// </summary>
        private void ApplyFilter()
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // "None" rebinds the full listing and shows no status text.
                if (this.filterComboBox.SelectedItem.ToString() == "None")
                {
                    this.RemoveFilter();
                }
                else
                {

                    String labelText = "Finding " + filterComboBox.SelectedItem.ToString();

                    ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);

                    if (this.filterComboBox.SelectedItem.ToString() == "Duplicates")
                    {
                        this.FilterDuplicates();
                    }
                    if (this.filterComboBox.SelectedItem.ToString() == "Missing Files")
                    {
                        this.FilterMissingFiles();
                    }
                    if (this.filterComboBox.SelectedItem.ToString() == "Not on Other")
                    {
                        // The comparison source is whatever the main form returns as the other
                        // grid's source; it may be null.
                        this.FilterNotOnOtherSource(((telbeRexMainForm)this.FindForm()).GetOtherGridSource(this.source.Name));
                    }

                    labelText = labelText + " - Finished";
                    ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);
                    ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, trackListing.Count, 0);

                }
                FormatGridColumns();
                SetLabels();
            }
            catch (COMException)
            {
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Rebinds the grid to the full listing, undoing any filter.
        /// </summary>
        private void RemoveFilter()
        {
            this.telbeRexDataGridView.DataSource = this.trackListing;
        }

        /// <summary>
        /// Lists each loaded track that matches more than one track of this source's library
        /// playlist by title, artist and album. The search is repeated through COM for every track,
        /// so the time grows with the playlist size.
        /// </summary>
        private void FilterDuplicates()
        {
            SortableBindingList<telbeRexTrack> duplicatedTracks = new SortableBindingList<telbeRexTrack>();
            IITPlaylist libraryPlayList = this.GetLibraryPlayList(this.source);
            int count = 1;
            foreach (telbeRexTrack track in this.trackListing)
            {
                // The library playlist is searched, so a playlist track counts as duplicated even
                // when its twin is in no other playlist.
                List<IITTrack> tracks = SearchPlaylistForTrackDuplicates(libraryPlayList, track.Name, track.Artist, track.Album, track.TrackID);
                // A track counts as duplicated when the library holds another track with its name,
                // artist and album; it is listed once.
                if (tracks != null && tracks.Count > 1)
                {
                    duplicatedTracks.Add(track);
                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.trackListing.Count, count);
                count++;
            }
            this.telbeRexDataGridView.DataSource = duplicatedTracks;
        }

        /// <summary>
        /// Lists tracks whose location is set but has no file on disk. A null location is not
        /// listed.
        /// </summary>
        private void FilterMissingFiles()
        {
            SortableBindingList<telbeRexTrack> missingFiles = new SortableBindingList<telbeRexTrack>();
            int count = 1;
            foreach (telbeRexTrack track in trackListing)
            {
                string filePath = track.GetLocation();
                if (filePath != null)
                {
                    if (!System.IO.File.Exists(filePath))
                    {
                        missingFiles.Add(track);
                    }
                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, trackListing.Count, count);
                count++;
            }
            telbeRexDataGridView.DataSource = missingFiles;
        }

        /// <summary>
        /// Lists loaded tracks that have no track with the same title, artist, album and track
        /// number in the other source's library playlist. With no other source the method returns
        /// and the grid keeps its current binding.
        /// </summary>
        private void FilterNotOnOtherSource(IITSource otherSource)
        {
            if (otherSource == null)
            {
                return;
            }
            SortableBindingList<telbeRexTrack> missingTracks = new SortableBindingList<telbeRexTrack>();
            int count = 1;
            foreach (telbeRexTrack track in this.trackListing)
            {
                IITFileOrCDTrack itrack = SearchPlaylistForTrack(GetLibraryPlayList(otherSource), track.Name, track.Artist, track.Album, track.TrackNumber) as IITFileOrCDTrack;
                if (itrack == null)
                {
                    missingTracks.Add(track);
                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, trackListing.Count, count);
                count++;
            }
            this.telbeRexDataGridView.DataSource = missingTracks;
        }

        /// <summary>
        /// Returns the first playlist of the current source with that exact name, or null.
        /// </summary>
        private IITPlaylist GetPlaylist(string plName)
        {
            foreach (IITPlaylist iPlaylist in this.source.Playlists)
            {
                if (iPlaylist.Name == plName)
                {
                    return iPlaylist;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns every track of the playlist whose title, artist and album equal the given ones,
        /// including the track being checked, so a list of one means no duplicate. The list is
        /// empty when nothing matches.
        /// </summary>
        private List<IITTrack> SearchPlaylistForTrackDuplicates(IITPlaylist playList, string songTitle, string artist, string album, int trackId)
        {

            List<IITTrack> itracks = new List<IITTrack>();

            IITTrackCollection iTracks = playList.Search(songTitle, ITPlaylistSearchField.ITPlaylistSearchFieldSongNames);
            if (iTracks != null)
            {
                foreach (IITTrack iTrack in iTracks)
                {                    
                    // A match needs title, artist and album equal; Search matches on song name only,
                    // so the exact compare removes partial matches.
                    if (iTrack.Name == songTitle && iTrack.Artist == artist && iTrack.Album == album)
                    {
                        itracks.Add(iTrack);
                    }
                }
            }
            return itracks;
        }

        /// <summary>
        /// Returns the first playlist track matching title, artist, album and track number, or
        /// null. Static so other code can search any playlist.
        /// </summary>
        internal static IITTrack SearchPlaylistForTrack(IITPlaylist playList, string songTitle, string artist, string album, int trackNumber)
        {
            IITTrackCollection iTracks = playList.Search(songTitle, ITPlaylistSearchField.ITPlaylistSearchFieldSongNames);
            if (iTracks != null)
            {
                foreach (IITTrack iTrack in iTracks)
                {
                    if (iTrack.Name == songTitle && iTrack.Artist == artist && iTrack.Album == album && iTrack.TrackNumber == trackNumber)
                    {
                        return iTrack;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// After a Yes confirmation, deletes each selected track from the source through iTunes and
        /// drops its row.
        /// </summary>
        private void deleteButton_Click(object sender, EventArgs e)
        {
            if (this.telbeRexDataGridView.SelectedRows.Count == 0)
            {
                MessageBox.Show("No Rows Selected", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only an explicit No cancels; the dialog offers only Yes and No.
            DialogResult res = MessageBox.Show("Are you Sure you want to Remove the Selected Tracks", "telbeRex", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.No)
            {
                return;
            }

            string labelText = "Deleting Files";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                bool deleted = false;
                int count = 1;

                foreach (DataGridViewRow row in this.telbeRexDataGridView.SelectedRows)
                {
                    int trackDatabaseID = (int)row.Cells["TrackDatabaseID"].Value;
                    int trackID = (int)row.Cells["TrackID"].Value;
                    // Tracks are looked up in the source's library playlist by source, playlist,
                    // track and database ID, so deleting removes them from the source itself, not
                    // only from one playlist.
                    IITObject track = ((telbeRexMainForm)this.FindForm()).iTApp.GetITObjectByID(this.source.sourceID, GetLibraryPlayList(this.source).playlistID, trackID, trackDatabaseID);

                    IITTrack iTrack = track as IITTrack;
                    // Rows whose object is not a track are skipped and left in the grid.
                    if (iTrack != null)
                    {
                        deleted = true;
                        iTrack.Delete();
                        // Rows are removed as soon as their track is deleted, so the grid matches
                        // iTunes even if a later COM error stops the loop. The row's item leaves the
                        // bound list, which Mono's Rows.Remove does not touch.
                        ((IList)telbeRexDataGridView.DataSource).Remove(row.DataBoundItem);
                    }
                    ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.telbeRexDataGridView.SelectedRows.Count, count);
                    count++;
                }

                // Labels are refreshed only when something was deleted.
                if (deleted)
                {
                    telbeRexDataGridView.Refresh();
                    SetLabels();
                }
            }
            catch (COMException)
            {
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.telbeRexDataGridView.SelectedRows.Count, 0);
            labelText = labelText + " - Finished";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Copies the selected tracks to the other grid's source. An iPod destination gets them
        /// through CopyToIpod and a library destination through CopyToITunes; for any other
        /// destination kind nothing is copied.
        /// </summary>
        private void copyButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            string labelText = "Copying Files";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);
            // Asks the main form for the source of the other grid, passing this one's name.
            IITSource destination = ((telbeRexMainForm)this.FindForm()).GetOtherGridSource(Source.Name);

            // Copying from an iPod needs trackIdList, which only loading the iPod's library
            // playlist fills, so the copy stops here until that has been done once since the
            // source was chosen.
            if (source.Kind == ITSourceKind.ITSourceKindIPod && trackIdList.Count == 0)
            {
                string displayString = "PlayList '" + this.GetLibraryPlayList(this.source).Name + "' must have been loaded at least once,  before copying from the iPod";
                MessageBox.Show(displayString, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (destination == null)
            {
                MessageBox.Show("No selected device to copy to.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                if (destination.Kind == ITSourceKind.ITSourceKindIPod)
                {
                    // Copying between the same iPod is refused.
                    if (destination == source)
                    {
                        MessageBox.Show("Cannot Copy To same iPod", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        this.CopyToIpod(destination);
                    }

                }
                else if (destination.Kind == ITSourceKind.ITSourceKindLibrary)
                {
                    this.CopyToITunes();
                }
            }
            catch (COMException)
            {
                MessageBox.Show(comExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (IOException)
            {
                MessageBox.Show(ioExceptionMessage, "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            
            ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.telbeRexDataGridView.SelectedRows.Count, 0);

            labelText = labelText + " - Finished";
            ((telbeRexMainForm)this.FindForm()).SetStatusBarText(labelText);

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Adds the selected tracks to the destination iPod's library playlist. A non-iPod source
        /// hands the track objects to iTunes directly. An iPod source cannot be added that way, so
        /// its files are first copied to the music folder, added by path, and the copies made here
        /// are removed again.
        /// </summary>
        private void CopyToIpod(IITSource destination)
        {
            IITLibraryPlaylist iTPlayList = this.GetLibraryPlayList(destination);

            // Only files and directories this call creates are removed afterwards, so anything
            // already in the music folder is left alone.
            List<string> filesToDelete = new List<string>();
            List<string> directoriesToDelete = new List<string>();

            List<string> filesToAdd = new List<string>();

            bool error = false;

            int count = 1;
            foreach (System.Windows.Forms.DataGridViewRow row in this.telbeRexDataGridView.SelectedRows)
            {
                int trackDatabaseID = (int)row.Cells["TrackDatabaseID"].Value;
                int trackID = (int)row.Cells["TrackID"].Value;
                string artist = (string)row.Cells["Artist"].Value;
                // A missing album becomes "" so the destination path still has a valid album part.
                string album = row.Cells["Album"].Value == System.DBNull.Value ? "" : (string)row.Cells["Album"].Value;
                int trackNumber = (int)row.Cells["TrackNumber"].Value;
                string trackName = (string)row.Cells["Name"].Value;
                bool compilation = (bool)row.Cells["Compilation"].Value;

                // The track is looked up in the currently selected playlist, not the library
                // playlist.
                IITObject track = ((telbeRexMainForm)this.FindForm()).iTApp.GetITObjectByID(source.sourceID, GetPlaylist(playListComboBox.Items[playListComboBox.SelectedIndex].ToString()).playlistID, trackID, trackDatabaseID);
                IITTrack iTrack = track as IITTrack;
                if (iTrack != null)
                {
                    object iObject = track;
                    if (source.Kind == ITSourceKind.ITSourceKindIPod)
                    {
                        string trackLocation = FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).GetTrackLocation(this.GetEncryptedDatabaseTrackId(trackDatabaseID));

                        // A track the reader cannot locate is skipped; the error is reported once
                        // after the loop.
                        if (trackLocation == null)
                        {
                            error = true;
                        }
                        else
                        {
                            string destinationDirectory;
                            string destinationLocation = GetDestinationFileLocation(trackLocation, artist, album, trackName, trackNumber, compilation, out destinationDirectory);

                            // Existing files are not copied again or marked for removal, but they
                            // are still added to the destination.
                            if (!File.Exists(destinationLocation))
                            {
                                filesToDelete.Add(destinationLocation);

                                if (!Directory.Exists(destinationDirectory))
                                {
                                    directoriesToDelete.Add(destinationDirectory);
                                }
                                this.CopyTrackToPC(trackLocation, destinationLocation, destinationDirectory);
                            }
                            filesToAdd.Add(destinationLocation);
                        }
                    }
                    else
                    {
                        // The object is passed by reference as the COM method requires.
                        iTPlayList.AddTrack(ref iObject);

                    }

                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.telbeRexDataGridView.SelectedRows.Count, count);
                count++;
            }
            if (this.source.Kind == ITSourceKind.ITSourceKindIPod)
            {
                if (filesToAdd.Count > 0)
                {
                    Object files = filesToAdd.ToArray();
                    // AddFiles runs asynchronously; polling every 500 ms until it finishes keeps
                    // the temporary copies in place until iTunes has read them. The UI thread is
                    // blocked meanwhile.
                    IITOperationStatus op = iTPlayList.AddFiles(ref files);                           

                    while (op.InProgress)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                }

                // Failures on single files are ignored so the rest are still removed.
                foreach (string file in filesToDelete)
                {
                    try
                    {
                        if (File.Exists(file))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
                foreach (string directory in directoriesToDelete)
                {
                    try
                    {
                        if (System.IO.Directory.Exists(directory))
                        {
                            System.IO.Directory.Delete(directory);
                        }

                        // The parent is one level up, usually the artist directory.
                        // Directory.Delete without the recursive flag throws on a non-empty
                        // directory, so e.g. C:\Music\Band is removed only when Band held nothing
                        // but the removed album; the exception is caught and the next entry tried.
                        String parent = directory.Substring(0, directory.LastIndexOf("\\"));
                        if (System.IO.Directory.Exists(parent))
                        {
                            System.IO.Directory.Delete(parent);
                        }
                    }
                    catch
                    {
                        continue;
                    }
                }
                // Shown once for any number of tracks the reader could not locate.
                if (error)
                {
                    MessageBox.Show("Some tracks could not be copied. Reload Main iPod Library and retry.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Copies to the music folder, importing into iTunes when the main form's import menu item
        /// is checked.
        /// </summary>
        private void CopyToITunes()
        {
            this.CopyToITunes(((telbeRexMainForm)this.FindForm()).importIntoITunesToolStripMenuItem.Checked);
        }

        /// <summary>
        /// Builds the destination path and returns its directory through the out parameter. With
        /// MusicDirectoryPath C:\Music, artist Band, album Live, title Song, track 7, numbers on
        /// and a location ending in .mp3, directory is C:\Music\Band\Live and the result
        /// C:\Music\Band\Live\07 Song.mp3.
        /// </summary>
        private string GetDestinationFileLocation(string fileLocation, string artist, string album, string songTitle, int trackNumber, bool compilation, out string directory)
        {
            string destinationPath = ((telbeRexMainForm)this.FindForm()).MusicDirectoryPath;
            string suffix = "";
            // The suffix is the text after the last dot, e.g. "mp3"; a location with no dot gives
            // the whole location.
            foreach (string s in fileLocation.Split('.'))
            {
                suffix = s;
            }
            string destinationDir;
            // Compilations all go under "Various Artists" instead of the track's artist.
            if (compilation)
            {
                destinationDir = "Various Artists";
            }
            else
            {
                destinationDir = artist;
            }
            // Without an artist no separator is added, so the album becomes the only directory
            // level. Each name is made valid on its own, so a backslash in it does not add a level.
            if (destinationDir != null && destinationDir != "")
            {
                destinationDir = UtilHelper.ReplaceInvalidChars(destinationDir) + "\\";
            }
            destinationDir += UtilHelper.ReplaceInvalidChars(album ?? "");

            directory = destinationPath;
            directory += "\\";
            directory += destinationDir;

            String filename = "";

            if (((telbeRexMainForm)this.FindForm()).includeTrackNumberInFilenameToolStripMenuItem.Checked)
            {
                // Numbers below 10 get a leading zero so names sort in track order: 7 gives "07 ",
                // 12 gives "12 ".
                if (trackNumber < 10)
                {
                    filename += "0";
                }
                filename += trackNumber.ToString();
                filename += " ";

            }
            filename += songTitle + "." + suffix;
            // The suffix and dot are part of the name passed to ReplaceInvalidChars.
            filename = UtilHelper.ReplaceInvalidChars(filename);

            string destination = directory + "\\" + filename;
                        
            return destination;
        }

        /// <summary>
        /// For an iPod source, turns a database ID into the reader's location index using the ID's
        /// position in trackIdList; this is why the library playlist must be loaded before copying.
        /// IndexOf gives -1 for an ID not in the list, and that value is passed on as is. Other
        /// sources get the ID back unchanged.
        /// </summary>
        private int GetEncryptedDatabaseTrackId(int trackId)
        {
            if (source.Kind == ITSourceKind.ITSourceKindIPod)
            {
                int trackIndex = trackIdList.IndexOf(trackId);
                return FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).GetTrackLocationIndex(trackIndex);
            }
            return trackId;
        }

        /// <summary>
        /// Copies each selected track's file into the music folder, optionally importing it into
        /// the iTunes library. A failed copy asks whether to go on; No stops the loop, Yes moves to
        /// the next track.
        /// </summary>
        private void CopyToITunes(bool importIntoITunes)
        {
            Cursor.Current = Cursors.WaitCursor;
            string destinationPath = ((telbeRexMainForm)this.FindForm()).MusicDirectoryPath;
            
            DirectoryInfo destinationDir = new DirectoryInfo(destinationPath);
            // Nothing is copied when the music folder is missing.
            if (!destinationDir.Exists)
            {
                MessageBox.Show("Directory Does not exist. Check Settings", "telbeRex");
                return;
            }
            int count = 1;
            bool error = false;

            foreach (System.Windows.Forms.DataGridViewRow row in this.telbeRexDataGridView.SelectedRows)
            {
                int trackDatabaseID = (int)row.Cells["TrackDatabaseID"].Value;
                int trackID = (int)row.Cells["TrackID"].Value;
                string artist = (string)row.Cells["Artist"].Value;
                string album = row.Cells["Album"].Value == System.DBNull.Value ? "" : (string)row.Cells["Album"].Value;
                int trackNumber = (int)row.Cells["TrackNumber"].Value;
                string trackName = (string)row.Cells["Name"].Value;
                bool compilation = (bool)row.Cells["Compilation"].Value;

                // The file location comes from the reader of the current source's library
                // playlist, keyed through GetEncryptedDatabaseTrackId.
                string trackLocation = FastIPodReaderManager.Instance().GetIPodReader(this.GetLibraryPlayList(source).Name).GetTrackLocation(this.GetEncryptedDatabaseTrackId(trackDatabaseID));

                if (trackLocation == null)
                {
                    error = true;
                }
                else
                {
                    string destinationDirectory ;
                    string destinationLocation = this.GetDestinationFileLocation(trackLocation, artist, album, trackName, trackNumber, compilation, out destinationDirectory);

                    try
                    {
                        this.CopyTrackToPC(trackLocation, destinationLocation, destinationDirectory);

                        // Import only runs when the copy did not throw.
                        if (importIntoITunes)
                        {
                            this.Import(trackName, artist, album, trackNumber, destinationLocation);                        
                        }
                    }
                    catch (Exception)
                    {
                        DialogResult res = MessageBox.Show("File Could not be copied  -\r\n" + destinationLocation + "\r\nCheck length of Path. Continue Copying?", "telbeRex", MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                        if (res == DialogResult.No)
                        {
                            break;
                        }
                    }
                }
                ((telbeRexMainForm)this.FindForm()).SetStatusBarProgress(0, this.telbeRexDataGridView.SelectedRows.Count, count);
                count++;
            }
            if (error)
            {
                MessageBox.Show("Some tracks could not be copied. Reload Main iPod Library and retry.", "telbeRex", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Copies one file, creating its directory first if needed. An existing destination file is
        /// left as it is and not overwritten.
        /// </summary>
        private void CopyTrackToPC(string src, string destination, string destinationDirectory)
        {
            if (!File.Exists(destination))
            {
                DirectoryInfo destinationDir = new DirectoryInfo(destinationDirectory);
                if (!destinationDir.Exists)
                {
                    System.IO.Directory.CreateDirectory(destinationDirectory);
                }
                System.IO.File.Copy(src, destination);
            }
        }

        /// <summary>
        /// Adds the file to the iTunes library. A library entry with the same title, artist, album
        /// and track number whose file no longer exists is deleted first. The status is returned
        /// without waiting for the add to finish.
        /// </summary>
        private IITOperationStatus Import(string songTitle, string artist, string album, int trackNumber, String fullFileName)
        {
            IITFileOrCDTrack track = SearchPlaylistForTrack(((telbeRexMainForm)this.FindForm()).iTApp.LibraryPlaylist, songTitle, artist, album, trackNumber) as IITFileOrCDTrack;
            if (track != null && !File.Exists(track.Location))
            {
                track.Delete();
            }
            IITOperationStatus op = ((telbeRexMainForm)this.FindForm()).iTApp.LibraryPlaylist.AddFile(fullFileName);

            return op;
        }

        /// <summary>
        /// Runs for user choices and for the reset to "None" after each playlist load.
        /// </summary>
        private void filterComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ApplyFilter();
            telbeRexDataGridView.Focus();
        }

        /// <summary>
        /// Hands the source to the main form as an iPod source; the button is only enabled for
        /// iPods.
        /// </summary>
        private void syncButton_Click(object sender, EventArgs e)
        {
            ((telbeRexMainForm)this.FindForm()).Sync(source as IITIPodSource);
        }

        /// <summary>
        /// Finds the chosen source among all iTunes sources by name and makes it current. If
        /// several share the name the last one wins; if none does the current source stays.
        /// </summary>
        private void sourcesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (IITSource source in ((telbeRexMainForm)this.FindForm()).iTApp.Sources)
            {
                if (source.Name == sourcesComboBox.Items[sourcesComboBox.SelectedIndex].ToString())
                {
                    Source = source;
                }
            }
            this.SetPlayLists();
            this.SetFilters();
            this.EnableDisableControls();
            // The grid is emptied until a playlist is chosen from the new source, and trackIdList
            // until the new source's library playlist is loaded.
            this.telbeRexDataGridView.DataSource = null;
            trackIdList.Clear();
        }

        /// <summary>
        /// Refreshes the source list, then re-initialises the iPod reader manager once if any iPod
        /// source has no reader yet.
        /// </summary>
        private void detectButton_Click(object sender, EventArgs e)
        {
            SetSources(((telbeRexMainForm)this.FindForm()).iTApp.Sources);
            foreach (IITSource source in ((telbeRexMainForm)this.FindForm()).iTApp.Sources)
            {
                if (source.Kind == ITSourceKind.ITSourceKindIPod && FastIPodReaderManager.Instance().GetIPodReader(source.Name) == null)
                {
                    FastIPodReaderManager.Instance().Init();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the source's first playlist of library kind, or null if it has none.
        /// </summary>
        internal IITLibraryPlaylist GetLibraryPlayList(IITSource source)
        {
            foreach (IITPlaylist tp in source.Playlists)
            {
                if (tp.Kind == ITPlaylistKind.ITPlaylistKindLibrary)
                {
                    return (IITLibraryPlaylist)tp;
                }
            }
            return null;
        }
    }
}
