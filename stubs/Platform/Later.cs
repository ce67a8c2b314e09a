// Part of the platform plugin and game server stand-ins: runs their answers on a later frame, as a
// device plugin's or the network's answers arrive. Answers still due survive a reset (the game's
// static managers that wait for them do too); an answer that throws is logged, as Unity would.
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class Later
{
	static readonly List<KeyValuePair<int, Action>> queue = new List<KeyValuePair<int, Action>>();

	static Later()
	{
		EngineHost.OnUpdate += Deliver;
		EngineHost.OnReset += () =>
		{
			for (int i = 0; i < queue.Count; i++)
				queue[i] = new KeyValuePair<int, Action>(-1, queue[i].Value);
		};
	}

	public static void Run(Action answer)
	{
		queue.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
	}

	static void Deliver()
	{
		List<KeyValuePair<int, Action>> due = queue.FindAll(e => e.Key < Time.frameCount);
		queue.RemoveAll(e => e.Key < Time.frameCount);
		foreach (KeyValuePair<int, Action> e in due)
		{
			try { e.Value(); }
			catch (Exception x) { EngineHost.Exceptions.Add(x); Debug.LogException(x); }
		}
	}
}
