/*
 * Holds one calibration point, made of a calibration type, a frequency and DDS and DAC register
 * values, with constructors for zeroed, explicit and copied points and operators that compare
 * points by value.
 */
using System;

namespace VECTOR
{
	public class AlcCalibrationPoint
	{
		public int CalibrationType;
		public uint Frequency = 1000000u;
		public ushort DDS = 16383;
		public ushort DAC = 4095;
		/// <summary>
		/// The body runs after the field initializers, so a point built here has every field zero
		/// rather than 1000000, 16383 and 4095.
		/// </summary>
		public AlcCalibrationPoint()
		{
			CalibrationType = 0;
			Frequency = 0u;
			DDS = 0;
			DAC = 0;
		}

		public AlcCalibrationPoint(int CalType, uint Freq, ushort DDSRegisterVal, ushort DACRegisterVal)
		{
			CalibrationType = CalType;
			Frequency = Freq;
			DDS = DDSRegisterVal;
			DAC = DACRegisterVal;
		}

		/// <summary>
		/// Copies field by field, and a null source throws NullReferenceException on the first
		/// read.
		/// </summary>
		public AlcCalibrationPoint(AlcCalibrationPoint SourceCalPoint)
		{
			CalibrationType = SourceCalPoint.CalibrationType;
			Frequency = SourceCalPoint.Frequency;
			DDS = SourceCalPoint.DDS;
			DAC = SourceCalPoint.DAC;
		}
		/// <summary>
		/// Compares all four fields by value; a null side equals only another null.
		/// </summary>
		public static bool operator != (AlcCalibrationPoint x, AlcCalibrationPoint y)
		{
			if (ReferenceEquals(x, y)) return false;
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return true;
			return x.CalibrationType != y.CalibrationType || x.Frequency != y.Frequency || x.DDS != y.DDS || x.DAC != y.DAC;
		}
		public static bool operator ==(AlcCalibrationPoint x, AlcCalibrationPoint y)
		{
			// Two nulls, or the same instance, count as equal before any field is read.
			if (ReferenceEquals(x, y)) return true;
			if (ReferenceEquals(x, null) || ReferenceEquals(y, null)) return false;
			return x.CalibrationType == y.CalibrationType && x.Frequency == y.Frequency && x.DDS == y.DDS && x.DAC == y.DAC;
		}
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Equals and GetHashCode keep reference identity, so two distinct points with equal fields
		/// are == but not Equals.
		/// </summary>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}
	}
}
