/*
 * Maps one raw two-channel sample to a frequency, magnitude and phase triple according to a
 * selected channel mode. Subclasses supply only getR and getTheta, and operate combines them with
 * the shared frequency into an OperatedData. Equality and hashing go by the ToString label, so
 * mode objects with the same label are interchangeable as keys.
 */
using System;

namespace GraphLib{
	public abstract class AnalysisMode{
		public abstract double getR(MeasuredDataContent.RawData data);
		public abstract double getTheta(MeasuredDataContent.RawData data);
		public double getF(MeasuredDataContent.RawData data){
			return data.Frequency;
		}
		public override abstract string ToString();

		/// <summary>
		/// Example: with Ch1/Ch2 and a sample of 2.0 V on Ch1 and 0.5 V on Ch2, R is 4.0 and theta
		/// is the Ch1 phase.
		/// </summary>
		public MeasuredDataContent.OperatedData operate(MeasuredDataContent.RawData data)
		{
			return new MeasuredDataContent.OperatedData(getF(data), getR(data), getTheta(data));
		}

		public override bool Equals(object obj)
		{
			return (obj != null && ToString().Equals(obj.ToString()));
		}
		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

	}
	internal class AnalysisCh1 : AnalysisMode{
		public override double getR(MeasuredDataContent.RawData data)
		{
			return data.Ch1Voltage;
		}

		public override double getTheta(MeasuredDataContent.RawData data)
		{
			return data.Ch1Phase;
		}

		public override string ToString(){
			return "Ch1";
		}
	}
	internal class AnalysisCh2 : AnalysisMode{
		public override double getR(MeasuredDataContent.RawData data)
		{
			return data.Ch2Voltage;
		}

		public override double getTheta(MeasuredDataContent.RawData data)
		{
			return -1 * data.Ch1Phase;
		}

		public override string ToString(){
			return "Ch2";
		}
	}
	internal class AnalysisCh1ByCh2 : AnalysisMode{
		public override double getR(MeasuredDataContent.RawData data)
		{
			// This is double division, so a zero Ch2 voltage gives infinity or NaN rather than an
			// exception.
			return data.Ch1Voltage / data.Ch2Voltage;
		}

		public override double getTheta(MeasuredDataContent.RawData data)
		{
			return data.Ch1Phase;
		}
		public override string ToString(){
			return "Ch1/Ch2";
		}
	}
	internal class AnalysisCh2ByCh1 : AnalysisMode{

		public override double getR(MeasuredDataContent.RawData data)
		{
			return data.Ch2Voltage / data.Ch1Voltage;
		}

		public override double getTheta(MeasuredDataContent.RawData data)
		{
			return -1 * data.Ch1Phase;
		}
		public override string ToString(){
			return "Ch2/Ch1";
		}
	}
}
