// Stands in for iTunes' COM type library (iTunesLib): iTunes is a host program that these
// machines lack. The application object loads the sources, playlists and tracks of the XML file
// named by the environment variable ITUNES_LIBRARY and works on them in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace iTunesLib
{
    public class iTunesApp
    {
        private readonly Collection sources = new Collection();
        private int lastID;

        public iTunesApp()
        {
            string file = Environment.GetEnvironmentVariable("ITUNES_LIBRARY");
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            XmlDocument document = new XmlDocument();
            document.Load(file);

            foreach (XmlElement sourceElement in document.DocumentElement.SelectNodes("source"))
            {
                ITSourceKind kind = (ITSourceKind)Enum.Parse(typeof(ITSourceKind), sourceElement.GetAttribute("kind"));
                Source source = kind == ITSourceKind.ITSourceKindIPod ? new IPodSource() : new Source();
                source.Init(this, sourceElement.GetAttribute("name"), kind);
                sources.Add(source);

                foreach (XmlElement playlistElement in sourceElement.SelectNodes("playlist"))
                {
                    Playlist playlist = source.AddPlaylist(playlistElement.GetAttribute("name"), (ITPlaylistKind)Enum.Parse(typeof(ITPlaylistKind), playlistElement.GetAttribute("kind")));
                    foreach (XmlElement trackElement in playlistElement.SelectNodes("track"))
                    {
                        // A user playlist names its tracks by their position in the library playlist.
                        if (trackElement.HasAttribute("ref"))
                        {
                            playlist.Tracks.Add(source.Library.Tracks[int.Parse(trackElement.GetAttribute("ref")) - 1]);
                        }
                        else
                        {
                            playlist.Add(Track.Load(trackElement, folder));
                        }
                    }
                }
            }
        }

        internal int NextID()
        {
            return ++lastID;
        }

        public IITSourceCollection Sources
        {
            get { return sources; }
        }

        public IITLibraryPlaylist LibraryPlaylist
        {
            get
            {
                foreach (Source source in sources)
                {
                    if (source.Kind == ITSourceKind.ITSourceKindLibrary)
                    {
                        return source.Library;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Only tracks are found here. iTunes also returns a source or a playlist when the lower
        /// IDs are zero, but this stub returns null for those.
        /// </summary>
        public IITObject GetITObjectByID(int sourceID, int playlistID, int trackID, int databaseID)
        {
            foreach (Source source in sources)
            {
                foreach (Playlist playlist in source.Playlists)
                {
                    foreach (Track track in playlist.Tracks)
                    {
                        if (source.sourceID == sourceID && playlist.playlistID == playlistID && track.trackID == trackID && track.TrackDatabaseID == databaseID)
                        {
                            return track;
                        }
                    }
                }
            }
            return null;
        }
    }

    internal class Collection : List<object>, IITSourceCollection, IITPlaylistCollection, IITTrackCollection
    {
    }

    internal class OperationStatus : IITOperationStatus
    {
        public bool InProgress
        {
            // Always false, because the stub's adds finish before they return; in iTunes an add
            // can still be running when the call returns.
            get { return false; }
        }
    }

    internal class Source : IITSource
    {
        private readonly Collection playlists = new Collection();
        private int lastTrackID;

        internal iTunesApp App { get; private set; }
        internal LibraryPlaylist Library { get; private set; }
        public string Name { get; private set; }
        public ITSourceKind Kind { get; private set; }
        public int sourceID { get; private set; }
        public int playlistID { get { return 0; } }
        public int trackID { get { return 0; } }
        public int TrackDatabaseID { get { return 0; } }

        public IITPlaylistCollection Playlists
        {
            get { return playlists; }
        }

        internal void Init(iTunesApp app, string name, ITSourceKind kind)
        {
            App = app;
            Name = name;
            Kind = kind;
            sourceID = app.NextID();
        }

        internal Playlist AddPlaylist(string name, ITPlaylistKind kind)
        {
            Playlist playlist = kind == ITPlaylistKind.ITPlaylistKindLibrary ? new LibraryPlaylist() : new Playlist();
            playlist.Init(this, name, kind);
            if (Library == null && playlist is LibraryPlaylist)
            {
                Library = (LibraryPlaylist)playlist;
            }
            playlists.Add(playlist);
            return playlist;
        }

        internal int NextTrackID()
        {
            return ++lastTrackID;
        }
    }

    internal class IPodSource : Source, IITIPodSource
    {
    }

    internal class Playlist : IITPlaylist
    {
        private readonly Collection tracks = new Collection();

        internal Source Source { get; private set; }
        public string Name { get; private set; }
        public ITPlaylistKind Kind { get; private set; }
        public int sourceID { get { return Source.sourceID; } }
        public int playlistID { get; private set; }
        public int trackID { get { return 0; } }
        public int TrackDatabaseID { get { return 0; } }

        internal Collection Tracks
        {
            get { return tracks; }
        }

        IITTrackCollection IITPlaylist.Tracks
        {
            get { return tracks; }
        }

        internal void Init(Source source, string name, ITPlaylistKind kind)
        {
            Source = source;
            Name = name;
            Kind = kind;
            playlistID = source.App.NextID();
        }

        /// <summary>
        /// Makes the track one of this playlist's source, with its own IDs, and lists it here.
        /// </summary>
        internal Track Add(Track track)
        {
            track.Join(this);
            tracks.Add(track);
            return track;
        }

        public IITTrackCollection Search(string searchText, ITPlaylistSearchField searchFields)
        {
            Collection found = new Collection();
            foreach (Track track in tracks)
            {
                if (track.Name != null && track.Name.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    found.Add(track);
                }
            }
            return found.Count == 0 ? null : found;
        }
    }

    internal class LibraryPlaylist : Playlist, IITLibraryPlaylist
    {
        /// <summary>
        /// iTunes reads the file's tags; this stub never opens the file. The name is the file name
        /// without its extension, and every other field stays empty.
        /// </summary>
        public IITOperationStatus AddFile(string filePath)
        {
            Track track = new Track();
            track.Name = Path.GetFileNameWithoutExtension(filePath.Replace('\\', Path.DirectorySeparatorChar));
            track.Location = filePath;
            Add(track);
            return new OperationStatus();
        }

        public IITOperationStatus AddFiles(ref object filePaths)
        {
            foreach (string filePath in (string[])filePaths)
            {
                AddFile(filePath);
            }
            return new OperationStatus();
        }

        public IITTrack AddTrack(ref object iTrackToAdd)
        {
            return Add(((Track)iTrackToAdd).Copy());
        }
    }

    internal class Track : IITFileOrCDTrack
    {
        private Source source;

        public Track()
        {
            Kind = ITTrackKind.ITTrackKindFile;
        }

        public int sourceID { get { return source.sourceID; } }
        public int playlistID { get; private set; }
        public int trackID { get; private set; }
        public int TrackDatabaseID { get; private set; }
        public string Name { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public ITTrackKind Kind { get; set; }
        public int TrackNumber { get; set; }
        public int PlayedCount { get; set; }
        public int Rating { get; set; }
        public DateTime PlayedDate { get; set; }
        public string Location { get; set; }
        public string AlbumArtist { get; set; }
        public string Composer { get; set; }
        public int DiscNumber { get; set; }
        public string Time { get; set; }
        public int Year { get; set; }
        public string Genre { get; set; }
        public string KindAsString { get; set; }
        public int Size { get; set; }
        public int BitRate { get; set; }
        public int BPM { get; set; }
        public bool Compilation { get; set; }

        /// <summary>
        /// Each attribute of the element sets the property of its name; a location is taken
        /// relative to the library file's folder.
        /// </summary>
        internal static Track Load(XmlElement element, string folder)
        {
            Track track = new Track();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                PropertyInfo property = typeof(Track).GetProperty(attribute.Name);
                object value = property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, attribute.Value) : Convert.ChangeType(attribute.Value, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(track, value, null);
            }
            if (track.Location != null)
            {
                track.Location = Path.Combine(folder, track.Location);
            }
            return track;
        }

        internal void Join(Playlist playlist)
        {
            source = playlist.Source;
            playlistID = playlist.playlistID;
            trackID = source.NextTrackID();
            TrackDatabaseID = source.App.NextID();
        }

        internal Track Copy()
        {
            return (Track)MemberwiseClone();
        }

        /// <summary>
        /// Removes the track from every playlist of its source.
        /// </summary>
        public void Delete()
        {
            foreach (Playlist playlist in source.Playlists)
            {
                playlist.Tracks.Remove(this);
            }
        }
    }
}
