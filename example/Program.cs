using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The start: plays the host's part of Unity. Loads the "start" scene, then runs one host event a line,
/// from the script file given as argument or from standard input:
///   frames N | seconds S | touch X,Y | click OBJECT | click OBJECT.Method | ITEM enters AREA | ITEM hits MONSTER
///   swipe PAGE (the scroll view centers on it) | press OBJECT | release OBJECT | event OBJECT Method (an animation event)
///   | key Escape | pause | resume | quit
/// (OBJECT: a name, or a path NAME/child/child), and prints what the game shows: its log, the labels, sprites
/// and numbers that change, windows that open and close, scene loads, and on quit the saved values.
/// </summary>
public static class Program
{
	static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

	public static int Main(string[] args)
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		EngineHost.Reset(Application.persistentDataPath);
		Scenes.RegisterAll();
		EngineHost.LoadSceneNow("start");
		EngineHost.Frame();
		Show();
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try { Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
			Show();
		}
		if (!EngineHost.QuitRequested)
			Run(new[] { "quit" });
		PrintSaved();
		return 0;
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
		case "frames": EngineHost.Frames(int.Parse(w[1])); return;
		case "seconds": EngineHost.RunSeconds(float.Parse(w[1])); return;
		case "touch":
			string[] xy = w[1].Split(',');
			Vector2 at = new Vector2(float.Parse(xy[0]), float.Parse(xy[1]));
			EasyTouch.HostTouchDown(at);
			EngineHost.Frame();
			EasyTouch.HostTouchUp(at);
			EngineHost.Frame();
			return;
		case "click":
			int dot = w[1].IndexOf('.');
			GameObject target = Find(dot < 0 ? w[1] : w[1].Substring(0, dot));
			if (dot < 0)
				NGUIHost.Click(target);
			else
				CallPublic(target, NotAReward(w[1].Substring(dot + 1)));
			EngineHost.Frame();
			return;
		case "swipe":
			Transform page = Find(w[1]).transform;
			page.parent.GetComponent<UICenterOnChild>().CenterOn(page);
			EngineHost.Frame();
			return;
		case "press":
		case "release":
			NGUIHost.Press(Find(w[1]), w[0] == "press");
			EngineHost.Frame();
			return;
		case "event":
			EngineHost.Send(Find(w[1]), NotAReward(w[2]));
			EngineHost.Frame();
			return;
		case "key":
			EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			EngineHost.Frame();
			return;
		case "pause":
		case "resume":
			EngineHost.SendMessageToAll("OnApplicationPause", w[0] == "pause");
			EngineHost.SendMessageToAll("OnApplicationFocus", w[0] == "resume");
			EngineHost.Frame();
			return;
		case "quit":
			Application.Quit();
			EngineHost.Frame();
			return;
		}
		if (w.Length == 3 && w[1] == "enters")
		{
			Collider item = Find(w[0]).GetComponentInChildren<Collider>(true);
			EngineHost.Trigger(Find(w[2]).transform, item);
		}
		else if (w.Length == 3 && w[1] == "hits")
			EngineHost.Collide(Find(w[2]), Find(w[0]));
		else
			throw new ArgumentException("unknown event");
		EngineHost.Frame();
	}

	/// <summary>An object active in the hierarchy, by name or by a path "parent/child" below a named object:
	/// Unity sends triggers and clicks only to active objects.</summary>
	static GameObject Find(string name)
	{
		string[] path = name.Split(new[] { '/' }, 2);
		GameObject go = Active(path[0] + "(Clone)") ?? Active(path[0]);
		if (go != null && path.Length > 1)
			go = go.transform.Find(path[1]) != null ? go.transform.Find(path[1]).gameObject : null;
		if (go == null || !go.activeInHierarchy)
			throw new ArgumentException("no object " + name);
		return go;
	}

	static GameObject Active(string name)
	{
		return EngineHost.AllObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
	}

	/// <summary>A purchase's reward runs only from the plugin's paid answer (IAPManager), never from the script.</summary>
	static string NotAReward(string method)
	{
		if (method.StartsWith("BuyIapSucceed") || method == "buy6yuanGem")
			throw new ArgumentException(method + " is a purchase's reward");
		return method;
	}

	/// <summary>A public method a scene would wire to the object's button (NGUI's onClick list).</summary>
	static void CallPublic(GameObject go, string method)
	{
		foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (m != null)
			{
				m.Invoke(b, null);
				return;
			}
		}
		throw new ArgumentException("no method " + method + " on " + go.name);
	}

	/// <summary>Prints the labels, sprites and windows that changed since the last event.</summary>
	static void Show()
	{
		foreach (GameObject go in EngineHost.AllObjects)
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				string now = c is UILabel ? "label " + ((UILabel)c).text
					: c is UISprite && !go.name.StartsWith("num") ? "sprite " + ((UISprite)c).spriteName
					: c is Transform && go.transform.Find("num0") != null ? "number " + Digits(go.transform)
					: c is OrderlyWindow || c is TweenScale ? (go.activeInHierarchy ? "opened" : "closed")
					: null;
				string before;
				bool window = c is OrderlyWindow || c is TweenScale;
				if (now == null || !go.activeInHierarchy && !window || shown.TryGetValue(c, out before) && before == now)
					continue;
				if (before != null || (window ? go.activeInHierarchy : !now.EndsWith(" ")))
					Console.WriteLine("  " + go.name + ": " + now);
				shown[c] = now;
			}
		}
		foreach (Component c in shown.Keys.Where(k => k == null).ToList())
			shown.Remove(c);
	}

	/// <summary>The number CommonMethods.DspNumNGUI shows on the digit sprites num0, num1, ... under t.</summary>
	static string Digits(Transform t)
	{
		string digits = "";
		for (int i = 0; i < t.childCount; i++)
		{
			UISprite digit = t.GetChild(i).GetComponent<UISprite>();
			if (digit != null && digit.gameObject.activeSelf && digit.spriteName.Length > 0)
				digits += digit.spriteName.Substring(digit.spriteName.Length - 1);
		}
		return digits;
	}

	static void PrintSaved()
	{
		DataManager dm = SaveDataManager.Instance != null ? SaveDataManager.Instance._dataManager : null;
		if (dm == null)
			return;
		Console.WriteLine("saved: coins " + dm.getCurrentCoinsNum() + ", gems " + dm.getCurrentGemsNum() + ", keys " + dm.getKey1Num() + "/" + dm.getKey2Num());
		for (int hero = 0; hero < dm.level.Length; hero++)
			Console.WriteLine("saved: hero " + hero + " level " + dm.level[hero] + ", exp " + dm.exp[hero]
				+ ", board " + XML.getCoinData("saveCoinData_" + (HeroType)hero).Count + " items, "
				+ XML.getMonsterData("saveMonsterData_" + (HeroType)hero).Count + " monsters");
	}
}
