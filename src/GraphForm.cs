/*
 * Shows measured data as a graph inside a scrollable panel, with a crosshair cursor, a draggable
 * data cursor and a status bar readout. Assigning MeasuredData builds one DataPlot per data set
 * and makes the first one active, and each assignment to ActiveData rebuilds the data cursor. Each
 * paint calls draw, which hands the work to DrawMeasuredDataCommand and stores the returned graph
 * rectangle in graphArea. The mouse handlers convert pixels to [0,1] positions against that
 * rectangle. A mouse press picks the nearest trace and starts a drag, mouse moves drive the drag
 * and the readout, and the arrow keys step the data cursor faster the longer a key is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DoubleBufferedPanel;
using System.Drawing.Drawing2D;
using System.Diagnostics;

namespace GraphLib
{
    /// <summary>
    /// MDIチャイルド用のグラフフォームの機能を独立させる。
    /// </summary>
    public class GraphForm : Form
    {
        #region << フォームで扱うデータ >>

        // データ
        MeasuredData[] measuredData;      // フォームで表示するデータ
        /// <summary>
        /// Built from measuredData by the MeasuredData setter. A data set whose plot fails to build
        /// is left out, so this can be shorter than measuredData. It is set to null after a paint
        /// error, which stops drawing and clicking until data is assigned again.
        /// </summary>
        DataPlot[] dataPlots;             // フォームで表示するデータ用のデータプロット
        /// <summary>
        /// Also the source of dataCursor, because each assignment through ActiveData replaces the
        /// cursor.
        /// </summary>
        DataPlot activeData;              // 表示中のデータ

        GraphSetting graphSetting;  // フォーム内のグラフの見た目などの設定

        AxisSet axisSet;          // フォーム内のグラフで使用されている座標軸

        /// <summary>
        /// Written on every paint from draw's result and read by scalePoint and ReLocateDataCursor.
        /// It is empty until the first paint, so scaled points come out infinite or NaN and the
        /// crosshair stays hidden.
        /// </summary>
        RectangleF graphArea;       // グラフが描画された領域

        CursorMode cursorMode;         // 現在のカーソルのモード

        DataCursor dataCursor;       // データカーソル
        /// <summary>
        /// Set true by ReLocateDataCursor only when a trace near the press was found, and cleared
        /// on every mouse down and mouse up. Mouse move updates the readout from the dragged trace
        /// only while it is true.
        /// </summary>
        bool dataCursorDragging = false;

        HairLineCursor hairLineCursor;     // 十字カーソル
        /// <summary>
        /// Holds the channel and series of the trace being dragged. updateStatusBar and the mouse
        /// handlers read them to pick the datum to show.
        /// </summary>
        DataCursorDragger dataCursorDragger;

        /// <summary>
        /// Running auto-repeat count of the held key. It is reset on a fresh press and capped at
        /// 90.
        /// </summary>
        short repeat = 0;           // キーのリピートの繰り返し数
        #endregion

        #region << フォーム関連のコンポーネント >>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.Panel outerPanel;
        private DoubleBufferedPanel.DoubleBufferedPanel innerPanel;
        private System.Windows.Forms.ToolStripStatusLabel labelHorizon;
        private System.Windows.Forms.ToolStripStatusLabel labelVertical1;
        private System.Windows.Forms.ToolStripStatusLabel labelVertical2;
        
        #endregion

        /// <summary>
        /// データを指定してフォームを生成
        /// </summary>
        /// <param name="measuredData">表示するデータ</param>
        public GraphForm(MeasuredData[] measuredData, GraphSetting graphSetting, AxisSet axisSet, CursorMode cursorMode)
            : base()
        {
            InitializeComponent();

            // Both must be stored before MeasuredData is assigned: its setter writes axisSet.Data,
            // and ActiveData reads graphSetting.TitleFont.
            this.graphSetting = graphSetting;
            this.axisSet = axisSet;

            MeasuredData = measuredData;

            # region << パネル用のイベントハンドラを追加 >>
            innerPanel.Paint += new PaintEventHandler(this.panel_Paint);
            innerPanel.MouseClick += new MouseEventHandler(this.panel_MouseClick);
            innerPanel.MouseLeave += new EventHandler(this.panel_MouseLeave);
            innerPanel.MouseMove += new MouseEventHandler(this.panel_MouseMove);
            // データカーソル用
            innerPanel.MouseDown += new MouseEventHandler( innerPanel_MouseDown );
            innerPanel.MouseUp += new MouseEventHandler( innerPanel_MouseUp );
            #endregion

            // Starting size only. The first draw resizes innerPanel to the millimetre size in
            // graphSetting, and outerPanel scrolls when that is larger.
            innerPanel.Size = outerPanel.Size;

            // カーソルの生成
            hairLineCursor = new HairLineCursor();
            // NaN lies outside [0,1], so the crosshair starts hidden.
            setCursorPos(new PointF(float.NaN, float.NaN));

            this.cursorMode = cursorMode;

            dataCursorDragger = new DataCursorDragger();
        }

        #region << 連続表示用のキー処理 >>
        /// <summary>
        /// キーのイベント処理。キーのリピートの繰り返し数を元に、
        /// データカーソルの移動点数を計算する。
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public override bool PreProcessMessage(ref Message msg)
        {
            // Only WM_KEYDOWN with an active plot is handled here; every other message, and any key
            // not matched below, falls through to the base handler.
            if (msg.Msg == 0x100 && activeData != null)
            {
                // Bit 30 of lParam is the previous key state. Zero means the key was up, so this
                // is a fresh press and the acceleration starts over.
                if ( ( (int)msg.LParam & (1 << 30) ) == 0 )
                {
                    repeat = 0;
                }
                // The low 16 bits of lParam carry the repeat count of this message, which is added
                // to the running total.
                repeat += (short)(int)msg.LParam;
                
                if (repeat > 90) repeat = 90;

                // The step grows tenfold every 30 repeats: 0–29 gives 1, 30–59 gives 10, 60–89
                // gives 100 and 90 gives 1000.
                int jump = (int)Math.Pow(10, repeat / 30);
                // The step then shrinks by tens until it is at most a tenth of the data count.
                // With 500 points the limit is 50, so 1000 becomes 100 and then 10.
                for (; jump > activeData.Count / 10; jump /= 10)
                {
                }
                // With fewer than 10 points the limit is 0 and the loop drives the step down to 0,
                // so it is forced back to 1.
                if (jump == 0) jump = 1;

                switch ((Keys)(int)msg.WParam)
                {
                    // The cursor moves in every mode, but the readout and the repaint happen only
                    // in data mode.
                    case Keys.Left:
                        dataCursor.prev(jump);
                        if (cursorMode == CursorMode.Data)
                        {
                            updateStatusBar(dataCursor.X, dataCursor.Y1);
                            this.Invalidate(true);
                        }
                        return true;
                    case Keys.Right:
                        dataCursor.next(jump);
                        if (cursorMode == CursorMode.Data)
                        {
                            updateStatusBar(dataCursor.X, dataCursor.Y1);
                            this.Invalidate(true);
                        }
                        return true;
                    // Up and Down are consumed here and do nothing.
                    case Keys.Up :
                        return true;
                    case Keys.Down :
                        return true;
                    // Returning true marks Tab as handled, so it cycles the active data instead of
                    // reaching the controls.
                    case Keys.Tab :
                        selectNextData();
                        return true;

                }
            }
            return base.PreProcessMessage(ref msg);
        }
        #endregion

        #region << イベントハンドラ >>
        /// <summary>
        /// マウスが押された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void innerPanel_MouseDown(object sender, MouseEventArgs e)
        {
            // Cleared first, so a press that finds no trace, or any press outside data mode, never
            // starts a drag.
            dataCursorDragging = false;
            if (cursorMode == CursorMode.Data)
            {
                // データカーソルの再配置とドラッグ開始
                ReLocateDataCursor(e.Location);

                // データカーソルの値を更新
                PointF pos = dataCursor.getCurrentPoint(dataCursorDragger.channel, dataCursorDragger.series);
                Point p = new Point((int)pos.X, (int)pos.Y);
                pos = scalePoint(p);
                updateStatusBar(pos.X, pos.Y);

                // 再描画
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Static, so one count is shared by every open graph form, and the even/odd test below
        /// alternates across all of them together.
        /// </summary>
        private static int mouseMoveCount = 0;
        /// <summary>
        /// マウスが移動した時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            // The crosshair position follows every move, even when the readout and the repaint
            // below are skipped.
            setCursorPos(scalePoint(e.Location));

            // ドラッグしたときにデータカーソルを移動
            dataCursorDragger.moveTo(e.Location);

            // Only every second move event refreshes the readout and repaints, which halves the
            // redraw work while the mouse moves.
            if (mouseMoveCount++ % 2 == 0)
            {
                if (cursorMode != CursorMode.Data)
                {
                    // 十字カーソルなら
                    PointF pos = scalePoint(e.Location);
                    updateStatusBar(pos.X, pos.Y);
                }
                else if (dataCursorDragging)
                {
                    // データカーソルならカーソルがドラッグされているなら。
                    PointF pos = dataCursor.getCurrentPoint(dataCursorDragger.channel, dataCursorDragger.series);
                    Point p = new Point((int)pos.X, (int)pos.Y);
                    pos = scalePoint(p);
                    updateStatusBar(pos.X, pos.Y);
                }
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// ステータスバーを更新する。
        /// </summary>
        /// <param name="x">横軸の位置値</param>
        /// <param name="y">Y軸の位置値</param>
        private void updateStatusBar(float x, float y)
        {
            // Any exception is swallowed, such as the null reference when no data is active, and
            // the labels keep their previous text.
            try
            {
                // In data mode the readout comes from the active data's datum at the cursor index
                // on the dragged trace, and x and y are ignored.
                if (cursorMode == CursorMode.Data)
                {
                    // データカーソルの場合
                    MeasuredData md = activeData.MeasuredData;
                    // The dragger's channel selects the trace, and the cursor's index selects the
                    // point within it.
                    MeasuredDataContent content = md.Contents[dataCursorDragger.channel];
                    Data datum = content[dataCursor.Index];

                    labelHorizon.Text = axisSet.Horizontal.formatValue(axisSet.Horizontal.getDisplayedValue(datum)) + axisSet.Horizontal.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                    labelVertical1.Text = axisSet.Vertical1.formatValue(axisSet.Vertical1.getDisplayedValue(datum)) + axisSet.Vertical1.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);

                    // A second vertical axis is optional. Without one, its label is cleared.
                    if (axisSet.Vertical2 != null)
                        labelVertical2.Text = axisSet.Vertical2.formatValue(axisSet.Vertical2.getDisplayedValue(datum)) + axisSet.Vertical2.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                    else
                        labelVertical2.Text = "";

                }
                else
                {
                    // データカーソル以外
                    labelHorizon.Text = axisSet.Horizontal.formatValue(axisSet.Horizontal.getValueFromLocation(x)) + axisSet.Horizontal.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                    // Here x and y are normalized [0,1] positions from scalePoint, which each axis
                    // maps back to its own value. Both vertical axes read the same y.
                    labelVertical1.Text = axisSet.Vertical1.formatValue(axisSet.Vertical1.getValueFromLocation(y)) + axisSet.Vertical1.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                    if (axisSet.Vertical2 != null)
                        labelVertical2.Text = axisSet.Vertical2.formatValue(axisSet.Vertical2.getValueFromLocation(y)) + axisSet.Vertical2.getUnit(activeData.MeasuredData, graphSetting.IsUnitGain);
                    else
                        labelVertical2.Text = "";
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// マウスのボタンが離された時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void innerPanel_MouseUp(object sender, MouseEventArgs e)
        {
            // データカーソルのドラッグ終了
            dataCursorDragger.dragEnd();
            // Ends the drag state that mouse move checks, so later moves stop updating the readout
            // from the dragged trace.
            this.dataCursorDragging = false;
        }

        /// <summary>
        /// マウスがフォームから外れた時のイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_MouseLeave(object sender, EventArgs e)
        {
            // Only resets the crosshair position. The panel is not repainted here, so the
            // crosshair disappears on the next paint.
            setCursorPos(new PointF(float.NaN, float.NaN));
        }

        /// <summary>
        /// パネルの上でマウスがクリックされたときのイベント処理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            // グラフが操作されたら、最も近いグラフを探す。
            float minDistance = float.PositiveInfinity;
            DataPlot nearestPlot = null;
            // Only traces with ShowDataCursor set count. If none does, nearestPlot stays null and
            // the active data is cleared. After a paint error there are no plots to pick from.
            if (dataPlots == null) return;
            foreach (DataPlot dp in dataPlots)
            {
                for ( int traceIndex = 0; traceIndex < dp.MeasuredData.Contents.Count; traceIndex++ )
                {
                    if (dp.MeasuredData.TraceSettings[traceIndex].ShowDataCursor)
                    {
                        // Plots are compared by the pixel distance from the click to their nearest
                        // point. Only a strictly smaller distance replaces the current best, so on
                        // a tie the earlier plot wins.
                        PointF p = dp.getNearestPoint(e.Location);
                        float distance = Utility.distance(p, e.Location);
                        if (distance < minDistance)
                        {
                            nearestPlot = dp;
                            minDistance = distance;
                        }
                    }
                }
            }
            // Reassigning only on a change keeps the existing data cursor, since ActiveData builds
            // a new one.
            if (!(activeData == nearestPlot))
            {
                ActiveData = nearestPlot;
                this.Invalidate(true);
            }

        }

        /// <summary>
        /// グラフを再描画する関数。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_Paint(object sender, PaintEventArgs e)
        {
            if (dataPlots != null)
            {
                try
                {
                    Graphics g = e.Graphics;
                    Cursor cursor=null;
                    switch (this.cursorMode)
                    {
                        case CursorMode.None: cursor = null; break;
                        case CursorMode.Hair: cursor = hairLineCursor; break;
                        case CursorMode.Data: cursor = dataCursor; break;
                    }
                    // The returned rectangle is what scalePoint and ReLocateDataCursor measure
                    // against until the next paint.
                    this.graphArea = this.draw(g, cursor,false);
                }
                catch (Exception ex)
                {
                    Utility.showErrorMessage(ex.Message);
                    // Dropping the plots stops later paints from repeating the same error. Nothing
                    // is drawn and clicks are ignored until MeasuredData is assigned again.
                    dataPlots = null;
                }
            }
        }
        #endregion


        /// <summary>
        /// 描画用関数。
        /// </summary>
        /// <remarks>
        /// <para>マウスが移動されてるというシグナルが入ると、再描画される。
        /// </para>
        /// <para>
        /// こういうパターンは、今後もいくつか出てくるので、コマンドパターンにしようと思った。
        /// </para>
        /// </remarks>
        /// <param name="g"></param>
        public RectangleF draw(Graphics g, Cursor cursor,bool isPrint)
        {
            if (dataPlots != null)
            {
                // graphSetting gives the graph size in millimetres, which is converted with the
                // resolution of the Graphics being drawn on.
                Size s = new Size(Utility.millimeterToPixel(g, graphSetting.Width), Utility.millimeterToPixel(g, graphSetting.Height));
                // Size is set only when it differs, so a paint at an unchanged size does not
                // resize the panel again.
                if (!innerPanel.Size.Equals(s))
                {
                    innerPanel.Size = s;
                }

                // 描画に関する処理をコマンドパターン化
                Hashtable ret = new DrawMeasuredDataCommand(g, dataPlots, activeData, graphSetting, axisSet, cursor,isPrint).execute();
                // The command reports the plotting rectangle under the "graphArea" key. Other
                // entries in the table are not used here.
                return (RectangleF)ret["graphArea"];
            }
            // Returns an empty rectangle when there is nothing to draw.
            return new RectangleF();
        }

        /// <summary>
        /// Invalidate(true) reaches only direct children on Mono, so the graph panel, nested
        /// deeper, is invalidated with the form.
        /// </summary>
        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            innerPanel.Invalidate();
        }

        #region << ビットマップ>>
        /// <summary>
        /// グラフを描画したビットマップを取得する
        /// </summary>
        public Bitmap getBitmap()
        {
            // Sized from the panel as it is now, so a size change that draw makes during this call
            // does not change the bitmap. The caller owns the returned bitmap and is responsible
            // for disposing it.
            Bitmap bitmap = new Bitmap(innerPanel.Width, innerPanel.Height);
            using (Graphics tmpG = Graphics.FromImage(bitmap))
            {
                // Filled white first, so the bitmap has an opaque background under the graph.
                tmpG.FillRectangle(Brushes.White, 0, 0, bitmap.Width, bitmap.Height);
                this.draw(tmpG, GetCurrentCursor(), false);
            }
            return bitmap;
        }
        #endregion

        #region << プロパティ >>
        /// <summary>
        /// フォームに保持しているデータを取得・設定する。
        /// </summary>
        public MeasuredData[] MeasuredData
        {
            get { return measuredData; }
            set
            {
                measuredData = value;
                // The axis set receives all the data, including sets whose plot fails to build
                // below.
                this.axisSet.Data = measuredData;
                List<DataPlot> dataPlotList = new List<DataPlot>();
                // A null array throws here, after measuredData and axisSet.Data have already been
                // replaced.
                for (int i = 0; i < measuredData.Length; i++)
                {
                    try
                    {
                        // A data set whose plot cannot be built under the current axis set is
                        // logged to the console and skipped.
                        DataPlot dataPlot = new DataPlot(measuredData[i],axisSet);
                        dataPlotList.Add(dataPlot);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.StackTrace);
                    }
                }
                dataPlots = dataPlotList.ToArray();
                // With no plot at all, the active data is cleared and the user is told. The data
                // cursor is still rebuilt, with no plot.
                if (dataPlots.Length == 0)
                {
                    this.ActiveData = null;
                    System.Windows.Forms.MessageBox.Show(this, "All of plots of data cannot be displayed in the current setting.");
                    return;
                }
                // Otherwise the first plot that built becomes active, which also rebuilds the data
                // cursor and sets the window title.
                this.ActiveData = dataPlots[0];
                if (dataPlots.Length != measuredData.Length)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Some of plots of data cannot be displayed in the current setting.");
                }
            }
        }

        /// <summary>
        /// Mirrors the cursor choice in panel_Paint, so a bitmap matches the screen. Any other mode
        /// gives no cursor.
        /// </summary>
        public Cursor GetCurrentCursor()
        {
            switch (cursorMode)
            {
                case CursorMode.None: return null;
                case CursorMode.Hair: return hairLineCursor;
                case CursorMode.Data: return dataCursor;
                default : return null;
            }
        }


        /// <summary>
        /// フォームに設定されたグラフの見た目の設定を取得・設定する。
        /// </summary>
        public GraphSetting GraphSetting
        {
            get { return graphSetting; }
            set { graphSetting = value; }
        }

        public AxisSet AxisSet
        {
            get { return axisSet; }
            set { axisSet = value; }
        }

        /// <summary>
        /// Write-only. The new mode takes effect on the next paint, which this setter does not
        /// request.
        /// </summary>
        public CursorMode CursorMode
        {
            set { cursorMode = value; }
        }

        /// <summary>
        /// 表示中のデータを取得・設定する。
        /// </summary>
        public DataPlot ActiveData
        {
            get { return activeData; }
            set
            {
                activeData = value;
                // The previous cursor object is replaced on every assignment, including null.
                dataCursor = new DataCursor(activeData, graphSetting.TitleFont);
                if (activeData != null)
                {
                    // With null, the window title keeps its previous text.
                    this.Text = activeData.Name;
                }
            }
        }
        #endregion

        #region << プライベートメソッド >>


        /// <summary>
        /// ユーザーが確保したすべてのリソースに対して、アプリケーションによってクリーンアップタスクが実行されます。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄された場合は true、破棄されない場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region << デザイナ生成コード >>
        /// <summary>
        /// デザイナサポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GraphForm));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.labelHorizon = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelVertical1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.labelVertical2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.outerPanel = new System.Windows.Forms.Panel();
            this.innerPanel = new DoubleBufferedPanel.DoubleBufferedPanel();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.outerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.BottomToolStripPanel
            // 
            this.toolStripContainer.BottomToolStripPanel.Controls.Add(this.statusStrip);
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.outerPanel);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(672, 419);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.Size = new System.Drawing.Size(672, 466);
            this.toolStripContainer.TabIndex = 3;
            this.toolStripContainer.TabStop = false;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labelHorizon,
            this.labelVertical1,
            this.labelVertical2});
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.statusStrip.Size = new System.Drawing.Size(672, 22);
            this.statusStrip.TabIndex = 6;
            this.statusStrip.Text = "statusStrip";
            // 
            // labelHorizon
            // 
            this.labelHorizon.BackColor = System.Drawing.Color.Transparent;
            this.labelHorizon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.labelHorizon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.labelHorizon.Name = "labelHorizon";
            this.labelHorizon.Size = new System.Drawing.Size(0, 17);
            // 
            // labelVertical1
            // 
            this.labelVertical1.BackColor = System.Drawing.Color.Transparent;
            this.labelVertical1.Name = "labelVertical1";
            this.labelVertical1.Size = new System.Drawing.Size(0, 17);
            // 
            // labelVertical2
            // 
            this.labelVertical2.BackColor = System.Drawing.Color.Transparent;
            this.labelVertical2.Name = "labelVertical2";
            this.labelVertical2.Size = new System.Drawing.Size(0, 17);
            // 
            // outerPanel
            // 
            this.outerPanel.AutoScroll = true;
            this.outerPanel.Controls.Add(this.innerPanel);
            this.outerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.outerPanel.Location = new System.Drawing.Point(0, 0);
            this.outerPanel.Name = "outerPanel";
            this.outerPanel.Size = new System.Drawing.Size(672, 419);
            this.outerPanel.TabIndex = 0;
            // 
            // innerPanel
            // 
            this.innerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.innerPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.innerPanel.Location = new System.Drawing.Point(0, 0);
            this.innerPanel.Margin = new System.Windows.Forms.Padding(0);
            this.innerPanel.Name = "innerPanel";
            this.innerPanel.Size = new System.Drawing.Size(54, 41);
            this.innerPanel.TabIndex = 5;
            // 
            // GraphForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ClientSize = new System.Drawing.Size(672, 466);
            this.Controls.Add(this.toolStripContainer);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "GraphForm";
            this.Text = "GraphForm";
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.outerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// [0,1]×[0,1]に正規化されたポイントを求める。
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private PointF scalePoint(Point point)
        {
            // Maps a panel pixel into the graph rectangle as fractions. With graphArea at X=50 and
            // Width=400, pixel X=250 gives 0.5. Points outside the rectangle give values below 0
            // or above 1.
            return new PointF((point.X - graphArea.X) / graphArea.Width, (point.Y - graphArea.Y) / graphArea.Height);
        }

        /// <summary>
        /// 十字カーソルの位置情報を制御する。
        /// </summary>
        /// <param name="point"></param>
        private void setCursorPos(PointF point)
        {
            // The bounds are inclusive, and NaN fails every comparison, so any NaN input hides the
            // crosshair.
            if (0 <= point.X && point.X <= 1 && 0 <= point.Y && point.Y <= 1)
            {
                this.hairLineCursor.Position = point;
            }
            else
            {
                this.hairLineCursor.Position = new PointF(float.NaN, float.NaN);
            }
        }

        /// <summary>
        /// 次のグラフを選択する。
        /// </summary>
        private void selectNextData()
        {
            if (dataPlots != null && dataPlots.Length > 0)
            {
                // Falls back to the first plot when the active one is last or not in the list.
                // With 3 plots and the third active, the loop checks only indexes 0 and 1, so the
                // selection wraps to the first plot.
                DataPlot newActive = dataPlots[0];
                for (int i = 0; i < dataPlots.Length - 1; i++)
                {
                    if (activeData == dataPlots[i])
                    {
                        newActive = dataPlots[i + 1];
                    }
                }
                ActiveData = newActive;
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// アクティブかどうか?
        /// </summary>
        public bool IsActive { get { return this.MdiParent.ActiveMdiChild == this; } }

        /// <summary>
        /// フォームに対応するグラフの名前を返す。
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // IsActive reads MdiParent, so this needs the form to be an MDI child.
            // TargetSelectForm lists these forms, and a ListBox shows each item by its ToString.
            if (IsActive)
            {
                return Text + " (Active)";
            }
            else
            {
                return Text;
            }
        }
        #endregion

        /// <summary>
        /// Makes the plot nearest to location active. Then, among that plot's traces that show a
        /// data cursor, it finds the trace and vertical axis whose cursor point lies closest in
        /// pixels and starts dragging it. Any exception ends the method silently.
        /// </summary>
        public void ReLocateDataCursor(Point location)
        {
            // グラフが操作されたら、最も近いグラフを探す。
            try
            {
                // The same nearest-plot search as panel_MouseClick. Here a null dataPlots throws
                // into the catch below.
                float curveDistance = float.PositiveInfinity;
                DataPlot nearestPlot = null;
                foreach (DataPlot dp in dataPlots)
                {
                    for (int traceIndex = 0; traceIndex < dp.MeasuredData.Contents.Count; traceIndex++)
                    {
                        if (dp.MeasuredData.TraceSettings[traceIndex].ShowDataCursor)
                        {
                            PointF p = dp.getNearestPoint(location);
                            float distance = Utility.distance(p, location);
                            if (distance < curveDistance)
                            {
                                nearestPlot = dp;
                                curveDistance = distance;
                            }
                        }
                    }
                }
                if (!(activeData == nearestPlot))
                {
                    ActiveData = nearestPlot;
                }

                // データカーソルを移動して終了。
                int channel = 0;
                int series = 0;
                double minDistance = double.MaxValue;
                for (int indexOfTrace = 0; indexOfTrace < dataCursor.DataPlot.MeasuredData.Contents.Count; indexOfTrace++)
                {
                    if (dataCursor.DataPlot.MeasuredData.TraceSettings[indexOfTrace].ShowDataCursor)
                    {
                        double dist = double.MaxValue;
                        int nearestSeries = -1;
                        for (int j = 0; j < dataCursor.DataPlot.AxisSet.VerticalAxes.Count; j++)
                        {
                            // GetLocation gives the cursor point as fractions of graphArea, so it
                            // is scaled back to pixels before measuring.
                            PointF plotPoint = dataCursor.GetLocation(indexOfTrace, j);
                            double d = Utility.distance(location, new PointF(graphArea.X + graphArea.Width * plotPoint.X, graphArea.Y + graphArea.Height * plotPoint.Y));
                            // NaN distances are skipped. If every axis gives NaN, nearestSeries
                            // stays -1 and the trace is ignored.
                            if (!double.IsNaN(d) && dist > d)
                            {
                                dist = d;
                                nearestSeries = j;
                            }
                        }
                        // Traces compete on their nearest-axis distance. For example, trace 0 at
                        // 12 px on axis 0 and trace 1 at 8 px on axis 1 give channel 1, series 1.
                        // A nearest axis of index 2 or more is never accepted.
                        if (minDistance > dist && nearestSeries == 0)
                        {
                            channel = indexOfTrace;
                            series = 0;
                            minDistance = dist;
                            dataCursorDragging = true;
                        }
                        else if (minDistance > dist && nearestSeries == 1)
                        {
                            channel = indexOfTrace;
                            series = 1;
                            minDistance = dist;
                            dataCursorDragging = true;
                        }
                    }
                }
                if (dataCursorDragging)
                {
                    // データカーソルのドラッグを開始
                    dataCursorDragger.dragStart(dataCursor, channel, series);
                    dataCursorDragger.moveTo(location);
                }
            }
            catch (Exception)
            {

            }

        }

    }


}
