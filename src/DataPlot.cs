/*
 * Turns measured data into screen points for the plot area and writes it back out as CSV. DataPlot
 * builds normalized points per channel and vertical axis once, in its constructor. draw then maps
 * them into pixel coordinates and keeps the result. The nearest-point lookups and
 * TransformedPoints read those pixel points, so they reflect the most recent draw. TraceSetting
 * holds per-trace display options, and DataCursorDragger moves a DataCursor while the mouse drags.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace GraphLib {
  /// <summary>
  /// トレース設定
  /// </summary>
  public class TraceSetting {
    /// <summary>
    /// Eighteen preset trace colors, shared by every instance because the array is static.
    /// </summary>
    public static Color[] DefaultColorTable = new Color[] {
      Color.Red, Color.Blue, Color.Green, Color.Yellow, Color.Gray, Color.DeepPink,
      Color.Black, Color.AntiqueWhite, Color.Violet, Color.Brown, Color.Cyan, Color.DarkOrange,
      Color.ForestGreen, Color.Gold, Color.Honeydew, Color.Khaki, Color.LemonChiffon, Color.Magenta
    };

    private bool enable; //!< トレースの表示／非表示
    private Color color1, color2; //!< トレースの色
    private int width1, width2; //!< 線幅
    private bool showDataCursor; //!< データ表示カーソルの表示／非表示

    /// <summary>
    /// トレースの表示／非表示
    /// </summary>
    public bool Enable { set { enable = value; } get { return enable; } }

    /// <summary>
    /// トレースの色１
    /// </summary>
    public Color Color1 { set { color1 = value; } get { return color1; } }

    /// <summary>
    /// 線幅１
    /// </summary>
    public int Width1 { set { width1 = value; } get { return width1; } }

    /// <summary>
    /// トレースの色２
    /// </summary>
    public Color Color2 { set { color2 = value; } get { return color2; } }

    /// <summary>
    /// 線幅２
    /// </summary>
    public int Width2 { set { width2 = value; } get { return width2; } }

    /// <summary>
    /// データ表示カーソルを表示するかどうか
    /// </summary>
    public bool ShowDataCursor { set { showDataCursor = value; } get { return showDataCursor; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public TraceSetting() : this(true, Color.Red, 1, Color.Blue, 1) { }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="enable">表示／非表示</param>
    /// <param name="color1">色１</param>
    /// <param name="width1">線幅１</param>
    /// <param name="color2">色２</param>
    /// <param name="width2">線幅２</param>
    public TraceSetting(bool enable, Color color1, int width1, Color color2, int width2) {
      // The data cursor always starts hidden. The parameterless constructor gives an enabled
      // trace, red width 1 and blue width 1.
      this.enable = enable; this.color1 = color1; this.width1 = width1; this.color2 = color2; this.width2 = width2; this.showDataCursor = false;
    }
  }

  /// <summary>
  /// プロットされたデータ
  /// </summary>
  public class DataPlot {
    private MeasuredData measuredData; //!< 対応する測定データ
    private DataPlotPointCollection pointCollection; //!< データ値の座標表現を保持する
    private DataPlotPointCollection transformedCollection; //!< pointCollectionをMatrixで変換し表示するための点データ
    private AxisSet axisSet; 
    private string name; 
    /// <summary>
    /// Total point count from GetDataCount. It sizes every transformed array, and zero makes the
    /// constructor throw.
    /// </summary>
    private int count;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="measuredData">対応する測定データ</param>
    /// <param name="axisSet">軸の組み合わせ</param>
    public DataPlot(MeasuredData measuredData, AxisSet axisSet) {
      this.measuredData = measuredData;
      this.axisSet = axisSet;
      count = measuredData.Contents.GetDataCount();
      pointCollection = new DataPlotPointCollection();
      transformedCollection = new DataPlotPointCollection();
      // Checked before any points are built, so an unusable data set never yields a half-built
      // plot.
      if (!axisSet.isAcceptable(measuredData) || count == 0) { throw new DataPlotException(); }
      for (int chIndex = 0; chIndex < measuredData.Contents.Count; chIndex++) {
        // Two slots, one per possible vertical axis. When the axis set has a single vertical axis,
        // slot 1 stays null, and draw and getNearestPoint skip null slots.
        PointF[][] p = new PointF[2][];
        PointF[][] tr = new PointF[2][];
        for (int vIndex = 0; vIndex < axisSet.VerticalAxes.Count; vIndex++) {
          p[vIndex] = makePoints(chIndex, axisSet.VerticalAxes[vIndex]);
          // Only series with points get a buffer. draw fills that buffer again on every call.
          if (p[vIndex] != null) { tr[vIndex] = new PointF[count]; }
        }
        pointCollection.Add(p);
        transformedCollection.Add(tr);
      }
      // An empty file name marks data read from a device. Otherwise only the file name without its
      // directory is shown.
      if (measuredData.Filename != "") {
        FileInfo fi = new FileInfo(measuredData.Filename);
        name = fi.Name;
      } else {
        name = "(device)";
      }
    }

    /// <summary>
    /// 描画
    /// </summary>
    /// <param name="g">キャンバス</param>
    /// <param name="pen">描画に使うペン</param>
    /// <param name="ch">チャンネル</param>
    /// <param name="index">垂直軸（0：第１垂直軸、1：第２垂直軸）</param>
    /// <param name="rect">描画する矩形</param>
    public void draw(Graphics g, Pen pen, int ch, int index, RectangleF rect) {
      if (pointCollection[ch][index] != null) {
        // Stored points lie in a unit square. Translating to the top-left margin corner and
        // scaling by the inner size maps (0,0) to the plot's top-left and (1,1) to its
        // bottom-right.
        Matrix mx = new Matrix();
        Axis axisCurrent = (index == 0 ? axisSet.Vertical1 : axisSet.Vertical2);
        // Margins are held in millimetres and divided by this factor to get pixels for this
        // Graphics.
        float pixelToMillimeter = Utility.pixelToMillimeter(g, 1f);
        float left = rect.X + axisSet.Horizontal.MarginLow / pixelToMillimeter;
        float top = rect.Y + axisCurrent.MarginHigh / pixelToMillimeter;
        float width = rect.Width - (axisSet.Horizontal.MarginLow + axisSet.Horizontal.MarginHigh) / pixelToMillimeter;
        float height = rect.Height - (axisCurrent.MarginLow + axisCurrent.MarginHigh) / pixelToMillimeter;
        mx.Translate(left, top);
        mx.Scale(width, height);
        // The transform runs on a copy, so the normalized points stay intact for the next draw at
        // another size.
        pointCollection[ch][index].CopyTo(transformedCollection[ch][index], 0);
        mx.TransformPoints(transformedCollection[ch][index]);
        mx.Dispose();
        // DrawLines needs at least two points, so a lone point is drawn as a filled circle as wide
        // as the pen, centred on the point.
        if (transformedCollection[ch][index].Length > 1) {
          g.DrawLines(pen, transformedCollection[ch][index]);
        } else {
          g.FillEllipse(pen.Brush, transformedCollection[ch][index][0].X - pen.Width/2f, transformedCollection[ch][index][0].Y - pen.Width/2f, pen.Width, pen.Width);
        }
      }
    }

    /// <summary>
    /// データを描画する際に表示される座標のうち指定された座標に最も近い座標を取得する
    /// </summary>
    /// <param name="point">指定の座標</param>
    /// <returns>最も近い座標</returns>
    public PointF getNearestPoint(PointF point) {
      // Searches the pixel points from the last draw, across every channel and both series. If no
      // channel has points, the result stays (NaN, NaN).
      float distance0 = float.MaxValue;
      PointF retpoint = new PointF(float.NaN, float.NaN);
      for (int i = 0; i < measuredData.Contents.Count; i++) {
        float distance = float.MaxValue;
        PointF thePoint;
        if (pointCollection[i][0] != null && pointCollection[i][1] != null) {
          PointF point1 = getNearestPoint(point, i, 0);
          PointF point2 = getNearestPoint(point, i, 1);
          float distance1 = Utility.distance(point1, point);
          float distance2 = Utility.distance(point2, point);
          // On equal distances the second vertical axis's point wins.
          if (distance1 < distance2) {
            distance = distance1;
            thePoint = point1;
          } else {
            distance = distance2;
            thePoint = point2;
          }
        } else if (pointCollection[i][0] == null && pointCollection[i][1] == null) {
          thePoint = new PointF(float.NaN, float.NaN);
        } else if (pointCollection[i][0] != null) {
          thePoint = getNearestPoint(point, i, 0);
          distance = Utility.distance(thePoint, point);
        } else {
          thePoint = getNearestPoint(point, i, 1);
          distance = Utility.distance(thePoint, point);
        }
        // A channel with no series keeps distance at float.MaxValue, so this strict comparison
        // never selects its NaN point.
        if (distance0 > distance) {
          distance0 = distance;
          retpoint = thePoint;
        }
      }
      return retpoint;
    }

    /// <summary>
    /// データを描画する際に表示される座標のうち指定された座標に最も近い座標を、指定されたチャンネルと垂直軸について取得する
    /// </summary>
    /// <param name="point">指定の座標</param>
    /// <param name="ch">チャンネル</param>
    /// <param name="index">垂直軸（0：第１垂直軸、1：第２垂直軸）</param>
    /// <returns>最も近い座標</returns>
    public PointF getNearestPoint(PointF point, int ch, int index) {
      // Linear scan over one series. On ties the earliest point is kept, and an empty array
      // returns (NaN, NaN).
      float distance = float.MaxValue;
      PointF retpoint = new PointF(float.NaN, float.NaN);
      foreach (PointF tp in transformedCollection[ch][index]) {
        float tmpdistance = Utility.distance(tp, point);
        if (tmpdistance < distance) {
          retpoint = tp;
          distance = tmpdistance;
        }
      }
      return retpoint;
    }

    /// <summary>
    /// 測定データ
    /// </summary>
    public MeasuredData MeasuredData { get { return measuredData; } }

    /// <summary>
    /// 変換された座標
    /// </summary>
    /// <param name="ch">チャンネル</param>
    /// <param name="index">垂直軸（0：第１垂直軸、1：第２垂直軸）</param>
    /// <returns></returns>
    public PointF[] TransformedPoints(int ch, int index) {
      // Hands out the buffer itself. Each later draw overwrites its contents.
      return transformedCollection[ch][index];
    }

    /// <summary>
    /// トレース名
    /// </summary>
    public string Name { get { return name; } }

    /// <summary>
    /// ファイル書き出し
    /// </summary>
    /// <param name="stream">書き出し先ストリーム</param>
    public void writeToStream(Stream stream) { writeToStream(stream, axisSet); }

    /// <summary>
    /// ファイル書き出し
    /// </summary>
    /// <param name="stream">書き出し先ストリーム</param>
    /// <param name="axes">座標軸</param>
    public void writeToStream(Stream stream, AxisSet axes) {
      StreamWriter streamWriter = new StreamWriter(stream);
      // A null axis set means the plot's own axes with no header line. Any other set, including
      // the plot's own passed by the one-argument overload, writes its headerString first.
      if (axes == null) { axes = axisSet; } else { streamWriter.WriteLine(axes.headerString); }
      List<string> s = new List<string>();
      bool frequencyincluded = false;
      // When no axis shows frequency, each row starts with the frequency of channel 0 so rows stay
      // identifiable.
      foreach (Axis axis in axes.Axes) { if (axis.DataType.Equals("Frequency")) { frequencyincluded=true; break; } }
      // Rows follow channel 0's point count. Every other channel is indexed with the same i.
      for (int i = 0; i < measuredData.Contents[0].Count; i++) {
        s.Clear();
        Data d = measuredData.Contents[0][i];
        if (!frequencyincluded) { s.Add(Utility.toStringForCSV(d.Frequency)); }
        foreach (Axis axis in axes.Axes) { s.Add(Utility.toStringForCSV(axis.getDisplayedValue(d))); }
        // Later channels append only their non-frequency columns. For example, FGP with two
        // channels gives F,G,P,G,P per row.
        for (int j = 1; j < measuredData.Contents.Count; j++) {
          foreach (Axis axis in axes.Axes) { 
            if (!axis.DataType.Equals("Frequency")) { s.Add(Utility.toStringForCSV(axis.getDisplayedValue(measuredData.Contents[j][i]))); }
          }
        }
        streamWriter.WriteLine(String.Join(",", s.ToArray()));
      }
      // Closing the writer also closes the caller's stream.
      streamWriter.Close(); 
    }

    /// <summary>
    /// 軸の組み合わせ
    /// </summary>
    public AxisSet AxisSet { get { return axisSet; } }

    /// <summary>
    /// データの個数
    /// </summary>
    public int Count { get { return count; } }

    /// <summary>
    /// 座標の配列を作る
    /// </summary>
    /// <param name="ch">チャンネル</param>
    /// <param name="axisVertical">垂直軸</param>
    /// <returns>座標の配列</returns>
    public PointF[] makePoints(int ch, Axis axisVertical) {
      // A null vertical axis gives a null series, which is how the constructor leaves slot 1
      // empty.
      if (axisVertical == null) { return null; }
      PointF[] point = new PointF[measuredData.Contents[ch].Count];
      for (int i = 0; i < point.Length; i++) {
        Data d = measuredData.Contents[ch][i];
        // Both coordinates are clamped to ±10000 so far-off values cannot blow up the float cast
        // or the later transform.
        double hValue = Utility.limit(axisSet.Horizontal.scaleData(d), 10000, -10000);
        // Subtracting from 1 flips the vertical value, because screen Y grows downward. A scaled
        // value of 0.8 becomes 0.2, near the top.
        double vValue = Utility.limit(1 - axisVertical.scaleData(d), 10000, -10000);
        point[i] = new PointF((float)hValue, (float)vValue);
      }
      return point;
    }
  }

  /// <summary>
  /// 指定された軸構成で表示ができないとき
  /// </summary>
  public class DataPlotException : Exception {
    public DataPlotException() : base("Some of plots of data cannot be displayed in the current setting.") { }
  }

  /// <summary>
  /// Tracks one drag of a data cursor on one channel and series. moveTo does nothing until
  /// dragStart is called and after dragEnd.
  /// </summary>
  public class DataCursorDragger {
    public DataCursor dataCursor;
    public int channel;
    public int series;
    public int delta;

    public DataCursorDragger() {
      dataCursor = null;
    }

    public void dragStart(DataCursor dataCursor, int channel, int series) {
      this.dataCursor = dataCursor;
      this.channel = channel;
      this.series = series;
      // The step is about 2% of the cursor's point count. For example, 500 points give a step of
      // 10. Under 100 points the step is 1, so the cursor still moves.
      this.delta = Math.Max(1, dataCursor.Count / 50);
    }

    /// <summary>
    /// Only horizontal distance counts, so the cursor follows the mouse's X position along the
    /// trace.
    /// </summary>
    public void moveTo(PointF location) {
      if (dataCursor != null) {
        float distCurrent = Math.Abs(location.X - dataCursor.getCurrentPoint(channel, series).X);
        float distNext = Math.Abs(location.X - dataCursor.getNextPoint(channel, series, delta).X);
        float distPrev = Math.Abs(location.X - dataCursor.getPrevPoint(channel, series, delta).X);
        // Steps by delta toward whichever neighbour is closer in X until the current point is
        // closest. The three distances are shifted along, so each step reads only one new point.
        // On equal distances the cursor stays put, and otherwise prefers stepping back.
        while (true) { 
          float min = Math.Min(distCurrent, Math.Min(distNext, distPrev));
          if (min == distCurrent) {
            break;
          } else if (min == distPrev) {
            dataCursor.prev(delta);
            distNext = distCurrent;
            distCurrent = distPrev;
            distPrev = Math.Abs(location.X - dataCursor.getPrevPoint(channel, series, delta).X);
          } else {
            dataCursor.next(delta);
            distPrev = distCurrent;
            distCurrent = distNext;
            distNext = Math.Abs(location.X - dataCursor.getNextPoint(channel, series, delta).X);
          }
        }
      }
    }

    /// <summary>
    /// Clearing the cursor ends the drag, so later moveTo calls are ignored.
    /// </summary>
    public void dragEnd() {
      dataCursor = null;
    }
  }
}
