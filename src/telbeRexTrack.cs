/*
 * Wraps one iTunes COM track and exposes its fields as properties. Each getter reads straight from
 * the COM object on every access. A COMException is turned into a fallback: null for text, 0 for
 * numbers, false for Compilation and DateTime.MinValue for PlayedDate. Callers cannot tell a
 * fallback from a real empty or zero value, and any other exception still propagates.
 */
using System;
using System.Runtime.InteropServices;

namespace telbeRex
{
    class telbeRexTrack
    {
        /// <summary>
        /// Every property calls through this reference, so each read reflects the track's state in
        /// iTunes at that moment.
        /// </summary>
        private iTunesLib.IITFileOrCDTrack iTrack;

        /// <summary>
        /// The argument is not checked for null; a null makes every getter throw
        /// NullReferenceException, which the COMException catches do not handle.
        /// </summary>
        public telbeRexTrack(iTunesLib.IITFileOrCDTrack iTrack)
        {
            this.iTrack = iTrack;
        }

        public string Name
        {
            get 
            {
                try
                {
                    return iTrack.Name;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public string Artist
        {
            get 
            {
                try
                {
                    return iTrack.Artist;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public string AlbumArtist
        {
            get 
            {
                try
                {
                    return iTrack.AlbumArtist;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public string Composer
        {
            get
            {
                try
                {
                    return iTrack.Composer;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public string Album
        {
            get
            {
                try
                {
                    return iTrack.Album;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }
        
        public int DiscNumber
        {
            get
            {
                try
                {
                    return iTrack.DiscNumber;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public int TrackNumber
        {
            get
            {
                try
                {
                    return iTrack.TrackNumber;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public string Time
        {
            get
            {
                try
                {
                    return iTrack.Time;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        public int Year
        {
            get
            {
                try
                {
                    return iTrack.Year;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public string Genre
        {
            get
            {
                try
                {
                    return iTrack.Genre;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reads KindAsString, so the result is the text form of the kind rather than a numeric
        /// code.
        /// </summary>
        public string Kind
        {
            get
            {
                try
                {
                    return iTrack.KindAsString;
                }
                catch (COMException)
                {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// MinValue marks a failed read. Passing it to UtilHelper.Diff gives a gap of some seven
        /// hundred thousand days rather than an error.
        /// </summary>
        public DateTime PlayedDate
        {
            get
            {
                try
                {
                    return iTrack.PlayedDate;
                }
                catch (COMException)
                {
                    return DateTime.MinValue;
                }
            }
        }
        
        public int Rating
        {
            get
            {
                try
                {
                    // Integer division truncates, so 100 gives 5, 60 gives 3 and 50 gives 2.
                    return iTrack.Rating / 20;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public int PlayedCount
        {
            get
            {
                try
                {
                    return iTrack.PlayedCount;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Converts bytes to megabytes by dividing by 1024 twice, then truncates rather than rounds
        /// to two decimals. Example: 3,000,000 bytes gives 2.861..., then 286 hundredths, then
        /// 2.86.
        /// </summary>
        public double SizeMB
        {
            get
            {
                try
                {
                    double size = iTrack.Size;
                    size = size / 1024;
                    size = size / 1024;

                    int hundredths = (int)(size * 100);

                    size = hundredths / 100.0;

                    return size;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public int BitRate
        {
            get
            {
                try
                {
                    return iTrack.BitRate;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public int BPM
        {
            get
            {
                try
                {
                    return iTrack.BPM;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public bool Compilation
        {
            get
            {
                try
                {
                    return iTrack.Compilation;
                }
                catch (COMException)
                {
                    return false;
                }
            }
        }
        
        /// <summary>
        /// This and TrackID both fall back to 0, so 0 cannot separate a failed read from either id.
        /// </summary>
        public int TrackDatabaseID
        {
            get
            {
                try
                {
                    return iTrack.TrackDatabaseID;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        public int TrackID
        {
            get
            {
                try
                {
                    return iTrack.trackID;
                }
                catch (COMException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// A method rather than a property, with the same fallback: null when the COM call fails.
        /// </summary>
        public String GetLocation()
        {
            try
            {
                return iTrack.Location;
            }
            catch (COMException)
            {
                return null;
            }
        }
    }
}
