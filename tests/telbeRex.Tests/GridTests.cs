/*
 * Drives the grid controls of the main form against the stub iTunes library and fake iPods. It
 * checks source detection, playlist loading, sorting, filters, deletion and copying between the
 * library and iPods. Each test starts the application from a library XML, takes the upper or lower
 * grid and works it through its named controls. Message boxes are answered through Answers.Run,
 * which also returns their texts. The default library has the sources Library, Shared and Pod:
 * Library lists A, B, A, C, Mix holds C, and Pod lists A, C, D. The asserts below follow from that
 * data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using telbeRex.Properties;
using Xunit;

namespace telbeRex.Tests
{
    public class GridTests
    {
        [Fact]
        public void DetectRefillsTheSourcesAndLooksAgainForIPods()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                ComboBox sources = TestApp.Field<ComboBox>(grid, "sourcesComboBox");
                // Emptying the combo first proves that the click fills it again, rather than
                // leaving the old items in place.
                sources.Items.Clear();
                // The iPod gets a reader and then loses its database file. The last assert shows
                // that Detect drops the reader of such an iPod.
                FastIPodReader gone = TestApp.PlaceIPod("Old");
                File.Delete(gone.IpodDatabaseName.FullName);

                TestApp.Click(grid, "detectButton");

                // The refilled list follows the source order of the library XML.
                Assert.Equal(new object[] { "Library", "Shared", "Pod" }, sources.Items.Cast<object>());
                Assert.Null(FastIPodReaderManager.Instance().GetIPodReader("Old"));
            }
        }

        [Fact]
        public void ChoosingASourceListsItsPlaylistsAndEnablesSyncForIPodsOnly()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                Button sync = TestApp.Field<Button>(grid, "syncButton");
                // The upper grid starts on the library, where sync stays disabled.
                Assert.False(sync.Enabled);

                TestApp.Choose(grid, "sourcesComboBox", "Pod");
                Assert.True(sync.Enabled);
                // An iPod source offers only its own main playlist, which carries the source's
                // name.
                Assert.Equal(new object[] { "Pod" }, TestApp.Field<ComboBox>(grid, "playListComboBox").Items.Cast<object>());

                TestApp.Choose(grid, "sourcesComboBox", "Shared");
                // Leaving the iPod turns sync off again, while copy stays enabled.
                Assert.False(sync.Enabled);
                Assert.True(TestApp.Field<Button>(grid, "copyButton").Enabled);
                Assert.Equal(new object[] { "None", "Duplicates", "Missing Files", "Not on Other" }, TestApp.Field<ComboBox>(grid, "filterComboBox").Items.Cast<object>());
            }
        }

        [Fact]
        public void LoadingAPlaylistListsItsTracksAndAHeaderClickSorts()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                DataGridView view = TestApp.View(grid);
                // The library source offers its library playlist and the user playlist Mix.
                Assert.Equal(new object[] { "Library", "Mix" }, TestApp.Field<ComboBox>(grid, "playListComboBox").Items.Cast<object>());

                TestApp.Choose(grid, "playListComboBox", "Library");

                // The rows keep the library's order, duplicates included; with no filter, the
                // label shows a single count.
                Assert.Equal(new[] { "A", "B", "A", "C" }, TestApp.Names(view));
                Assert.Equal("4", TestApp.Field<Label>(grid, "showingLabel").Text);
                // The track ID column is hidden, while the database ID is moved to the first
                // place.
                Assert.False(view.Columns["TrackID"].Visible);
                Assert.Equal(0, view.Columns["TrackDatabaseID"].DisplayIndex);

                // Invoking the protected handler by reflection plays the part of a mouse click on
                // a column header.
                MethodInfo headerClick = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
                // Row index -1 marks the header cell of the Artist column.
                DataGridViewCellMouseEventArgs click = new DataGridViewCellMouseEventArgs(view.Columns["Artist"].Index, -1, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                headerClick.Invoke(view, new object[] { click });
                // A second click on the same header reverses the order of the first, which leaves
                // C in the first row.
                headerClick.Invoke(view, new object[] { click });
                Assert.Equal("C", TestApp.Names(view)[0]);

                TestApp.Choose(grid, "playListComboBox", "Mix");
                // Loading another playlist replaces the rows instead of adding to them.
                Assert.Equal(new[] { "C" }, TestApp.Names(view));
            }
        }

        [Fact]
        public void LoadingAnIPodReadsItsDatabaseAndShowsItsStorage()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                // The fake iPod's database lists these three files, and the reader's Count of
                // three reflects them once the playlist loads.
                FastIPodReader reader = TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                // The lower grid already shows the Pod source, so only its playlist needs
                // choosing.
                telbeRexGridControl grid = TestApp.Grid(form, false);

                TestApp.Choose(grid, "playListComboBox", "Pod");

                Assert.Equal(new[] { "A", "C", "D" }, TestApp.Names(TestApp.View(grid)));
                Assert.Equal(3, reader.Count);
                Label space = TestApp.Field<Label>(grid, "spaceLabel");
                // The label is matched only by its shape, two Gb figures joined by a slash.
                Assert.Matches(@"^[\d.,]+Gb/[\d.,]+Gb$", space.Text);

                // A valid database reads as such, a reader that never read can be disposed, and a
                // missing or foreign file does not read.
                Assert.True(reader.ReadDatabase());
                FastIPodReader other = new FastIPodReader();
                other.Dispose();
                // The disposed reader is reused for the failure cases, first with a database path
                // that does not exist yet.
                other.IpodDatabaseName = new FileInfo(Path.Combine(TestApp.Folder, "iTunesDB"));
                Assert.False(other.ReadDatabase());
                File.WriteAllText(other.IpodDatabaseName.FullName, "not a database");
                // A fresh FileInfo is made after writing the file, because a FileInfo keeps the
                // state it saw when it was first queried.
                other.IpodDatabaseName = new FileInfo(other.IpodDatabaseName.FullName);
                Assert.False(other.ReadDatabase(true));
            }
        }

        [Fact]
        public void FiltersListDuplicatesMissingFilesAndTracksNotOnTheOtherSource()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                DataGridView view = TestApp.View(grid);
                TestApp.Choose(grid, "playListComboBox", "Library");

                TestApp.Choose(grid, "filterComboBox", "Duplicates");
                // Only the two rows named A are duplicates. The label gives shown rows over all
                // rows, 2 of 4.
                Assert.Equal(new[] { "A", "A" }, TestApp.Names(view));
                Assert.Equal("2/4", TestApp.Field<Label>(grid, "showingLabel").Text);

                TestApp.Choose(grid, "filterComboBox", "Missing Files");
                // B is the only library track the filter finds without its file.
                Assert.Equal(new[] { "B" }, TestApp.Names(view));

                TestApp.Choose(grid, "filterComboBox", "Not on Other");
                // The lower grid holds Pod with A, C and D, so B is the one library track that the
                // other source lacks.
                Assert.Equal(new[] { "B" }, TestApp.Names(view));

                TestApp.Choose(grid, "filterComboBox", "None");
                // Setting the filter back to None brings all four rows back.
                Assert.Equal(4, view.Rows.Count);
            }
        }

        [Fact]
        public void DeleteRemovesTheSelectedTracksFromITunesAndTheGrid()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                DataGridView view = TestApp.View(grid);
                TestApp.Choose(grid, "playListComboBox", "Library");
                view.ClearSelection();
                // With nothing selected, Delete only warns and asks no question.
                Assert.Equal(new[] { "No Rows Selected" }, Answers.Run(() => TestApp.Click(grid, "deleteButton"), "OK"));

                TestApp.Select(view, "B", "C");
                // Answering No to the confirmation leaves the stub library with all four tracks.
                Answers.Run(() => TestApp.Click(grid, "deleteButton"), "No");
                Assert.Equal(4, TestApp.Tracks(form, "Library").Count);

                Answers.Run(() => TestApp.Click(grid, "deleteButton"), "Yes");

                // Yes removes B and C from both the grid and the stub library. The stub's Delete
                // also takes a track out of every other playlist of its source.
                Assert.Equal(new[] { "A", "A" }, TestApp.Names(view));
                Assert.Equal(new[] { "A", "A" }, TestApp.Tracks(form, "Library").Select(track => track.Name));
                Assert.Equal("2", TestApp.Field<Label>(grid, "showingLabel").Text);
            }
        }

        [Fact]
        public void CopyFromAnIPodPutsTheFilesInTheMusicFolderAndImportsThem()
        {
            // Inserts the user playlist Gym before the last closing source tag, so it joins the
            // Pod source and refers to Pod's second library track, C.
            string library = TestApp.Library.Insert(TestApp.Library.LastIndexOf("</source>"), "<playlist name='Gym' kind='ITPlaylistKindUser'><track ref='2'/></playlist>");
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start(library)))
            {
                TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                telbeRexGridControl grid = TestApp.Grid(form, false);
                // Copying from the lower grid before its iPod playlist has been loaded is refused.
                List<string> texts = Answers.Run(() => TestApp.Click(grid, "copyButton"), "OK");
                Assert.Contains("must have been loaded", texts[0]);
                TestApp.Choose(grid, "playListComboBox", "Pod");
                TestApp.Select(TestApp.View(grid), "C");
                // A copy location that does not exist is refused before any file is written.
                Settings.Default.copyLocation = Path.Combine(TestApp.Folder, "none");
                Assert.Equal(new[] { "Directory Does not exist. Check Settings" }, Answers.Run(() => TestApp.Click(grid, "copyButton"), "OK"));

                Settings.Default.copyLocation = Directory.CreateDirectory(Path.Combine(TestApp.Folder, "Music")).FullName;
                // With import on, the copied file is also added to the iTunes library.
                form.importIntoITunesToolStripMenuItem.Checked = true;
                TestApp.Click(grid, "copyButton");

                // Each fake iPod file holds its own name as text, so the copy is checked by its
                // content. It lands two folders down, under the name "03 C".
                Assert.Equal("c.mp3", File.ReadAllText(Path.Combine(TestApp.Folder, "Music", "Y", "Q", "03 C.mp3")));
                // The stub's AddFile names a track after its file name, which makes the imported
                // track "03 C".
                Assert.Equal("03 C", TestApp.Tracks(form, "Library").Last().Name);

                // The library's IDs, loaded before the source changed, do not stand for the iPod.
                TestApp.Choose(grid, "sourcesComboBox", "Library");
                TestApp.Choose(grid, "playListComboBox", "Library");
                TestApp.Choose(grid, "sourcesComboBox", "Pod");
                // Pod's main playlist was loaded earlier in this test. Switching the source away
                // and back still makes a copy from Gym ask for it again.
                TestApp.Choose(grid, "playListComboBox", "Gym");
                TestApp.Select(TestApp.View(grid), "C");
                texts = Answers.Run(() => TestApp.Click(grid, "copyButton"), "OK");
                Assert.Equal(new[] { "PlayList 'Pod' must have been loaded at least once,  before copying from the iPod" }, texts);
            }
        }

        [Fact]
        public void CopyToAnIPodAddsLibraryTracksAndFilesFromAnotherIPod()
        {
            // Appends a second iPod source, Other, whose single track E has track number 5.
            string library = TestApp.Library.Replace("</library>", @"<source name='Other' kind='ITSourceKindIPod'>
                <playlist name='Other' kind='ITPlaylistKindLibrary'><track Name='E' Artist='W' Album='S' TrackNumber='5'/></playlist></source></library>");
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start(library)))
            {
                telbeRexGridControl upper = TestApp.Grid(form, true);
                TestApp.Choose(upper, "playListComboBox", "Library");
                TestApp.Select(TestApp.View(upper), "C");
                // The library track is added to the Pod source shown in the lower grid, after
                // Pod's three tracks.
                TestApp.Click(upper, "copyButton");
                Assert.Equal(new[] { "A", "C", "D", "C" }, TestApp.Tracks(form, "Pod").Select(track => track.Name));

                TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                TestApp.PlaceIPod("Other", "e.mp3");
                Settings.Default.copyLocation = Directory.CreateDirectory(Path.Combine(TestApp.Folder, "Music")).FullName;
                TestApp.Choose(upper, "sourcesComboBox", "Other");
                TestApp.Choose(upper, "playListComboBox", "Other");
                TestApp.Select(TestApp.View(upper), "E");
                // A copy from one iPod to another leaves the copy folder empty, and the new Pod
                // track gets the stub's file-based name "05 E".
                TestApp.Click(upper, "copyButton");
                Assert.Equal("05 E", TestApp.Tracks(form, "Pod").Last().Name);
                Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(TestApp.Folder, "Music")));

                TestApp.Choose(upper, "sourcesComboBox", "Pod");
                TestApp.Choose(upper, "playListComboBox", "Pod");
                TestApp.Select(TestApp.View(upper), "D");
                // A copy within the same iPod is refused, and Pod keeps its five tracks.
                Assert.Equal(new[] { "Cannot Copy To same iPod" }, Answers.Run(() => TestApp.Click(upper, "copyButton"), "OK"));
                Assert.Equal(5, TestApp.Tracks(form, "Pod").Count);
            }
        }

        [Fact]
        public void CopyWithNoOtherSourceSaysSo()
        {
            // Cuts the library XML just before the Pod source and closes it, leaving only Library
            // and Shared, neither of which is a device.
            string library = TestApp.Library.Substring(0, TestApp.Library.IndexOf("<source name='Pod'")) + "</library>";
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start(library)))
            {
                telbeRexGridControl grid = TestApp.Grid(form, true);
                TestApp.Choose(grid, "playListComboBox", "Library");
                TestApp.Select(TestApp.View(grid), "C");
                Assert.Equal(new[] { "No selected device to copy to." }, Answers.Run(() => TestApp.Click(grid, "copyButton"), "OK"));
            }
        }
    }
}
