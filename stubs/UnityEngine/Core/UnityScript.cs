// Stand-in for the UnityScript runtime (not Unity): the JavaScript-style Array, builtins and for-in enumeration.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
	// Grows when a slot past the end is set; unset slots read null.
	public class Array : IEnumerable
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get { return items.Count; }
			set
			{
				if (value < items.Count) items.RemoveRange(value, items.Count - value);
				while (items.Count < value) items.Add(null);
			}
		}

		public object this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : null; }
			set
			{
				if (index >= items.Count) length = index + 1;
				items[index] = value;
			}
		}

		public int Push(object value) { items.Add(value); return items.Count; }
		public int push(object value) { return Push(value); }
		public void Remove(object obj) { items.RemoveAll(x => Equals(x, obj)); }
		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class UnityBuiltins
	{
		public static float parseFloat(int value) { return value; }
	}
}

// Decompiled for-in loops: enumerate a Transform's children, an Animation's states or any IEnumerable.
public static class UnityRuntimeServices
{
	public static IEnumerator GetEnumerator(object obj)
	{
		return obj is IEnumerable e ? e.GetEnumerator() : new object[] { obj }.GetEnumerator();
	}

	public static void Update(IEnumerator e, object newValue) { }
}
