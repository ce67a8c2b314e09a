/*
 * Runs the game's console Program on a script of host commands and checks what it prints,
 * including what a second run restores from the same save folder. Run swaps Console.Out for a
 * StringWriter and restores it in finally, so output from a failing run does not reach later
 * tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start (issue 3): example/story.txt run as a new user would, twice on one save folder.</summary>
public class StoryTests : GameTest
{
	static string Run(string story)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { Program.Main(new[] { story }); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void TheStoryPlaysAStageAndTheSlotsAndASecondRunRestoresTheSave()
	{
		string dir = AppContext.BaseDirectory;
		// Walks up from the test output folder to the first parent that holds example/story.txt.
		while (!File.Exists(Path.Combine(dir, "example", "story.txt")))
			dir = Path.GetDirectoryName(dir);
		string story = Path.Combine(dir, "example", "story.txt");

		string first = Run(story);
		Assert.Contains("scene main", first);
		Assert.Contains("scene slots", first);
		Assert.Contains("saved: coins 290,", first);
		Assert.Contains("saved: hero 0 level 1, exp 1, board 51 items", first);
		Assert.Empty(EngineHost.Exceptions);

		// On the same save folder, the second run opens on the start scene with 290 coins and the
		// hero's exp raised from 1 to 2.
		string second = Run(story);
		Assert.StartsWith("scene start", second);
		Assert.Contains("userCoins: number 290", second);
		Assert.Contains("saved: hero 0 level 1, exp 2, board 51 items", second);
	}

	[Fact]
	public void TheHostReachesOnlyActiveObjectsAndPressesAndReleases()
	{
		string script = Path.Combine(dataPath, "host.txt");
		// Each line is one host command; holding spinStart for 2 s opens the auto list that the
		// last command clicks.
		File.WriteAllLines(script, new[] { "frames 5", "click sign/btn_close", "click startBtn", "click libao_1RMB/btn_close", "frames 60",
			"seconds 5", "click TeachView", "coin8 enters mainArea", "coin8 enters mainArea", "click btn_main", "frames 10",
			"click sign/btn_close", "swipe stage3", "click startBtn", "frames 60", "click LBNoticeShow/btn_close", "click libao_1RMB/btn_close",
			"frames 60", "press spinStart", "seconds 2", "release spinStart", "click auto5" });

		string output = Run(script);
		Assert.Contains("numSkill1: number 1", output);
		// The second coin8 command reports no object coin8, since the host reaches only active
		// objects.
		Assert.Contains("> coin8 enters mainArea\n! no object coin8", output);
		// After each command the output lists the changed labels; after auto5, one spin of 10 has
		// started and 4 remain.
		Assert.Contains("> click auto5\n  spinStart: closed\n  coins: number 190\n  autoPlayTimes: number 4", output);
	}
}
