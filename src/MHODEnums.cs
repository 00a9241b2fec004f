/*
 * Integer codes for MHOD record types, plus a marker telling whether an MHOD's parent is a track
 * or something else.
 */
namespace telbeRex
{
    /// <summary>
    /// Codes are set explicitly and skip 10, 11 and 25 to 49; casting an unlisted integer still
    /// yields an MHODType, just an unnamed one.
    /// </summary>
    internal enum MHODType
    {
        Title = 1,
        Location = 2,
        Album = 3,
        Artist = 4,
        Genre = 5,
        Filetype = 6,
        EQSetting = 7,
        Comment = 8,
        Category = 9,
        Composer = 12,
        Grouping = 13,
        Description = 14,
        PodcastEnclosureUrl = 15,
        PodcastRSSUrl = 16,
        ChapterData = 17,
        Subtitle = 18,
        Show = 19,
        EpisodeNumber = 20,
        TvNetwork = 21,
        AlbumArtist = 22,
        TheArtist = 23,
        KeywordList = 24,
        SmartPlayListData = 50,
        SmartPlayListRules = 51,
        LibraryPlaylistIndex = 52,
        Misc = 100
    }
    internal enum MhodParent
    {
        Track = 1,
        Other = 2
    }
}
