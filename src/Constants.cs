/*
 * Holds compile-time constants in nested static classes: scene name strings, one integer setting,
 * a prefab path, sound asset paths, integer text label IDs, and the TutorialState enum of story
 * step numbers. None of these members has behaviour or state; each is a literal. Because they are
 * const, the C# compiler copies each value into the code that reads it, so any other assembly that
 * uses a changed value must be rebuilt to see the change.
 */
using UnityEngine;

public static class Constants
{
	/// <summary>
	/// Each value is spelled exactly like its field name. Callers receive the string itself, so
	/// renaming the field alone does not change what they get.
	/// </summary>
	public static class SceneNames
	{
		public const string Home = "Home";
		public const string PictBook = "PictBook";
		public const string Settings = "Settings";
		public const string ReinfForest = "ReinfForest";
		public const string ReinfCats = "ReinfCats";
		public const string ReinfMenu = "ReinfMenu";
		public const string License = "License";
		public const string Credit = "Credit";
		public const string Opening = "Opening";
	}

	public static class Settings
	{
		public const int ShowInAdTransitionCount = 6;
	}

	public static class PrefabPaths
	{
		/// <summary>
		/// Relative and slash-separated, with no file extension, in the same form as the sound
		/// paths below.
		/// </summary>
		public const string SOUL_PREFAB_PATH = "SpriteGroups/Soul";
	}

	/// <summary>
	/// Numbered to match the SOUNDNO comments. No1 to No5 lie under Sounds/Bgm and No6 to No14
	/// under Sounds/Se, each with no file extension; No14 sits directly in Sounds/Se rather than in
	/// a subfolder.
	/// </summary>
	public static class SoundPaths
	{
		/// <summary>
		/// None is null rather than an empty string, so a path taken from this class can be null.
		/// </summary>
		public const string None = null;

		// SOUNDNO.1
		public const string No1 = "Sounds/Bgm/stage1-5/tsukiyonoayatsutriningyou";

		// SOUNDNO.2
		public const string No2 = "Sounds/Bgm/stage6-10/shizukanarunatsunopulse1";

		// SOUNDNO.3
		public const string No3 = "Sounds/Bgm/fever/yuuhinoodori";

		// SOUNDNO.4
		public const string No4 = "Sounds/Bgm/fever_other1/higekitekinayuugure";

		// SOUNDNO.5
		public const string No5 = "Sounds/Bgm/fever_other2/apoptosis";

		// SOUNDNO.6
		public const string No6 = "Sounds/Se/button_tap/button03b";

		// SOUNDNO.7
		public const string No7 = "Sounds/Se/box_tap/cat_like1a";

		// SOUNDNO.8
		public const string No8 = "Sounds/Se/swipe/jump13";

		// SOUNDNO.9
		public const string No9 = "Sounds/Se/swipe/Motion-Pop09-1";

		// SOUNDNO.10
		public const string No10 = "Sounds/Se/swipe/Motion-Pop11-1";

		// SOUNDNO.11
		public const string No11 = "Sounds/Se/swipe/Motion-Pop19-1";

		// SOUNDNO.12
		public const string No12 = "Sounds/Se/swipe_recovery/chorus_of_angels2";

		// SOUNDNO.13
		public const string No13 = "Sounds/Se/new_character/crrect_answer3";

		// SOUNDNO.14
		public const string No14 = "Sounds/Se/GetNP";
	}

	/// <summary>
	/// IDs come in blocks of 10000, and the nth entry of a group is its base plus n minus 1. For
	/// example, TEXT_NEKO_NAME_46 is 10000 + 45 = 10045 and TEXT_LOCA_DESC_10 is 40000 + 9 = 40009.
	/// The NEKO groups have 46 entries each, while the LOCA and TITLE groups have 10 each. A new
	/// entry takes the next unused number in its block.
	/// </summary>
	public static class MasterLabel
	{

