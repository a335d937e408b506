/*
 * Shows a list with one row per trace of each supplied measured data set, and lets the user delete
 * whole data sets from it. The constructor fills the list, enables deletion when at least two data
 * sets are present and highlights rows whose trace shows the data cursor. After that, selection
 * drives the highlighting, and deleting removes every row of the chosen set, raises DataChanged
 * and refreshes the list. Callers read the remaining data back through Data and push row settings
 * back with applyOperationMode. TraceSettingCollection is a plain list of trace settings held by
 * each MeasuredData.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;

namespace GraphLib
{
	public class DataSettingPanel : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Button deleteButton;
        private DataSettingListView dataList;
        private System.Windows.Forms.ColumnHeader columnFilename;
        private System.Windows.Forms.ColumnHeader columnDataCount;
        private System.Windows.Forms.ColumnHeader columnNo;
        private System.Windows.Forms.ColumnHeader columnPlot;
        private System.Windows.Forms.ColumnHeader columnColor1;
        private System.Windows.Forms.ColumnHeader columnWidth1;
        private System.Windows.Forms.ColumnHeader columnColor2;
        private System.Windows.Forms.ColumnHeader columnWidth2;
        private System.Windows.Forms.ColumnHeader columnAnalysisMode;
        private GroupBox analysisModeGroup;
        private RadioButton radioButtonCh2;
        private RadioButton radioButtonCh1;
        private RadioButton radioButtonCh2Ch1;
        private RadioButton radioButtonCh1Ch2;

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.deleteButton = new System.Windows.Forms.Button();
            this.analysisModeGroup = new System.Windows.Forms.GroupBox();
            this.radioButtonCh2 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh1 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh2Ch1 = new System.Windows.Forms.RadioButton();
            this.radioButtonCh1Ch2 = new System.Windows.Forms.RadioButton();
            this.dataList = new GraphLib.DataSettingListView();
            this.columnFilename = new System.Windows.Forms.ColumnHeader();
            this.columnAnalysisMode = new System.Windows.Forms.ColumnHeader();
            this.columnDataCount = new System.Windows.Forms.ColumnHeader();
            this.columnNo = new System.Windows.Forms.ColumnHeader();
            this.columnPlot = new System.Windows.Forms.ColumnHeader();
            this.columnColor1 = new System.Windows.Forms.ColumnHeader();
            this.columnWidth1 = new System.Windows.Forms.ColumnHeader();
            this.columnColor2 = new System.Windows.Forms.ColumnHeader();
            this.columnWidth2 = new System.Windows.Forms.ColumnHeader();
            this.analysisModeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // deleteButton
            // 
            this.deleteButton.Enabled = false;
            this.deleteButton.Location = new System.Drawing.Point(331, 244);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(67, 27);
            this.deleteButton.TabIndex = 4;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(deleteButton_Click);
            // 
            // analysisModeGroup
            // 
            this.analysisModeGroup.Controls.Add(this.radioButtonCh2);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh1);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh2Ch1);
            this.analysisModeGroup.Controls.Add(this.radioButtonCh1Ch2);
            this.analysisModeGroup.Enabled = false;
            this.analysisModeGroup.Location = new System.Drawing.Point(16, 234);
            this.analysisModeGroup.Name = "analysisModeGroup";
            this.analysisModeGroup.Size = new System.Drawing.Size(240, 86);
            this.analysisModeGroup.TabIndex = 6;
            this.analysisModeGroup.TabStop = false;
            this.analysisModeGroup.Text = "Analysis mode";
            // 
            // radioButtonCh2
            // 
            this.radioButtonCh2.Enabled = false;
            this.radioButtonCh2.Location = new System.Drawing.Point(136, 46);
            this.radioButtonCh2.Name = "radioButtonCh2";
            this.radioButtonCh2.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh2.TabIndex = 3;
            this.radioButtonCh2.Text = "CH2";
            // 
            // radioButtonCh1
            // 
            this.radioButtonCh1.Enabled = false;
            this.radioButtonCh1.Location = new System.Drawing.Point(24, 46);
            this.radioButtonCh1.Name = "radioButtonCh1";
            this.radioButtonCh1.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh1.TabIndex = 2;
            this.radioButtonCh1.Text = "CH1";
            // 
            // radioButtonCh2Ch1
            // 
            this.radioButtonCh2Ch1.Enabled = false;
            this.radioButtonCh2Ch1.Location = new System.Drawing.Point(136, 16);
            this.radioButtonCh2Ch1.Name = "radioButtonCh2Ch1";
            this.radioButtonCh2Ch1.Size = new System.Drawing.Size(80, 24);
            this.radioButtonCh2Ch1.TabIndex = 1;
            this.radioButtonCh2Ch1.Text = "CH2/CH1";
            // 
            // radioButtonCh1Ch2
            // 
            this.radioButtonCh1Ch2.Checked = true;
            this.radioButtonCh1Ch2.Enabled = false;
            this.radioButtonCh1Ch2.Location = new System.Drawing.Point(24, 16);
            this.radioButtonCh1Ch2.Name = "radioButtonCh1Ch2";
            this.radioButtonCh1Ch2.Size = new System.Drawing.Size(96, 24);
            this.radioButtonCh1Ch2.TabIndex = 0;
            this.radioButtonCh1Ch2.TabStop = true;
            this.radioButtonCh1Ch2.Text = "CH1/CH2";
            // 
            // dataList
            // 
            this.dataList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnFilename,
            this.columnAnalysisMode,
            this.columnDataCount,
            this.columnNo,
            this.columnPlot,
            this.columnColor1,
            this.columnWidth1,
            this.columnColor2,
            this.columnWidth2});
            this.dataList.FullRowSelect = true;
            this.dataList.Location = new System.Drawing.Point(0, 13);
            this.dataList.Name = "dataList";
            this.dataList.Scrollable = false;
            this.dataList.Size = new System.Drawing.Size(412, 215);
            this.dataList.TabIndex = 5;
            this.dataList.UseCompatibleStateImageBehavior = false;
            this.dataList.View = System.Windows.Forms.View.Details;
            // 
            // columnFilename
            // 
            this.columnFilename.Text = "File name";
            this.columnFilename.Width = 64;
            // 
            // columnAnalysisMode
            // 
            this.columnAnalysisMode.Name = "analysis";
            this.columnAnalysisMode.Text = "Analysis mode";
            // 
            // columnDataCount
            // 
            this.columnDataCount.Text = "Data count";
            this.columnDataCount.Width = 74;
            // 
            // columnNo
            // 
            this.columnNo.Text = "No";
            this.columnNo.Width = 48;
            // 
            // columnPlot
            // 
            this.columnPlot.Text = "Plot";
            this.columnPlot.Width = 49;
            // 
            // columnColor1
            // 
            this.columnColor1.Text = "C1";
            this.columnColor1.Width = 35;
            // 
            // columnWidth1
            // 
            this.columnWidth1.Text = "W1";
            this.columnWidth1.Width = 42;
            // 
            // columnColor2
            // 
            this.columnColor2.Text = "C2";
            this.columnColor2.Width = 44;
            // 
            // columnWidth2
            // 
            this.columnWidth2.Text = "W2";
            this.columnWidth2.Width = 46;
            // 
            // DataSettingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.analysisModeGroup);
            this.Controls.Add(this.dataList);
            this.Controls.Add(this.deleteButton);
            this.Name = "DataSettingPanel";
            this.Size = new System.Drawing.Size(415, 375);
            this.analysisModeGroup.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        public event EventHandler DataChanged;

		/// <summary>
		/// Rows are added grouped by data set in array order, with row i of a set bound to trace i;
		/// CountMeasuredData depends on this grouping.
		/// </summary>
		public DataSettingPanel(MeasuredData[] measuredData)
		{
			InitializeComponent();

			foreach (MeasuredData data in measuredData)
			{
				for (int i = 0; i < data.Contents.Count; i++)
				{
					dataList.Items.Add(new MeasuredDataListViewItem(dataList, data, i));
				}
			}

			dataList.SelectedIndexChanged += new EventHandler(dataList_SelectedIndexChanged);

            // Deletion needs at least two data sets, so the last one cannot be removed; for
            // example, three traces of one file count as 1 and leave the button disabled.
            if (CountMeasuredData() >= 2)
            {
                deleteButton.Enabled = true;
            }

            // Rows whose trace shows the data cursor start highlighted, but the first selection
            // change repaints every row white, so this marking lasts only until then.
            foreach (MeasuredDataListViewItem item in dataList.Items)
            {
                if (item.Data.TraceSettings[item.TraceIndex].ShowDataCursor == true)
                {
                    item.BackColor = Color.AliceBlue;
                }
            }

            dataList.UpdateControl();
		}

        /// <summary>
        /// Counts distinct data sets by counting changes of Data between neighbouring rows, so it
        /// is right only while rows of one set stay together; rows A, A, B give 2.
        /// </summary>
        private int CountMeasuredData()
        {
            MeasuredData prev = null;
            int count = 0;
			foreach (MeasuredDataListViewItem item in dataList.Items)
			{
                if (prev != item.Data)
                {
                    count++;
                    prev = item.Data;
                }
            }

            return count;
        }

		/// <summary>
		/// The radio button being unchecked also raises this event and is ignored; only the newly
		/// checked one writes its Tag into the row's column named "analysis", and only when exactly
		/// one row is selected.
		/// </summary>
		private void analysisModeChanged(object sender, EventArgs e)
		{
			if (((RadioButton)sender).Checked == true)
			{
                if (SelectedItem != null)
                {
                    SelectedItem["analysis"] = ((RadioButton)sender).Tag;
                }
			}
		}

		/// <summary>
		/// Every row is reset to white first, so rows that were just deselected lose their
		/// highlight.
		/// </summary>
		private void dataList_SelectedIndexChanged(object sender, EventArgs e)
		{
			foreach (MeasuredDataListViewItem item in dataList.Items)
			{
				item.BackColor = Color.White;
			}
			foreach (MeasuredDataListViewItem item in dataList.SelectedItems)
			{
				item.BackColor = Color.AliceBlue;
			}
		}

        /// <summary>
        /// Adds one entry per row with non-empty text, so a data set shown in three rows appears
        /// three times, in row order.
        /// </summary>
        public MeasuredData[] Data
        {
            get 
            {
                List<MeasuredData> datas = new List<MeasuredData>();
			    foreach (MeasuredDataListViewItem item in dataList.Items)
			    {
                    if (item.Text != "")
                    {
                        datas.Add(item.Data);
                    }
			    }
                return datas.ToArray();
            }
        }

		/// <summary>
		/// List-level settings are applied first, then each row's own settings.
		/// </summary>
		public void applyOperationMode()
		{
			dataList.Apply();

			foreach (MeasuredDataListViewItem item in dataList.Items)
			{
				item.apply();
			}
		}

		/// <summary>
		/// Acts only when exactly one row is selected, and targets every row that shares that row's
		/// data set.
		/// </summary>
		private void deleteButton_Click(object sender, EventArgs e)
		{
            if (SelectedItem != null)
            {
                MeasuredData data = SelectedItem.Data;
                foreach (MeasuredDataListViewItem item in dataList.Items)
                {
                    if (item.Data == data)
                    {
                        // The position is read before Remove because afterwards the item is no
                        // longer in the list; it then drops that row's matching control.
                        int index = dataList.Items.IndexOf(item);
                        item.Remove();
                        dataList.RemoveControl(index);
                    }
                }
            }

            // The button is turned off once fewer than two sets remain, which keeps the rule set
            // up in the constructor.
            if (CountMeasuredData() < 2)
            {
                deleteButton.Enabled = false;
            }

            // DataChanged is raised after every click, even when nothing was selected.
            if(DataChanged != null)
            {
                DataChanged(this, new EventArgs());
            }

            dataList.UpdateControl();
		}

        /// <summary>
        /// 選択されている項目が1つのときはそのアイテムを、
        /// 1つ以外のときはnullを返す
        /// </summary>
        private MeasuredDataListViewItem SelectedItem
        {
            get
            {
                if (dataList.SelectedItems.Count == 1)
                {
                    return (MeasuredDataListViewItem)dataList.SelectedItems[0];
                }
                else
                {
                    return null;
                }
                
            }
        }
	}

    public class TraceSettingCollection : List<TraceSetting>
    {
        public TraceSettingCollection() : base()
        {
        }
    }
}
