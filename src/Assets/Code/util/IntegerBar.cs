/*
 * Holds an integer value (v1) under a limit (v2) that never goes below zero. Every change
 * re-clamps the pair so the value never rises above the limit.
 */
namespace Assets.Code.util {
	public class IntegerBar : SameTypeValuesPair<int> {

		public IntegerBar(int value, int limit) : base(value, limit) {
			check();
		}

		public int getValue() {
			return v1;
		}

		public int getLimit() {
			return v2;
		}

		public void setValue(int value) {
			v1 = value;
			checkValue();
		}

		public void changeValue(int difference) {
			v1 += difference;
			checkValue();
		}

		public void setLimit(int limit) {
			v2 = limit;
			// Lowering the limit pulls the value down too: value 8 with limit 5 becomes 5.
			check();
		}

		public void changeLimit(int difference) {
			v2 += difference;
			check();
		}

		public bool isBarEmpty() {
			return v1 <= 0;
		}

		private void check() {
			checkLimit();
			checkValue();
		}

		private void checkLimit() {
			if (v2 < 0) {
				v2 = 0;
			}
		}

		/// <summary>
		/// Only the upper bound is kept. The value may go negative, which isBarEmpty counts as
		/// empty.
		/// </summary>
		private void checkValue() {
			if (v1 > v2) {
				v1 = v2;
			}
		}
	}

}
