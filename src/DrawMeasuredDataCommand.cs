/*
 * Draws a measurement graph onto a Graphics target in one pass and returns the rectangle left for
 * the plot area. execute starts from the configured Width and Height run through
 * Utility.millimeterToPixel. drawInfo draws header and footer text and trims that space off the
 * rectangle, and the axis captions are drawn into what remains. calcSpace then trims room for
 * captions and scale labels, and drawGraphArea fills, scales, plots and frames the final
 * rectangle. Each step takes the rectangle left by the one before, so moving a step changes where
 * text and the plot area land. The final rectangle is returned under the key "graphArea".
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text;

namespace GraphLib
{
    /// <summary>
    /// 測定データを描画するコマンドです。
    /// </summary>
    public class DrawMeasuredDataCommand : GraphLib.Command
    {
        /// <summary>
        /// Target of every draw and every MeasureString call, so text sizes, and with them the
        /// whole layout, follow this Graphics.
        /// </summary>
        private Graphics graphics;
        /// <summary>
        /// Every plot here is drawn in drawGraphArea, each one using the trace settings of its own
        /// MeasuredData.
        /// </summary>
        private DataPlot[] dataPlots;
        /// <summary>
        /// Supplies the file name, measurement parameters and axis units; when null, execute skips
        /// the header text and captions, and drawGraphArea draws only the background and frame.
        /// </summary>
        private DataPlot activeData;
        private GraphSetting graphSetting;
        private AxisSet axisSet;
        /// <summary>
        /// May be null, in which case no cursor is drawn.
        /// </summary>
        private Cursor cursor;
        /// <summary>
        /// Passed to Utility.getWidth for the frame, tick and grid pen widths.
        /// </summary>
        private bool isPrint;

        /// <summary>
        /// DrawMeasuredDataコマンドのインスタンスを初期化します。
        /// </summary>
        /// <param name="graphics">描画領域</param>
        /// <param name="dataPlots">測定データ</param>
        /// <param name="activeData">カーソルやファイル名、データ名などを表示するDataPlot</param>
        /// <param name="graphSetting">グラフの設定</param>
        /// <param name="axisSet">軸</param>
        /// <param name="cursor">カーソル</param>
        /// <param name="isPrint">描画先がプリンタである場合はtrue</param>
        public DrawMeasuredDataCommand(Graphics graphics, DataPlot[] dataPlots, DataPlot activeData, GraphSetting graphSetting, AxisSet axisSet, Cursor cursor, bool isPrint)
        {
            // Only stores the references; nothing is measured or drawn until execute is called.
            this.graphics = graphics;
            this.graphSetting = graphSetting;
            this.axisSet = axisSet;
            this.dataPlots = dataPlots;
            this.activeData = activeData;
            this.cursor = cursor;
            this.isPrint = isPrint;
        }

        /// <summary>
        /// 測定データ、遮音データに関する情報を描画します。
        /// </summary>
        /// <param name="g">グラフの設定</param>
        /// <param name="rect">描画領域</param>
        /// <param name="data">測定データ</param>
        private void drawInfo(GraphSetting g, ref RectangleF rect, MeasuredData data)
        {
            // Copy of the rect as received; the title band is later taken as its height minus what
            // is left of rect, which at that point is only the space removed from the top.
            RectangleF orgRect = rect;
            GraphSetting.ShowSetting setting = g.getShowSetting();

            // One StringFormat is shared by every string in this method, so each block sets both
            // alignments before it draws instead of relying on the previous block.
            StringFormat format = new StringFormat();

            if (setting.Date)
            {
                using (Brush brshDate = new SolidBrush(g.DateFont.Color))
                {
                    // The date is right-aligned and the file name left-aligned in the same rect,
                    // so both sit on the same top line.
                    string str = string.Format("Time when data generated: {0}", data.Parameter.getDataTime());
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    graphics.DrawString(str, g.DateFont.Font, brshDate, rect, format);
                }
            }
            if (setting.FileName)
            {
                using (Brush brshFileName = new SolidBrush(g.FileNameFont.Color))
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    // The file name comes from activeData.Name, not from the data argument.
                    graphics.DrawString(this.activeData.Name, g.FileNameFont.Font, brshFileName, rect, format);
                }
            }

            // The shared top line is removed from rect once, by the taller of the two strings,
            // e.g. a 14 px date and a 16 px name move rect down by 16. The date text is formatted
            // again here and must match the drawn text for the measured height to fit it.
            if (setting.Date || setting.FileName)
            {
                float liDate = 0, liFileName = 0;
                if (setting.Date)
                {
                    string str = string.Format("Time when data generated: {0}", data.Parameter.getDataTime());
                    SizeF ssize = graphics.MeasureString(str, g.DateFont.Font);
                    liDate = ssize.Height;
                }
                if (setting.FileName)
                {
                    SizeF ssize = graphics.MeasureString(this.activeData.Name, g.FileNameFont.Font);
                    liFileName = ssize.Height;
                }
                float li = Math.Max(liDate, liFileName);
                rect.Y += li;
                rect.Height -= li;
            }

            // title of data
            if (setting.DataTitle)
            {
                using (Brush brshDataTitle = new SolidBrush(g.DataTitleFont.Color))
                {
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    // Drawn on the next line down; rect then moves down by exactly this string's
                    // measured height.
                    string str = string.Format("Title of data: {0}", data.Parameter.DataTitle);
                    graphics.DrawString(str, g.DataTitleFont.Font, brshDataTitle, rect, format);
                    SizeF ssize = graphics.MeasureString(str, g.DataTitleFont.Font);
                    rect.Y += ssize.Height;
                    rect.Height -= ssize.Height;
                }
            }

            // title of graph
            using (Brush brshTitle = new SolidBrush(g.TitleFont.Color))
            {
                // 余白を考慮した測定タイトルの高さ
                float lfMaxTitleHeight = graphics.MeasureString(g.Title, g.TitleFont.Font).Height;

                // タイトルが描画可能の最大高さを超えてしまう場合
                if (lfMaxTitleHeight > orgRect.Height - rect.Height)
                {
                    // orgRect.Height - rect.Height is the band already taken off the top. A taller
                    // title resets the band to exactly the title height from orgRect.Y instead of
                    // adding to it. E.g. original height 500 with a 15 px date line and a 15 px
                    // data title leaves a 30 px band: a 20 px title keeps it at 30, and a 40 px
                    // title makes it 40.
                    rect.Y = orgRect.Y + lfMaxTitleHeight;
                    rect.Height = orgRect.Height - lfMaxTitleHeight;
                }

                // タイトルの描画領域を作成
                RectangleF rectTitle = new RectangleF(orgRect.X, orgRect.Y, orgRect.Width, orgRect.Height - rect.Height);
                // The title is centred in the band, so it shares the top space with the date, file
                // name and data title lines instead of getting its own row. The band has zero
                // height only when nothing was removed from the top and the title's measured
                // height is not positive; Near line alignment is used then.
                if (rectTitle.Height != 0)
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    graphics.DrawString(g.Title, g.TitleFont.Font, brshTitle, rectTitle, format);
                }
                else
                {
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    graphics.DrawString(g.Title, g.TitleFont.Font, brshTitle, rectTitle, format);
                }
            }

            // 「その他」フォント
            if (g.OtherFont != null)
            {
                // The whole block, the product line included, is skipped when OtherFont is null.
                // Each enabled parameter is appended with two trailing spaces, and together they
                // form one string drawn at the bottom-left of rect.
                using (Brush brshSetting = new SolidBrush(g.OtherFont.Color))
                {
                    StringBuilder strBuilder = new StringBuilder();
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;

                    // OSC amplitude
                    if (setting.OscAmplitude)
                    {
                        strBuilder.Append(string.Format("OSC amplitude = {0}Vpeak  ", data.Parameter.OscAmplitude));
                    }

                    // OSC DC bias
                    if (setting.OscDcBias)
                    {
                        strBuilder.Append(string.Format("OSC DC bias = {0}V  ", data.Parameter.OscDcBias));
                    }

                    // OSC wave
                    if (setting.OscWave)
                    {
                        string[] strWave = { "SIN", "SQR", "TRI" };
                        // Only OscWave values 0, 1 and 2 have a name; any other value makes this
                        // array index throw.
                        strBuilder.Append(string.Format("OSC waveform: {0}  ", strWave[data.Parameter.OscWave]));
                    }

                    // sweep min frequency
                    if (setting.SweepMinFrequency)
                    {
                        strBuilder.Append(string.Format("Sweep minimum frequency = {0}Hz  ", data.Parameter.SweepMinFrequency));
                    }

                    // sweep max frequency
                    if (setting.SweepMaxFrequency)
                    {
                        strBuilder.Append(string.Format("Sweep maximum frequency = {0}Hz  ", data.Parameter.SweepMaxFrequency));
                    }

                    // sweep resolution
                    if (setting.SweepResolution)
                    {
                        strBuilder.Append(string.Format("Sweep resolution = {0}  ", data.Parameter.Sweep));
                    }

                    // integration period
                    if (setting.IntegrationPeriod)
                    {
                        strBuilder.Append(string.Format("Integration period = {0}  ", data.Parameter.Integration));
                    }

                    // delay time
                    if (setting.DelayTime)
                    {
                        strBuilder.Append(string.Format("Delay time = {0}  ", data.Parameter.Delay));
                    }

                    // harmonic
                    if (setting.HarmonicOrder)
                    {
                        strBuilder.Append(string.Format("Order of harmonic analysis = {0}  ", data.Parameter.HarmonicOrder));
                    }

                    // measure mode
                    if (setting.MeasureMode)
                    {
                        string str2 = "";
                        // Modes other than 0, 1 and 2 leave str2 empty, so only the label is
                        // written.
                        switch (data.Parameter.MeasurementMode)
                        {
                            case 0:
                                str2 = "CH1&Ch2";
                                break;
                            case 1:
                                str2 = "Ch1&OSC";
                                break;
                            case 2:
                                str2 = "OSC&CH2";
                                break;
                        }
                        strBuilder.Append(string.Format("Measure mode: {0}  ", str2));
                    }

                    // auto integration
                    if (setting.AutoIntegration)
                    {
                        // Any nonzero value reads as ON and zero as OFF; the same rule holds for
                        // the two flags below.
                        strBuilder.Append(string.Format("Auto integration: {0}  ",
                            data.Parameter.AutoIntegration != 0 ? "ON" : "OFF"));
                    }

                    // amplitude compression
                    if (setting.AmplitudeCompression)
                    {
                        strBuilder.Append(string.Format("Amplitude compression: {0}  ",
                            data.Parameter.AmplitudeCompression != 0 ? "ON" : "OFF"));
                    }

                    // slow sweep
                    if (setting.SlowSweep)
                    {
                        strBuilder.Append(string.Format("Slow sweep: {0}  ",
                            data.Parameter.SlowSweep != 0 ? "ON" : "OFF"));
                    }

                    // With LineAlignment Far the text rests on the bottom of rect and wraps at
                    // rect's width. It is measured with the same width and format so that the
                    // wrapped height is taken off rect's bottom. The string is drawn even when
                    // every parameter flag is off.
                    graphics.DrawString(strBuilder.ToString(), g.OtherFont.Font, brshSetting, rect, format);
                    SizeF ssize = graphics.MeasureString(strBuilder.ToString(), g.OtherFont.Font, (int)rect.Width, format);
                    rect.Height -= ssize.Height;

                    // Drawn bottom-aligned in the already shortened rect, so this line sits just
                    // above the parameter block; its height is measured unwrapped.
                    if (setting.ProductName)
                    {
                        string str2 = string.Format("product name: {0}  version: {1}",
                            data.Header.ProductName, data.Header.FormatVersion);
                        graphics.DrawString(str2, g.OtherFont.Font, brshSetting, rect, format);
                        ssize = graphics.MeasureString(str2, g.OtherFont.Font);
                        rect.Height -= ssize.Height;
                    }
                }
            }
        }

        /// <summary>
        /// 軸キャプションを描画します。
        /// </summary>
        /// <param name="axis">軸</param>
        /// <param name="rect">描画領域</param>
        private void drawAxisCaption(Axis axis, RectangleF rect)
        {
            // A null axis, such as an absent second vertical axis, draws nothing.
            if (axis == null)
            {
                return;
            }
            using (Brush brsh = new SolidBrush(axis.CaptionFont.Color))
            {
                StringFormat format = new StringFormat();
                // All three captions share the rect left by drawInfo: the first vertical axis at
                // its top-left, the second at its top-right and the horizontal one centred at its
                // bottom. Any other axis type keeps the default alignment.
                switch (axis.Type)
                {
                    case Axis.AxisType.Vertical1:
                        format.Alignment = StringAlignment.Near;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case Axis.AxisType.Vertical2:
                        format.Alignment = StringAlignment.Far;
                        format.LineAlignment = StringAlignment.Near;
                        break;
                    case Axis.AxisType.Horizon:
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Far;
                        break;
                }
                string str = axis.Caption;
                // Units are read from activeData, so this only runs while activeData is set, as
                // execute ensures. A non-empty unit is appended in brackets, e.g. caption Freq
                // with unit Hz gives "Freq [Hz]".
                string unit = axis.getUnit(this.activeData.MeasuredData, graphSetting.IsUnitGain);
                if (unit != "")
                {
                    str = string.Format("{0} [{1}]", str, unit);
                }
                graphics.DrawString(str, axis.CaptionFont.Font, brsh, rect, format);
            }
        }

        /// <summary>
        /// 目盛りを描画します。
        /// </summary>
        /// <param name="axis">軸</param>
        /// <param name="rect">描画領域</param>
        /// <remarks>1、左端・または上部／2、左端・または下部／3、左端・または上部、右端・または下部　のどの位置を起点にするかが問題</remarks>
        private void drawScale(Axis axis, RectangleF rect)
        {
            PointF origin = new PointF(rect.X, rect.Y);
            PointF norm = new PointF(0, 0);
            // Both margins go through millimeterToPixel. availableLength is the axis extent minus
            // both margins, so a normalized 0 lands lowMargin in from the low end and 1 lands
            // highMargin in from the high end.
            float highMargin = Utility.millimeterToPixel(graphics, axis.MarginHigh);
            float lowMargin = Utility.millimeterToPixel(graphics, axis.MarginLow);
            float availableLength = -(highMargin + lowMargin);
            switch (axis.Type)
            {
                // Vertical axes grow upward (norm.Y = -1) from an origin at rect.Bottom minus
                // lowMargin. E.g. Y 100, height 400, high 10, low 20 give availableLength 370 and
                // origin.Y 480, and a normalized 0.5 lands at 480 - 185 = 295.
                case Axis.AxisType.Vertical1:
                    // As a side effect, drawing writes the rect's height, through
                    // pixelToMillimeter, back into axis.Length.
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Height);
                    norm.Y = -1;
                    availableLength += rect.Height;
                    origin.Y += highMargin + availableLength;
                    break;
                case Axis.AxisType.Vertical2:
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Height);
                    norm.Y = -1;
                    availableLength += rect.Height;
                    // The second vertical axis uses the same vertical mapping but sits on the
                    // right edge.
                    origin.X = rect.Right;
                    origin.Y += highMargin + availableLength;
                    break;
                // The horizontal axis grows rightward along rect.Bottom from rect.X plus
                // lowMargin.
                case Axis.AxisType.Horizon:
                    axis.Length = Utility.pixelToMillimeter(graphics, rect.Width);
                    norm.X = 1;
                    availableLength += rect.Width;
                    origin.Y = rect.Bottom;
                    origin.X += lowMargin;
                    break;
            }
            Font font = axis.ScaleFont.Font;
            using (Pen pen = new Pen(Color.Black, Utility.getWidth(1, this.isPrint)))
            using (Pen penGrid = new Pen(axis.GridColor, Utility.getWidth(axis.GridWidth, this.isPrint)))
            using (Brush brsh = new SolidBrush(axis.ScaleFont.Color))
            {
                Scale scale = axis.Scale;
                RectangleF graphArea = rect;
                // RectangleF.Contains excludes the right and bottom edges, so the test area is one
                // pixel larger; otherwise ticks exactly on rect.Bottom or rect.Right, where the
                // horizontal and second vertical axes lie, would be dropped.
                graphArea.Width += 1;
                graphArea.Height += 1;
                foreach (double d in scale)
                {
                    float value = (float)scale.normalize(d) * availableLength;
                    PointF p = new PointF(origin.X + norm.X * value, origin.Y + norm.Y * value);
                    // A value whose position falls outside the area gets no grid line, tick or
                    // label.
                    if (graphArea.Contains(p))
                    {
                        // グリッド線
                        if (axis.GridVisible)
                        {
                            // A grid line crosses the whole rect, perpendicular to the axis.
                            if (axis.Type == Axis.AxisType.Horizon)
                            {
                                graphics.DrawLine(penGrid, p.X, rect.Top, p.X, rect.Bottom);
                            }
                            else
                            {
                                graphics.DrawLine(penGrid, rect.Left, p.Y, rect.Right, p.Y);
                            }
                        }

                        // Ticks point into the plot area: right from the first vertical axis, left
                        // from the second and up from the horizontal one. Their length is 2
                        // through millimeterToPixel, the same amount calcSpace adds beside each
                        // vertical axis.
                        float lineWidth = Utility.millimeterToPixel(this.graphics, 2);
                        switch (axis.Type)
                        {
                            case Axis.AxisType.Vertical1:
                                graphics.DrawLine(pen, p.X, p.Y, p.X + lineWidth, p.Y);
                                break;
                            case Axis.AxisType.Vertical2:
                                graphics.DrawLine(pen, p.X, p.Y, p.X - lineWidth, p.Y);
                                break;
                            case Axis.AxisType.Horizon:
                                graphics.DrawLine(pen, p.X, p.Y, p.X, p.Y - lineWidth);
                                break;
                        }


                        string str = axis.formatValue(d);
                        SizeF ss = graphics.MeasureString(str, font);

                        // Font.MeasureString等が返すサイズは、フォントの高さ・幅より
                        // フォントメトリックの隙間の分だけ大きいので補正する
                        ss.Height -= ss.Height * font.FontFamily.GetCellDescent(FontStyle.Regular) / font.FontFamily.GetEmHeight(FontStyle.Regular);

                        // Labels sit outside the plot area with a 1 pixel gap, using the corrected
                        // height. They are vertically centred left of the first vertical axis or
                        // right of the second, and horizontally centred below the horizontal axis.
                        switch (axis.Type)
                        {
                            case Axis.AxisType.Vertical1:
                                graphics.DrawString(str, font, brsh,
                                    p.X - ss.Width - 1,
                                    p.Y - ss.Height / 2);
                                break;
                            case Axis.AxisType.Vertical2:
                                graphics.DrawString(str, font, brsh,
                                    p.X + 1,
                                    p.Y - ss.Height / 2);
                                break;
                            case Axis.AxisType.Horizon:
                                graphics.DrawString(str, font, brsh,
                                    p.X - ss.Width / 2,
                                    p.Y + 1);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 測定結果の情報などを描画し、グラフエリアの領域サイズを計算します。
        /// </summary>
        /// <param name="rect">グラフエリア</param>
        private void calcSpace(ref RectangleF rect)
        {
            // 横軸キャプション
            SizeF size = graphics.MeasureString(this.axisSet.Horizontal.Caption, this.axisSet.Horizontal.CaptionFont.Font);
            // Horizontal and Vertical1 are read here without null checks, and calcSpace runs even
            // when activeData is null, so both axes must exist. Room for the horizontal caption
            // and one line of scale labels, measured from "0", is removed from the bottom.
            rect.Height -= size.Height;

            // 横軸目盛り
            size = graphics.MeasureString("0", this.axisSet.Horizontal.ScaleFont.Font);
            rect.Height -= size.Height;

            // The widest first-axis label plus 2 through millimeterToPixel moves the left edge in,
            // e.g. a 30 px label and an 8 px gap shift X by 38 and narrow Width by 38. The second
            // axis takes the same off the right, so the gap is reserved there even when Vertical2
            // is null and its label width is 0.
            float lfOffsetX = this.calcHorizontalSpace(this.axisSet.Vertical1);
            lfOffsetX += Utility.millimeterToPixel(this.graphics, 2);
            rect.X += lfOffsetX;
            rect.Width -= lfOffsetX;

            lfOffsetX = this.calcHorizontalSpace(this.axisSet.Vertical2);
            lfOffsetX += Utility.millimeterToPixel(this.graphics, 2);
            rect.Width -= lfOffsetX;

            // 縦軸キャプション
            size = graphics.MeasureString(this.axisSet.Vertical1.Caption, this.axisSet.Vertical1.CaptionFont.Font);
            float liAxis1Height = size.Height;
            float liAxis2Height = 0;
            if (this.axisSet.Vertical2 != null)
            {
                size = graphics.MeasureString(this.axisSet.Vertical2.Caption, this.axisSet.Vertical2.CaptionFont.Font);
                liAxis2Height = size.Height;
            }
            // The vertical captions share one row at the top, so the top moves down by the taller
            // of the two.
            float li = Math.Max(liAxis1Height, liAxis2Height);
            rect.Y += li;
            rect.Height -= li;
        }
        /// <summary>
        /// Returns the width of the axis's widest formatted scale label, or 0 for a null axis or an
        /// empty scale.
        /// </summary>
        private float calcHorizontalSpace(Axis verticalAxis)
        {
            float lf = 0;
            if (verticalAxis != null)
            {
                foreach (double d in verticalAxis.Scale)
                {
                    string str = verticalAxis.formatValue(d);
                    SizeF ss = graphics.MeasureString(str, verticalAxis.ScaleFont.Font);
                    if (ss.Width > lf)
                    {
                        lf = ss.Width;
                    }
                }
            }
            return lf;
        }

        /// <summary>
        /// グラフエリアを描画します。
        /// </summary>
        /// <param name="rect">グラフエリア</param>
        public void drawGraphArea(RectangleF rect)
        {
            // グラフエリアの背景
            using (Brush brshGraph = new SolidBrush(this.graphSetting.Color))
            {
                // The background always fills the whole rect; when activeData is null, only it and
                // the frame are drawn.
                this.graphics.FillRectangle(brshGraph, rect);
            }

            if (this.activeData != null)
            {
                // 軸
                if (this.axisSet.Horizontal != null)
                {
                    // Scales come before traces, so grid lines lie under the traces drawn after
                    // them. The second vertical axis's grid is drawn after the first axis's traces
                    // and so lies over them.
                    this.drawScale(this.axisSet.Horizontal, rect);
                }
                if (this.axisSet.Vertical1 != null)
                {
                    this.drawScale(this.axisSet.Vertical1, rect);
                    // Traces are clipped to rect and drawn with the settings below. Afterwards
                    // these are set to None and the clip is reset, not restored to the caller's
                    // values.
                    this.graphics.SetClip(rect);
                    this.graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    this.graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    // Each enabled trace index of every plot is drawn against axis index 0 with
                    // that trace's first colour and width; the Vertical2 pass repeats this with
                    // index 1 and the second colour and width.
                    foreach (DataPlot dataPlot in this.dataPlots)
                    {
                        for (int i = 0; i < dataPlot.MeasuredData.TraceSettings.Count; i++)
                        {
                            TraceSetting setting = dataPlot.MeasuredData.TraceSettings[i];
                            if (setting.Enable)
                            {
                                using (Pen pen = new Pen(setting.Color1, setting.Width1))
                                {
                                    dataPlot.draw(graphics, pen, i, 0, rect);
                                }
                            }
                        }
                    }
                    this.graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    this.graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                    this.graphics.ResetClip();
                }
                if (this.axisSet.Vertical2 != null)
                {
                    this.drawScale(this.axisSet.Vertical2, rect);
                    this.graphics.SetClip(rect);
                    this.graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;
                    this.graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
                    foreach (DataPlot dataPlot in this.dataPlots)
                    {
                        for (int i = 0; i < dataPlot.MeasuredData.TraceSettings.Count; i++)
                        {
                            TraceSetting setting = dataPlot.MeasuredData.TraceSettings[i];
                            if (setting.Enable)
                            {
                                using (Pen pen = new Pen(setting.Color2, setting.Width2))
                                {
                                    dataPlot.draw(graphics, pen, i, 1, rect);
                                }
                            }
                        }
                    }
                    this.graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    this.graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.None;
                    this.graphics.ResetClip();
                }

                // カーソル
                if (cursor != null)
                {
                    // Drawn after all traces so the cursor appears on top of them.
                    cursor.draw(graphics, rect);
                }
            }

            // グラフエリアの外枠
            {
                // The frame is drawn last, whether or not activeData is set, so it covers grid and
                // trace ends at the edges.
                using (Pen pen = new Pen(Color.Black, Utility.getWidth(2, this.isPrint)))
                {
                    this.graphics.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
                }
            }
        }

        #region Commandインタフェース実装

        /// <summary>
        /// コマンドを実行する
        /// </summary>
        /// <returns>
        /// グラフエリアの矩形情報を持つIDictionary。<br />
        /// キーは「graphArea」。
        /// </returns>
        public Hashtable execute()
        {
            // Starts at the origin with the configured Width and Height run through
            // millimeterToPixel; drawInfo and calcSpace then shrink this rect in place.
            RectangleF rectGraph = new RectangleF(0, 0, Utility.millimeterToPixel(this.graphics, this.graphSetting.Width),
                Utility.millimeterToPixel(this.graphics, this.graphSetting.Height));

            // 測定データ、追加データに関する情報
            if (this.activeData != null)
            {
                // drawInfo must run first because the captions are placed in the rect it leaves;
                // calcSpace afterwards reserves the room those captions use.
                drawInfo(this.graphSetting, ref rectGraph, this.activeData.MeasuredData);
                drawAxisCaption(this.axisSet.Horizontal, rectGraph);
                drawAxisCaption(this.axisSet.Vertical1, rectGraph);
                drawAxisCaption(this.axisSet.Vertical2, rectGraph);
            }
            // Runs even without activeData, so the plot area still leaves room for captions and
            // labels that are not drawn.
            calcSpace(ref rectGraph);   // 描画領域を計算

            this.drawGraphArea(rectGraph);  // グラフエリアの描画

            Hashtable h = new Hashtable();
            // The final rect is boxed into the table under "graphArea", the key callers read it
            // back by.
            h["graphArea"] = rectGraph;
            return h;
        }

        #endregion
    }
}
