/*
 * Keeps one shared list of FastIPodReader objects, one per iTunesDB file found on a ready
 * removable drive. Instance creates the manager on first use and runs Init once. Init first drops
 * readers whose database file has gone, then scans the drives and adds a reader for each new
 * database path, reading its database before storing it. GetIPodReader then finds a stored reader
 * by playlist name.
 */
namespace telbeRex
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Holds references to all Ipods connected to the local machine.
    /// It only makes sense to have on iPod Reader class per machin.
    /// </summary>
    sealed class FastIPodReaderManager
    {
        /// <summary>
        /// Set once by Instance and kept for the life of the process.
        /// </summary>
        private static FastIPodReaderManager instance;
        /// <summary>
        /// Readers found so far, in discovery order; Init prunes this list and adds to it, one
        /// entry per database full path.
        /// </summary>
        private List<FastIPodReader> readers = new List<FastIPodReader>();

        private FastIPodReaderManager()
        {
        }

        public static FastIPodReaderManager Instance()
        {
            if (instance == null) {
                instance = new FastIPodReaderManager();
                // Init runs automatically only here, at creation; later calls to Instance return
                // the same list without rescanning.
                instance.Init();
            }

            return instance;
        }

        public void Init()
        {
            DriveInfo[] drives = DriveInfo.GetDrives();


            // Indexes are collected first and removed afterwards, so removals do not disturb the
            // loop over readers.
            List<int> indexesToDelete = new List<int>();
            List<string> iPodLocations = new List<string>();

            // lets verify that our iPodReaders are still there
            for (int i = 0; i < readers.Count; ++i) {
                try {
                    // If this check throws, the reader is neither removed nor recorded as known;
                    // FindIPodReader below still stops a second reader being added for its path.
                    if (!File.Exists(readers[i].IpodDatabaseName.FullName)) {
                        indexesToDelete.Add(i);
                    } else {
                        iPodLocations.Add(readers[i].IpodDatabaseName.FullName);
                    }
                }
                catch {
                    
                }
            }

            // Removing from the highest index down keeps the remaining indexes valid; removing
            // index 1 first would shift index 3 to 2.
            indexesToDelete.Reverse();
            foreach (int rem in indexesToDelete) {
                readers.RemoveAt(rem);
            }


            foreach (DriveInfo drive in drives) {
                if (drive.DriveType == DriveType.Removable && drive.IsReady == true) {
                    // Drive.Name ends with a separator, so a drive E:\ gives
                    // E:\iPod_Control\iTunes\iTunesDB.
                    string possDbLocation = drive.Name + "iPod_Control\\iTunes\\iTunesDB";
                    if (File.Exists(possDbLocation)) {
                        // if we don't know about this iPod
                        if (!iPodLocations.Contains(possDbLocation)) {
                            
                            string driveLetter = drive.Name;
                            string location = possDbLocation;
                            if (!FindIPodReader(location)) {
                                FastIPodReader reader = new FastIPodReader();
                                reader.IPodDriveLetter = driveLetter;
                                reader.IpodDatabaseName = new FileInfo(location);
                                // The database is read before the reader is added, so an exception
                                // here leaves the list unchanged.
                                reader.ReadDatabase(true);
                                reader.PlayCountMgr.IPodDriveLetter = driveLetter;
                                readers.Add(reader);
                            }
                        }
					}
				}
			}
		}

        private bool FindIPodReader(string location) {
            foreach (FastIPodReader reader in readers) {
                if (reader.IpodDatabaseName.FullName == location) {
                    return true;
                }
            }

            return false;
        }

        public FastIPodReader GetIPodReader(string libraryName) {
            foreach (FastIPodReader reader in readers) {
                // Returns the first match in discovery order, or null when no reader has a
                // playlist by that name.
                if (reader.PlayLists.Contains(libraryName)) {
                    return reader;
                }
            }

            return null;
        }
	}
}