		public const int TEXT_NEKO_NAME_1 = 10000;
		public const int TEXT_NEKO_NAME_2 = 10001;
		public const int TEXT_NEKO_NAME_3 = 10002;
		public const int TEXT_NEKO_NAME_4 = 10003;
		public const int TEXT_NEKO_NAME_5 = 10004;
		public const int TEXT_NEKO_NAME_6 = 10005;
		public const int TEXT_NEKO_NAME_7 = 10006;
		public const int TEXT_NEKO_NAME_8 = 10007;
		public const int TEXT_NEKO_NAME_9 = 10008;
		public const int TEXT_NEKO_NAME_10 = 10009;
		public const int TEXT_NEKO_NAME_11 = 10010;
		public const int TEXT_NEKO_NAME_12 = 10011;
		public const int TEXT_NEKO_NAME_13 = 10012;
		public const int TEXT_NEKO_NAME_14 = 10013;
		public const int TEXT_NEKO_NAME_15 = 10014;
		public const int TEXT_NEKO_NAME_16 = 10015;
		public const int TEXT_NEKO_NAME_17 = 10016;
		public const int TEXT_NEKO_NAME_18 = 10017;
		public const int TEXT_NEKO_NAME_19 = 10018;
		public const int TEXT_NEKO_NAME_20 = 10019;
		public const int TEXT_NEKO_NAME_21 = 10020;
		public const int TEXT_NEKO_NAME_22 = 10021;
		public const int TEXT_NEKO_NAME_23 = 10022;
		public const int TEXT_NEKO_NAME_24 = 10023;
		public const int TEXT_NEKO_NAME_25 = 10024;
		public const int TEXT_NEKO_NAME_26 = 10025;
		public const int TEXT_NEKO_NAME_27 = 10026;
		public const int TEXT_NEKO_NAME_28 = 10027;
		public const int TEXT_NEKO_NAME_29 = 10028;
		public const int TEXT_NEKO_NAME_30 = 10029;
		public const int TEXT_NEKO_NAME_31 = 10030;
		public const int TEXT_NEKO_NAME_32 = 10031;
		public const int TEXT_NEKO_NAME_33 = 10032;
		public const int TEXT_NEKO_NAME_34 = 10033;
		public const int TEXT_NEKO_NAME_35 = 10034;
		public const int TEXT_NEKO_NAME_36 = 10035;
		public const int TEXT_NEKO_NAME_37 = 10036;
		public const int TEXT_NEKO_NAME_38 = 10037;
		public const int TEXT_NEKO_NAME_39 = 10038;
		public const int TEXT_NEKO_NAME_40 = 10039;
		public const int TEXT_NEKO_NAME_41 = 10040;
		public const int TEXT_NEKO_NAME_42 = 10041;
		public const int TEXT_NEKO_NAME_43 = 10042;
		public const int TEXT_NEKO_NAME_44 = 10043;
		public const int TEXT_NEKO_NAME_45 = 10044;
		public const int TEXT_NEKO_NAME_46 = 10045;

