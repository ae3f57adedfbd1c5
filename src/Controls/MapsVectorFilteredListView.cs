/*
 * Keeps a master list of MapsVector items and shows a subset of it in a WinForms ListBox. Filters
 * search the master list, and the ListBox holds only the current matches. Filtering rebuilds the
 * displayed items using case-insensitive substring matches on Name, and on Description too if
 * asked, while ShowAllItems restores the full view. Add, remove and clear change both lists, and
 * some of these updates go through InvokeIfRequired so they run on the ListBox's thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DalvaVan.Ccure.MapsVectorExporter.Data.Model;

namespace DalvaVan.Ccure.MapsVectorExporter.Controls
{
    public class MapsVectorFilteredListView
    {

        private readonly ListBox _listBox;
        /// <summary>
        /// The master list is the caller's own list, kept by reference and not copied, so adds and
        /// removes here also change it.
        /// </summary>
        private List<MapsVector> _items;

        public int Count => _items.Count;

        public MapsVectorFilteredListView(ListBox listBox, ContextMenuStrip contextMenu, List<MapsVector> items)
        {
            _listBox = listBox;
            _items = items;
            if (contextMenu != null) 
            {
                listBox.MouseDown += listBox_MouseDown;
                listBox.ContextMenuStrip = contextMenu;
            }

        }
        public void AddItem(MapsVector item)
        {
            lock (_listBox)
            {
                _listBox.SuspendLayout();
                _listBox.InvokeIfRequired(c => c.Items.Add(item));
                _listBox.ResumeLayout();
                _items.Add(item);
            }
        }

        /// <summary>
        /// The selection is copied first because removing items changes SelectedItems, which would
        /// otherwise still be enumerated.
        /// </summary>
        public void RemoveSelectedItems()
        {
            List<object> items = new List<object>();
            foreach (object selectedItem in _listBox.SelectedItems)
            {
                items.Add(selectedItem);
            }
            foreach (object item in items)
            {
                RemoveItem((MapsVector)item);
            }

        }

        /// <summary>
        /// Matching is by Name, not by reference, and only the first displayed match is removed. An
        /// item that the current filter hides from the ListBox is not found and stays in the master
        /// list.
        /// </summary>
        public void RemoveItem(MapsVector item)
        {
            foreach (MapsVector itemInLb in _listBox.Items)
            {
                if (itemInLb.Name == item.Name)
                {
                    _items.Remove(itemInLb);
                    _listBox.Items.Remove(itemInLb);
                    return;
                }
            }
        }

        public object GetSelectedItem()
        {
            return _listBox.SelectedItem;
        }

        public List<object> GetAllSelectedItems()
        {
            return _listBox.SelectedItems.Cast<object>().ToList();
        }

        public List<object> GetAllDisplayedItems()
        {
            return _listBox.Items.Cast<object>().ToList();
        }

        /// <summary>
        /// Returns a new list, so callers cannot change the master list through it.
        /// </summary>
        public List<object> GetAllItems()
        {
            List<object> itm = new List<object>();
            foreach (var item in this._items)
            {
                itm.Add(item);
            }
            return itm;
        }

        public void FilterItemList(string filter, bool filterDescriptionToo)
        {
            // A null filter leaves the current view untouched, while the array overload clears it.
            if (filter == null)return;
            string[] filters = { filter };
            this.FilterItemList(filters, filterDescriptionToo);
        }

        public void FilterItemList(string[] filter, bool filterDescriptionToo)
        {
            this._listBox.SuspendLayout();
            this._listBox.Items.Clear();

            if (filter == null)
                return;

            //clean input
            List<string> newFilter = new List<string>();
            // Empty strings are dropped and the rest are lowercased, which together with ToLower
            // on the fields makes matching case-insensitive. If every filter is empty, nothing is
            // shown.
            foreach (string s in filter)
            {
                if(s== "")continue;
                newFilter.Add(s.ToLower());
            }
            
            //Select
            if (filterDescriptionToo)
            {
                foreach (var mv in this._items)
                {
                    // An item is added once when any filter matches. For filters "ab" and "cd",
                    // Name "ABcd" matches "ab" and is added, and break skips "cd".
                    foreach (string fltr in newFilter)
                    {
                        if (mv.Name.ToLower().Contains(fltr) || mv.Description.ToLower().Contains(fltr))
                        {
                            this._listBox.Items.Add(mv);
                            break;    
                        }
                    }
                }
            }
            else
            {
                foreach (var mv in this._items)
                {
                    foreach (string fltr in newFilter)
                    {
                        if (mv.Name.ToLower().Contains(fltr))
                        {
                            this._listBox.Items.Add(mv);
                            break;
                        }
                    }
                }
            }
            

            this._listBox.ResumeLayout();
        }

        public void ShowAllItems()
        {
            _listBox.SuspendLayout();
            // Clears the ListBox and re-adds every master item in order, so a filtered view
            // returns to the full list.
            _listBox.InvokeIfRequired(l => l.Items.Clear());
            foreach (var item in _items)
            {
                _listBox.InvokeIfRequired(l => l.Items.Add(item));
            }
            _listBox.ResumeLayout();
        }

        public void Clear()
        {
            this._items?.Clear();
            this._listBox.InvokeIfRequired(s => s.Items.Clear());
        }

        void listBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-click selects the row under the cursor so the clicked row is the selected
            // one. Off any row, IndexFromPoint gives -1, which clears the selection.
            if (e.Button == MouseButtons.Right)
            { 
                _listBox.SelectedIndex = _listBox.IndexFromPoint(e.Location);
            }
        }

    }
}
