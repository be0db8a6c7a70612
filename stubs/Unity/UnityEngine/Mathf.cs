// Stand-in for UnityEngine.Mathf (Unity 4 API): float math helpers with Unity's definitions.
namespace UnityEngine
{
	/// <summary>
	/// This stub has no Asin, Acos, Atan, Exp, Log, SmoothStep, SmoothDamp, DeltaAngle or
	/// NegativeInfinity, all of which Unity's Mathf has, so game code that calls them will not
	/// compile against it.
	/// </summary>
	public struct Mathf
	{
		public const float PI = 3.14159274f;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = 0.0174532924f;
		public const float Rad2Deg = 57.29578f;
		public static readonly float Epsilon = float.Epsilon;

		public static float Sin(float f)
		{
			return (float)System.Math.Sin(f);
		}

		public static float Cos(float f)
		{
			return (float)System.Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)System.Math.Tan(f);
		}

		public static float Atan2(float y, float x)
		{
			return (float)System.Math.Atan2(y, x);
		}

		public static float Sqrt(float f)
		{
			return (float)System.Math.Sqrt(f);
		}

		public static float Pow(float f, float p)
		{
			return (float)System.Math.Pow(f, p);
		}

		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}

		public static int Abs(int value)
		{
			return System.Math.Abs(value);
		}

		public static float Min(float a, float b)
		{
			return (a < b) ? a : b;
		}

		public static float Min(params float[] values)
		{
			int length = values.Length;
			if (length == 0)
			{
				return 0f;
			}
			float result = values[0];
			for (int i = 1; i < length; i++)
			{
				if (values[i] < result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static int Min(int a, int b)
		{
			return (a < b) ? a : b;
		}

		public static int Min(params int[] values)
		{
			int length = values.Length;
			if (length == 0)
			{
				return 0;
			}
			int result = values[0];
			for (int i = 1; i < length; i++)
			{
				if (values[i] < result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static float Max(float a, float b)
		{
			return (a > b) ? a : b;
		}

		public static float Max(params float[] values)
		{
			int length = values.Length;
			if (length == 0)
			{
				return 0f;
			}
			float result = values[0];
			for (int i = 1; i < length; i++)
			{
				if (values[i] > result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static int Max(int a, int b)
		{
			return (a > b) ? a : b;
		}

		public static int Max(params int[] values)
		{
			int length = values.Length;
			if (length == 0)
			{
				return 0;
			}
			int result = values[0];
			for (int i = 1; i < length; i++)
			{
				if (values[i] > result)
				{
					result = values[i];
				}
			}
			return result;
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static int Clamp(int value, int min, int max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			if (value < 0f)
			{
				return 0f;
			}
			if (value > 1f)
			{
				return 1f;
			}
			return value;
		}

		public static float Floor(float f)
		{
			return (float)System.Math.Floor(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)System.Math.Floor(f);
		}

		public static float Ceil(float f)
		{
			return (float)System.Math.Ceiling(f);
		}

		public static int CeilToInt(float f)
		{
			return (int)System.Math.Ceiling(f);
		}

		// System.Math.Round rounds halves to even, as Unity's Mathf.Round does.
		public static float Round(float f)
		{
			return (float)System.Math.Round(f);
		}

		public static int RoundToInt(float f)
		{
			return (int)System.Math.Round(f);
		}

		public static float Lerp(float from, float to, float t)
		{
			return from + (to - from) * Clamp01(t);
		}

		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360f);
			if (delta > 180f)
			{
				delta -= 360f;
			}
			return a + delta * Clamp01(t);
		}

		public static float InverseLerp(float from, float to, float value)
		{
			if (from < to)
			{
				if (value < from)
				{
					return 0f;
				}
				if (value > to)
				{
					return 1f;
				}
				return (value - from) / (to - from);
			}
			if (from <= to)
			{
				return 0f;
			}
			if (value < to)
			{
				return 1f;
			}
			if (value > from)
			{
				return 0f;
			}
			return 1f - (value - to) / (from - to);
		}

		public static bool Approximately(float a, float b)
		{
			return Abs(b - a) < Max(1E-06f * Max(Abs(a), Abs(b)), Epsilon * 8f);
		}

		public static float Sign(float f)
		{
			return (f >= 0f) ? 1f : -1f;
		}

		public static float MoveTowards(float current, float target, float maxDelta)
		{
			if (Abs(target - current) <= maxDelta)
			{
				return target;
			}
			return current + Sign(target - current) * maxDelta;
		}

		public static float Repeat(float t, float length)
		{
			return t - Floor(t / length) * length;
		}

		public static float PingPong(float t, float length)
		{
			t = Repeat(t, length * 2f);
			return length - Abs(t - length);
		}
	}
}
