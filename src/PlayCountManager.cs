/*
 * Keeps a map from track id to play count and stores it as XML in a local copy of the device's
 * playCounts.xml, named after the iPod. Reads and saves both resolve the file through
 * GetPlayCountsFileName, so IPodDriveLetter and IPodName must be set first. The device file is
 * read only to seed the local copy.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace telbeRex
{
    class PlayCountManager
    {
        private string iPodDriveLetter;
        private string iPodName;
        private Dictionary<int, int> playCounts = new Dictionary<int, int>();

        public string IPodDriveLetter
        {
            get { return this.iPodDriveLetter; }
            set { this.iPodDriveLetter = value; }
        }

        internal string IPodName
        {
            set { this.iPodName = value; }
        }

        /// <summary>
        /// Only positive counts are loaded, so a file holding nothing but zero counts still reports
        /// false.
        /// </summary>
        public bool HavePlayCountsBeenRead()
        {
            if (playCounts != null && playCounts.Count != 0)
                return true;

            return false;
        }

        /// <summary>
        /// Example: with IPodName Pod, the result is CurrentDirectory\Pod playCounts.xml. The
        /// device file is copied only while that local file is missing, so later saves never write
        /// to the device.
        /// </summary>
        private string GetPlayCountsFileName()
        {
            string topLevelFolder = iPodDriveLetter + "iPod_Control\\iTunes\\";
            const string fileName = "playCounts.xml";

            String playCountsFile = topLevelFolder + fileName;
            String renamedPlayCountsFile = System.Environment.CurrentDirectory + "\\" + iPodName + " " + fileName;

            if (File.Exists(renamedPlayCountsFile) == false && File.Exists(playCountsFile) == true)
                File.Copy(playCountsFile, renamedPlayCountsFile, true);

            return renamedPlayCountsFile;
        }

        public void ReadPlayCounts()
        {
            try
            {
                // A missing file leaves the map as it is; entries already held stay, and ids found
                // in the file are overwritten.
                XmlReader xRead = XmlReader.Create(GetPlayCountsFileName());

                int id = 0, playCount = 0;

                while (xRead.Read())
                {
                    if (xRead.NodeType == XmlNodeType.Element)
                    {
                        if (xRead.Name == "ID")
                            id = xRead.ReadElementContentAsInt();
                        // This is not an else, because ReadElementContentAsInt leaves the reader
                        // on the node after ID, and that can be the Count element itself. Each
                        // count pairs with the last ID read, and counts of zero or less are
                        // dropped.
                        if (xRead.Name == "Count")
                        {
                            playCount = xRead.ReadElementContentAsInt();

                            if (playCount > 0)
                                AddPlayCount(id, playCount);                            
                        }
                    }
                }

                xRead.Close();
            }
            catch (System.IO.FileNotFoundException)
            { }
        }

        public void SavePlayCounts()
        {
            XmlWriterSettings topLevel = new XmlWriterSettings();
            topLevel.NewLineOnAttributes = true;
            topLevel.Indent = true;

            XmlWriter xWrite;

            xWrite = XmlWriter.Create(GetPlayCountsFileName(), topLevel);

            xWrite.WriteStartDocument();

            xWrite.WriteStartElement("telbeRexPlayCounts");

            int count = 0;

            foreach (int iPodId in playCounts.Keys)
            {
                count = 0;

                if (playCounts.TryGetValue(iPodId, out count))
                {
                    xWrite.WriteStartElement("PlayCount");
                    xWrite.WriteElementString("ID", iPodId.ToString());
                    xWrite.WriteElementString("Count", count.ToString());
                    xWrite.WriteEndElement();
                }
            }

            xWrite.WriteEndElement();
            xWrite.WriteEndDocument();
            xWrite.Flush();
            xWrite.Close();
        }

        public void AddPlayCount(int iPodId, int count)
        {
            if (playCounts == null)
                playCounts = new Dictionary<int, int>();

            // Any stored count is removed first, zero included; -1 means the id is absent.
            if (GetPlayCount(iPodId) >= 0)
                playCounts.Remove(iPodId);

            playCounts.Add(iPodId, count);
        }

        public int GetPlayCount(int iTunesId)
        {
            int count;

            if (playCounts.TryGetValue(iTunesId, out count))
                return count;

            return -1;
        }
    }
}
