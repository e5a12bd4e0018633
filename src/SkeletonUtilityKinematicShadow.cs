/*
 * Builds a physics copy of this bone hierarchy and makes the visible bones follow it. Start clones
 * this object, parents the clone under parent or this root, strips this copy's physics, and pairs
 * clone bones with original bones by boneName. FixedUpdate then drives the clone's root Rigidbody
 * to this transform and copies each paired clone bone's local pose onto its original.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	Dictionary<Transform, Transform> shadowTable;
	GameObject shadowRoot;
	public bool hideShadow = true;

	void Start () {
		shadowRoot = Instantiate(gameObject);
		if (hideShadow)
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		if (parent == null) {
			shadowRoot.transform.parent = transform.root;
		} else {
			shadowRoot.transform.parent = parent;
		}
		shadowTable = new Dictionary<Transform, Transform>();
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());

		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;

		// Calculate and apply local scale
		var scaleCompensation = (transform.TransformPoint(Vector3.right) - transform.position).magnitude;
		shadowRoot.transform.localScale = Vector3.one;
		var joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (var j in joints) {
			j.connectedAnchor *= scaleCompensation;
		}

		// Despite the shadow names, these lookups run on the original, leaving joints, bodies and
		// colliders only on the clone.
		var shadowJoints = GetComponentsInChildren<Joint>();
		foreach (var j in shadowJoints) { Destroy(j); }

		var shadowbodies = GetComponentsInChildren<Rigidbody>();
		foreach (var b in shadowbodies) { Destroy(b); }

		var shadowColliders = GetComponentsInChildren<Collider>();
		foreach (var c in shadowColliders) { Destroy(c); }

		var kinematicBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		var skeletonBones = GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (var sb in skeletonBones) {
			if (sb.gameObject == this.gameObject) {
				continue;
			}
			foreach (var kb in kinematicBones) {
				if (kb.GetComponent<Rigidbody>() == null) {
					continue;
				}
				// Two original bones with the same boneName would match one clone bone, and
				// Dictionary.Add throws on the repeated key.
				if (kb.boneName == sb.boneName) {
					shadowTable.Add(kb.transform, sb.transform);
					break;
				}
			}

		}

		foreach (var kb in kinematicBones) {
			Destroy(kb);
		}
	}

	void FixedUpdate() {
		// Needs a Rigidbody on the clone's root object.
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		foreach (var kvp in shadowTable) {
			kvp.Value.localPosition = kvp.Key.localPosition;
			kvp.Value.localRotation = kvp.Key.localRotation;
		}
	}
}
