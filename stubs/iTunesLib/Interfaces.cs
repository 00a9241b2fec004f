// Stands in for iTunes' COM type library (iTunesLib): iTunes is a host program that these
// machines lack. Only the members that telbeRex calls are declared here.
using System;
using System.Collections;

namespace iTunesLib
{
    public enum ITSourceKind
    {
        ITSourceKindUnknown = 0,
        ITSourceKindLibrary = 1,
        ITSourceKindIPod = 2,
        ITSourceKindSharedLibrary = 7
    }

    public enum ITPlaylistKind
    {
        ITPlaylistKindUnknown = 0,
        ITPlaylistKindLibrary = 1,
        ITPlaylistKindUser = 2
    }

    public enum ITTrackKind
    {
        ITTrackKindUnknown = 0,
        ITTrackKindFile = 1,
        ITTrackKindCD = 2
    }

    public enum ITPlaylistSearchField
    {
        ITPlaylistSearchFieldSongNames = 5
    }

    public interface IITObject
    {
        int sourceID { get; }
        int playlistID { get; }
        int trackID { get; }
        int TrackDatabaseID { get; }
    }

    public interface IITSource : IITObject
    {
        string Name { get; }
        ITSourceKind Kind { get; }
        IITPlaylistCollection Playlists { get; }
    }

    public interface IITIPodSource : IITSource
    {
    }

    /// <summary>
    /// iTunes' own source collection also offers Count and lookup by index or by name; this one can
    /// only be enumerated.
    /// </summary>
    public interface IITSourceCollection : IEnumerable
    {
    }

    public interface IITPlaylistCollection : IEnumerable
    {
    }

    public interface IITTrackCollection : IEnumerable
    {
        int Count { get; }
    }

    public interface IITOperationStatus
    {
        bool InProgress { get; }
    }

    public interface IITPlaylist : IITObject
    {
        string Name { get; }
        ITPlaylistKind Kind { get; }
        IITTrackCollection Tracks { get; }
        IITTrackCollection Search(string searchText, ITPlaylistSearchField searchFields);
    }

    public interface IITLibraryPlaylist : IITPlaylist
    {
        IITOperationStatus AddFile(string filePath);
        IITOperationStatus AddFiles(ref object filePaths);
        IITTrack AddTrack(ref object iTrackToAdd);
    }

    public interface IITTrack : IITObject
    {
        string Name { get; }
        string Artist { get; }
        string Album { get; }
        ITTrackKind Kind { get; }
        int TrackNumber { get; }
        int PlayedCount { get; set; }
        int Rating { get; set; }
        DateTime PlayedDate { get; set; }
        void Delete();
    }

    public interface IITFileOrCDTrack : IITTrack
    {
        string Location { get; }
        string AlbumArtist { get; }
        string Composer { get; }
        int DiscNumber { get; }
        string Time { get; }
        int Year { get; }
        string Genre { get; }
        string KindAsString { get; }
        int Size { get; }
        int BitRate { get; }
        int BPM { get; }
        bool Compilation { get; }
    }
}
