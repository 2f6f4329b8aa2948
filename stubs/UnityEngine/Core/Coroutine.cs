// Stand-in for Unity's API (not Unity): what a coroutine can yield; Engine resumes it.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal object wait;
		internal int frame;
		internal double wakeAt;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public System.Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(System.Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2, System.Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }
}
