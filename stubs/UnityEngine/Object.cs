// Unity engine stand-in, not Unity's code: objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
	public string name;
	internal bool destroyed;

	public static implicit operator bool (Object o) => o != null && !o.destroyed;

	public static T [] FindObjectsOfType <T> () where T : Object =>
		Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.components).OfType <T> ().ToArray ();

	public static void DontDestroyOnLoad (GameObject target) => target.kept = true;
}

public class GameObject : Object
{
	public Transform transform;
	public int layer;
	public bool activeSelf = true;
	internal bool kept;
	internal List <Component> components = new List <Component> ();

	public GameObject (string name)
	{
		this.name = name;
		transform = AddComponent <Transform> ();
		Engine.objects.Add (this);
	}

	GameObject parent => transform.parent?.gameObject;
	internal bool activeInHierarchy => activeSelf && (parent?.activeInHierarchy ?? true);
	internal bool Kept => kept || (parent?.Kept ?? false);

	public void SetActive (bool value) => activeSelf = value;

	public T AddComponent <T> () where T : Component => (T) AddComponent (typeof (T));

	Component AddComponent (Type type)
	{
		foreach (RequireComponent required in type.GetCustomAttributes (typeof (RequireComponent), true))
			AddComponent (required.type);
		Component component = (Component) Activator.CreateInstance (type);
		component.gameObject = this;
		components.Add (component);
		Engine.Send (component, "Awake");
		return component;
	}
}

public class Component : Object
{
	public GameObject gameObject;
	public Transform transform => gameObject.transform;

	public T GetComponent <T> () where T : Component => gameObject.components.Find (c => c is T) as T;
}

public class Behaviour : Component
{
	public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
	internal bool started;

	public void StartCoroutine (IEnumerator routine) => Engine.Run (this, routine);
}

public class Transform : Component
{
	/// <summary>
	/// Setting parent here leaves localPosition unchanged, unlike Unity's parent setter, which
	/// keeps the world position.
	/// </summary>
	public Transform parent;
	public Vector3 localPosition;
	public Vector3 localScale = new Vector3 (1, 1, 1);
	public Quaternion localRotation = Quaternion.identity;

	Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;

	public Vector3 position
	{
		get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
		set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
	}

	public Vector3 up => rotation * Vector3.up;
	public Vector3 right => rotation * Vector3.right;
	public Vector3 forward => rotation * Vector3.forward;

	public void Rotate (float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler (xAngle, yAngle, zAngle);
	/// <summary>
	/// relativeTo is ignored, so the rotation is always local, as Unity does for Space.Self.
	/// </summary>
	public void Rotate (Vector3 eulers, Space relativeTo) => Rotate (eulers.x, eulers.y, eulers.z);
}

public enum Space
{
	Self
}
