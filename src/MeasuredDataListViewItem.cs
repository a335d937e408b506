/*
 * Builds one list-view row per trace of a measurement, showing the file name, analysis mode, point
 * count, trace number, and the trace's two colours and widths. It can also write an edited
 * analysis mode back. The row's Tag holds the MeasuredData. The indexer finds subitems by the keys
 * of the owning ListView's columns, so those keys must line up with the subitem order built in the
 * constructor.
 */
using System;
using System.IO;
using System.Windows.Forms;
namespace GraphLib{
	public class MeasuredDataListViewItem : ListViewItem{

		private ListView listView;
		private int traceIndex = 0;

		public int TraceIndex
		{
			get { return traceIndex; }
			set { traceIndex = value; }
		}
		public MeasuredDataListViewItem(ListView listView,MeasuredData data,int traceIndex){
			this.listView = listView;
			this.traceIndex = traceIndex;
			this.Tag = data;

			// For processed contents the mode text is blank, though the subitem's Tag still
			// receives the analysis.
			string modeString = data.Contents[traceIndex].IsRawData ? data.Contents[traceIndex].Analysis.ToString() : "";

			
			// Only the first trace's row gets a name, and later traces leave the first column
			// blank. An empty Filename shows (device).
			if (traceIndex == 0){
				if (!data.Filename.Equals("")){
					FileInfo info = new FileInfo(data.Filename);
					this.Text = info.Name;
				}
				else{
					this.Text = "(device)";
				}
			}
			// Column order: mode, point count, 1-based trace number, a blank column, colour swatch
			// 1, width 1, colour swatch 2, width 2.
			// The mode column's Tag keeps the trace's analysis mode for apply().
			this.SubItems.Add(modeString).Tag = data.Contents[traceIndex].Analysis;
			this.SubItems.Add(data.Contents[traceIndex].Count.ToString());
			// Shown 1-based, so traceIndex 2 displays 3.
			this.SubItems.Add((traceIndex+1).ToString());
			this.SubItems.Add("");
			ListViewItem.ListViewSubItem item;
			item = new ListViewSubItem();
			item.BackColor = data.TraceSettings[traceIndex].Color1;
			item.ForeColor = data.TraceSettings[traceIndex].Color1;
			this.SubItems.Add(item);
			this.SubItems.Add(data.TraceSettings[traceIndex].Width1.ToString());

			item = new ListViewSubItem();
			item.BackColor = data.TraceSettings[traceIndex].Color2;
			item.ForeColor = data.TraceSettings[traceIndex].Color2;
			this.SubItems.Add(item);
			this.SubItems.Add(data.TraceSettings[traceIndex].Width2.ToString());
		}

		public object this[string key]{
			get{
				int index = listView.Columns.IndexOfKey(key);
				
				if (index == -1){
					throw new ArgumentException("列"+key+"does not exist","key");
				}
				return SubItems[index].Tag;
			}
			// Stores the object in the subitem Tag and shows its ToString, or empty text for null.
			set{
				int index = listView.Columns.IndexOfKey(key);
				if (index == -1){
					throw new ArgumentException("列"+key+"does not exist.",
						"key");
				}
				this.SubItems[index].Tag = value;
				if (value != null){
					this.SubItems[index].Text = value.ToString();
				}else{
					this.SubItems[index].Text = "";
				}
			}
		}
		/// <summary>
		/// The mode column's Tag must hold an AnalysisMode or null; any other type makes the cast
		/// throw.
		/// </summary>
		public void apply(){
			MeasuredData measuredData = (MeasuredData)Tag;
			// SubItems[1] is the mode column, because SubItems[0] is the row's own text.
			measuredData.Contents[traceIndex].Analysis = (AnalysisMode)this.SubItems[1].Tag;

		}
		public MeasuredData Data
		{
			get { return (MeasuredData)Tag; }
		}
	}
}
