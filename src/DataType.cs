using System;

namespace GraphLib
{
    /// <summary>
    /// Picks one quantity out of a Data item for an axis.
    /// </summary>
    public abstract class DataType
    {
        public abstract double getValue(Data data);

        public virtual string Unit
        {
            get { return ""; }
        }

        public override abstract string ToString();

        /// <summary>
        /// Equality and hashing go only by ToString, so the string "Frequency" equals
        /// DataTypeFrequency, as DataPlot expects.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj != null && ToString().Equals(obj.ToString()));
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    public class DataTypeFrequency : DataType
    {
        public override double getValue(Data data)
        {
            return data.Frequency;
        }

        public override string Unit
        {
            get { return "Hz"; }
        }

        public override string ToString()
        {
            return "Frequency";
        }
    }

    /// <summary>
    /// Its unit follows the analysis mode (Axis.getUnit), as do those of its subclasses.
    /// </summary>
    public class DataTypeGain : DataType
    {
        public override double getValue(Data data)
        {
            return data.Gain;
        }

        public override string ToString()
        {
            return "Gain";
        }
    }

    public class DataTypePhase : DataType
    {
        public override double getValue(Data data)
        {
            return data.Phase;
        }

        public override string Unit
        {
            get { return "deg"; }
        }

        public override string ToString()
        {
            return "Phase";
        }
    }

    /// <summary>
    /// Gain × cos(phase), the phase being in degrees.
    /// </summary>
    public class DataTypeGainRealPart : DataTypeGain
    {
        public override double getValue(Data data)
        {
            return data.Gain * Math.Cos(data.Phase * Math.PI / 180);
        }

        public override string ToString()
        {
            return "Real part";
        }
    }

    /// <summary>
    /// Gain × sin(phase), the phase being in degrees.
    /// </summary>
    public class DataTypeGainImaginaryPart : DataTypeGain
    {
        public override double getValue(Data data)
        {
            return data.Gain * Math.Sin(data.Phase * Math.PI / 180);
        }

        public override string ToString()
        {
            return "Imaginary part";
        }
    }

    public class DataTypeGainImaginaryPartNegative : DataTypeGainImaginaryPart
    {
        public override double getValue(Data data)
        {
            return -base.getValue(data);
        }

        public override string ToString()
        {
            return "-Imaginary part";
        }
    }
}
