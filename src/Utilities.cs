/*
 * Small math helpers, plus static random helpers that all draw from one shared RandomGenerator,
 * and a static History table that RandomHistory clears or prints.
 */
using System;

namespace BRIRETO
{
	public class Utilities
	{
		public Utilities()
		{
			// Each new instance zeroes the first ten History entries, which every instance shares.
			for(int i = 0; i<10;i++){History[i]=0;}
		}

		public double Maximum(double a, double b)
			//---------------------------------------
		{
			// Ties return b.
			if (a > b)
			{
				return (a);
			}

			return (b);
		}

		public double Square(double i)
			//---------------------------
		{
			return i * i;
		}

		static int[] History = new int[5000];
		static RandomGenerator R = new RandomGenerator();

		public static double GetRandomDouble(int pLow, int pHigh, bool pNegativeValue)
			//--------------------------
		{
			double RandomValue = 0;
			int WorkValue = 0;

			// The drawn integer is divided by 10 at least once, until it falls below 1: 347
			// becomes 0.347, 5 becomes 0.5 and 0 stays 0. With pNegativeValue set, a further draw
			// of 1 flips the sign.
			WorkValue = R.RandomRange(pLow, pHigh);
			RandomValue = WorkValue;

			do
			{
				RandomValue /= 10;
			}
			while (RandomValue >= 1);

			if (pNegativeValue == true) 
			{
				WorkValue = R.RandomRange(1, 2);
				if (WorkValue == 1) 
				{
					RandomValue *= -1;
				}
			}
			return RandomValue;
		}

		/// <summary>
		/// Redraws until the value differs from pPrevious, unless the range holds a single value;
		/// bounds of 0 and 0 return 0 without drawing.
		/// </summary>
		public static int GetRandomInt(int pPrevious, int pLow, int pHigh)
			//-----------------------
		{
			int WorkValue = 0;
			if (pLow == 0 & pHigh == 0)
			{
				return 0;
			}

			do
			{
				WorkValue = R.RandomRange(pLow, pHigh);
			}
			while (WorkValue == pPrevious && pLow != pHigh);

			// With a negative low bound the value is negated when a further draw is 1, so a draw
			// of -2 can come back as 2.
			if (pLow < 0) 
			{
				if (R.RandomRange(1, 2) == 1) 
				{
					WorkValue *= -1;
				}
			}
			return WorkValue;
		}

		public static void RandomHistory(string p)
			//------------------------------
		{
			if (p == "Clear")
			{
				for (int i = 0; i < History.Length; i++)
				{ History[i] = 0; }
				return;
			}

			if (p == "Print")
			{
				for (int i = 0; i < 10; i++)
				{ Console.Write(i.ToString()); Console.Write(": "); Console.WriteLine(History[i].ToString()); }
			}
		}

		public int GetRandomSeed()
		{
			// Milliseconds is only the millisecond part of the elapsed time, 0 to 999, not the
			// total since 1970.
			return (System.DateTime.UtcNow - new System.DateTime(1970,1,1)).Milliseconds;
		}

	}
}
