using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GraphLib {
  /// <summary>
  /// グラフ描画の軸の組み合わせを表すクラス
  /// (基底クラス)
  /// </summary>
  public class AxisSet {
    /// <summary>
    /// Every non-null axis in constructor order: horizontal, then vertical1, then vertical2. Equals
    /// and isAcceptable walk this list, so the order matters.
    /// </summary>
    protected List<Axis> axes; //!< 軸の配列
    /// <summary>
    /// Holds only the non-null vertical axes. Its length (1 or 2) sets how many point arrays
    /// DataPlot builds per channel.
    /// </summary>
    protected List<Axis> verticalAxes; //!< 垂直軸の配列
    protected Axis horizontal; //!< 水平軸            
    protected Axis vertical1; //!< 垂直軸1
    protected Axis vertical2; //!< 垂直軸2

    /// <summary>
    /// 軸の配列
    /// </summary>
    public List<Axis> Axes { get { return axes; } }

    /// <summary>
    /// 垂直軸の配列
    /// </summary>
    public List<Axis> VerticalAxes { get { return verticalAxes; } }

    /// <summary>
    /// 水平軸
    /// </summary>
    public Axis Horizontal { get { return horizontal; } }

    /// <summary>
    /// 垂直軸1
    /// </summary>
    public Axis Vertical1 { get { return vertical1; } }

    /// <summary>
    /// 垂直軸2
    /// </summary>
    public Axis Vertical2 { get { return vertical2; } }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="horizontal">水平軸</param>
    /// <param name="vertical1">垂直軸1</param>
    /// <param name="vertical2">垂直軸2</param>
    public AxisSet(Axis horizontal, Axis vertical1, Axis vertical2) {
      // vertical2 may be null for two-axis sets (Nichols, Nyquist, Cole-Cole). horizontal and
      // vertical1 are expected non-null because GetHashCode dereferences them without a check.
      this.horizontal = horizontal;
      this.vertical1 = vertical1;
      this.vertical2 = vertical2;
      axes = new List<Axis>();
      verticalAxes = new List<Axis>();
      if (horizontal != null) { axes.Add(horizontal); }
      if (vertical1 != null) {
        axes.Add(vertical1);
        verticalAxes.Add(vertical1);
      }
      if (vertical2 != null) {
        axes.Add(vertical2);
        verticalAxes.Add(vertical2);
      }
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public virtual string headerString {
      // The base set has no header. DataPlot.writeToStream writes this string as the first CSV
      // line when it is given an explicit axis set.
      get { return ""; }
    }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return base.ToString();
    }

    /// <summary>
    /// 等値判定
    /// </summary>
    /// <param name="obj">等値判定するオブジェクト</param>
    /// <returns>thisとobjが等値ならtrue</returns>
    public override bool Equals(object obj) {
      // Equality compares the axes pairwise in list order, so the subclass type is not compared.
      // Two sets built from equal axes are equal.
      if (obj is AxisSet) {
        AxisSet a = (AxisSet)obj;
        if (axes.Count == a.axes.Count) {
          for (int i = 0; i < axes.Count; i++) {
            if (!(axes[i].Equals(a.axes[i]))) { return false; }
          }
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// ハッシュ値
    /// </summary>
    /// <returns>ハッシュ値</returns>
    public override int GetHashCode() {
      // vertical2 is null-checked because two-axis sets pass null. A null horizontal or vertical1
      // throws here.
      return horizontal.GetHashCode() + vertical1.GetHashCode() + (vertical2 == null ? 0 : vertical2.GetHashCode());
    }

    /// <summary>
    /// 指定されたデータを表示可能か判定する
    /// </summary>
    /// <param name="measuredData">測定データ</param>
    /// <returns>表示可能ならtrue</returns>
    public bool isAcceptable(MeasuredData measuredData) {
      // All axes must accept the data, including the horizontal one. An empty axes list accepts
      // anything.
      foreach (Axis axis in axes) {
        if (!axis.isAcceptable(measuredData)) { return false; }
      }
      return true;
    }

    /// <summary>
    /// 測定データの配列
    /// </summary>
    public MeasuredData[] Data { set { foreach (Axis axis in axes) { axis.Data = value; } } }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 周波数、ゲイン（線形目盛）、位相
  /// FGP
  /// </summary>
  public class AxisSetFGP : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetFGP() : 
      base(new Axis(new DataTypeFrequency(), new ScaleLog()), 
           new Axis(new DataTypeGain(), new ScaleLinear()), 
           new Axis(new DataTypePhase(), new ScaleLinear())) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "Bode diagram (FGP)";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      get { return "F,G,P"; }
    }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 周波数、ゲイン（デシベル目盛）、位相
  /// FGdBP
  /// </summary>
  public class AxisSetFGdBP : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetFGdBP() : 
      base(new Axis(new DataTypeFrequency(), new ScaleLog()), 
           new Axis(new DataTypeGain(), new ScaleDecibel()), 
           new Axis(new DataTypePhase(), new ScaleLinear())) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "Bode diagram (FGdBP)";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      get { return "F,GdB,P"; }
    }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 周波数、実部（線形目盛）、虚部（線形目盛）
  /// FAB
  /// </summary>
  public class AxisSetFAB : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetFAB() : 
      base(new Axis(new DataTypeFrequency(), new ScaleLog()), 
           new Axis(new DataTypeGainRealPart(), new ScaleLinear()), 
           new Axis(new DataTypeGainImaginaryPart(), new ScaleLinear())) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "FAB";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      get { return "F,A,B"; }
    }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 位相、ゲイン（デシベル目盛）
  /// PGdB
  /// </summary>
  public class AxisSetPGdB : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetPGdB() : 
      base(new Axis(new DataTypePhase(), new ScaleLinear()), 
           new Axis(new DataTypeGain(), new ScaleDecibel()), null) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "Nichols Chart";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      // This header spells "Gdb", unlike "GdB" in AxisSetFGdBP, so CSV consumers see the two
      // differently.
      get { return "P,Gdb"; }
    }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 実部（線形目盛）、虚部（線形目盛）
  /// AB
  /// </summary>
  public class AxisSetAB : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetAB() : 
      base(new Axis(new DataTypeGainRealPart(), new ScaleLinear()), 
           new Axis(new DataTypeGainImaginaryPart(), new ScaleLinear()), 
           null) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "Nyquist diagram";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      get { return "A,B"; }
    }
  }

  /// <summary>
  /// 軸の組み合わせ
  /// 実部（線形目盛）、虚部×（-１）（線形目盛）
  /// AminusB
  /// </summary>
  public class AxisSetAminusB : AxisSet {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public AxisSetAminusB() : 
      base(new Axis(new DataTypeGainRealPart(), new ScaleLinear()), 
           new Axis(new DataTypeGainImaginaryPartNegative(), new ScaleLinear()), null) { }

    /// <summary>
    /// テキスト表現
    /// </summary>
    /// <returns>テキスト表現</returns>
    public override string ToString() {
      return "Cole-Cole plot";
    }

    /// <summary>
    /// 書き出すファイルのヘッダに表示される文字列 
    /// </summary>
    public override string headerString {
      get { return "A,-B"; }
    }
    }
}
