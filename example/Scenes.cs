using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the scene files and prefabs would hold: one builder per scene name, each in its own file
/// (Scenes.Start.cs, Scenes.Main.cs, Scenes.MainUI.cs, Scenes.Slots.cs).
/// </summary>
public static partial class Scenes
{
	public static void RegisterAll()
	{
		Scene("start", BuildStart);
		Scene("loading", BuildLoading);
		Scene("main", BuildMain);
		Scene("slots", BuildSlots);
		RegisterPrefabs();
	}

	static void Scene(string name, Action build)
	{
		EngineHost.RegisterScene(name, () => { Console.WriteLine("scene " + name); build(); });
	}

	/// <summary>A new object with component T, under parent when given.</summary>
	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		return typeof(T) == typeof(Transform) ? go.transform as T : go.AddComponent<T>();
	}

	/// <summary>Fills every null serialized field (public or [SerializeField]) of c that holds a component, a GameObject or an array
	/// of them (of the given length) with new children, as a scene file would.</summary>
	public static void Fill(Component c, int arrayLength = 0)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(HideInInspector), false))
				continue;
			if (f.GetValue(c) != null && !(f.GetValue(c) is UnityEngine.Object o && o == null))
				continue;
			Type t = f.FieldType;
			if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				f.SetValue(c, Child(c.transform, f.Name, t));
			else if (t == typeof(GameObject))
				f.SetValue(c, Child(c.transform, f.Name, typeof(Transform)).gameObject);
			else if (t.IsArray && arrayLength > 0 && (typeof(Component).IsAssignableFrom(t.GetElementType()) || t.GetElementType() == typeof(GameObject)))
			{
				Array a = Array.CreateInstance(t.GetElementType(), arrayLength);
				for (int i = 0; i < arrayLength; i++)
				{
					Component e = Child(c.transform, f.Name + i, t.GetElementType() == typeof(GameObject) ? typeof(Transform) : t.GetElementType());
					a.SetValue(t.GetElementType() == typeof(GameObject) ? (object)e.gameObject : e, i);
				}
				f.SetValue(c, a);
			}
		}
	}

	static Component Child(Transform parent, string name, Type t)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return t == typeof(Transform) ? (Component)go.transform : go.AddComponent(t);
	}
}
