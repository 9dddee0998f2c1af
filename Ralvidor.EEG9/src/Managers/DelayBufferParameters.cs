/*
 * Keeps min, max and mean fields next to a running sum, sum of squares and count, from which it
 * derives the mean and the sample standard deviation.
 */
using System;

namespace Ralvidor.EEG9.Managers
{
	public class DelayBufferParameters
	{
		public float ValueMax;
		public float ValueMin;
		public float ValueMean;

		public float ValueSum;
		public float ValueSqrSum;
		public int ValueCount;
		public void SetSums(float Sum, float SqrSum, int Count)
		{
			ValueSum = Sum; ValueSqrSum = SqrSum; ValueCount = Count;
		}

		public double GetDeviation()
		{
			if (ValueCount == 0)
				return 0;
			// Uses the shortcut variance over n-1: values 2 and 4 give Sum 6, SqrSum 20, so |20 -
			// 36/2| / 1 = 2 and a deviation of about 1.414.
			double s2 = ValueSum * ValueSum;
			double q = ValueSqrSum;
			double n = (double)ValueCount;
			// The result is converted to float and a NaN becomes 0; with ValueCount of 1 the
			// divisor n-1 becomes zero.
			float retval = (float)Math.Sqrt((double)System.Math.Abs(q - s2 / n) / (n - 1));
			if (!float.IsNaN(retval))
				return (retval);
			else
				return 0;
		}

		public double GetMean()
		{
			if (ValueCount == 0)
				return 0;
			return ((double)ValueSum / (double)ValueCount);

		}

		public override string ToString()
		{
			// Prints the stored ValueMean field, which GetMean does not update.
			return ValueMin.ToString() + "-" + ValueMax.ToString() + " > " + ValueMean.ToString();
		}
	}
}
