using UnityEngine;

namespace Willow.Library;

public static class Extensions
{
	/// The vector with its y set to 0.
	public static Vector3 Flatten (this Vector3 vector) => new Vector3 (vector.x, 0, vector.z);
}
