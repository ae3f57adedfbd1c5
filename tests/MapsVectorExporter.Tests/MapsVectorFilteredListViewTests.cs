/*
 * Exercises MapsVectorFilteredListView on a bare ListBox holding three sample maps. The tests
 * cover filtering by several terms, null and empty filters, removing and adding items, clearing,
 * and right-click selection. Every test except the right-click one passes null for the context
 * menu.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalvaVan.Ccure.MapsVectorExporter.Controls;
using DalvaVan.Ccure.MapsVectorExporter.Data.Model;
using Xunit;

namespace DalvaVan.Ccure.MapsVectorExporter.Tests
{
    public class MapsVectorFilteredListViewTests
    {
        /// <summary>
        /// Builds a new list on each call, because several tests check that the view changes the
        /// very list passed in.
        /// </summary>
        private static List<MapsVector> Maps()
        {
            return new List<MapsVector>
            {
                new MapsVector { Name = "Lobby", Description = "Main ENTRANCE" },
                new MapsVector { Name = "Floor 2", Description = "Second floor" },
                new MapsVector { Name = "Entrance B", Description = "Side door" },
            };
        }

        private static string[] Shown(ListBox listBox)
        {
            return listBox.Items.Cast<MapsVector>().Select(m => m.Name).ToArray();
        }

        [Fact]
        public void FilterMatchesNameOrDescriptionOnceEachInListOrder()
        {
            var listBox = new ListBox();
            var view = new MapsVectorFilteredListView(listBox, null, Maps());
            // "entrance" matches Lobby's description and Entrance B's name, and "DOOR" matches
            // Entrance B again. Even so, each map shows once and in list order, with case ignored.
            // With false, descriptions are not searched, so only Entrance B matches by its name.
            view.FilterItemList(new[] { "entrance", "DOOR" }, true);
            Assert.Equal(new[] { "Lobby", "Entrance B" }, Shown(listBox));
            view.FilterItemList("entrance", false);
            Assert.Equal(new[] { "Entrance B" }, Shown(listBox));
        }

        [Fact]
        public void EmptyStringsAreDroppedAndANullFilterArrayShowsNothing()
        {
            var listBox = new ListBox();
            var view = new MapsVectorFilteredListView(listBox, null, Maps());
            // The empty string is dropped, and "LOB" alone picks Lobby.
            view.FilterItemList(new[] { "", "LOB" }, false);
            Assert.Equal(new[] { "Lobby" }, Shown(listBox));
            // A null single string leaves the display as it was.
            view.FilterItemList((string)null, false);
            Assert.Equal(new[] { "Lobby" }, Shown(listBox));
            // An array holding only an empty string shows nothing, and so does a null array even
            // after ShowAllItems.
            view.FilterItemList(new[] { "" }, true);
            Assert.Empty(listBox.Items);
            view.ShowAllItems();
            view.FilterItemList((string[])null, false);
            Assert.Empty(listBox.Items);
        }

        [Fact]
        public void RemoveDropsMapsByNameFromTheListAndTheDisplay()
        {
            var maps = Maps();
            var listBox = new ListBox { SelectionMode = SelectionMode.MultiExtended };
            var view = new MapsVectorFilteredListView(listBox, null, maps);
            view.ShowAllItems();
            // A new instance with the same Name is removed, so removal matches by Name, not by
            // reference.
            view.RemoveItem(new MapsVector { Name = "Floor 2" });
            Assert.Equal(new[] { "Lobby", "Entrance B" }, Shown(listBox));
            listBox.SetSelected(0, true);
            listBox.SetSelected(1, true);
            // Removing both selected rows also empties the caller's maps list, which the view
            // changes in place.
            view.RemoveSelectedItems();
            Assert.Empty(listBox.Items);
            Assert.Empty(maps);
        }

        [Fact]
        public void AddShowsTheMapAndClearEmptiesTheCallersOwnList()
        {
            var maps = Maps();
            var listBox = new ListBox();
            var view = new MapsVectorFilteredListView(listBox, null, maps);
            // The list box was empty before AddItem, so only Roof shows, while the caller's list
            // grows to four.
            view.AddItem(new MapsVector { Name = "Roof", Description = "" });
            Assert.Equal(new[] { "Roof" }, Shown(listBox));
            Assert.Equal(4, maps.Count);
            view.Clear();
            Assert.Empty(maps);
            Assert.Empty(listBox.Items);
        }

        [Fact]
        public void RightClickSelectsTheRowUnderTheMouse()
        {
            using (var form = new Form())
            {
                var listBox = new ListBox { Dock = DockStyle.Fill };
                form.Controls.Add(listBox);
                var view = new MapsVectorFilteredListView(listBox, new ContextMenuStrip(), Maps());
                form.Show();
                view.ShowAllItems();
                // First clicks one pixel inside the second row, then near the bottom edge, where
                // the test expects no row and the selection clears to -1.
                var row = listBox.GetItemRectangle(1);
                RightClick(listBox, row.X + 1, row.Y + 1);
                Assert.Equal("Floor 2", ((MapsVector)view.GetSelectedItem()).Name);
                RightClick(listBox, 1, listBox.ClientSize.Height - 1);
                Assert.Equal(-1, listBox.SelectedIndex);
            }
        }

        private static void RightClick(ListBox listBox, int x, int y)
        {
            // Raises a right-button MouseDown through the protected OnMouseDown, so the list box's
            // mouse-down handlers run as for a real click.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(listBox, new object[] { new MouseEventArgs(MouseButtons.Right, 1, x, y, 0) });
        }
    }
}
