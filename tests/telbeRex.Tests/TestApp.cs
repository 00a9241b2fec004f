/*
 * Builds a fresh working folder, library XML and default settings, then constructs the main
 * window, and gives tests reflective access to that window's private grids, combo boxes and
 * buttons. PlaceIPod writes a small binary database for a device into that folder and adds a
 * reader for it to FastIPodReaderManager's private list, which Start empties. So Start must run
 * before PlaceIPod. Answers runs an action while a timer looks for modal dialogs and answers them
 * one per tick from a queue. Folder, the current directory, the environment variable, the settings
 * and the reader list are process-wide, which is why the assembly turns off parallel tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using iTunesLib;
using telbeRex.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace telbeRex.Tests
{
    /// <summary>
    /// Starts telbeRex as Program does, on a library file and a folder of its own, and reaches into
    /// its window the way a user would.
    /// </summary>
    static class TestApp
    {
        /// <summary>
        /// Library holds two tracks named A with the same artist, album and number at different
        /// locations, and a B whose missing.mp3 Start never writes. Shared has no tracks. Pod
        /// repeats A and C with other counts, ratings and played dates, and adds D, found nowhere
        /// else.
        /// </summary>
        internal const string Library = @"<library>
  <source name='Library' kind='ITSourceKindLibrary'>
    <playlist name='Library' kind='ITPlaylistKindLibrary'>
      <track Name='A' Artist='X' Album='P' TrackNumber='1' PlayedCount='1' Rating='40' PlayedDate='2026-01-01' Location='a.mp3'/>
      <track Name='B' Artist='X' Album='P' TrackNumber='2' Location='missing.mp3'/>
      <track Name='A' Artist='X' Album='P' TrackNumber='1' Location='a2.mp3'/>
      <track Name='C' Artist='Y' Album='Q' TrackNumber='3' Rating='60' PlayedDate='2026-03-01' Location='c.mp3'/>
    </playlist>
    <playlist name='Mix' kind='ITPlaylistKindUser'><track ref='4'/></playlist>
  </source>
  <source name='Shared' kind='ITSourceKindSharedLibrary'>
    <playlist name='Shared' kind='ITPlaylistKindLibrary'/>
  </source>
  <source name='Pod' kind='ITSourceKindIPod'>
    <playlist name='Pod' kind='ITPlaylistKindLibrary'>
      <track Name='A' Artist='X' Album='P' TrackNumber='1' PlayedCount='5' Rating='80' PlayedDate='2026-02-01'/>
      <track Name='C' Artist='Y' Album='Q' TrackNumber='3' Rating='90' PlayedDate='2026-01-15'/>
      <track Name='D' Artist='Z' Album='R' TrackNumber='4' Rating='20' PlayedDate='2026-05-01'/>
    </playlist>
  </source>
</library>";

        /// <summary>
        /// Null until the first Start; each Start replaces it with a new folder.
        /// </summary>
        internal static string Folder;

        /// <summary>
        /// Makes the main window as Program.Main does, with default settings, no iPod reader, and
        /// the library's files in a new working folder.
        /// </summary>
        internal static telbeRexMainForm Start(string library = Library)
        {
            // The "N" format gives 32 hex digits without hyphens, so every Start gets an unused
            // folder; none is deleted here.
            Folder = Path.Combine(Path.GetTempPath(), "telbeRex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Relative paths, such as the Location values in the XML, now resolve against Folder.
            Environment.CurrentDirectory = Folder;
            foreach (string file in new[] { "a.mp3", "a2.mp3", "c.mp3" })
            {
                File.WriteAllText(Path.Combine(Folder, file), file);
            }
            File.WriteAllText(Path.Combine(Folder, "library.xml"), library);
            // Set before the window is built at the end of Start.
            Environment.SetEnvironmentVariable("ITUNES_LIBRARY", Path.Combine(Folder, "library.xml"));
            // Mono's Settings.Reset keeps what an earlier test saved, so each default is set here.
            foreach (SettingsProperty property in Settings.Default.Properties)
            {
                // Each default is stored as an invariant string and converted to the property's
                // type, so a bool default "False" becomes false. A default that is not a string
                // would fail this cast.
                Settings.Default[property.Name] = TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
            }
            // Comes after the loop, so this override wins over the default just set.
            Settings.Default.CheckUpgrade = false;
            // The manager is reached through Instance, so readers added by an earlier test's
            // PlaceIPod are still in its list until cleared.
            Readers().Clear();
            return new telbeRexMainForm();
        }

        /// <summary>
        /// Shows the window; its load asks about registration, and the answer is No.
        /// </summary>
        internal static telbeRexMainForm Show(telbeRexMainForm form)
        {
            // The single step "No" presses the No button of the first modal dialog, and Run fails
            // the test if that dialog never appears.
            Answers.Run(form.Show, "No");
            return form;
        }

        internal static T Field<T>(object owner, string name)
        {
            // Finds only fields declared on the runtime type itself. A wrong name gives a
            // NullReferenceException, and a wrong T gives an InvalidCastException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        internal static telbeRexGridControl Grid(telbeRexMainForm form, bool upper)
        {
            return Field<telbeRexGridControl>(form, upper ? "upperGrid" : "lowerGrid");
        }

        internal static DataGridView View(telbeRexGridControl grid)
        {
            return Field<DataGridView>(grid, "telbeRexDataGridView");
        }

        internal static void Choose(telbeRexGridControl grid, string comboBox, string item)
        {
            ComboBox box = Field<ComboBox>(grid, comboBox);
            // An item not in the list gives index -1, which clears the selection instead of
            // failing.
            box.SelectedIndex = box.Items.IndexOf(item);
        }

        internal static void Click(telbeRexGridControl grid, string button)
        {
            Field<Button>(grid, button).PerformClick();
        }

        internal static List<string> Names(DataGridView view)
        {
            List<string> names = new List<string>();
            foreach (DataGridViewRow row in view.Rows)
            {
                // Cells are read as strings, so a row with no value adds null.
                names.Add((string)row.Cells["Name"].Value);
            }
            return names;
        }

        internal static void Select(DataGridView view, params string[] names)
        {
            view.ClearSelection();
            foreach (DataGridViewRow row in view.Rows)
            {
                // Every row whose name is listed is selected, so passing "A" selects both A rows;
                // names not present select nothing.
                row.Selected = Array.IndexOf(names, (string)row.Cells["Name"].Value) >= 0;
            }
        }

        internal static IITSource Source(telbeRexMainForm form, string name)
        {
            foreach (IITSource source in form.iTApp.Sources)
            {
                // The first source with the name wins; with no match Source returns null, which
                // Tracks then passes on.
                if (source.Name == name)
                {
                    return source;
                }
            }
            return null;
        }

        internal static List<IITFileOrCDTrack> Tracks(telbeRexMainForm form, string sourceName)
        {
            List<IITFileOrCDTrack> tracks = new List<IITFileOrCDTrack>();
            // Goes through the upper grid's GetLibraryPlayList, and the foreach casts each track,
            // so a track of another kind throws.
            foreach (IITFileOrCDTrack track in Grid(form, true).GetLibraryPlayList(Source(form, sourceName)).Tracks)
            {
                tracks.Add(track);
            }
            return tracks;
        }

        internal static List<FastIPodReader> Readers()
        {
            // The same list object the manager holds, so Clear and Add change the manager's own
            // state.
            return Field<List<FastIPodReader>>(FastIPodReaderManager.Instance(), "readers");
        }

        /// <summary>
        /// Stands in for the detection of an iPod's drive, which Mono never reports: writes the
        /// iPod's iTunesDB (its name as the master playlist, one file per track, in the order of
        /// the library) in a folder of its own and makes and places the reader as Init does.
        /// </summary>
        internal static FastIPodReader PlaceIPod(string name, params string[] files)
        {
            // The trailing separator makes the folder look like a drive root.
            string drive = Path.Combine(Folder, name) + Path.DirectorySeparatorChar;
            string music = Path.Combine(drive, "iPod_Control", "Music");
            Directory.CreateDirectory(music);
            Directory.CreateDirectory(Path.Combine(drive, "iPod_Control", "iTunes"));
            byte[] tracks = new byte[0];
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllText(Path.Combine(music, files[i]), files[i]);
                // For index i, the record carries the field values 1 and 100 + i and one type-2
                // string with the colon-separated path. "a.mp3" first thus gives 100 and
                // ":iPod_Control:Music:a.mp3".
                tracks = Join(tracks, Record("mhit", 24, null, new[] { 1, 100 + i }, Mhod(2, ":iPod_Control:Music:" + files[i])));
            }
            // The track list's count slot holds the number of tracks instead of a total length.
            byte[] trackList = Record("mhsd", 16, null, new[] { 1 }, Record("mhlt", 12, files.Length, new int[0], tracks));
            // A single playlist whose type-1 string is the device name, with a list count of 1.
            byte[] playlists = Record("mhsd", 16, null, new[] { 2 }, Record("mhlp", 12, 1, new int[0], Record("mhyp", 48, null, new[] { 1 }, Mhod(1, name))));
            FileInfo database = new FileInfo(Path.Combine(drive, "iPod_Control", "iTunes", "iTunesDB"));
            File.WriteAllBytes(database.FullName, Record("mhbd", 108, null, new[] { 0, 25 }, Join(trackList, playlists)));

            FastIPodReader reader = new FastIPodReader();
            reader.IPodDriveLetter = drive;
            reader.IpodDatabaseName = database;
            // Drive and database are set before this call reads the file just written.
            reader.ReadDatabase(true);
            // The play-count manager is given the drive separately from the reader.
            reader.PlayCountMgr.IPodDriveLetter = drive;
            Readers().Add(reader);
            return reader;
        }

        private static byte[] Mhod(int type, string text)
        {
            // UTF-16 little-endian, two bytes per character here, so "a.mp3" gives 10 bytes; that
            // length goes in the fifth field.
            byte[] bytes = Encoding.Unicode.GetBytes(text);
            // 12 fixed bytes plus five fields make 32, so 8 zero bytes pad the header to 40.
            return Record("mhod", 40, null, new[] { type, 0, 0, 0, bytes.Length }, bytes);
        }

        /// <summary>
        /// An iTunesDB record: signature, header length, then the total length (or a count),
        /// the other fields, zeros up to the header length, and the body.
        /// </summary>
        private static byte[] Record(string signature, int headerLength, int? count, int[] fields, byte[] body)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Four ASCII bytes, then little-endian ints from BinaryWriter.
            writer.Write(Encoding.ASCII.GetBytes(signature));
            writer.Write(headerLength);
            // With no count, the total length is written; the string record for "Pod" is 40 + 6 =
            // 46.
            writer.Write(count ?? headerLength + body.Length);
            foreach (int field in fields)
            {
                writer.Write(field);
            }
            // The padding is headerLength − 12 − 4 × fields. A track record gets 24 − 12 − 8 = 4
            // zeros, and a negative size would throw.
            writer.Write(new byte[headerLength - 12 - 4 * fields.Length]);
            writer.Write(body);
            return stream.ToArray();
        }

        private static byte[] Join(byte[] first, byte[] second)
        {
            byte[] joined = new byte[first.Length + second.Length];
            first.CopyTo(joined, 0);
            second.CopyTo(joined, first.Length);
            return joined;
        }
    }

    /// <summary>
    /// Answers the modal dialogs that an action opens, in turn: a string presses the button of that
    /// text in the topmost dialog, an Action fills it. The texts of the message boxes are kept.
    /// </summary>
    class Answers
    {
        /// <summary>
        /// Consumed in order, one step per dialog answered.
        /// </summary>
        private readonly Queue<object> steps;
        private readonly List<string> texts = new List<string>();
        /// <summary>
        /// Message boxes already recorded, so one still open on a later tick is not recorded or
        /// answered twice; dialogs without message text are never added.
        /// </summary>
        private readonly List<Form> answered = new List<Form>();

        private Answers(object[] steps)
        {
            this.steps = new Queue<object>(steps);
        }

        internal static List<string> Run(Action action, params object[] steps)
        {
            Answers answers = new Answers(steps);
            // A Windows Forms timer ticks on the UI thread only while messages are pumped, as a
            // modal dialog's loop does, and it is disposed once the action returns.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += answers.Tick;
                timer.Start();
                action();
            }
            Assert.True(answers.steps.Count == 0, "Dialogs not shown: " + answers.steps.Count + "; seen: " + string.Join(" | ", answers.texts));
            return answers.texts;
        }

        private void Tick(object sender, EventArgs e)
        {
            Form top = null;
            // The loop runs over a copy, and the last visible modal form is taken as the topmost.
            foreach (Form form in new ArrayList(Application.OpenForms))
            {
                if (form.Modal && form.Visible)
                {
                    top = form;
                }
            }
            if (top == null || answered.Contains(top))
            {
                return;
            }
            // Only forms with a private msgbox_text field have their text recorded.
            FieldInfo text = top.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (text != null)
            {
                answered.Add(top);
                texts.Add((string)text.GetValue(top));
            }
            // With the queue empty the step is null, no button text equals it, and the dialog is
            // closed below.
            object step = steps.Count > 0 ? steps.Dequeue() : null;
            // An Action<Form> only fills the dialog; it presses nothing and leaves the dialog
            // open.
            if (step is Action<Form>)
            {
                ((Action<Form>)step)(top);
                return;
            }
            foreach (Control control in top.Controls)
            {
                if (control is Button && control.Text == (string)step)
                {
                    // Posted, so that a dialog the click opens is answered by a later tick.
                    top.BeginInvoke(new Action(((Button)control).PerformClick));
                    return;
                }
            }
            // When no button's text matches the step, the dialog is simply closed.
            top.Close();
        }
    }
}