		/// <summary>
		/// Descriptions pair with names by index: TEXT_NEKO_DESC_n equals TEXT_NEKO_NAME_n + 10000,
		/// so DESC_1 is 20000 against NAME_1 at 10000.
		/// </summary>
		public const int TEXT_NEKO_DESC_1 = 20000;
		public const int TEXT_NEKO_DESC_2 = 20001;
		public const int TEXT_NEKO_DESC_3 = 20002;
		public const int TEXT_NEKO_DESC_4 = 20003;
		public const int TEXT_NEKO_DESC_5 = 20004;
		public const int TEXT_NEKO_DESC_6 = 20005;
		public const int TEXT_NEKO_DESC_7 = 20006;
		public const int TEXT_NEKO_DESC_8 = 20007;
		public const int TEXT_NEKO_DESC_9 = 20008;
		public const int TEXT_NEKO_DESC_10 = 20009;
		public const int TEXT_NEKO_DESC_11 = 20010;
		public const int TEXT_NEKO_DESC_12 = 20011;
		public const int TEXT_NEKO_DESC_13 = 20012;
		public const int TEXT_NEKO_DESC_14 = 20013;
		public const int TEXT_NEKO_DESC_15 = 20014;
		public const int TEXT_NEKO_DESC_16 = 20015;
		public const int TEXT_NEKO_DESC_17 = 20016;
		public const int TEXT_NEKO_DESC_18 = 20017;
		public const int TEXT_NEKO_DESC_19 = 20018;
		public const int TEXT_NEKO_DESC_20 = 20019;
		public const int TEXT_NEKO_DESC_21 = 20020;
		public const int TEXT_NEKO_DESC_22 = 20021;
		public const int TEXT_NEKO_DESC_23 = 20022;
		public const int TEXT_NEKO_DESC_24 = 20023;
		public const int TEXT_NEKO_DESC_25 = 20024;
		public const int TEXT_NEKO_DESC_26 = 20025;
		public const int TEXT_NEKO_DESC_27 = 20026;
		public const int TEXT_NEKO_DESC_28 = 20027;
		public const int TEXT_NEKO_DESC_29 = 20028;
		public const int TEXT_NEKO_DESC_30 = 20029;
		public const int TEXT_NEKO_DESC_31 = 20030;
		public const int TEXT_NEKO_DESC_32 = 20031;
		public const int TEXT_NEKO_DESC_33 = 20032;
		public const int TEXT_NEKO_DESC_34 = 20033;
		public const int TEXT_NEKO_DESC_35 = 20034;
		public const int TEXT_NEKO_DESC_36 = 20035;
		public const int TEXT_NEKO_DESC_37 = 20036;
		public const int TEXT_NEKO_DESC_38 = 20037;
		public const int TEXT_NEKO_DESC_39 = 20038;
		public const int TEXT_NEKO_DESC_40 = 20039;
		public const int TEXT_NEKO_DESC_41 = 20040;
		public const int TEXT_NEKO_DESC_42 = 20041;
		public const int TEXT_NEKO_DESC_43 = 20042;
		public const int TEXT_NEKO_DESC_44 = 20043;
		public const int TEXT_NEKO_DESC_45 = 20044;
		public const int TEXT_NEKO_DESC_46 = 20045;

		public const int TEXT_LOCA_NAME_1 = 30000;
		public const int TEXT_LOCA_NAME_2 = 30001;
		public const int TEXT_LOCA_NAME_3 = 30002;
		public const int TEXT_LOCA_NAME_4 = 30003;
		public const int TEXT_LOCA_NAME_5 = 30004;
		public const int TEXT_LOCA_NAME_6 = 30005;
		public const int TEXT_LOCA_NAME_7 = 30006;
		public const int TEXT_LOCA_NAME_8 = 30007;
		public const int TEXT_LOCA_NAME_9 = 30008;
		public const int TEXT_LOCA_NAME_10 = 30009;

		/// <summary>
		/// As with the NEKO groups, TEXT_LOCA_DESC_n equals TEXT_LOCA_NAME_n + 10000, e.g. 40003
		/// against 30003 for n = 4.
		/// </summary>
		public const int TEXT_LOCA_DESC_1 = 40000;
		public const int TEXT_LOCA_DESC_2 = 40001;
		public const int TEXT_LOCA_DESC_3 = 40002;
		public const int TEXT_LOCA_DESC_4 = 40003;
		public const int TEXT_LOCA_DESC_5 = 40004;
		public const int TEXT_LOCA_DESC_6 = 40005;
		public const int TEXT_LOCA_DESC_7 = 40006;
		public const int TEXT_LOCA_DESC_8 = 40007;
		public const int TEXT_LOCA_DESC_9 = 40008;
		public const int TEXT_LOCA_DESC_10 = 40009;

		/// <summary>
		/// Titles take the fifth block, starting at 50000.
		/// </summary>
		public const int TEXT_TITLE_1 = 50000;
		public const int TEXT_TITLE_2 = 50001;
		public const int TEXT_TITLE_3 = 50002;
		public const int TEXT_TITLE_4 = 50003;
		public const int TEXT_TITLE_5 = 50004;
		public const int TEXT_TITLE_6 = 50005;
		public const int TEXT_TITLE_7 = 50006;
		public const int TEXT_TITLE_8 = 50007;
		public const int TEXT_TITLE_9 = 50008;
		public const int TEXT_TITLE_10 = 50009;

		/// <summary>
		/// This value is 1, so it lies outside every 10000 block used by the label IDs above.
		/// </summary>
		public const int HOGEHOGE_VALUE = 1;

	}

