using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a new scene built as the example builds it, with its data in a new folder.
/// </summary>
public abstract class SceneTest {

	protected GameController gameController;
	protected HudController hud;
	protected SteamStatsAchievements steam;
	protected List<Player> players;

	protected SceneTest () {
		Engine.Reset();
		Application.dataPath = Directory.CreateTempSubdirectory().FullName;
		Program.BuildScene();
		gameController = GameObject.Find("GameController").GetComponent<GameController>();
		hud = gameController.GetComponent<HudController>();
		steam = GameObject.Find("Steam").GetComponent<SteamStatsAchievements>();
		players = GameObject.Find("GameData").GetComponent<GameInfo>().players;
	}
}
