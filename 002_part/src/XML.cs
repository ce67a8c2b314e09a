/*
 * Saves and restores board coins and monsters per key as XML files under
 * Application.persistentDataPath. Each coin is one element holding type, position, rotation and
 * scale as 11 space-separated floats. Each monster is one element with type and parent-name
 * attributes. The get methods read the root's child elements in file order and rebuild the
 * SaveManager records from them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// SaveManager的存档：每个key一个xml文件，放在persistentDataPath下。没有文件时返回空表。
/// </summary>
public static class XML {
	static string PathOf (string key) {
		return Application.persistentDataPath + "/" + key + ".xml";
	}

	static string Join (params float[] v) {
		string[] s = new string[v.Length];
		for (int i = 0; i < v.Length; i++) {
			// The "R" round-trip format with the invariant culture keeps each float exact and
			// dot-decimal on any device locale, matching the invariant parse in getCoinData.
			s [i] = v [i].ToString ("R", CultureInfo.InvariantCulture);
		}
		return string.Join (" ", s);
	}

	static List<XElement> Read (string key) {
		if (!File.Exists (PathOf (key))) {
			return new List<XElement> ();
		}
		return new List<XElement> (XElement.Load (PathOf (key)).Elements ());
	}

	public static void saveCoinData (string key, List<SaveManager.ItemSaveInfo> list) {
		XElement root = new XElement ("coins");
		foreach (SaveManager.ItemSaveInfo i in list) {
			root.Add (new XElement ("coin", Join ((int)i._type, i._position.x, i._position.y, i._position.z,
				i._rotation.x, i._rotation.y, i._rotation.z, i._rotation.w, i._scale.x, i._scale.y, i._scale.z)));
		}
		// Save overwrites the whole file, so each call replaces the key's previous list.
		root.Save (PathOf (key));
	}

	public static List<SaveManager.ItemSaveInfo> getCoinData (string key) {
		List<SaveManager.ItemSaveInfo> list = new List<SaveManager.ItemSaveInfo> ();
		foreach (XElement e in Read (key)) {
			float[] v = System.Array.ConvertAll (e.Value.Split (' '), s => float.Parse (s, CultureInfo.InvariantCulture));
			// The type was stored as a float, so 3 is written as "3", and it is cast back through
			// int.
			list.Add (new SaveManager.ItemSaveInfo ((EItemSpVaule)(int)v [0], new Vector3 (v [1], v [2], v [3]),
				new Quaternion (v [4], v [5], v [6], v [7]), new Vector3 (v [8], v [9], v [10])));
		}
		return list;
	}

	public static void saveMonsterData (string key, List<SaveManager.MonsterSaveInfo> list) {
		XElement root = new XElement ("monsters");
		foreach (SaveManager.MonsterSaveInfo m in list) {
			root.Add (new XElement ("monster", new XAttribute ("type", (int)m._type), new XAttribute ("parent", m._parentName)));
		}
		root.Save (PathOf (key));
	}

	public static List<SaveManager.MonsterSaveInfo> getMonsterData (string key) {
		List<SaveManager.MonsterSaveInfo> list = new List<SaveManager.MonsterSaveInfo> ();
		foreach (XElement e in Read (key)) {
			list.Add (new SaveManager.MonsterSaveInfo ((MonsterType)int.Parse (e.Attribute ("type").Value), e.Attribute ("parent").Value));
		}
		return list;
	}
}
