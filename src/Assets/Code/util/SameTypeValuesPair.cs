/*
 * Stores two values of one type and exposes them read-only as x and y. Subclasses can change the
 * protected fields.
 */
namespace Assets.Code.util {
	public class SameTypeValuesPair<T> {

		protected T v1;
		protected T v2;

		public SameTypeValuesPair(T v1, T v2) {
			this.v1 = v1;
			this.v2 = v2;
		}

		public T x {
			get { return v1; }
		}

		public T y {
			get { return v2; }
		}
	}

}
