/*
 * Keeps the most recent max_size items in insertion order, oldest at index 0 and newest at the
 * end. Once full, each AddElement drops the oldest item before appending, so Count stays at
 * max_size. Forget sets the list to null, so ResetHistory must run before adding or reading again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.util {
	public class FixetSizeShiftingHistory<T> {

		private int max_size;
		private List<T> objs;
		private bool is_full;

		public FixetSizeShiftingHistory(int max_size) {
			// Sizes below 1 are raised to 1, so 0 or -5 both keep a history of one item.
			if (max_size < 1) {
				max_size = 1;
			}
			this.max_size = max_size;
			objs = new List<T>(max_size);
			is_full = false;
		}

		public bool IsFull {
			get { return is_full; }
		}

		public bool IsEmpty {
			get { return objs == null || objs.Count == 0; }
		}

		public void Forget() {
			if (objs != null && objs.Count > 0) {
				objs.RemoveRange(0, objs.Count);
			}
			objs = null;
			is_full = false;
		}

		public void ResetHistory() {
			Forget();
			objs = new List<T>(max_size);
		}

		public void AddElement(T t) {
			if (is_full) {
				ShiftAndRemoveLast();
			}
			objs.Add(t);
			// is_full is set once and stays true until Forget, because each later add removes one
			// item before appending one.
			if (!is_full && objs.Count == max_size) {
				is_full = true;
			}
		}

		private void ShiftAndRemoveLast() {
			objs.RemoveAt(0);
		}

		public T GetLast() {
			T t = default(T);
			if (objs.Count > 0) {
				t = objs[objs.Count - 1];
			}
			return t;
		}

		public T GetPenultimate() {
			T t = default(T);
			if (objs.Count > 1) {
				t = objs[objs.Count - 2];
			}
			return t;
		}

		/// <summary>
		/// Returns items newest first: history [a, b, c] with num 2 gives [c, b]. Returns null when
		/// num exceeds the count.
		/// </summary>
		public T[] GetLast(int num) {
			T[] ts = null;
			if (num <= objs.Count) {
				ts = new T[num];
				for (int i=0; i<num; i++) {
					ts[i] = objs[objs.Count - (1 + i)];
				}
			}
			return ts;
		}

		public List<T> GetAllHistory() {
			// This is the internal list itself, so callers' changes affect the history.
			return objs;
		}
	}

}
