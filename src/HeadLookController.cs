using UnityEngine;

/// <summary>
/// Turns the head joint toward target after animation, weighted by effect (0 keeps the pose, 1
/// looks straight at it). Each of nonAffectedJoints keeps its own rotation by its effect weight
/// while the head turns.
/// </summary>
public class HeadLookController : MonoBehaviour
{
	public Transform head;
	public NonAffectedJoints[] nonAffectedJoints = new NonAffectedJoints[0];
	public Vector3 target;
	public float effect = 0;
	// When set, the turn starts from the head's rest pose (its rotation at Start), not the animated one.
	public bool overrideAnimation = false;

	private Quaternion restLocalRotation_;

	void Start()
	{
		if (head)
			restLocalRotation_ = head.localRotation;
	}

	void LateUpdate()
	{
		if (!head)
			return;
		Quaternion[] kept = new Quaternion[nonAffectedJoints.Length];
		for (int i = 0; i < kept.Length; i++)
			if (nonAffectedJoints[i].joint)
				kept[i] = nonAffectedJoints[i].joint.rotation;

		if (overrideAnimation)
			head.localRotation = restLocalRotation_;
		Vector3 dir = target - head.position;
		if (dir.sqrMagnitude > 0)
			head.rotation = Quaternion.Slerp(head.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(effect));

		for (int i = 0; i < kept.Length; i++)
			if (nonAffectedJoints[i].joint)
				nonAffectedJoints[i].joint.rotation = Quaternion.Slerp(nonAffectedJoints[i].joint.rotation, kept[i], nonAffectedJoints[i].effect);
	}
}
