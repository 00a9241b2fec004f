/*
 * Reads an iPod database file as nested binary records, each tagged with four characters.
 * Depending on the mode, it builds either a map from track id to a full path on the device, or a
 * list of playlist names. ReadDatabase opens the file exclusively, checks the mhbd header and
 * walks the mhsd sections. Track sections go through ReadTrack and playlist sections through
 * ReadPlayList, and both hand string records to ReadMHOD, which writes into the shared map or
 * list. Each reader starts at the position left by the one before and seeks past its record using
 * lengths stored in that record.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace telbeRex
{
    class FastIPodReader
    {
        /// <summary>
        /// Tag length in bytes; each reader subtracts it from the position after the tag to get the
        /// record start, from which stored lengths are measured.
        /// </summary>
        private const int In4Char = 4;
        private const string SignatureDB = "mhbd";
        private const string SignatureDS = "mhsd";
        private const string SignatureTL = "mhlt";
        private const string SignatureTLPL = "mhlp";
        private const string SignatureTLPLTracks = "mhyp";
        private const string SignatureTI = "mhit";
        private const string SignatureMHOD = "mhod";

        private List<string> playLists = new List<string>();
        private FileInfo ipodDatabaseName;
        private FileStream iPodFileStream;
        private BinaryReader iPodDatabase;
        private PlayCountManager playCountMgr = new PlayCountManager();
        /// <summary>
        /// Prefixed as-is to every stored path, so it must already carry the separator that path
        /// needs; null adds nothing to the concatenation.
        /// </summary>
        private string iPodDriveLetter;
        /// <summary>
        /// Null until the first ReadDatabase, which then clears it on every call, including
        /// playlist reads that never refill it.
        /// </summary>
        private Dictionary<int, string> locationHash;

        public string IPodDriveLetter
        {
            get { return this.iPodDriveLetter; }
            set { this.iPodDriveLetter = value; }
        }

        public long Count
        {
            // Gives 0 before any read and after a playlist read, since that read clears the map
            // but skips track sections.
            get { return (locationHash == null) ? 0 : locationHash.Count; }
        }

        public List<string> PlayLists
        {
            get { return this.playLists; }
        }

        public PlayCountManager PlayCountMgr
        {
            get { return this.playCountMgr; }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Before a successful read there is no reader, stream or map to release.
                iPodDatabase?.Close();
                iPodFileStream?.Close();
                // We need to release/empty the following on disposing
                locationHash?.Clear();
                playLists.Clear();
            }
        }

        public FileInfo IpodDatabaseName
        {
            get { return ipodDatabaseName; }
            set { this.ipodDatabaseName = value; }
        }

        /// <summary>
        /// Returns the key the dictionary enumerates first, or 0 when it is empty. Dictionary order
        /// is not defined, so this need not be the lowest id or the first in the file. The map is
        /// null until a read, so a read must come first.
        /// </summary>
        internal int GetFirstTrackId()
        {
            int retVal = 0;

            foreach (int id in locationHash.Keys)
            {
                retVal = id;
                break;
            }

            return retVal;
        }

        /// <summary>
        /// An unknown id gives null, because TryGetValue sets the out value to null on a miss,
        /// replacing the empty-string start.
        /// </summary>
        internal string GetTrackLocation(int trackId)
        {
            string location = "";

            locationHash.TryGetValue(trackId, out location);

            return location;
        }

        /// <summary>
        /// Copies all keys on every call, so each lookup costs time proportional to Count.
        /// Positions follow dictionary enumeration order, and an index outside 0 to Count - 1
        /// throws IndexOutOfRangeException.
        /// </summary>
        internal int GetTrackLocationIndex(int index)
        {
            int[] keys = new int[locationHash.Keys.Count];

            locationHash.Keys.CopyTo(keys, 0);

            return keys[index];
        }

        /// <summary>
        /// FileShare.None keeps other handles out while the read runs. An open handle elsewhere
        /// makes Open throw rather than return false; false comes only from a missing file or an
        /// unreadable stream.
        /// </summary>
        private bool OpenIPodDatabase()
        {
            if (ipodDatabaseName != null && ipodDatabaseName.Exists)
            {
                iPodFileStream = IpodDatabaseName.Open(FileMode.Open, FileAccess.Read, FileShare.None);
                if (iPodFileStream.CanRead)
                {
                    iPodDatabase = new BinaryReader(iPodFileStream);
                    return true;
                }
                else
                {
                    Console.WriteLine("Could Note Read From Database");
                    return false;
                }
            }
            else
            {
                Console.WriteLine("Database Does not exist at given location");
                return false;
            }
        }

        private void CloseIPodDatabase()
        {
            iPodDatabase.Close();
        }

        internal bool ReadDatabase()
        {
            return ReadDatabase(false);
        }

        /// <summary>
        /// With init false, only track sections are parsed into locationHash. With init true, only
        /// playlist sections are parsed into playLists, and locationHash stays empty. A track read
        /// leaves playLists alone, so getting both takes the init call first, then the plain one.
        /// </summary>
        internal bool ReadDatabase(bool init)
        {
            if (locationHash == null)
                locationHash = new Dictionary<int, string>();
            else
                locationHash.Clear();

            if (init)
            {
                if (playLists == null)
                    playLists = new List<string>();
                else
                    playLists.Clear();
            }

            bool retVal = false;
            // A database that is missing or cannot be opened returns false.
            if (OpenIPodDatabase())
            {
                // A bad header skips the lists and returns false. The file is closed even when a
                // read throws, so its lock does not outlive the read.
                try
                {
                    if (ReadDatabaseHeader())
                        retVal = ReadLists(init);
                }
                finally
                {
                    CloseIPodDatabase();
                }
                return retVal;
            }
            else
            {
                return retVal;
            }
        }

        /// <summary>
        /// Layout used: tag at 0, header length at 4, an int at 8 and four bytes at 12 passed over,
        /// version at 16. Versions below 19 are rejected. The reads at later fixed offsets,
        /// including 20 bytes decoded as UTF-16 at 88, are discarded and only move the stream. The
        /// final seek to the header length puts the position on the first mhsd tag.
        /// </summary>
        private bool ReadDatabaseHeader()
        {
            //read signature
            string signature = new string(iPodDatabase.ReadChars(In4Char));

            if (signature != SignatureDB)
            {
                Console.WriteLine("FATAL ERROR - File is not an iPod database File");
                return false;
            }

            int db_header_length = iPodDatabase.ReadInt32();
            iPodDatabase.ReadInt32();
            iPodDatabase.BaseStream.Seek(4, SeekOrigin.Current);

            int itunesVersion = iPodDatabase.ReadInt32();
            if (itunesVersion < 19)
            {
                Console.WriteLine("Itunes version is not 7");
                return false;
            }
            iPodDatabase.BaseStream.Seek(24, SeekOrigin.Begin);
            iPodDatabase.ReadInt64();
            iPodDatabase.BaseStream.Seek(38, SeekOrigin.Begin);
            iPodDatabase.ReadInt64();
            iPodDatabase.BaseStream.Seek(72, SeekOrigin.Begin);
            iPodDatabase.ReadInt64();

            iPodDatabase.BaseStream.Seek(88, SeekOrigin.Begin);
            byte[] language = iPodDatabase.ReadBytes(20);
            UnicodeEncoding u = new UnicodeEncoding();
            u.GetString(language);

            iPodDatabase.BaseStream.Seek(db_header_length, SeekOrigin.Begin);
            return true;
        }

        /// <summary>
        /// The loop runs to the end of the file and stops at the first missing mhsd tag or the
        /// first false from a list reader. Sections of other types, or of the type the current mode
        /// skips, are passed over unread.
        /// </summary>
        private bool ReadLists(bool init)
        {
            bool retVal = true;
            while (retVal == true && iPodDatabase.BaseStream.Position < iPodDatabase.BaseStream.Length)
            {
                string signatureDS = new string(iPodDatabase.ReadChars(In4Char));

                if (signatureDS != SignatureDS)
                {
                    Console.WriteLine("mhsd header NOT FOUND");
                    retVal = false;
                    continue;
                }

                Console.WriteLine("mhsd Header found");
                // The header length and total length are both measured from the section start. For
                // example, a tag at 244 with header length 96 and total length 5000 gives nextDS
                // 340 and offset 5244.
                long offsetDS = (iPodDatabase.BaseStream.Position - In4Char);
                long nextDS = offsetDS + iPodDatabase.ReadInt32();
                long offset = offsetDS + iPodDatabase.ReadInt32();

                int listType = iPodDatabase.ReadInt32();

                iPodDatabase.BaseStream.Seek(nextDS, SeekOrigin.Begin);

                if (listType == 1 && init == false)
                {
                    retVal = ReadTrackList();
                }
                else
                {
                    if (listType == 2)
                        if (init)
                        {
                            retVal = ReadPlayLists();
                        }
                }
                // The jump to the section end happens whatever position the list reader stopped
                // at, so a short or partial parse does not shift later sections.
                iPodDatabase.BaseStream.Seek(offset, SeekOrigin.Begin);
            }

            return retVal;
        }

        /// <summary>
        /// The mhlt header holds its length, then the track count, and that many mhit records
        /// follow in sequence. The result is that of the last track only; zero tracks give true.
        /// </summary>
        private bool ReadTrackList()
        {
            bool retVal = true;
            string signatureTL = new string(iPodDatabase.ReadChars(In4Char));

            if (signatureTL == SignatureTL)
            {
                long offsetTL = (iPodDatabase.BaseStream.Position - In4Char);
                long nextTL = offsetTL + iPodDatabase.ReadInt32();
                int numTracks = iPodDatabase.ReadInt32();
                iPodDatabase.BaseStream.Seek(nextTL, SeekOrigin.Begin);

                for (int i = 1; i <= numTracks; i++)
                {
                    retVal = ReadTrack();
                }
            }
            else
            {
                retVal = false;
                Console.WriteLine("mhlt header NOT FOUND");
            }
            return retVal;
        }

        /// <summary>
        /// Same shape as ReadTrackList, but each ReadPlayList result is ignored, so only a missing
        /// mhlp tag gives false.
        /// </summary>
        private bool ReadPlayLists()
        {
            bool retVal = true;

            string signatureTLPL = new string(iPodDatabase.ReadChars(In4Char));

            if (signatureTLPL == SignatureTLPL)
            {
                long offsetTLPL = (iPodDatabase.BaseStream.Position - In4Char);
                long nextTLPL = offsetTLPL + iPodDatabase.ReadInt32();
                int numPL = iPodDatabase.ReadInt32();
                iPodDatabase.BaseStream.Seek(nextTLPL, SeekOrigin.Begin);

                for (int i = 1; i <= numPL; i++)
                {
                    ReadPlayList();
                }
            }
            else
            {
                retVal = false;
                Console.WriteLine("Error - mhlp not found");
            }

            return retVal;
        }

        /// <summary>
        /// The mhyp header holds its length, total length and item count; the fields after the
        /// count are discarded. String records are scanned from the header end until ReadMHOD
        /// stores a title, so each playlist adds at most one name.
        /// </summary>
        private bool ReadPlayList()
        {
            bool brk = true;

            string signatureTLPLIT = new string(iPodDatabase.ReadChars(In4Char));

            if (signatureTLPLIT == SignatureTLPLTracks)
            {
                long offsetTLPL = (iPodDatabase.BaseStream.Position - In4Char);
                long offsetTLPLEntry = offsetTLPL + iPodDatabase.ReadInt32();
                long nextTLPL = offsetTLPL + iPodDatabase.ReadInt32();
                int numInPL = iPodDatabase.ReadInt32();
                iPodDatabase.ReadInt32();
                iPodDatabase.ReadBoolean();
                iPodDatabase.BaseStream.Seek(7, SeekOrigin.Current);
                iPodDatabase.ReadInt64();
                iPodDatabase.ReadInt32();
                iPodDatabase.ReadInt16();
                iPodDatabase.ReadInt32();

                iPodDatabase.BaseStream.Seek(offsetTLPLEntry, SeekOrigin.Begin);
                for (int i = 1; i <= numInPL; i++)
                {
                    brk = ReadMHOD(-1);
                    if (brk)    //Break on first playlist... kinda hacky
                        break;
                }

                iPodDatabase.BaseStream.Seek(nextTLPL, SeekOrigin.Begin);
            }
            return brk;
        }

        private bool ReadPodcastList()
        {
            return true;
        }

        /// <summary>
        /// An mhit header holds its length, total length, string-record count and track id. Records
        /// are read until one location is stored, then the reader jumps to the record end, keeping
        /// at most one path per track. Returns false when no location was stored or the tag was
        /// missing.
        /// </summary>
        private bool ReadTrack()
        {
            bool retVal = true;
            string signatureTI = new string(iPodDatabase.ReadChars(In4Char));

            if (signatureTI == SignatureTI)
            {
                long offsetTI = (iPodDatabase.BaseStream.Position - In4Char);
                long offsetTIEntry = offsetTI + iPodDatabase.ReadInt32();
                long nextTI = offsetTI + iPodDatabase.ReadInt32();
                int numEntry = iPodDatabase.ReadInt32();

                int trackId = iPodDatabase.ReadInt32();

                iPodDatabase.BaseStream.Seek(offsetTIEntry, SeekOrigin.Begin);
                for (int i = 1; i <= numEntry; i++)
                {
                    retVal = ReadMHOD(trackId);
                    if (retVal)
                        break;
                }

                iPodDatabase.BaseStream.Seek(nextTI, SeekOrigin.Begin);
            }
            else
            {
                retVal = false;
                Console.WriteLine("mhit header NOT FOUND");
            }
            return retVal;
        }

        /// <summary>
        /// trackId -1 takes only Title records, as playlist names; any other id takes only Location
        /// records, stored under that id. Layout: total length at 8, type at 12, string byte length
        /// at 28, bytes from 40, decoded as UTF-16 little-endian. A negative length, or one past
        /// the end of the file, stores nothing. Returns true only when a string was stored.
        /// </summary>
        private bool ReadMHOD(int trackId)
        {
            bool retVal = false;
                                                                        //type1 = title(ipod displays)
            string type = new string(iPodDatabase.ReadChars(In4Char));  //type2 = filepath
            if (type == SignatureMHOD)                                   //type3 = album
            {                                                           //type4 = artist
                long offsetMHOD = (iPodDatabase.BaseStream.Position - In4Char);
                iPodDatabase.ReadInt32();
                long nextMHOD = offsetMHOD + iPodDatabase.ReadInt32();
                MHODType mhodType = (MHODType)iPodDatabase.ReadInt32();
                if ((mhodType == MHODType.Title && trackId == -1) || (mhodType == MHODType.Location && trackId != -1))
                {                   
                    iPodDatabase.BaseStream.Seek(12, SeekOrigin.Current);       
                    int stringLength = iPodDatabase.ReadInt32();               

                    iPodDatabase.BaseStream.Seek(offsetMHOD + 40, SeekOrigin.Begin);
                    long remaining = iPodDatabase.BaseStream.Length - iPodDatabase.BaseStream.Position;
                    if (stringLength >= 0 && stringLength <= remaining)
                    {
                        byte[] theString = iPodDatabase.ReadBytes(stringLength);

                        UnicodeEncoding u = new UnicodeEncoding();
                        string path = u.GetString(theString);
                        if ((mhodType == MHODType.Location && trackId != -1))
                        {
                            // Each ':' becomes '\', so with drive letter E: the string :A:B.mp3
                            // becomes E:\A\B.mp3.
                            string pathFinal = iPodDriveLetter + path.Replace(':', '\\');
                            retVal = true;
                            // A track id seen twice makes Add throw ArgumentException, which ends
                            // ReadDatabase after its finally block closes the file.
                            locationHash.Add(trackId, pathFinal);
                        }
                        if (mhodType == MHODType.Title && trackId == -1)
                        {
                            playLists.Add(path);
                            retVal = true;
                        }
                    }
                }
                iPodDatabase.BaseStream.Seek(nextMHOD, SeekOrigin.Begin);
            }

            return retVal;
        }
    }
}
