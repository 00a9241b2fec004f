/*
 * Tests the sync button by starting the main form, placing a fake iPod named Pod, clicking sync on
 * the grid and then reading the Library and Pod track lists. They check play counts, ratings and
 * played dates on both sides, and the play-count file kept for that iPod.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using telbeRex.Properties;
using Xunit;

namespace telbeRex.Tests
{
    public class SyncTests
    {
        [Fact]
        public void SyncAddsTheNewPlaysAndBringsRatingsAndDatesTogether()
        {
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start()))
            {
                TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                telbeRexGridControl grid = TestApp.Grid(form, false);
                var library = TestApp.Tracks(form, "Library");
                var iPod = TestApp.Tracks(form, "Pod");

                TestApp.Click(grid, "syncButton");
                Assert.Equal(new[] { 6, 0, 0, 0 }, library.Select(track => track.PlayedCount));
                Assert.Equal(new[] { 80, 0, 0, 90 }, library.Select(track => track.Rating));
                Assert.Equal(new[] { 80, 90 }, iPod.Take(2).Select(track => track.Rating));
                Assert.Equal(new DateTime(2026, 2, 1), library[0].PlayedDate);
                Assert.Equal(new DateTime(2026, 3, 1), iPod[1].PlayedDate);

                // On the second sync the library count goes from 6 to 8 rather than rising by the
                // whole 7. The stored file then holds each iPod track's TrackDatabaseID with its
                // latest count.
                iPod[0].PlayedCount = 7;
                TestApp.Click(grid, "syncButton");

                Assert.Equal(new[] { 8, 0, 0, 0 }, library.Select(track => track.PlayedCount));
                XElement stored = XElement.Load(Path.Combine(TestApp.Folder, "Pod playCounts.xml"));
                Assert.Equal(new[] { iPod[0].TrackDatabaseID + ":7", iPod[1].TrackDatabaseID + ":0" },
                    stored.Elements("PlayCount").Select(count => count.Element("ID").Value + ":" + count.Element("Count").Value));
            }
        }

        /// <summary>
        /// Each row gives the rule, then the ratings tracks A, C and D must end with on both sides.
        /// The two library entries in between stay at 0.
        /// </summary>
        [Theory]
        [InlineData(SyncRatingsOption.IPodWins, 80, 90, 20)]
        [InlineData(SyncRatingsOption.ITunesWins, 40, 60, 100)]
        [InlineData(SyncRatingsOption.HighestWins, 80, 90, 100)]
        [InlineData(SyncRatingsOption.LowestWins, 40, 60, 20)]
        [InlineData(SyncRatingsOption.LastPlayedWins, 80, 60, 20)]
        internal void TheRatingRuleChoosesTheRatingBothSidesGet(SyncRatingsOption rule, int a, int c, int d)
        {
            // Adds a rated and dated track D inside the first playlist, ahead of the Mix playlist,
            // so the iPod's d.mp3 has a match to settle.
            string library = TestApp.Library.Replace("</playlist>\n    <playlist name='Mix'",
                "<track Name='D' Artist='Z' Album='R' TrackNumber='4' Rating='100' PlayedDate='2026-04-01'/></playlist>\n    <playlist name='Mix'");
            using (telbeRexMainForm form = TestApp.Show(TestApp.Start(library)))
            {
                TestApp.PlaceIPod("Pod", "a.mp3", "c.mp3", "d.mp3");
                // Set after start but before the click, so the sync uses the rule from this row.
                Settings.Default.SyncRatingOption = (uint)rule;

                TestApp.Click(TestApp.Grid(form, false), "syncButton");

                Assert.Equal(new[] { a, c, d }, TestApp.Tracks(form, "Pod").Select(track => track.Rating));
                Assert.Equal(new[] { a, 0, 0, c, d }, TestApp.Tracks(form, "Library").Select(track => track.Rating));
            }
        }
    }
}
