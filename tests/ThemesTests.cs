/*
 * Checks how Themes reads themes.xml from Application.dataPath, which SceneTest points at a new
 * folder. The tests cover the defaults on a first start, the theme picked by the show element,
 * defaults kept for missing or empty entries, and hex parsing. Each test writes its file before
 * Engine.Run(0) runs the Start of Themes.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ThemesTests : SceneTest {

	/// <summary>
	/// Each colour is "#0" + id + a four-digit suffix. For id 2 that gives background #020000,
	/// bullet #020001, teams #020002 and #020003, and player i #02001i.
	/// </summary>
	static string Theme (int id) {
		string xml = "<theme id='" + id + "'><Background>#0" + id + "0000</Background><Bullet>#0" + id + "0001</Bullet>"
			+ "<Team1 name='Red" + id + "'>#0" + id + "0002</Team1><Team2 name='Blue" + id + "'>#0" + id + "0003</Team2>";
		for (int i = 1; i <= 8; i++) {
			xml += "<Player" + i + ">#0" + id + "001" + i + "</Player" + i + ">";
		}
		return xml + "</theme>";
	}

	Themes StartedThemes () {
		Engine.Run(0);
		return GameObject.Find("Themes").GetComponent<Themes>();
	}

	[Fact]
	public void FirstStartWritesTheDefaults () {
		StartedThemes();
		Assert.Equal("#877E76", Themes.colorToHex(Camera.main.backgroundColor));

		// Engine.Reset leaves Application.dataPath alone, so the rebuilt Themes reads the file the
		// first start wrote.
		Engine.Reset();
		Program.BuildScene();
		Themes themes = StartedThemes();
		Assert.Equal("#877E76", Themes.colorToHex(themes.GetBackgroundColor()));
		Assert.Equal("#FFFFFF", Themes.colorToHex(themes.GetBulletColor()));
		Assert.Equal("Blue", themes.GetTeamName(2));
		Assert.Equal("#2E9CFF", Themes.colorToHex(themes.GetTeamColor(2)));
		Assert.Equal("#FFA960", themes.GetPlayerColorString(7));

		Camera.main.backgroundColor = new Color(0, 0, 0);
		// LoadLevel calls OnLevelWasLoaded on every component, and Themes is expected to set the
		// background again.
		Application.LoadLevel("Arena");
		Assert.Equal("#877E76", Themes.colorToHex(Camera.main.backgroundColor));
	}

	[Fact]
	public void ShowElementPicksTheTheme () {
		File.WriteAllText(Path.Combine(Application.dataPath, "themes.xml"), "<themes><show theme='2'/>" + Theme(1) + Theme(2) + "</themes>");
		Themes themes = StartedThemes();
		Assert.Equal("#020000", Themes.colorToHex(Camera.main.backgroundColor));
		Assert.Equal("#020001", Themes.colorToHex(themes.GetBulletColor()));
		Assert.Equal("#020002", Themes.colorToHex(themes.GetTeamColor(1)));
		Assert.Equal("#020003", Themes.colorToHex(themes.GetTeamColor(2)));
		Assert.Equal("Red2 Blue2", themes.GetTeamName(1) + " " + themes.GetTeamName(2));
		for (int i = 0; i < 8; i++) {
			// Player colour index 0 reads the Player1 element.
			Assert.Equal("#02001" + (i + 1), themes.GetPlayerColorString(i));
		}
	}

	[Fact]
	public void MissingOrEmptyEntriesKeepTheDefaults () {
		string file = Path.Combine(Application.dataPath, "themes.xml");
		// Background is empty and Team1 has no name attribute, so only team 1's colour changes.
		File.WriteAllText(file, "<themes><show theme='1'/><theme id='1'><Background/><Team1>#010203</Team1></theme></themes>");
		Themes themes = StartedThemes();
		Assert.Equal("#877E76", Themes.colorToHex(Camera.main.backgroundColor));
		Assert.Equal("#010203 Red Blue", Themes.colorToHex(themes.GetTeamColor(1)) + " " + themes.GetTeamName(1) + " " + themes.GetTeamName(2));

		// No theme 5 exists, so everything stays at its default.
		File.WriteAllText(file, "<themes><show theme='5'/>" + Theme(1) + "</themes>");
		Engine.Reset();
		Program.BuildScene();
		themes = StartedThemes();
		Assert.Equal("#877E76", Themes.colorToHex(Camera.main.backgroundColor));
		Assert.Equal("#A9EE81", themes.GetPlayerColorString(0));
	}

	[Fact]
	public void HexToColorTakesPrefixesAndAlpha () {
		Assert.Equal("#877E76", Themes.colorToHex(Themes.hexToColor("0x877e76")));
		Assert.Equal(1f, Themes.hexToColor("#877E76").a);
		// Eight digits carry alpha: 0x80 is 128.
		Assert.Equal(128 / 255f, Themes.hexToColor("#877E7680").a);
	}
}
