/*
 * Overlays editor controls on the rows of a ListView so the user can edit each row's TraceSetting:
 * an enable checkbox, two color labels and two width text boxes. The caller fills Items with
 * MeasuredDataListViewItem rows and then calls UpdateControl, which builds the editors from each
 * row's TraceSetting and places them with MoveControls. Editors are placed again whenever a column
 * width changes. Apply copies the edited values back into the TraceSettings and sets
 * ShowDataCursor from the current selection. The five editor lists and Items share one row index,
 * which every method relies on.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace GraphLib
{
    /// <summary>
    /// DataSettingDialog で利用される、データ一覧の選択用リストビューです。
    /// </summary>
    public class DataSettingListView : ListView
    {
        #region Member Variable

        //-------------- WinAPI --------------
        private const int SB_HORZ = 0;
        private const int SB_VERT = 1;

        /// <summary>
        /// Reads the current position of one scroll bar of a window handle; SB_HORZ or SB_VERT, the
        /// Win32 bar identifiers, is passed as nBar to pick which bar. CalcColumn uses it to turn a
        /// client x into a content x.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32",
             EntryPoint = "GetScrollPos",
             CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public extern static int GetScrollPos(
             IntPtr hWnd, int nBar);

        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructor

        /// <summary>
        /// デフォルトのコンストラクタです
        /// </summary>
        public DataSettingListView()
        {
            InitializeComponent();
        }

        #endregion

        #region private member

        /// <summary>
        /// The five lists run in parallel with Items: entry i of each list holds an editor for the
        /// i-th row. MoveControls and Apply rely on that pairing, so any add or remove must change
        /// all five lists and Items together.
        /// </summary>
        private List<CheckBox> checkboxList = new List<CheckBox>();
        private List<Label> colorLabelList1 = new List<Label>();
        private List<TextBox> widthTextList1 = new List<TextBox>();
        private List<Label> colorLabelList2 = new List<Label>();
        private List<TextBox> widthTextList2 = new List<TextBox>();
        #endregion

        #region Method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        /// <summary>
        /// リストビューを初期化してコントロールをセットします
        /// </summary>
        public void UpdateControl()
        {
            // Fresh lists drop the references to the editors of an earlier call before those
            // editors are disposed below.
            checkboxList = new List<CheckBox>();
            colorLabelList1 = new List<Label>();
            widthTextList1 = new List<TextBox>();
            colorLabelList2 = new List<Label>();
            widthTextList2 = new List<TextBox>();
            // Editor controls sit in fixed columns 4 to 8; the columns before them are left to the
            // ListView's own item text. The editors of an earlier call are disposed.
            Control[] oldControls = new Control[this.Controls.Count];
            // The controls are copied to an array before the loop because disposing a child
            // control removes it from this.Controls. Disposing straight from the live collection
            // would change it while the loop enumerates it.
            this.Controls.CopyTo(oldControls, 0);
            this.Controls.Clear();
            foreach (Control control in oldControls) control.Dispose();
            // Each item must be a MeasuredDataListViewItem whose Tag is a MeasuredData, or the
            // casts throw. TraceIndex picks which of that data's TraceSettings the row edits.
            foreach (MeasuredDataListViewItem item in this.Items)
            {
                MeasuredData data = (MeasuredData)item.Tag;
                TraceSetting ts = data.TraceSettings[item.TraceIndex];

                // チェック用ボックス
                CheckBox cb = new CheckBox();
                cb.Checked = ts.Enable;
                
                this.Controls.Add(cb);
                checkboxList.Add(cb);

                // 色セット（１）
                Label label1 = new Label();
                label1.BackColor = ts.Color1;
                // A color label holds the picked color only in its BackColor until Apply copies it
                // into the TraceSetting.
                label1.Click += new EventHandler(label1_Click);
                
                this.Controls.Add(label1);
                colorLabelList1.Add(label1);

                // 線幅設定（１）ボックス
                TextBox tb1 = new TextBox();
                tb1.Text = ts.Width1.ToString();
                tb1.BorderStyle = BorderStyle.None;
                tb1.TextAlign = HorizontalAlignment.Center;
                
                this.Controls.Add(tb1);
                widthTextList1.Add(tb1);

                // 色セット（２）
                Label label2 = new Label();
                label2.BackColor = ts.Color2;
                label2.Click += new EventHandler(label2_Click);
                this.Controls.Add(label2);
                colorLabelList2.Add(label2);

                // 線幅設定（２）ボックス
                TextBox tb2 = new TextBox();
                tb2.Text = ts.Width2.ToString();
                tb2.BorderStyle = BorderStyle.None;
                tb2.TextAlign = HorizontalAlignment.Center;
                this.Controls.Add(tb2);
                widthTextList2.Add(tb2);
            }

            // Positioning runs only after every editor exists, since MoveControls places entry i
            // of each list on the row of Items[i].
            MoveControls();
        }
        /// <summary>
        /// 指定行のコントロールを削除します
        /// </summary>
        /// <param name="row"></param>
        public void RemoveControl(int row)
        {
            // The row's editors are taken out of all five lists at the same index, so the indexes
            // of later rows shift down by one. To keep Apply's pairing, the caller must also
            // remove the ListView item at that row.
            this.Controls.Remove(checkboxList[row]);
            this.Controls.Remove(colorLabelList1[row]);
            this.Controls.Remove(widthTextList1[row]);
            this.Controls.Remove(colorLabelList2[row]);
            this.Controls.Remove(widthTextList2[row]);
            checkboxList[row].Dispose();
            colorLabelList1[row].Dispose();
            widthTextList1[row].Dispose();
            colorLabelList2[row].Dispose();
            widthTextList2[row].Dispose();

            checkboxList.RemoveAt(row);
            colorLabelList1.RemoveAt(row);
            widthTextList1.RemoveAt(row);
            colorLabelList2.RemoveAt(row);
            widthTextList2.RemoveAt(row);
        }

        /// <summary>
        /// リストビューのコントロールに加えられた変更を適用します。
        /// </summary>
        public void Apply()
        {
            // count walks the lists in step with Items, so the lists must match Items in length
            // and order, as UpdateControl leaves them.
            int count = 0;
            bool sel = false;
            foreach (MeasuredDataListViewItem item in this.Items)
            {
                MeasuredData data = (MeasuredData)item.Tag;
                TraceSetting ts = data.TraceSettings[item.TraceIndex];

                ts.Enable = checkboxList[count].Checked;
                ts.Color1 = colorLabelList1[count].BackColor;
                ts.Width1 = Utility.parseInt(widthTextList1[count].Text, 1);
                ts.Color2 = colorLabelList2[count].BackColor;
                ts.Width2 = Utility.parseInt(widthTextList2[count].Text, 1);
                // Every selected row's trace gets ShowDataCursor true and every other row's trace
                // gets false; sel records whether any row was selected.
                if (this.SelectedItems.Contains(item))
                {
                    ts.ShowDataCursor = true;
                    sel = true;
                }
                else
                {
                    ts.ShowDataCursor = false;
                }
                count++;
            }

            // When rows exist but none is selected, ShowDataCursor is turned on for
            // TraceSettings[0] of the first item's MeasuredData.
            if (!sel && this.Items.Count > 0)
            {
                MeasuredData d = (MeasuredData)this.Items[0].Tag;
                d.TraceSettings[0].ShowDataCursor = true;
            }
        }
        #region private method

        /// <summary>
        /// クリックされた場合に、色変更ボタンとして作動します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label1_Click(object sender, EventArgs e)
        {
            // Opens a color dialog that starts from the label's current color and shows the result
            // on the label; label2_Click does the same for the second color column. The
            // TraceSetting itself is unchanged until Apply.
            Label l = (Label)sender;
            l.BackColor = Utility.ColorSelectDialog(l.BackColor);
        }
        private void label2_Click(object sender, EventArgs e)
        {
            Label l = (Label)sender;
            l.BackColor = Utility.ColorSelectDialog(l.BackColor);
        }

        /// <summary>
        /// Each editor takes its X and width from GetColumnRectangle and its Y and height from the
        /// matching item's Bounds, so it covers one cell. With column 4 at X 230, width 30, and row
        /// 2 at Y 40, height 17, checkboxList[2] gets bounds (230, 40, 30, 17). No list may hold
        /// more entries than Items.
        /// </summary>
        private void MoveControls()
        {
            Rectangle rect;
            int count = 0;
            foreach (CheckBox cb in checkboxList)
            {
                rect = GetColumnRectangle(4);
                rect.Y = this.Items[count].Bounds.Y;
                rect.Height = this.Items[count].Bounds.Height;
                
                // Checkbox には Bounds をいれる。
                cb.Bounds = rect;
                count++;
            }
            count = 0;

            foreach (Label l in colorLabelList1)
            {
                rect = GetColumnRectangle(5);
                rect.Y = this.Items[count].Bounds.Y;
                rect.Height = this.Items[count].Bounds.Height;

                l.Bounds = rect;
                count++;
            }
            count = 0;
            foreach (TextBox tb in widthTextList1)
            {
                rect = GetColumnRectangle(6);
                rect.Y = this.Items[count].Bounds.Y;
                rect.Height = this.Items[count].Bounds.Height;
                
                tb.Bounds = rect;
                count++;
            }

            count = 0;
            foreach (Label l in colorLabelList2)
            {
                rect = GetColumnRectangle(7);
                rect.Y = this.Items[count].Bounds.Y;
                rect.Height = this.Items[count].Bounds.Height;

                l.Bounds = rect;
                count++;
            }
            count = 0;
            foreach (TextBox tb in widthTextList2)
            {
                rect = GetColumnRectangle(8);
                rect.Y = this.Items[count].Bounds.Y;
                rect.Height = this.Items[count].Bounds.Height;
                
                tb.Bounds = rect;
                count++;
            }
        }
        /// <summary>
        /// カラム幅が変更される場合にはコントロールを移動させます
        /// </summary>
        /// <param name="e"></param>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            // Editor positions are computed from column widths, so a width change would leave them
            // over the wrong cells. They are moved before the base event is raised.
            MoveControls();

            base.OnColumnWidthChanged(e);
        }
        #endregion

        #region WINAPI

        /// <summary>
        /// 指定された列のサイズを取得します。
        /// </summary>
        /// <param name="column"></param>
        /// <returns></returns>
        private Rectangle GetColumnRectangle(int column)
        {
            // Adds up the widths of the columns before the requested one to get X, and returns
            // that column's own width; Y and Height stay 0 for the caller to fill. With widths 50,
            // 80, 60, 40, 30, column 4 gives X 230 and width 30, and column 0 gives X 0. The index
            // must be below Columns.Count.
            Rectangle rect = new Rectangle();
            rect.X = 0; rect.Y = 0;
            rect.Width = Columns[0].Width;
            rect.Height = 0;
            for (int i = 0; i < column; i++)
            {
                rect.X += Columns[i].Width;
                rect.Width = Columns[i + 1].Width;
            }
            return rect;
        }

        /// <summary>
        /// Adds the horizontal scroll position to x, then sums column widths until x falls below
        /// the running total. With widths 50 and 80, scroll 0 and x 60: 60 is not below 50 but is
        /// below 130, so 1 is returned. An x past every column gives the last index, and y is not
        /// read.
        /// </summary>
        private int CalcColumn(int x, int y)
        {
            int s = 0;
            x += GetScrollPos(this.Handle, SB_HORZ);
            for (int i = 0; i < Columns.Count; i++)
            {
                s += Columns[i].Width;
                if (x < s) return i;
            }
            return Columns.Count - 1;
        }

        #endregion

        #endregion
    }
}
