// Stands in for the game's server that NetManager asks: feature switches and prize-code states,
// read from GameServer/server.json beside the program; answers arrive on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public static class GameServer
{
	class Settings
	{
		public Dictionary<string, bool> switches { get; set; }
		public Dictionary<string, int> codes { get; set; }
	}

	static Settings Read()
	{
		return JsonSerializer.Deserialize<Settings>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameServer", "server.json")));
	}

	public static void GetSwitches(Action<Dictionary<string, bool>> answer)
	{
		Dictionary<string, bool> switches = Read().switches;
		Later.Run(() => answer(switches));
	}

	/// <summary>0 new, 1 invalid (also any code the server does not know), 2 and 4 errors, 3 used.</summary>
	public static void CheckSpinCode(string code, Action<int> answer)
	{
		int state;
		if (!Read().codes.TryGetValue(code, out state))
			state = 1;
		Later.Run(() => answer(state));
	}
}
