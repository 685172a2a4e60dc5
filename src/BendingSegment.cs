/*
 * Serializable settings holders: BendingSegment pairs a first and a last Transform with bending
 * limits and internal working state, and NonAffectedJoints pairs one joint with an effect value.
 */
using UnityEngine;

[System.Serializable]
public class BendingSegment {
	public Transform firstTransform;
	public Transform lastTransform;

	public float thresholdAngleDifference;
	public float bendingMultiplier = 0.6f;
	public float maxAngleDifference = 30f;
	public float maxBendingAngle = 80f;
	public float responsiveness = 5f;
	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;

	internal int chainLength;
	internal Quaternion[] origRotations;
}

[System.Serializable]
public class NonAffectedJoints {
	public Transform joint;
	public float effect;
}
