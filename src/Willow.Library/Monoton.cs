using UnityEngine;

namespace Willow.Library;

/// A MonoBehaviour whose one instance is reachable as singleton from Awake on.
public class Monoton <T> : MonoBehaviour where T : Monoton <T>
{
	public static T singleton;

	protected void Awake () => singleton = (T) this;
}
