/*
 * Holds the game's colours and team names, lives across scene loads and paints the main camera's
 * background. On start it fills built-in defaults, then either overrides them from themes.xml in
 * the data folder or, when that file is absent, writes the defaults out as a new themes.xml.
 * Reading picks the theme whose id matches the theme attribute of themes/show, and any missing
 * entry keeps its default. Other scripts read values through the getters.
 */
using System;
using System.IO;
using UnityEngine;
using System.Xml;

public class Themes : MonoBehaviour
{
	string path;

	Color backgroundColor;
	Color bulletColor;
	Color ballColor;
	Color[] teamColors = new Color[2];
	string[] teamNames = new string[2];
	Color[] playerColors = new Color[8];

	void Start()
	{		
		// Keeps this object across scene loads, which is why OnLevelWasLoaded sets the background
		// again.
		DontDestroyOnLoad(gameObject);

		// Defaults must be set first: ReadTheme keeps them for absent entries and CreateTheme
		// writes them out.
		InitColors();

		path = Application.dataPath + "/themes.xml";
		if (File.Exists(path))
		{
			ReadTheme();
		}
		else
		{
			CreateTheme();
		}

		Camera.main.backgroundColor = backgroundColor;
	}

	void OnLevelWasLoaded(int i)
	{
		// Each loaded scene brings its own main camera, so the colour is applied again.
		Camera.main.backgroundColor = backgroundColor;
	}

	void InitColors()
	{
		backgroundColor = hexToColor("#877e76");
		bulletColor = new Color(1, 1, 1);
		ballColor = new Color(0f, 0f, 0f);

		teamColors[0] = new Color(255 / 255f, 84 / 255f, 44 / 255f);
		teamNames[0] = "Red";
		teamColors[1] = new Color(46 / 255f, 156 / 255f, 1);
		teamNames[1] = "Blue";

		playerColors[0] = hexToColor("#a9ee81");
		playerColors[1] = hexToColor("#66a54e");
		playerColors[2] = hexToColor("#4ac9f2");
		playerColors[3] = hexToColor("#488eff");
		playerColors[4] = hexToColor("#b47fcf");
		playerColors[5] = hexToColor("#e868a2");
		playerColors[6] = hexToColor("#ff5f5e");
		playerColors[7] = hexToColor("#ffa960");
	}

	void ReadTheme()
	{
		XmlDocument doc = new XmlDocument();
		doc.Load(path);

		XmlNode xmlShowNode = doc.SelectSingleNode("themes/show");
		string themeIdStr = xmlShowNode?.Attributes["theme"]?.Value;
		// When no element matches, xmlTheme is null and every value below keeps its default
		// through the null-conditional chains.
		XmlNode xmlTheme = doc.SelectSingleNode("//*[@id='" + themeIdStr + "']");

		backgroundColor = SetColor(backgroundColor, xmlTheme?["Background"]?.InnerText);
		bulletColor = SetColor(bulletColor, xmlTheme?["Bullet"]?.InnerText);
		// The ball colour is not read from the file.
		ballColor = hexToColor("#000000");

		teamColors[0] = SetColor(teamColors[0], xmlTheme?["Team1"]?.InnerText);
		teamNames[0] = SetString(teamNames[0], xmlTheme?["Team1"]?.Attributes["name"]?.Value);
		teamColors[1] = SetColor(teamColors[1], xmlTheme?["Team2"]?.InnerText);
		teamNames[1] = SetString(teamNames[1], xmlTheme?["Team2"]?.Attributes["name"]?.Value);

		// Player colours come from Player1 to Player8, so index 0 reads Player1.
		for (int i = 0; i < playerColors.Length; i++)
			playerColors[i] = SetColor(playerColors[i], xmlTheme?["Player" + (i + 1)]?.InnerText);
	}

	/// <summary>
	/// Keeps the current colour when the text is missing or empty, so a default from InitColors survives.
	/// </summary>
	Color SetColor(Color color, string hex)
	{
		if (!string.IsNullOrEmpty(hex))
			color = hexToColor(hex);
		return color;
	}

	string SetString(string str, string value)
	{
		// Only a missing attribute keeps the default; an empty name attribute replaces it.
		if (value != null)
			str = value;
		return str;
	}

	public void CreateTheme()
    {
		XmlWriterSettings settings = new XmlWriterSettings();
		// Makes Close release the file as well as the writer.
		settings.CloseOutput = true;
		settings.Indent = true;
		settings.IndentChars = ("\t");

		XmlWriter sw = XmlWriter.Create(path, settings);
		try
		{
			sw.WriteStartDocument();

			sw.WriteStartElement("themes");
			// The show element points at theme 1, the id written below, so a later ReadTheme finds
			// this theme.
			sw.WriteStartElement("show");
			//атрибуты элемента 
			sw.WriteAttributeString("theme", "1");
			sw.WriteEndElement();
			sw.WriteStartElement("theme");
			sw.WriteAttributeString("id", "1");

			sw.WriteStartElement("Background");
			sw.WriteValue(colorToHex(backgroundColor));
			sw.WriteEndElement();
			sw.WriteStartElement("Bullet");
			sw.WriteValue(colorToHex(bulletColor));
			sw.WriteEndElement();

			sw.WriteStartElement("Team1");
			sw.WriteAttributeString("name", "Red");
			sw.WriteValue(colorToHex(teamColors[0]));
			sw.WriteEndElement();
			sw.WriteStartElement("Team2");
			sw.WriteAttributeString("name", "Blue");
			sw.WriteValue(colorToHex(teamColors[1]));
			sw.WriteEndElement();

			for (int i = 0; i < playerColors.Length; i++) {
				sw.WriteStartElement("Player" + (i + 1));
				sw.WriteValue(colorToHex(playerColors[i]));
				sw.WriteEndElement();
			}

			sw.WriteEndElement(); // </theme>
		}
		catch (Exception ex)
		{
			// Errors while writing are only logged; Flush and Close below still run.
			Debug.LogError(ex.ToString());
		}
		sw.Flush();
		sw.Close();
	}

	public Color GetBackgroundColor()
	{
		return backgroundColor;
	}

	public Color GetPlayerColor(int colorId)
	{
		// colorId is zero-based, 0 to 7.
		return playerColors[colorId];
	}

	public string GetPlayerColorString(int colorId)
	{
		return colorToHex(playerColors[colorId]);
	}

	public Color GetTeamColor(int teamId)
	{
		// Team ids are one-based: teamId 1 gives index 0, Red by default, while 0 or 3 throws
		// IndexOutOfRangeException.
		return teamColors[teamId - 1];
	}

	public string GetTeamName(int teamId)
	{
		return teamNames[teamId - 1];
	}

	public Color GetBulletColor()
	{
		return bulletColor;
	}

	public Color GetBallColor()
	{
		return ballColor;
	}

	/* Static */

	public static string colorToHex(UnityEngine.Color32 color)
	{
		// The Color argument converts implicitly to Color32 bytes and alpha is dropped, so
		// Color(1,1,1) gives #FFFFFF.
		return "#" + color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
	}

	public static Color hexToColor(string hex)
	{
		// Accepts #RRGGBB, 0xRRGGBB or either with two trailing alpha digits; fewer than six
		// digits makes Substring throw.
		hex = hex.Replace("0x", string.Empty);
		hex = hex.Replace("#", string.Empty);
		byte a = 255;
		// For example, #877e76 gives r 135, g 126, b 118 with alpha left at 255.
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		if (hex.Length == 8)
			a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(r, g, b, a);
	}
}
