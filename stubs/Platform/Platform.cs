// Stands in for the Android platform plugin com.socogame.platform.Platform (payments, ads, analytics,
// channel queries), reached through AndroidJavaClass/AndroidJavaObject by method name: only the calls the
// game makes, each logged. Its answers go to PlatformMessageHandle.handle as JSON on a later frame, as the
// plugin's would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace com.socogame.platform
{
	public class Platform
	{
		static readonly Platform instance = new Platform();
		static readonly List<string[]> pending = new List<string[]>();

		/// <summary>Analytics received by collectUserData: "event" or "event:arg1,arg2".</summary>
		public static readonly List<string> Collected = new List<string>();
		/// <summary>Requests that answer or show something: "pay 12", "CheckOrder", "advertise", "advertisement 3", "channelExit".</summary>
		public static readonly List<string> Requests = new List<string>();
		public static string LastOrder;

		static Platform()
		{
			EngineHost.OnReset += () => { Collected.Clear(); Requests.Clear(); LastOrder = null; };
		}

		public static Platform getInstance() { return instance; }

		/// <summary>For tests only: the player pays the order that is still waiting for its answer.</summary>
		public static void PayFor(string order)
		{
			foreach (string[] p in pending)
				if (p[1] == order) p[2] = "true";
		}

		// Each call the game makes is one line of the log, with its arguments.
		static void Log(string name, params object[] args)
		{
			Debug.Log("Platform." + name + "(" + string.Join(", ", args) + ")");
		}

		static void Answer(params string[] fields)
		{
			Later.Run(() => Send(fields));
		}

		static void Send(params string[] fields)
		{
			string json = "{\"className\":\"PlatformListener\"";
			for (int i = 0; i < fields.Length; i += 2)
				json += ",\"" + fields[i] + "\":\"" + fields[i + 1] + "\"";
			json += "}";
			// The game's PlatformMessageHandle, found by name as the stand-ins don't reference the game.
			Type handler = AndroidJavaObject.FindType("PlatformMessageHandle");
			handler.GetMethod("handle").Invoke(handler.GetMethod("getInstance").Invoke(null, null), BindingFlags.DoNotWrapExceptions, null, new object[] { json }, null);
		}

		public void pay(int id, string order, int promotion)
		{
			Log("pay", id, order, promotion);
			Requests.Add("pay " + id);
			LastOrder = order;
			string[] p = { id.ToString(), order, "false" };
			pending.Add(p);
			// Unpaid unless a test's PayFor changed it before the answer goes out.
			Later.Run(() =>
			{
				pending.Remove(p);
				Send("action", "pay", "methodName", "payNotify", "b", p[2], "iapType", p[0], "order", p[1]);
			});
		}

		// No paid order waits for delivery, so nothing is reported.
		public void CheckOrder() { Log("CheckOrder"); Requests.Add("CheckOrder"); }

		public void collectUserData(string eventName, string[] args)
		{
			Log("collectUserData", eventName, "[" + string.Join(", ", args ?? new string[0]) + "]");
			Collected.Add(args == null || args.Length == 0 ? eventName : eventName + ":" + string.Join(",", args));
		}

		public void advertise(int id) { Log("advertise", id); Requests.Add("advertise"); }

		public void advertisement(int type)
		{
			Log("advertisement", type);
			Requests.Add("advertisement " + type);
			Answer("action", "advertisement", "methodName", "inputADNotify", "arg0", "true", "arg1", type.ToString());
		}

		public bool isChannelExit() { Log("isChannelExit"); return true; }

		public void channelExit()
		{
			Log("channelExit");
			Requests.Add("channelExit");
			Answer("action", "channelExit", "methodName", "channelExitNotify", "arg0", "true", "arg1", "true");
		}

		public bool isMoreGame() { Log("isMoreGame"); return false; }
		public void clickMoreGame() { Log("clickMoreGame"); }
	}
}
