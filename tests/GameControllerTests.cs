/*
 * Plays matches through GameController on the scene SceneTest builds. Engine.Run moves the game
 * clock so that timed coroutines fire, and the tests then check the HUD fields, player data, Steam
 * stats and network state left behind. StartMatch must come first in a test, since it makes this
 * process the host and runs each script's Start.
 */
using UnityEngine;
using Xunit;

public class GameControllerTests : SceneTest {

	void StartMatch (string mode) {
		Network.isServer = true;
		Engine.Run(0);
		gameController.StartGameMode(mode, gameController.GetComponent<PlayerController>());
	}

	void KillAllBut (Player survivor) {
		foreach (Player player in players) {
			if (player != survivor) {
				player.alive = false;
				// Each death is reported right after its flag is cleared, so the last report sees
				// one player left.
				gameController.PlayerDied();
			}
		}
	}

	[Theory]
	[InlineData("Deathmatch", false, true, "Player 1 wins")]
	[InlineData("Team Deathmatch", true, true, "Draw")]
	[InlineData("Capture the flag", true, false, "Draw")]
	public void TimedMatchEndsAtZero (string mode, bool multiplayer, bool withSteam, string head) {
		GameObject.Find("GameData").GetComponent<GameInfo>().multiplayer = multiplayer;
		if (!withSteam) {
			Object.Destroy(GameObject.Find("Steam"));
		}
		StartMatch(mode);
		Assert.Equal("2:00", hud.timerText);
		// The 2:00 timer is 120 seconds. Bullets rise from 3 to 4 at 5 seconds and to 5 at 15, so
		// the clock is at 5 + 10 + 104 = 119 before the last second.
		Assert.Equal(3, players[0].bullets);
		Engine.Run(5);
		Assert.Equal(4, players[0].bullets);
		Engine.Run(10);
		Assert.Equal(5, players[0].bullets);
		Assert.True(gameController.CanRespawn());

		// A bullet with a buffered Spawn RPC, which the match end is expected to remove along with
		// its buffered entry.
		GameObject bullet = new GameObject("Bullet");
		int bulletView = bullet.AddComponent<NetworkView>().viewID;
		bullet.AddComponent<Bullet>();
		Network.buffered.Add((bulletView, "Spawn"));
		Engine.Run(104);
		Assert.False(gameController.gameEnd);
		Engine.Run(1);
		Assert.True(gameController.gameEnd);
		Assert.Equal("0:00", hud.timerText);
		Assert.False(hud.timerShown || hud.scoreBoardShown);
		Assert.Null(GameObject.Find("Bullet"));
		Assert.DoesNotContain(Network.buffered, b => b.viewID == bulletView);
		// With no scores, Deathmatch puts Player 1 at the head of the list and the team modes
		// draw. Without the Steam object, no game is counted.
		Assert.Equal(head, hud.headText);
		Assert.Equal(withSteam ? 1 : 0, steam.gamesPlayed);
		Assert.False(hud.menuButtonsShown);
		Engine.Run(2);
		Assert.True(hud.menuButtonsShown);
	}

	[Fact]
	public void TeamScoresDecideTheWinner () {
		StartMatch("Team Deathmatch");
		// Only the first call is expected to move the board. The call made while Network.isClient
		// is set must change nothing.
		gameController.ChangeScoreTeam(1, 2);
		gameController.ChangeScoreTeam(0, 5);
		gameController.ChangeScoreTeam(3, 5);
		Network.isClient = true;
		gameController.ChangeScoreTeam(2, 5);
		Network.isClient = false;
		Assert.Equal(new[] { 2, 0 }, hud.teamScores);

		Engine.Run(120);
		// After the match ends the scores stay fixed: team 1 wins, and local player 1 on it earns
		// the one win.
		gameController.ChangeScoreTeam(2, 5);
		Assert.Equal(new[] { 2, 0 }, hud.teamScores);
		Assert.Equal("Red wins", hud.headText);
		Assert.Equal(1, steam.gamesWon);
	}

	[Fact]
	public void LastManStandingEndsAfterRoundFifteen () {
		StartMatch("Last Man Standing");
		Assert.False(gameController.CanRespawn());
		Assert.Equal("Round 1", hud.roundText);
		KillAllBut(players[1]);
		Assert.Equal(1, players[1].score);
		Assert.Equal("Round 2", hud.roundText);
		Assert.True(gameController.roundEnd && players.TrueForAll(p => p.alive));
		Engine.Run(3);
		Assert.False(gameController.roundEnd);

		// Covers rounds 2 to 14, each waiting 3 seconds for roundEnd to clear. The kills after the
		// loop end round 15 and the match.
		for (int round = 2; round < 15; round++) {
			KillAllBut(players[1]);
			Engine.Run(3);
		}
		Assert.False(gameController.gameEnd);
		KillAllBut(players[1]);
		Assert.True(gameController.gameEnd);
		Assert.Equal("Player 2 wins", hud.headText);
		// Player 2 wins, but only player 1 is local, so no win is counted.
		Assert.Equal(new[] { 14, 1, 0 }, new[] { steam.rounds, steam.gamesPlayed, steam.gamesWon });
	}

	[Fact]
	public void RestartGoesToLobbyOrReloadsTheLevel () {
		StartMatch("Deathmatch");
		Application.LoadLevel("Arena");
		players[0].score = 4;
		players[0].alive = false;
		Camera.main.backgroundColor = new Color(0, 0, 0);
		// Restarting in place reloads Arena, brings the theme background back from black and
		// clears player 1's score, bullets and death.
		gameController.Restart(false);
		Assert.Equal("Arena", Application.loadedLevelName);
		Assert.Equal("#877E76", Themes.colorToHex(Camera.main.backgroundColor));
		Assert.True(players[0].score == 0 && players[0].bullets == 0 && players[0].alive);

		gameController.Restart(true);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void BackToMenuDropsGameDataAndDisconnects () {
		StartMatch("Deathmatch");
		gameController.BackToMenu(false);
		Assert.Null(GameObject.Find("GameData"));
		Assert.False(Network.isServer);
	}
}
