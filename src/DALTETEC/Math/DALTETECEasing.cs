/*
 * Tween curves taking the time since start, the start value, the total change and the duration.
 * Each returns begin at t = 0 and begin + change at t = duration. A zero duration yields infinity
 * or NaN rather than an exception.
 */
namespace DALTETEC.Math
{
	/// <summary>
	/// Easing curves: each gives the value at time t of a move from begin by change lasting
	/// duration.
	/// </summary>
	public static class DALTETECEasing
	{
		public static float EaseNone(float t, float begin, float change, float duration)
		{
			return change * t / duration + begin;
		}

		public static float EaseInQuad(float t, float begin, float change, float duration)
		{
			t /= duration;
			return change * t * t + begin;
		}

		public static float EaseOutQuad(float t, float begin, float change, float duration)
		{
			t /= duration;
			return -change * t * (t - 2) + begin;
		}

		public static float EaseOutCubic(float t, float begin, float change, float duration)
		{
			t = t / duration - 1;
			return change * (t * t * t + 1) + begin;
		}

		public static float EaseOutBounce(float t, float begin, float change, float duration)
		{
			t /= duration;
			// Four parabolic pieces. They reach change at t ≈ 0.364, 0.727, 0.909 and 1, and dip
			// back in between.
			if (t < 1 / 2.75f)
			{
				return change * (7.5625f * t * t) + begin;
			}
			if (t < 2 / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return change * (7.5625f * t * t + 0.75f) + begin;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return change * (7.5625f * t * t + 0.9375f) + begin;
			}
			t -= 2.625f / 2.75f;
			return change * (7.5625f * t * t + 0.984375f) + begin;
		}

		public static float EaseInBack(float t, float begin, float change, float duration)
		{
			const float s = 1.70158f;
			t /= duration;
			// The curve first dips below begin: at half time it gives about -0.088 of change.
			return change * t * t * ((s + 1) * t - s) + begin;
		}
	}
}
