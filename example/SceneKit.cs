using System;
using System.Reflection;
using UnityEngine;

/// <summary>Makes scene objects in code, as the engine's scene loader makes them from a scene file.</summary>
public static class SceneKit
{
	public static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>A prefab: an asset outside the scene that only Instantiate copies.</summary>
	public static GameObject Prefab(string name, params Type[] components)
	{
		return Host.MakePrefab(Make(name, null, components));
	}

	/// <summary>A button NGUI can touch: a collider and an audio source for its click sound.</summary>
	public static GameObject Button(string name, GameObject parent, params Type[] components)
	{
		GameObject go = Make(name, parent, components);
		if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
		if (go.GetComponent<AudioSource>() == null) go.AddComponent<AudioSource>();
		return go;
	}

	public static GuiEvents GuiButton(GuiEvents.GuiEventType type, GameObject parent)
	{
		GuiEvents e = Button(type.ToString(), parent, typeof(GuiEvents)).GetComponent<GuiEvents>();
		e.guiEventType = type;
		return e;
	}

	/// <summary>Fills each inspector reference of the component that the scene leaves empty (a GameObject, or an engine or
	/// NGUI component) with a new child named after the field, carrying that component, as a scene's author links one.</summary>
	public static T Wire<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
				Type ft = f.FieldType;
				bool fillable = ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft.Assembly == typeof(Host).Assembly);
				if (!fillable || (f.GetValue(c) as UnityEngine.Object) != null) continue;
				GameObject child = Make(f.Name, c.gameObject);
				f.SetValue(c, ft == typeof(GameObject) ? (object)child : ft == typeof(Transform) ? child.transform : child.AddComponent(ft));
			}
		return c;
	}
}
