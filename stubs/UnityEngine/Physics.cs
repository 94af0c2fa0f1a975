// Unity engine stand-in, not Unity's code: physics against the axis-aligned boxes of active BoxColliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

/// A box at its object's position, localScale in size.
public class BoxCollider : Component
{
	internal Vector3 min => transform.position - transform.localScale * 0.5f;
	internal Vector3 max => transform.position + transform.localScale * 0.5f;
}

public record struct RaycastHit (Vector3 point, float distance);

public struct LayerMask
{
	public int value;

	public static implicit operator int (LayerMask mask) => mask.value;
	public static implicit operator LayerMask (int value) => new LayerMask { value = value };
}

public static class Physics
{
	static IEnumerable <BoxCollider> Boxes (int layerMask) =>
		Object.FindObjectsOfType <BoxCollider> ().Where (box => (layerMask >> box.gameObject.layer & 1) == 1);

	/// The nearest box that the ray enters; a ray that starts inside a box does not hit it.
	public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
	{
		hitInfo = new RaycastHit (origin, float.PositiveInfinity);
		direction = direction.normalized;
		foreach (BoxCollider box in Boxes (layerMask))
		{
			Vector3 a = Divide (box.min - origin, direction), b = Divide (box.max - origin, direction);
			float near = Math.Max (Math.Max (Math.Min (a.x, b.x), Math.Min (a.y, b.y)), Math.Min (a.z, b.z));
			float far = Math.Min (Math.Min (Math.Max (a.x, b.x), Math.Max (a.y, b.y)), Math.Max (a.z, b.z));
			if (near >= 0 && near <= far && near < hitInfo.distance)
				hitInfo = new RaycastHit (origin + direction * near, near);
		}
		return hitInfo.distance <= maxDistance;
	}

	static Vector3 Divide (Vector3 a, Vector3 b) => new Vector3 (a.x / b.x, a.y / b.y, a.z / b.z);

	public static bool CheckBox (Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
	{
		Vector3 low = center - halfExtents, high = center + halfExtents;
		return Boxes (layerMask).Any (box => low.x < box.max.x && high.x > box.min.x && low.y < box.max.y && high.y > box.min.y && low.z < box.max.z && high.z > box.min.z);
	}
}
