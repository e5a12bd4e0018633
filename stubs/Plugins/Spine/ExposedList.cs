// Stand-in for the Spine runtime's ExposedList<T>: a list whose backing array is open to readers.
using System;

namespace Spine {
	public class ExposedList<T> {
		public T[] Items = new T[0];
		public int Count;

		public void Add (T item) {
			if (Count == Items.Length) Array.Resize(ref Items, Math.Max(4, Count * 2));
			Items[Count++] = item;
		}
	}
}