	// ストーリー番号の最初と最後を定義しています
	public enum TutorialState
	{
		/// <summary>
		/// Values rise in list order, so integer comparisons on these members, such as state &gt;=
		/// Tutorial_2_Carton_Start, follow the order of the list. Each Start is 10 above the
		/// previous End (Tutorial_1_RegisterCat_Start is 120 + 10 = 130). From Tutorial 1 through
		/// Tutorial 8, every End falls on a multiple of 100, leaving unused numbers between steps.
		/// </summary>
		Opening_Start                     	= 0,
		Opening_End                       	= 100,
		Tutorial_0_Start                  	= 110,
		Tutorial_0_End                    	= 120,
		Tutorial_1_RegisterCat_Start      	= 130,
		Tutorial_1_RegisterCat_1          	= 140,
		Tutorial_1_RegisterCat_2          	= 150,
		Tutorial_1_RegisterCat_3          	= 160,
		Tutorial_1_RegisterCat_4          	= 170,
		Tutorial_1_RegisterCat_End        	= 200,
		Tutorial_2_Carton_Start           	= 210,
		Tutorial_2_Carton_Swipe_1         	= 220,
		Tutorial_2_Carton_Swipe_2         	= 230,
		Tutorial_2_Carton_AutoAppear_1    	= 240,
		Tutorial_2_Carton_AutoAppear_2    	= 250,
		Tutorial_2_Carton_End             	= 300,
		Tutorial_3_LeadtoReinfCat_Start   	= 310,
		Tutorial_3_LeadtoReinfCat_End     	= 400,
		Tutorial_4_ReinfCat_Start         	= 410,
		Tutorial_4_ReinfCat_FirstGrowth   	= 420,
		Tutorial_4_ReinfCat_ClosetoReinf  	= 430,
		Tutorial_4_ReinfCat_ClosetoHome   	= 440,
		Tutorial_4_ReinfCat_Message       	= 450,
		Tutorial_4_ReinfCat_End           	= 500,
		Tutorial_5_NewCat_Start           	= 510,
		Tutorial_5_NewCat_Maturity        	= 520,
		Tutorial_5_NewCat_Harvest         	= 530,
		Tutorial_5_NewCat_Exit            	= 540,
		Tutorial_5_NewCat_Message         	= 550,
		Tutorial_5_NewCat_End             	= 600,
		Tutorial_6_LeadtoReinfForest_Start	= 610,
		Tutorial_6_LeadtoReinfForest_End  	= 700,
		Tutorial_7_ReinfForest_Start      	= 710,
		Tutorial_7_ReinfForest_Growth_1   	= 720,
		Tutorial_7_ReinfForest_Growth_2   	= 730,
		Tutorial_7_ReinfForest_Growth_3   	= 740,
		/// <summary>
		/// Growth_4 is 745, halfway between 740 and 750, and is the only member here that is not a
		/// multiple of ten.
		/// </summary>
		Tutorial_7_ReinfForest_Growth_4   	= 745,
		Tutorial_7_ReinfForest_Growth_5   	= 750,
		Tutorial_7_ReinfForest_Growth_6   	= 760,
		Tutorial_7_ReinfForest_End        	= 800,
		Tutorial_8_Fever_Start            	= 810,
		Tutorial_8_Fever_1                	= 820,
		Tutorial_8_Fever_2                	= 830,
		Tutorial_8_Fever_3                	= 840,
		Tutorial_8_Fever_4                	= 850,
		Tutorial_8_Fever_5                	= 860,
		Tutorial_8_Fever_6                	= 870,
		Tutorial_8_Fever_End              	= 900,
		/// <summary>
		/// The summary steps 910 to 930 follow Tutorial_8_Fever_End at 900 and have no Start or End
		/// member of their own.
		/// </summary>
		Tutorial_Summary_0                	= 910,
		Tutorial_Summary_1                	= 920,
		Tutorial_Summary_2                	= 930,
		/// <summary>
		/// At 10000, this is far above every other member, so it compares greater than all earlier
		/// steps.
		/// </summary>
		Tutorial_End                      	= 10000
	}
}
