/*
 * Keeps the game's colour constants and the lookups that pick among them. Fixed colours are built
 * at field initialisation through Rgb. The constructor builds the per-element card colours from
 * the equipment config, blending each border towards white with Mix. Instance helpers read the
 * condition config and competition data at call time. The static helpers turn 0-255 integer
 * triples into Colors or index fixed tables with clamped or wrapped indices.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's colours. Text colours are NGUI colour codes ("[rrggbb]", "[-]" to go back) that the
/// callers put in front of a label's text; widget colours are Colors. One instance, made on first
/// use; Destroy drops it.
/// </summary>
public class UtilColor
{
	/// <summary>
	/// The card colour dictionaries are built only when this instance is created, so a config
	/// loaded later is seen only after Destroy and the next GetInstance.
	/// </summary>
	private static UtilColor Instance;

	#region TEXT COLOURS
	public string colorDefault = "[-]";
	public string colorEmail = "[4fc3f7]";
	public string colorContact = "[ffffff]";

	public string colorResultPlus = "[7ee35a]";
	public string colorResultMinus = "[ff5a4f]";
	public string colorLogPlus = "[7ee35a]";
	public string colorLogMinus = "[ff5a4f]";
	public string colorCondValue = "[ffd54f]";

	public string colorClubWin = "[7ee35a]";
	public string colorClubDraw = "[ffd54f]";
	public string colorClubLose = "[ff5a4f]";

	public string colorPatienceLv1 = "[7ee35a]";
	public string colorPatienceLv2 = "[ffd54f]";
	public string colorPatienceLv3 = "[ff5a4f]";

	public string colorQuestProgress = "[ffd54f]";
	public string colorQuestCompletion = "[7ee35a]";

	public string colorCapacityNormal = "[ffffff]";
	public string colorCapacityMax = "[ff5a4f]";
	public string colorCardPreview = "[7ee35a]";

	public string colorDurrFull = "[ffffff]";
	public string colorDurrValue = "[ff5a4f]";
	public string colorDurrMax = "[-]";

	public string colorEqpPlus = "[7ee35a]";
	public string colorEqpMinus = "[ff5a4f]";
	public string colorMainFuseNone = "[9e9e9e]";
	public string colorMainFuseSelected = "[7ee35a]";

	public string colorStatBoosted = "[7ee35a]";
	public string colorStatReduced = "[ff5a4f]";
	public string colorStatOther = "[4fc3f7]";
	public string colorStatUpgrade = "[7ee35a]";
	public string colorStatCap = "[9e9e9e]";

	public string colorTimeDefault = "[ffffff]";
	public string colorTimeActive = "[7ee35a]";
	public string colorTimeCooldown = "[ff5a4f]";
	#endregion

	#region WIDGET COLOURS
	/// <summary>
	/// Widget colours come from Rgb, so each is opaque; the named constants such as Color.white are
	/// opaque too.
	/// </summary>
	public Color colorClubSelf = Rgb(255, 213, 79);
	public Color colorLabelDefault = Color.white;
	public Color colorLabelSelf = Rgb(255, 213, 79);

	public Color colorPrepare = Rgb(255, 213, 79);
	public Color colorDelayed = Rgb(255, 138, 80);
	public Color colorLive = Rgb(255, 90, 79);
	public Color colorEnded = Rgb(158, 158, 158);

	public Color colorParticipate = Color.white;
	public Color colorOut = Rgb(158, 158, 158);
	public Color[] colorPromoted = { Rgb(76, 175, 80), Rgb(129, 199, 132) };
	public Color[] colorRelegated = { Rgb(229, 57, 53), Rgb(239, 154, 154) };
	public Color colorCompCupDefault = Rgb(96, 96, 96);
	public Color colorCompCupWin = Rgb(76, 175, 80);
	public Color colorCompCupTrueWin = Rgb(255, 193, 7);

	public Color compBGRegular = Rgb(40, 70, 120);
	public Color compFGRegular = Color.white;
	public Color compBGEmpty = Rgb(70, 70, 70);
	public Color compFGEmpty = Rgb(140, 140, 140);

	public Color colorATypeAggresive = Rgb(229, 57, 53);
	public Color colorATypeDefensive = Rgb(30, 136, 229);
	public Color colorATypeTrick = Rgb(67, 160, 71);
	public Color colorBGNormal = Color.white;
	public Color colorBGOpp = Rgb(255, 205, 210);
	public Color colorDamageNormal = Color.white;
	public Color colorDamageIncreased = Rgb(255, 90, 79);
	public Color colorDamageDecreased = Rgb(126, 227, 90);
	public Color colorSTIncrease = Rgb(126, 227, 90);
	public Color colorSTDecrease = Rgb(255, 90, 79);
	public Color colorSkillBGSelf = Rgb(30, 136, 229);
	public Color colorSkillBGVs = Rgb(229, 57, 53);
	public Color colorSkillBaseSelf = Rgb(144, 202, 249);
	public Color colorSkillBaseVs = Rgb(239, 154, 154);
	public Color colorWinGrad1 = Rgb(255, 241, 118);
	public Color colorWinGrad2 = Rgb(255, 179, 0);
	public Color colorLoseGrad1 = Rgb(207, 216, 220);
	public Color colorLoseGrad2 = Rgb(120, 144, 156);

	public Color colorCardLevelup = Rgb(126, 227, 90);
	public Color colorEquipmentElement = Rgb(255, 213, 79);
	public Color[] colorRareVFX = { Color.white, Rgb(126, 227, 90), Rgb(66, 165, 245), Rgb(171, 71, 188), Rgb(255, 193, 7), Rgb(255, 90, 79) };
	/// <summary>
	/// Keyed by element name and filled by the constructor; they stay empty when the config was
	/// missing then, and indexing one with an unknown element throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, Color> colorCardBorder = new Dictionary<string, Color>();
	public Dictionary<string, Color> colorCardHeader = new Dictionary<string, Color>();
	public Dictionary<string, Color> colorCardBackground = new Dictionary<string, Color>();

	public Color colorMatchDescTopNormal = Color.white;
	public Color colorMatchDescBtmNormal = Rgb(200, 200, 200);
	public Color colorMatchDescTopPreparing = Rgb(255, 213, 79);
	public Color colorMatchDescBtmPreparing = Rgb(255, 213, 79);
	public Color colorMatchDescTopPostponed = Rgb(255, 90, 79);
	public Color colorMatchPhaseActive = Color.white;
	public Color colorMatchPhaseDisabled = Rgb(120, 120, 120);
	public Color colorMatchStatSigYou = Rgb(255, 213, 79);
	public Color colorMatchStatSigMom = Rgb(66, 165, 245);
	public Color colorMatchStatHlgYou = Rgb(255, 236, 179);
	public Color colorMatchStatHlgMom = Rgb(187, 222, 251);
	public Color colorMatchStatLblYou = Rgb(60, 40, 0);
	public Color colorMatchStatLblMom = Rgb(0, 40, 80);

	public Color colorJerseyEnabled = Color.white;
	public Color colorJerseyDisabled = Rgb(120, 120, 120);
	public Color colorNumberSave = Rgb(67, 160, 71);
	public Color colorNumberError = Rgb(229, 57, 53);
	public Color colorSuggestComplete = Rgb(126, 227, 90);
	public Color colorSuggestWaiting = Rgb(255, 213, 79);

	public Color colorPageActive = Color.white;
	public Color colorPageInactive = Rgb(100, 100, 100);
	public Color colorPagingCurrent = Color.white;
	public Color colorPagingDefault = Rgb(100, 100, 100);

	public Color colorPressConfArrowHome = Rgb(66, 165, 245);
	public Color colorPressConfArrowAway = Rgb(229, 57, 53);
	public Color colorRegistrationActive = Rgb(255, 213, 79);
	public Color colorRegistrationInactive = Rgb(100, 100, 100);
	public Color colorRegistrationProgress = Rgb(158, 158, 158);
	public Color colorRegistrationFinish = Rgb(126, 227, 90);
	public Color colorSpiritDiffPlus = Rgb(126, 227, 90);
	public Color colorSpiritDiffMinus = Rgb(255, 90, 79);
	public Color colorTrainStat = Rgb(66, 165, 245);
	public Color colorTrainTime = Rgb(255, 213, 79);
	#endregion

	/// <summary>
	/// Fallback for getCompetitionColor; its three entries match the minimum length that method
	/// accepts, and the same array is returned on every fallback.
	/// </summary>
	private static readonly Color[] COMP_DEFAULT = { Rgb(66, 165, 245), Rgb(144, 202, 249), Color.white };
	/// <summary>
	/// Border colours cycled over the elements; with more elements than its six entries they
	/// repeat.
	/// </summary>
	private static readonly Color[] CARD_BORDER = { Rgb(229, 57, 53), Rgb(30, 136, 229), Rgb(67, 160, 71), Rgb(255, 179, 0), Rgb(142, 36, 170), Rgb(96, 125, 139) };
	/// <summary>
	/// Indexed 0 to 2 by getColorCondition, from low to high condition.
	/// </summary>
	private static readonly Color[] CONDITION = { Rgb(255, 90, 79), Rgb(255, 213, 79), Rgb(126, 227, 90) };
	private static readonly Color[] EQUIPMENT_GRADE = { Color.white, Rgb(126, 227, 90), Rgb(66, 165, 245), Rgb(171, 71, 188), Rgb(255, 193, 7), Rgb(255, 90, 79) };
	private static readonly Color[] FAME_ICON = { Rgb(205, 127, 50), Rgb(192, 192, 192), Rgb(255, 215, 0), Rgb(144, 202, 249), Rgb(255, 128, 171) };
	private static readonly Color[] TODO_STATUS = { Color.white, Rgb(126, 227, 90), Rgb(158, 158, 158), Rgb(66, 165, 245), Rgb(255, 90, 79) };

	/// <summary>
	/// The card colours follow the elements in the order the equipment config lists them.
	/// </summary>
	public UtilColor()
	{
		BaseSystemConfig config = SystemConfig.GetInstance().config;
		// Without a config the dictionaries stay empty for the life of this instance.
		if (config == null)
			return;

		int i = 0;
		foreach (string element in config.confEquipments.fuseElements.Keys)
		{
			// The counter wraps: the seventh element (i = 6) gets CARD_BORDER[0] again.
			Color border = CARD_BORDER[i++ % CARD_BORDER.Length];
			colorCardBorder[element] = border;
			// Header is 30% and background 70% of the way to white; for border (229, 57, 53) the
			// header is about (237, 116, 114) and the background about (247, 196, 194), in 0-255
			// terms.
			colorCardHeader[element] = Mix(border, Color.white, 0.3f);
			colorCardBackground[element] = Mix(border, Color.white, 0.7f);
		}
	}

	public static UtilColor GetInstance()
	{
		if (Instance == null)
			Instance = new UtilColor();
		return Instance;
	}

	public static void Destroy()
	{
		Instance = null;
	}

	#region INSTANCE HELPERS
	/// <summary>
	/// Low, middle and high thirds of the configured maximum condition.
	/// </summary>
	public Color getColorCondition(int condition)
	{
		int max = SystemConfig.GetInstance().config.confCondition.max;
		// Integer arithmetic with max 100: condition 33 gives 99/100 = 0, 34 gives 1, 67 gives 2,
		// and 100 or more gives 3, clamped to 2; negative values clamp to 0, and Mathf.Max keeps a
		// zero or negative max from dividing by zero.
		return CONDITION[Mathf.Clamp(condition * 3 / Mathf.Max(max, 1), 0, 2)];
	}

	/// <summary>
	/// Average match rating: below 6 poor, below 7 normal, 7 and over good.
	/// </summary>
	public Color getColorRating(double rating)
	{
		// A rating of exactly 6.0 is normal and exactly 7.0 is good.
		if (rating < 6.0) return colorSpiritDiffMinus;
		if (rating < 7.0) return Color.white;
		return colorSpiritDiffPlus;
	}

	public Color getColorRatingGradTop(double rating)
	{
		// Only two bands, split at 6.0, so a rating between 6 and 7 gets the win gradient though
		// getColorRating shows it as normal.
		return rating < 6.0 ? colorLoseGrad1 : colorWinGrad1;
	}

	public Color getColorRatingGradBtm(double rating)
	{
		return rating < 6.0 ? colorLoseGrad2 : colorWinGrad2;
	}

	/// <summary>
	/// The competition's own colours when its data is loaded, else the default set of three.
	/// </summary>
	public Color[] getCompetitionColor(string compID)
	{
		BaseCompetitionData comp = CompFixtureGetter.GetInstance().getCompDataByCompID(compID);
		// Falls back when the competition is unknown, has no colours or has fewer than three; a
		// longer array is returned whole.
		if (comp != null && comp.colorComp != null && comp.colorComp.Length >= 3)
			return comp.colorComp;
		return COMP_DEFAULT;
	}
	#endregion

	#region STATIC HELPERS
	/// <summary>
	/// Each entry is an [r, g, b] of 0-255.
	/// </summary>
	public static Color[] GetCompetitionColor(int[][] colors)
	{
		// One Color per entry, in order; GetColorFromInt reads only the first three values of
		// each.
		Color[] result = new Color[colors.Length];
		for (int i = 0; i < colors.Length; i++)
			result[i] = GetColorFromInt(colors[i]);
		return result;
	}

	public static Color GetColorFromInt(int[] rgb)
	{
		return Rgb(rgb[0], rgb[1], rgb[2]);
	}

	public static Color GetSponsorColor(List<int> rgb)
	{
		// Same conversion as GetColorFromInt, from a list; extra values are ignored.
		return Rgb(rgb[0], rgb[1], rgb[2]);
	}

	public static Color GetAmateurColor(string compID)
	{
		// Falls to COMP_DEFAULT's first entry when the competition has no usable colours.
		return GetInstance().getCompetitionColor(compID)[0];
	}

	public static Color GetEquipmentGradeColor(int grade)
	{
		return GetEquipmentGradeColor(grade, false);
	}

	/// <summary>
	/// The shadow is the grade colour at half brightness.
	/// </summary>
	public static Color GetEquipmentGradeColor(int grade, bool isShadow)
	{
		// Grades clamp into the table: -1 gives entry 0 and 9 gives entry 5.
		Color color = EQUIPMENT_GRADE[Mathf.Clamp(grade, 0, EQUIPMENT_GRADE.Length - 1)];
		// Mix with black at 0.5 halves each channel and keeps alpha, e.g. (126, 227, 90) becomes
		// (63, 113.5, 45) in 0-255 terms.
		return isShadow ? Mix(color, Color.black, 0.5f) : color;
	}

	public static Color GetEquipmentPriceColor(bool premium)
	{
		return premium ? Rgb(255, 193, 7) : Color.white;
	}

	/// <summary>
	/// Fame levels share an icon in groups of five; the colour tells the levels of a group apart.
	/// </summary>
	public static Color GetFameIconColor(int fameLevel)
	{
		// Level 1 gives entry 0, level 5 entry 4 and level 6 entry 0 again; level 0 or below is
		// treated as level 1.
		return FAME_ICON[Mathf.Max(fameLevel - 1, 0) % FAME_ICON.Length];
	}

	/// <summary>
	/// statusColor is one of TodoContent's COLOR_* codes.
	/// </summary>
	public static Color GetTodoColor(int statusColor)
	{
		// No clamping here, so statusColor must be 0 to 4 or the lookup throws
		// IndexOutOfRangeException.
		return TODO_STATUS[statusColor];
	}

	/// <summary>
	/// part is "highlightBase" or "highlightTitle".
	/// </summary>
	public static Color GetTodoColor(TodoContent.State state, string part)
	{
		// Any part other than "highlightBase" gets the title colour.
		bool isBase = part == "highlightBase";
		switch (state)
		{
			case TodoContent.State.Success:
				return isBase ? Rgb(200, 230, 201) : Rgb(67, 160, 71);
			case TodoContent.State.Failed:
				return isBase ? Rgb(224, 224, 224) : Rgb(117, 117, 117);
			// Every other state uses the default pair.
			default:
				return isBase ? Color.white : Rgb(30, 136, 229);
		}
	}

	/// <summary>
	/// Format that shows the player's own club name in the own-club colour.
	/// </summary>
	public static string getSelfFormatMyClub()
	{
		// ffd54f is 255, 213, 79, the same as colorClubSelf, but it is kept as its own literal, so
		// changing one does not change the other.
		return "[ffd54f]{0}[-]";
	}
	#endregion

	private static Color Rgb(int r, int g, int b)
	{
		// Divides into Unity's 0-1 range with alpha 1; values outside 0-255 are not clamped.
		return new Color(r / 255f, g / 255f, b / 255f);
	}

	private static Color Mix(Color a, Color b, float t)
	{
		// Linear blend per channel: t = 0 gives a and t = 1 gives b; alpha always comes from a.
		return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a);
	}
}
