/*
 * Random helpers that share one static System.Random. generatePercent and needInvert combine into
 * a signed percent from -100 to 100, and percentFrom applies that to a value.
 * getRandomValueInRange uses this to spread a result around the midpoint of a range.
 */
using System;

namespace Assets.Code.util {
	public class UsefulUtils {

		private static Random random = new Random();

		/// <summary>
		/// Rounds the division up: length 10 with size 3 gives 4.
		/// </summary>
		private static int objectsInLength(int length, int object_size) {
			int q = length / object_size;
			if (length % object_size > 0) {
				q++;
			}
			return q;
		}

		public static int objectsInLine(int obj_pixels_width) {
			return 0;
		}

		public static int objectsInColumn(int obj_pixels_height) {
			return 0;
		}

		public static float getRandomPartOfValuePlusOrMinus(float value) {
			return percentFrom(generatePlusOrMinusPercent(), value);
		}

		public static float percentFrom(int percent, float value) {
			return value / 100 * percent;
		}

		public static int randomValue(int limit) {
			// Next(limit) returns a value from 0 to limit - 1, and a negative limit throws
			// ArgumentOutOfRangeException.
			return random.Next(limit);
		}

		/// <summary>
		/// True with a chance of 1 in possibilities; roll(1) is always true.
		/// </summary>
		public static bool roll(int possibilities) {
			return randomValue(possibilities) == 0;
		}
			
		public static float getRandomValueInRange(float min, float max) {
			// With min 2 and max 6, the centre is 4 and the offset is at most ±2, so the result
			// stays within 2 to 6.
			float twist_centre = (min + max) / 2;
			return twist_centre + getRandomPartOfValuePlusOrMinus(max - twist_centre);
		}

		public static int generatePlusOrMinusPercent() {
			int percent = generatePercent();
			if (needInvert()) {
				percent *= -1;
			}
			return percent;
		}

		public static int generatePercent() {
			// The bound of 101 makes 100 reachable, so the result is 0 to 100.
			return random.Next(101);
		}

		public static bool needInvert() {
			// Next(2) gives 0 or 1, so the sign is flipped about half the time.
			return random.Next(2) % 2 == 1;
		}
	}
}
