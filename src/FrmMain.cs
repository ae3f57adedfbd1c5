/*
 * Main window. Loading fetches the MapsVector list from the data provider and wraps it in a
 * MapsVectorFilteredListView over the ListBox, and typing in the filter box narrows that view.
 * Exporting writes each selected item's data to a file in an Exports folder next to the
 * application. The filter and export handlers leave the list alone until a load has created the
 * view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DalvaVan.Ccure.MapsVectorExporter.Controls;
using DalvaVan.Ccure.MapsVectorExporter.Data.Implementation;
using DalvaVan.Ccure.MapsVectorExporter.Data.Model;

namespace DalvaVan.Ccure.MapsVectorExporter
{
    public class FrmMain : Form
    {
        private MapsVectorFilteredListView _mapsVectorFilteredListView;
        private IContainer components;

        public FrmMain()
        {
            InitializeComponent();
        }

        private async void btnLoadList_Click(object sender, EventArgs e)
        {
            // Each load builds a new view over the freshly fetched list and replaces the previous
            // one.
            var mapsVectorList = await MapsVectorDataProvider.Instance.GetMapsVectorList();
            _mapsVectorFilteredListView = new MapsVectorFilteredListView(lstMapsVectors, null, mapsVectorList);
            _mapsVectorFilteredListView.ShowAllItems();
        }

        private void txtFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (_mapsVectorFilteredListView == null) return;
            // A single character changes nothing, so the previous view stays. Two or more
            // characters filter by Name only, and an empty box shows everything.
            if (txtFilter.Text.Length >= 2)
            {
                _mapsVectorFilteredListView.FilterItemList(txtFilter.Text, false);
            }
            else if (txtFilter.Text.Length == 0)
            {
                _mapsVectorFilteredListView.ShowAllItems();
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string dirPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Exports");
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            if (_mapsVectorFilteredListView != null)
            {
                foreach (MapsVector itm in _mapsVectorFilteredListView.GetAllSelectedItems())
                {
                    var data = MapsVectorDataProvider.Instance.GetMapsVectorByName(itm.Name);
                    // Each invalid file-name or path character in the name becomes an underscore,
                    // so "A/B" gives "A_B". The name is used with no extension added, and an
                    // existing file of that name is overwritten.
                    string invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
                    string fileName = invalid.Aggregate(itm.Name, (current, c) => current.Replace(c.ToString(), "_"));
                    File.WriteAllBytes(Path.Combine(dirPath, fileName), data);
                }
            }
            MessageBox.Show("DONE");
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FrmMain));
            this.btnLoadList = new System.Windows.Forms.Button();
            this.lstMapsVectors = new System.Windows.Forms.ListBox();
            this.txtFilter = new System.Windows.Forms.TextBox();
            this.lblFilter = new System.Windows.Forms.Label();
            this.btnExport = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnLoadList
            // 
            this.btnLoadList.Location = new System.Drawing.Point(12, 395);
            this.btnLoadList.Name = "btnLoadList";
            this.btnLoadList.Size = new System.Drawing.Size(133, 43);
            this.btnLoadList.TabIndex = 1;
            this.btnLoadList.Text = "Load Maps";
            this.btnLoadList.UseVisualStyleBackColor = true;
            this.btnLoadList.Click += new System.EventHandler(this.btnLoadList_Click);
            // 
            // lstMapsVectors
            // 
            this.lstMapsVectors.FormattingEnabled = true;
            this.lstMapsVectors.ItemHeight = 20;
            this.lstMapsVectors.Location = new System.Drawing.Point(12, 52);
            this.lstMapsVectors.Name = "lstMapsVectors";
            this.lstMapsVectors.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstMapsVectors.Size = new System.Drawing.Size(776, 324);
            this.lstMapsVectors.TabIndex = 2;
            // 
            // txtFilter
            // 
            this.txtFilter.Location = new System.Drawing.Point(103, 12);
            this.txtFilter.Name = "txtFilter";
            this.txtFilter.Size = new System.Drawing.Size(685, 26);
            this.txtFilter.TabIndex = 3;
            this.txtFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtFilter_KeyUp);
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Location = new System.Drawing.Point(46, 15);
            this.lblFilter.Name = "lblFilter";
            this.lblFilter.Size = new System.Drawing.Size(44, 20);
            this.lblFilter.TabIndex = 4;
            this.lblFilter.Text = "Filter";
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(593, 395);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(195, 43);
            this.btnExport.TabIndex = 5;
            this.btnExport.Text = "Export Selected";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.lblFilter);
            this.Controls.Add(this.txtFilter);
            this.Controls.Add(this.lstMapsVectors);
            this.Controls.Add(this.btnLoadList);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMain";
            this.Text = "DalvaVan - MapsVector Exporter for CCURE9000";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button btnLoadList;
        private ListBox lstMapsVectors;
        private TextBox txtFilter;
        private Label lblFilter;
        private Button btnExport;
    }
}
