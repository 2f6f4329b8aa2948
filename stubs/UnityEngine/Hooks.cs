// Stand-in for Unity's API (not Unity): where the frame loop hands each step to physics, animation, audio and GUI.
// Each part implements its partial method in its own file; one left out is simply not called.
namespace UnityEngine
{
	internal static partial class Hooks
	{
		// After every behaviour's FixedUpdate, once per fixed step: bodies move, contacts are sent.
		internal static void FixedStep(float dt) { PhysicsStep(dt); }
		// After Update, before LateUpdate, once per frame: animators, legacy animations and their events, audio and movie clocks.
		internal static void FrameStep(float dt) { AnimationStep(dt); }
		// Before the frame's OnGUI calls: the GUI record of the last frame is cleared.
		internal static void GUIStep() { BeginGUI(); }

		static partial void PhysicsStep(float dt);
		static partial void AnimationStep(float dt);
		static partial void BeginGUI();
	}
}
