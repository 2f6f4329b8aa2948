// Stand-in for Unity's API (not Unity): what a coroutine can yield; Engine resumes it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double wakeAt;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		internal readonly System.Type type;
		/// <summary>
		/// This stub takes one required type per attribute, unlike Unity, which also accepts two or
		/// three types in one attribute.
		/// </summary>
		public RequireComponent(System.Type requiredComponent) { type = requiredComponent; }
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }
}
