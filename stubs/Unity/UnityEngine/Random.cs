// Stand-in for UnityEngine.Random (Unity 4 API): random numbers from System.Random, reseeded when seed is set.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly object s_Lock = new object();
		private static int s_Seed = System.Environment.TickCount;
		private static System.Random s_Random = new System.Random(s_Seed);

		public static int seed
		{
			get
			{
				lock (s_Lock)
				{
					return s_Seed;
				}
			}
			set
			{
				lock (s_Lock)
				{
					s_Seed = value;
					s_Random = new System.Random(value);
				}
			}
		}

		// A float in [0, 1], both ends included.
		public static float value
		{
			get
			{
				lock (s_Lock)
				{
					return NextInclusive();
				}
			}
		}

		// A float between min and max, both ends included.
		public static float Range(float min, float max)
		{
			lock (s_Lock)
			{
				return min + (max - min) * NextInclusive();
			}
		}

		// An int from min (included) to max (excluded); min when they are equal. With min greater
		// than max, Unity gives a value in (max, min], and so does this.
		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			lock (s_Lock)
			{
				if (min < max)
				{
					long span = (long)max - min;
					return (int)(min + s_Random.NextInt64(span));
				}
				long back = (long)min - max;
				return (int)(min - s_Random.NextInt64(back));
			}
		}

		private static float NextInclusive()
		{
			return (float)(s_Random.Next() / (double)(int.MaxValue - 1));
		}
	}
}
