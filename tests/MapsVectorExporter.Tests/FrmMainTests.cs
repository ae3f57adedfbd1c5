/*
 * Drives FrmMain as a user would: it clicks the buttons, types into the filter box and reads back
 * what the list box shows. LoadedForm installs a Windows Forms synchronization context, shows the
 * form, clicks Load Maps and pumps messages until the list fills, so the later tests start from
 * the four stored maps. Test parallelization is switched off for the whole assembly, so these
 * tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalvaVan.Ccure.MapsVectorExporter.Tests
{
    /// <summary>
    /// The jobs through FrmMain as Program opens it, against the maps of stubs/maps.sql.
    /// </summary>
    public class FrmMainTests
    {
        [Fact]
        public void StartOpensTheMainWindowWithItsIconAndControls()
        {
            // Checks the title, the icon and the named controls without loading any data.
            using (var form = new FrmMain())
            {
                Assert.Equal("DalvaVan - MapsVector Exporter for CCURE9000", form.Text);
                Assert.NotNull(form.Icon);
                Assert.Equal("Load Maps", form.Controls["btnLoadList"].Text);
                Assert.Equal("Export Selected", form.Controls["btnExport"].Text);
                Assert.IsType<ListBox>(form.Controls["lstMapsVectors"]);
                Assert.IsType<TextBox>(form.Controls["txtFilter"]);
            }
        }

        [Fact]
        public void LoadMapsListsEveryStoredMapByName()
        {
            using (var form = LoadedForm())
            {
                // The names are expected in alphabetical order, matching the ORDER BY Name of the
                // query.
                Assert.Equal(new[] { "Floor 1/North", "Floor 2", "Lobby", "Parking" }, Shown(form));
            }
        }

        [Fact]
        public void FilterNarrowsByNameFromTwoCharactersAndAnEmptiedBoxShowsAll()
        {
            using (var form = LoadedForm())
            {
                // The mixed-case "fL" still matches both Floor maps, so the name match ignores
                // case.
                Type(form, "fL");
                Assert.Equal(new[] { "Floor 1/North", "Floor 2" }, Shown(form));
                // A single character leaves the previous filter in place instead of filtering by
                // "p".
                Type(form, "p");
                Assert.Equal(new[] { "Floor 1/North", "Floor 2" }, Shown(form));
                // Emptying the box brings back all four maps.
                Type(form, "");
                Assert.Equal(4, Shown(form).Length);
            }
        }

        [Fact]
        public void ExportSelectedWritesEachSelectedMapsStoredBytes()
        {
            // Deleting the directory first makes the file count at the end exact.
            string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exports");
            if (Directory.Exists(dirPath)) Directory.Delete(dirPath, true);
            using (var form = LoadedForm())
            {
                var listBox = (ListBox)form.Controls["lstMapsVectors"];
                // In the loaded order, indexes 0 and 2 are Floor 1/North and Lobby.
                listBox.SetSelected(0, true);
                listBox.SetSelected(2, true);
                bool messageClosed = false;
                // This WinForms timer ticks on the test thread. Each tick closes every open form
                // other than the main one and sets messageClosed, which the first assertion
                // requires.
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        box.Close();
                        messageClosed = true;
                    }
                };
                closer.Start();
                ((Button)form.Controls["btnExport"]).PerformClick();
                closer.Stop();

                Assert.True(messageClosed);
                // The slash in "Floor 1/North" is expected as an underscore in the file name, and
                // each file holds the stored bytes unchanged.
                Assert.Equal(new byte[] { 0x00, 0xFF, 0x0D, 0x0A }, File.ReadAllBytes(Path.Combine(dirPath, "Floor 1_North")));
                Assert.Equal(Encoding.ASCII.GetBytes("Lobby"), File.ReadAllBytes(Path.Combine(dirPath, "Lobby")));
                // Only the two selected maps are written.
                Assert.Equal(2, Directory.GetFiles(dirPath).Length);
            }
        }

        private static FrmMain LoadedForm()
        {
            // Application.Run would install this context; the click's await returns through it.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            var form = new FrmMain();
            form.Show();
            ((Button)form.Controls["btnLoadList"]).PerformClick();
            // Pumps messages for up to 500 × 20 ms, about ten seconds, so the awaited load can
            // finish and fill the list. The loop stops as soon as any item appears.
            for (int i = 0; i < 500 && Shown(form).Length == 0; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return form;
        }

        private static string[] Shown(FrmMain form)
        {
            // Reads each item's ToString, which for MapsVector is its Name.
            return ((ListBox)form.Controls["lstMapsVectors"]).Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        private static void Type(FrmMain form, string text)
        {
            Control txtFilter = form.Controls["txtFilter"];
            txtFilter.Text = text;
            // OnKeyUp is protected, so reflection raises the key-up event after the text is set,
            // mimicking a keystroke.
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(txtFilter, new object[] { new KeyEventArgs(Keys.A) });
        }
    }
}
