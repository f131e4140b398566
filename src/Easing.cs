/*
 * Static interpolation helpers. Ease maps a 0..1 position onto a range along a power curve, with
 * an optional mirrored S shape. The two Approach overloads move a value toward a target by a fixed
 * step and snap to it once close.
 */
using System;
using System.Linq;


/// <summary>
/// 数値の補間処理
/// </summary>
class Easing
{
	/// <summary>
	/// バインディングカーブ
	/// </summary>
	public static float Ease(float nPos, float from, float to, float pw, bool bind)
	{
		// A positive pw eases in from 'from'. A negative pw works on 1 - nPos, so the curve eases
		// out toward 'to'.
		if (bind == false)
		{
			if (pw > 0)
			{
				return from + (to - from) * (float)Math.Pow(nPos, pw);
			}
			else
			{
				return to - (to - from) * (float)Math.Pow(1.0f - nPos, -pw);
			}
		}

		// Bound mode splits at the midpoint: the first half eases in to the centre and the second
		// half eases out with -pw. For 0..10 with pw 2, this gives 1.25 at 0.25 and 8.75 at 0.75.
		float centre = (from + to) / 2;

		if (nPos != 0.5f)
		{
			if (nPos < 0.5f)
			{
				return Ease(nPos * 2, from, centre, pw, false);
			}
			else
			{
				nPos -= 0.5f;
				return Ease(nPos * 2, centre, to, -pw, false);
			}
		}
		else
		{
			return centre;
		}
	}


	/// <summary>
	/// floatの値を目標値へ指定量ずつ近づける
	/// </summary>
	public static bool Approach(ref float ar, float target, float step)
	{
		// 近づいていく過程で
		if (ar != target)
		{
			// 後続からの場合
			if (ar > target)
			{
				// 後続時に、移動完了しないであろうブロック
				if ((ar - target) > step)
				{
					// Moves only while the gap exceeds step, so ar never overshoots. For example,
					// ar 0.9, target 1, step 0.15 skips this branch, snaps to 1 and returns true.
					ar -= step;

					// 未到達であるということを返す
					return false;
				}

				// 丸めるブロック
				ar = target;
			}

			// 先行からの場合
			else
			{
				// 先行時に、移動完了しないであろうブロック
				if ((target - ar) > step)
				{
					ar += step;

					// 未到達であるということを返す
					return false;
				}

				// 丸めるブロック
				ar = target;
			}
		}

		// 到達であるということを返す
		return true;
	}


	//
	// intの値を目標値へ指定量ずつ近づける

	public static bool Approach(ref int ar, int target, int step)
	{
		// 近づいていく過程で
		if (ar != target)
		{
			// 後続からの場合
			if (ar > target)
			{
				// 後続時に、移動完了しないであろうブロック
				if ((ar - target) > step)
				{
					// Same stepping as the float overload. A step of 0 leaves ar unchanged and
					// returns false while it differs from target.
					ar -= step;

					// 未到達であるということを返す
					return false;
				}

				// 丸めるブロック
				ar = target;
			}

			// 先行からの場合
			else
			{
				// 先行時に、移動完了しないであろうブロック
				if ((target - ar) > step)
				{
					ar += step;

					// 未到達であるということを返す
					return false;
				}

				// 丸めるブロック
				ar = target;
			}
		}

		// 到達であるということを返す
		return true;
	}
}
