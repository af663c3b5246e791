/*
 * Static helpers that keep the player state in Memory.Instance in step with local storage and with
 * the data tables read through OwlDataAssetManager. Nearly every stored value, and its key name,
 * passes through SimpleAES Encrypt before Save, and loads encrypt the same key name and Decrypt
 * the result, so the key strings in each save and load pair must match exactly. Stackable items
 * live in User_Inven as "category_id" → count. Equipment pieces live in User_InvenEquipment under
 * a generated ID, with a "category_id_atk_def_opt1_opt2" value that Load_EquipItemDB expands into
 * a table row. Calc_UserStatus derives level stats and equipment totals from those dictionaries
 * and the four equip slot strings, where "100" and "0" mean an empty slot.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using OwlCodeExtensions;
using OwlDataAssetComponent;




public static class MainSystem
{

	public static int AREA_ID_EXPLORATION = 10;

	/// <summary>
	/// Returns true as soon as any character is an ASCII letter, so "123a" is true at index 3,
	/// while "123" and the empty string are false; the allowed-character string plays no part in
	/// the result.
	/// </summary>
	public static bool IsCheckEnglish(string arg_String, string arg_AllowedCharacters)
	{
		for (int i = 0; i < arg_String.Length; i++)
		{
			if (IsEnglish(arg_String[i]) == true)
			{
				return true;
			}


		}
		return false;
	}


	/// <summary>
	/// Checks characters left to right: a Hangul character rejects the whole string at once, ASCII
	/// letters and digits pass, and any other character must appear in arg_AllowedCharacters. With
	/// allowed "_-", "ab_1" is true and "a b" is false because the space is not listed. An empty
	/// string returns true, and the allowed string is only read when a character is neither a
	/// letter nor a digit.
	/// </summary>
	public static bool IsEnableString(string arg_String, string arg_AllowedCharacters)
	{
		for (int i = 0; i < arg_String.Length; i++)
		{
			if (IsKorean(arg_String[i]) == true)
			{
				// Korean...
				return false;
			}

			if (IsEnglish(arg_String[i]) == true)
			{
				continue;
			}

			if (IsNumeric(arg_String[i]) == true)
			{
				continue;
			}

			if (IsAllowedCharacter(arg_String[i], arg_AllowedCharacters) == false)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True only when every character is '0'–'9'; signs, spaces and decimal points fail, and an
	/// empty string returns true because the loop never runs. GetUID uses this to decide which
	/// chunks to parse as numbers.
	/// </summary>
	public static bool IsEnableNumberic(string arg_String)
	{
		for (int i = 0; i < arg_String.Length; i++)
		{
			if (IsNumeric(arg_String[i]) == false)
			{
				return false;
			}
		}
		return true;
	}

	private static bool IsKorean(char ch)
	{
		// The two ranges are the Unicode Hangul Syllables block and the Hangul Compatibility Jamo
		// block, so both full syllables and lone jamo count as Korean.
		if ((0xAC00 <= ch && ch <= 0xD7A3) ||
			(0x3131 <= ch && ch <= 0x318E))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private static bool IsEnglish(char ch)
	{
		// Only plain ASCII letters count; accented letters and full-width Latin letters return
		// false and fall through to the digit and allowed-character checks in IsEnableString.
		if (('a' <= ch && ch <= 'z') ||
			('A' <= ch && ch <= 'Z'))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private static bool IsNumeric(char ch)
	{
		if ('0' <= ch && ch <= '9')
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	private static bool IsAllowedCharacter(char ch, string allowedCharacters)
	{
		// The character is turned into a one-character string and searched for with
		// string.Contains, an ordinal match, so letter case and exact code point both matter.
		return allowedCharacters.Contains(ch.ToString());
	}

	public static Color ConvertColor(int color_r, int color_g, int color_b, int color_a = 255)
	{
		// Unity's Color takes 0–1 floats, so each 0–255 channel is divided by 255f; (255, 128, 0)
		// gives roughly (1, 0.502, 0, 1). Alpha defaults to 255, fully opaque, and inputs outside
		// 0–255 are passed through without clamping.
		float r = color_r / 255f;
		float g = color_g / 255f;
		float b = color_b / 255f;
		float a = color_a / 255f;
		return new Color(r, g, b, a);
	}

	private static string GetSHA1(string data)
	{
		SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
		// The input is wrapped between two fixed strings before hashing, so the result differs
		// from a plain SHA-1 of the same data.
		data = string.Format("{0}{1}{2}","#23&de$#d!",data,"!0asevF1#");
		byte[] bytes = sha1.ComputeHash(System.Text.Encoding.Default.GetBytes(data));
		System.Text.StringBuilder builder = new System.Text.StringBuilder();
		// Each hash byte is appended as its decimal value with no separator or padding, so the
		// output is a run of digits of varying length rather than a hex string.
		for (int i = 0; i < bytes.Length; i++)
		{
			builder.Append(bytes[i].ToString());
		}
		return builder.ToString();
	}



	public static string GetUID(string a_pid)
	{
		Debug.Log(a_pid);
		// "GUEST" is returned unchanged; every other PID goes through the chunking below and must
		// be at least 15 characters long, or Substring throws ArgumentOutOfRangeException.
		if(a_pid == "GUEST")
			return a_pid;

		int ln = a_pid.Length;
		// The PID is cut into three 5-character chunks plus the remainder from index 15. Each
		// all-digit chunk gets its own fixed offset added and is rewritten in hex, and chunks with
		// any non-digit stay as they are. For "123456789012345678": 12345+1232=13577 → 3509,
		// 67890+2455=70345 → 112c9, 12345+5894=18239 → 473f, 678+9216=9894 → 26a6, giving
		// "3509-112C9-473F-26A6" after ToUpper.
		string st1 = a_pid.Substring(0, 5);
		if(IsEnableNumberic(st1) == true)
		{
			st1 = Convert.ToString(st1.ToInt() + 1232, 16);
		}
		string st2 = a_pid.Substring(5, 5);
		if(IsEnableNumberic(st2) == true)
		{
			st2 = Convert.ToString(st2.ToInt() + 2455, 16);
		}
		string st3 = a_pid.Substring(10, 5);
		if(IsEnableNumberic(st3) == true)
		{
			st3 = Convert.ToString(st3.ToInt() + 5894, 16);
		}
		string st4 = a_pid.Substring(15, ln - 15);
		if(IsEnableNumberic(st4) == true)
		{
			st4 = Convert.ToString(st4.ToInt() + 9216, 16);
		}		
		return string.Format("{0}-{1}-{2}-{3}", st1, st2, st3, st4).ToUpper();
	}

	public static string ShowPID(string a_pid)
	{
		if(a_pid == "GUEST")
			return a_pid;

		int ln = a_pid.Length;
		// Splits the PID in half with the extra character going to the right, then splits each
		// half the same way, and joins the four parts with hyphens without changing any character.
		// "ABCDEFGHIJ" becomes "AB-CDE-FG-HIJ", and the 7-character "ABCDEFG" becomes
		// "A-BC-DE-FG". An empty string gives "---".
		int idx1 = Mathf.FloorToInt(ln/2f);
		string left = a_pid.Substring(0, idx1);
		string right = a_pid.Substring(idx1, ln-idx1);
		int l1 = left.Length;
		int lf_i = Mathf.FloorToInt(l1/2f);
		int l2 = right.Length;
		int rt_i = Mathf.FloorToInt(l2/2f);
		string l_a = left.Substring(0, lf_i);
		string l_b = left.Substring(lf_i, l1-lf_i);
		string r_a = right.Substring(0, rt_i);
		string r_b = right.Substring(rt_i, l2-rt_i);

		return string.Format("{0}-{1}-{2}-{3}", l_a, l_b, r_a, r_b);
	}


	/*****
	 * 
	 * 
	 * Database Section
	 * 
	 * 
	 * 
	*******/

	public static string Load_StringFromTextDB(string a_id)
	{
		string str = OwlDataAssetManager.Instance.GetDataById("db_text", "text", a_id);
		// Text rows store line breaks as the two characters slash and 'n' (a forward slash, not an
		// escape), which are swapped here for the platform newline.
		return str.Replace ("/n", System.Environment.NewLine);
	}

	public static string Load_SettingDB(string a_id)
	{
		// Setting values come back as raw strings; callers such as SetMaxAP and Level_Bonus
		// convert them with ToInt.
		return OwlDataAssetManager.Instance.GetDataById ("db_setting", "value", a_id);
	}



	public static void Init_UserData()
	{
		// New-account setup: name and avatar are stored first, base stats are computed, HP is
		// filled, then the starter items and one starter weapon are granted and the inventory is
		// written out. Calc_UserStatus runs before the weapon is added, so the stats do not
		// include it, and the weapon is placed in the equipment inventory without being put in a
		// slot.
		Save.SaveString(new SimpleAES().Encrypt("User_Name"), new SimpleAES().Encrypt(Memory.Instance.User_Name));
		Save.SaveString(new SimpleAES().Encrypt("User_Avata"), new SimpleAES().Encrypt(Memory.Instance.User_Avata));
		Calc_UserStatus();
		Memory.Instance.User_Hp = Memory.Instance.User_Mhp;
		Get_Item("mate", "128", 1);
		Get_Item("field", "111", 1);
		Get_Item("reci", "101", 1);
		Get_Item("reci", "102", 1);
		// Get_EquipItem refuses, and shows its notification, if User_BagEquip_Max is not above the
		// current equipment count, so the bag maximum must already be set when this runs.
		Get_EquipItem("weapon", "101", 0, 0, 0, 0);
		Save_UserInvenToLocal();

		Debug.Log("Initialize OK...");
	}


	public static void SetMaxAP()
	{
		// Maximum AP is the start value from the settings plus one for each class above 1; with a
		// setting of 10 and User_Class 3 this gives 12, and class 1 gives the setting unchanged.
		Memory.Instance.User_AP_MAX = Load_SettingDB("setting_ap_start_max").ToInt() + (Memory.Instance.User_Class-1);
	}


	public static void Load_UserDataFromLocal()
	{
		// Lookups only match when Encrypt returns the same text for the same key name on each
		// call, because the stored key is that encrypted name. Money, Star, AP, Class and Lv keep
		// their in-memory value when nothing is stored, while Name, AP_Bonus, Exp, avatar and
		// equip slots are decrypted without that check.
		Memory.Instance.User_Name = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Name")));
		string load_money = Load.LoadString(new SimpleAES().Encrypt("User_Money"));
		if (!string.IsNullOrEmpty(load_money))
		{
			Memory.Instance.User_Money = new SimpleAES().Decrypt (load_money).ToInt ();
		}

		string load_star = Load.LoadString(new SimpleAES().Encrypt("User_Star"));
		if (!string.IsNullOrEmpty(load_star))
		{
			Memory.Instance.User_Star = new SimpleAES().Decrypt(load_star).ToInt();
		}

		string load_ap = Load.LoadString(new SimpleAES().Encrypt("User_AP"));
		if (!string.IsNullOrEmpty(load_ap))
		{
			Memory.Instance.User_AP = new SimpleAES().Decrypt(load_ap).ToInt();
			// Stored AP below zero is raised to 0, so the loaded value is never negative.
			if(Memory.Instance.User_AP < 0)
				Memory.Instance.User_AP = 0;
		}

		Memory.Instance.User_AP_Bonus = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_AP_Bonus"))).ToInt();

		string load_class = Load.LoadString(new SimpleAES().Encrypt("User_Class"));
		if (!string.IsNullOrEmpty(load_class))
		{
			Memory.Instance.User_Class = new SimpleAES().Decrypt(load_class).ToInt();
		}

		string load_lv = Load.LoadString(new SimpleAES().Encrypt("User_Lv"));
        if (!string.IsNullOrEmpty(load_lv))
		{
			Memory.Instance.User_Lv = new SimpleAES().Decrypt(load_lv).ToInt();
		}
        Memory.Instance.User_Exp = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Exp"))).ToInt();

		// Runs after Lv is loaded, so HP, attack, defense and ExpNext match the saved level. The
		// equip slot strings are read only after this call, so equipment totals use whatever slot
		// values Memory held beforehand.
		Calc_UserStatus();

		Memory.Instance.User_Avata = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Avata")));
		Memory.Instance.User_Equip_Main = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Equip_Main")));
		Memory.Instance.User_Equip_Sub = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Equip_Sub")));
		Memory.Instance.User_Equip_Body = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Equip_Body")));
		Memory.Instance.User_Equip_Head = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Equip_Head")));

		// Missing avatar or slot values fall back to "101" and "0"; Calc_UserStatus and the
		// equipment helpers treat "0" like "100" as an empty slot.
		if(string.IsNullOrEmpty(Memory.Instance.User_Avata))
			Memory.Instance.User_Avata = "101";
		
		if(string.IsNullOrEmpty(Memory.Instance.User_Equip_Main))
			Memory.Instance.User_Equip_Main = "0";

		if(string.IsNullOrEmpty(Memory.Instance.User_Equip_Sub))
			Memory.Instance.User_Equip_Sub = "0";

		if(string.IsNullOrEmpty(Memory.Instance.User_Equip_Body))
			Memory.Instance.User_Equip_Body = "0";

		if(string.IsNullOrEmpty(Memory.Instance.User_Equip_Head))
			Memory.Instance.User_Equip_Head = "0";

		// The bag level string is appended to the setting name, so a saved bag level "2" reads
		// "setting_bag_size_lv2"; a missing level reads the lv1 setting.
		Memory.Instance.User_Bag_Max = Load_SettingDB("setting_bag_size_lv" + Load_UserBag_Lv()).ToInt();
		Memory.Instance.User_BagEquip_Max = Load_SettingDB("setting_bag_equip_size_lv" + Load_UserBagEquip_Lv()).ToInt();

		LoadToolsLevel();
		LoadRecord();
	}

	public static void Save_UserDataToLocal()
	{
		// Writes the same keys Load_UserDataFromLocal reads, plus tool levels and records.
		// Inventory, field boxes, dogam lists and the shop list are not written here; each has its
		// own save method.
		Save.SaveString(new SimpleAES().Encrypt("User_Name"), new SimpleAES().Encrypt(Memory.Instance.User_Name));
		Save.SaveString(new SimpleAES().Encrypt("User_Money"), new SimpleAES().Encrypt(Memory.Instance.User_Money.ToString()));

		Save.SaveString(new SimpleAES().Encrypt("User_Star"), new SimpleAES().Encrypt(Memory.Instance.User_Star.ToString()));

		Save.SaveString(new SimpleAES().Encrypt("User_AP"), new SimpleAES().Encrypt(Memory.Instance.User_AP.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_AP_Bonus"), new SimpleAES().Encrypt(Memory.Instance.User_AP_Bonus.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_Class"), new SimpleAES().Encrypt(Memory.Instance.User_Class.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_Lv"), new SimpleAES().Encrypt(Memory.Instance.User_Lv.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_Exp"), new SimpleAES().Encrypt(Memory.Instance.User_Exp.ToString()));

		Save.SaveString(new SimpleAES().Encrypt("User_Avata"), new SimpleAES().Encrypt(Memory.Instance.User_Avata));
		Save.SaveString(new SimpleAES().Encrypt("User_Equip_Main"), new SimpleAES().Encrypt(Memory.Instance.User_Equip_Main));
		Save.SaveString(new SimpleAES().Encrypt("User_Equip_Sub"), new SimpleAES().Encrypt(Memory.Instance.User_Equip_Sub));
		Save.SaveString(new SimpleAES().Encrypt("User_Equip_Body"), new SimpleAES().Encrypt(Memory.Instance.User_Equip_Body));
		Save.SaveString(new SimpleAES().Encrypt("User_Equip_Head"), new SimpleAES().Encrypt(Memory.Instance.User_Equip_Head));

		SaveToolsLevel();
		SaveRecord();
	}


	public static void SaveToolsLevel()
	{
		// Exactly four tool names are written; the Memory dictionary indexer throws
		// KeyNotFoundException if any of them is missing.
		Save.SaveString(new SimpleAES().Encrypt("User_ToolLv_nam"), new SimpleAES().Encrypt(Memory.Instance.User_Tool_Level["nam"].ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_ToolLv_tui"), new SimpleAES().Encrypt(Memory.Instance.User_Tool_Level["tui"].ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_ToolLv_oven"), new SimpleAES().Encrypt(Memory.Instance.User_Tool_Level["oven"].ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_ToolLv_pan"), new SimpleAES().Encrypt(Memory.Instance.User_Tool_Level["pan"].ToString()));
	}

	public static void SaveToolLevel(string a_tool)
	{
		// Builds the key as "User_ToolLv_" plus the tool name. LoadToolsLevel reads back only nam,
		// tui, oven and pan, so a level saved for any other name is not loaded by it.
		Save.SaveString(new SimpleAES().Encrypt("User_ToolLv_" + a_tool), new SimpleAES().Encrypt(Memory.Instance.User_Tool_Level[a_tool].ToString()));
	}

	public static void LoadToolsLevel()
	{
		// No empty-value check here: a missing entry is handed straight to Decrypt and ToInt, so
		// the loaded level depends on how those treat empty input.
		Memory.Instance.User_Tool_Level["nam"] = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_ToolLv_nam"))).ToInt();
		Memory.Instance.User_Tool_Level["tui"] = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_ToolLv_tui"))).ToInt();
		Memory.Instance.User_Tool_Level["oven"] = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_ToolLv_oven"))).ToInt();
		Memory.Instance.User_Tool_Level["pan"] = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_ToolLv_pan"))).ToInt();
	}


	public static Dictionary<string, string> Load_LatterData(string a_id)
	{
		// Takes the first row FindData returns for the id from the db_latter table.
		return OwlDataAssetManager.Instance.FindData ("db_latter", "id", a_id)[0];
	}


	public static void SaveRecord(string a_key = null)
	{
		// With no key, every record field is written. With a key, only that field is encrypted and
		// stored under the key, which lets callers save one counter cheaply after it changes.
		if (a_key == null) {
			Save.SaveString (new SimpleAES ().Encrypt ("Record_First_Login"), new SimpleAES ().Encrypt (Memory.Instance.Record_First_Login));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Login_Count"), new SimpleAES ().Encrypt (Memory.Instance.Record_Login_Count.ToString ()));

			Save.SaveString (new SimpleAES ().Encrypt ("Record_Best_DMG"), new SimpleAES ().Encrypt (Memory.Instance.Record_Best_DMG.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Best_DMG_Monster"), new SimpleAES ().Encrypt (Memory.Instance.Record_Best_DMG_Monster));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Battle_Kill_monster"), new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_monster.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Battle_Kill_boss"), new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_boss.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Battle_Kill_player"), new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_player.ToString ()));

			Save.SaveString (new SimpleAES ().Encrypt ("Record_Field_Get_Item"), new SimpleAES ().Encrypt (Memory.Instance.Record_Field_Get_Item.ToString ()));

			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_Count"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_Count.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_grade_1"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_1.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_grade_2"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_2.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_grade_3"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_3.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_grade_4"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_4.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Cook_grade_5"), new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_5.ToString ()));

			Save.SaveString (new SimpleAES ().Encrypt ("Record_Create_main"), new SimpleAES ().Encrypt (Memory.Instance.Record_Create_main.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Create_sub"), new SimpleAES ().Encrypt (Memory.Instance.Record_Create_sub.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Create_head"), new SimpleAES ().Encrypt (Memory.Instance.Record_Create_head.ToString ()));
			Save.SaveString (new SimpleAES ().Encrypt ("Record_Create_body"), new SimpleAES ().Encrypt (Memory.Instance.Record_Create_body.ToString ()));

			Save.SaveString (new SimpleAES ().Encrypt ("Record_VideoAds_View"), new SimpleAES ().Encrypt (Memory.Instance.Record_VideoAds_View.ToString ()));
            Save.SaveString (new SimpleAES ().Encrypt ("Record_Backup_Count"), new SimpleAES ().Encrypt (Memory.Instance.Record_Backup_Count.ToString ()));
		} else {
			// A key that matches no case leaves rsp as string.Empty, and that empty string is
			// still stored under the key.
			string rsp = string.Empty;
			switch(a_key)
			{
			case "Record_First_Login":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_First_Login);
				break;
			case "Record_Login_Count":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Login_Count.ToString ());
				break;

			case "Record_Best_DMG":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Best_DMG.ToString ());
				break;
			case "Record_Best_DMG_Monster":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Best_DMG_Monster);
				break;
			case "Record_Battle_Kill_monster":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_monster.ToString ());
				break;
			case "Record_Battle_Kill_boss":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_boss.ToString ());
				break;
			case "Record_Battle_Kill_player":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Battle_Kill_player.ToString ());
				break;

			case "Record_Field_Get_Item":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Field_Get_Item.ToString ());
				break;

			case "Record_Cook_Count":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_Count.ToString ());
				break;
			case "Record_Cook_grade_1":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_1.ToString ());
				break;
			case "Record_Cook_grade_2":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_2.ToString ());
				break;
			case "Record_Cook_grade_3":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_3.ToString ());
				break;
			case "Record_Cook_grade_4":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_4.ToString ());
				break;
			case "Record_Cook_grade_5":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Cook_grade_5.ToString ());
				break;

			case "Record_Create_main":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Create_main.ToString ());
				break;
			case "Record_Create_sub":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Create_sub.ToString ());
				break;
			case "Record_Create_head":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Create_head.ToString ());
				break;
			case "Record_Create_body":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Create_body.ToString ());
				break;

			case "Record_VideoAds_View":
				rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_VideoAds_View.ToString ());
				break;
            case "Record_Backup_Count":
                rsp = new SimpleAES ().Encrypt (Memory.Instance.Record_Backup_Count.ToString ());
                break;
			}
			Save.SaveString (new SimpleAES ().Encrypt (a_key), rsp);
		}
	}

	public static void Load_Login_Count()
	{
		// Reads only the login counter, so it can run before the full LoadRecord. A missing entry
		// sets Record_Login_Count to 0 rather than keeping the in-memory value.
		int load_login_count = 0;
		string sr_count = Load.LoadString (new SimpleAES ().Encrypt ("Record_Login_Count"));
		if (!string.IsNullOrEmpty (sr_count))
		{
			load_login_count = new SimpleAES ().Decrypt (sr_count).ToInt ();
		}
		Memory.Instance.Record_Login_Count = load_login_count;
	}

	public static void LoadRecord()
	{
		// Numeric records pass through StringNullToZero after decryption, so a field that was
		// never saved loads as 0; the two text records are kept as decrypted.
		Memory.Instance.Record_First_Login = new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_First_Login")));
		Memory.Instance.Record_Login_Count = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Login_Count"))));

		Memory.Instance.Record_Best_DMG = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Best_DMG"))));
		Memory.Instance.Record_Best_DMG_Monster = new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Best_DMG_Monster")));
		Memory.Instance.Record_Battle_Kill_monster = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Battle_Kill_monster"))));
		Memory.Instance.Record_Battle_Kill_boss = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Battle_Kill_boss"))));
		Memory.Instance.Record_Battle_Kill_player = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Battle_Kill_player"))));

		Memory.Instance.Record_Field_Get_Item = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Field_Get_Item"))));

		Memory.Instance.Record_Cook_Count = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_Count"))));
		Memory.Instance.Record_Cook_grade_1 = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_grade_1"))));
		Memory.Instance.Record_Cook_grade_2 = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_grade_2"))));
		Memory.Instance.Record_Cook_grade_3 = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_grade_3"))));
		Memory.Instance.Record_Cook_grade_4 = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_grade_4"))));
		Memory.Instance.Record_Cook_grade_5 = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Cook_grade_5"))));

		Memory.Instance.Record_Create_main = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Create_main"))));
		Memory.Instance.Record_Create_sub = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Create_sub"))));
		Memory.Instance.Record_Create_head = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Create_head"))));
		Memory.Instance.Record_Create_body = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Create_body"))));

		Memory.Instance.Record_VideoAds_View = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_VideoAds_View"))));
       Memory.Instance.Record_Backup_Count = StringNullToZero(new SimpleAES ().Decrypt (Load.LoadString (new SimpleAES ().Encrypt ("Record_Backup_Count"))));
	}

	public static int StringNullToZero(string a_str)
	{
		// null and "" both give 0, and anything else goes through ToInt, so "12" gives 12.
		if (string.IsNullOrEmpty (a_str))
			return 0;
		else
			return a_str.ToInt ();
	}

	public static bool Check_FieldBox(string a_field_id, int a_box_no)
	{
		// Opened boxes are kept as "fieldId=boxNo" strings, so field "111" with box 3 is the entry
		// "111=3".
		return Memory.Instance.User_FieldBox.Contains (a_field_id + "=" + a_box_no);
	}

	public static void Set_FieldBox(string a_field_id, int a_box_no)
	{
		// Adds the entry only if it is not already present, so this path never creates a
		// duplicate. The change is in memory only until Save_FieldBox runs.
		string str = a_field_id + "=" + a_box_no;
		Debug.Log (str);
		if (!Memory.Instance.User_FieldBox.Contains (str)) {
			Debug.Log ("add "+str);
			Memory.Instance.User_FieldBox.Add (str);
		}
	}

	public static void Load_FieldBox()
	{
		// Cleared first so a reload replaces the list rather than appending to it; when nothing is
		// stored the list stays empty.
		Memory.Instance.User_FieldBox.Clear();
		string [] load_list = Load.LoadStringArray (new SimpleAES ().Encrypt("User_FieldBox"));
		if (load_list == null)
		    return;

		for (int i = 0; i <load_list.Length ; i++) {
			Memory.Instance.User_FieldBox.Add (new SimpleAES ().Decrypt (load_list [i]));
		}
	}

	public static void Save_FieldBox()
	{
		// An empty list returns without writing, so a previously saved array remains in storage
		// and Load_FieldBox would bring it back.
		if (Memory.Instance.User_FieldBox.Count == 0)
			return;

		// The array has one slot per list entry; null or empty entries are skipped without
		// advancing idx, so each skipped entry leaves a null slot at the end of the saved array.
		string [] value_arr = new string[Memory.Instance.User_FieldBox.Count];
		int idx = 0;
		foreach (string val in Memory.Instance.User_FieldBox)
		{
			if (!string.IsNullOrEmpty(val)) {
				value_arr [idx] = new SimpleAES ().Encrypt (val);
				idx++;
			}
		}
		Save.SaveStringArray (new SimpleAES ().Encrypt ("User_FieldBox"), value_arr);
	}

	public static void Save_CoolTime(string a_key, double a_time)
	{
		Save.SaveString (new SimpleAES ().Encrypt (a_key), new SimpleAES ().Encrypt (a_time.ToString ()));
	}

	public static double Load_CoolTime(string a_key)
	{
		string timeStr = Load.LoadString (new SimpleAES ().Encrypt (a_key));
		if(string.IsNullOrEmpty(timeStr))
			return 0;

		return new SimpleAES ().Decrypt (timeStr).ToDouble ();
	}

	public static string Load_UserBag_Lv()
	{
		// A bag that was never upgraded reports level "1", which is the level
		// Load_UserDataFromLocal uses to look up the size.
		string load_value = Load.LoadString(new SimpleAES().Encrypt("User_Bag_Lv"));
		if (string.IsNullOrEmpty(load_value))
			return "1";

		return new SimpleAES ().Decrypt (load_value);
	}

	public static string Load_UserBagEquip_Lv()
	{
		string load_value = Load.LoadString(new SimpleAES().Encrypt("User_BagEquip_Lv"));
		if (string.IsNullOrEmpty(load_value))
			return "1";

		return new SimpleAES ().Decrypt (load_value);
	}

	public static void Save_UserBag_Lv(string a_bag_lv)
	{
		// Stores the new level and at once recomputes the maximum from the settings, so level "3"
		// sets User_Bag_Max from "setting_bag_size_lv3".
		Save.SaveString (new SimpleAES ().Encrypt ("User_Bag_Lv"), new SimpleAES ().Encrypt (a_bag_lv));
		Memory.Instance.User_Bag_Max = Load_SettingDB("setting_bag_size_lv" + a_bag_lv).ToInt();
	}

	public static void Save_UserBagEquip_Lv(string a_bag_lv)
	{
		// Same as Save_UserBag_Lv, for the equipment bag's level and its own size setting.
		Save.SaveString (new SimpleAES ().Encrypt ("User_BagEquip_Lv"), new SimpleAES ().Encrypt (a_bag_lv));
		Memory.Instance.User_BagEquip_Max = Load_SettingDB("setting_bag_equip_size_lv" + a_bag_lv).ToInt();
	}

	public static void Save_UserInvenToLocal()
	{
		// ------------- Inven

		if (Memory.Instance.User_Inven.Count <= 0) {
			Save.Delete (new SimpleAES ().Encrypt ("User_Inven_Key"));
			Save.Delete (new SimpleAES ().Encrypt ("User_Inven_Value"));
		} else {
			// Keys and values are written as two parallel arrays filled in one pass, so index i in
			// each array belongs to the same inventory entry; the loader depends on that pairing.
			string [] key_arr = new string[Memory.Instance.User_Inven.Count];
			string [] value_arr = new string[Memory.Instance.User_Inven.Count];
			int idx = 0;
			foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_Inven)
			{
				key_arr[idx] = new SimpleAES ().Encrypt(kvp.Key);
				value_arr[idx] = new SimpleAES ().Encrypt(kvp.Value);
				idx ++;
			}

			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_Inven_Key"), key_arr);
			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_Inven_Value"), value_arr);

		}





		// ------------------ Inven_equip
		if (Memory.Instance.User_InvenEquipment.Count <= 0) {
			Save.Delete (new SimpleAES ().Encrypt ("User_InvenEquip_Key"));
			Save.Delete (new SimpleAES ().Encrypt ("User_InvenEquip_Value"));
		} else {
			string [] key_eq_arr = new string[Memory.Instance.User_InvenEquipment.Count];
			string [] value_eq_arr = new string[Memory.Instance.User_InvenEquipment.Count];
			int idx_eq = 0;
			foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_InvenEquipment)
			{
				key_eq_arr[idx_eq] = new SimpleAES ().Encrypt(kvp.Key);
				value_eq_arr[idx_eq] = new SimpleAES ().Encrypt(kvp.Value);
				idx_eq ++;
			}

			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_InvenEquip_Key"), key_eq_arr);
			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_InvenEquip_Value"), value_eq_arr);
		}

	}

	public static void Load_UserInvenFromLocal()
	{

		string [] key_arr = Load.LoadStringArray(new SimpleAES().Encrypt("User_Inven_Key"));
		string [] value_arr = Load.LoadStringArray(new SimpleAES().Encrypt("User_Inven_Value"));

		// When nothing is stored, the current User_Inven is left as it is. Otherwise it is
		// replaced with a fresh dictionary built from the paired arrays, and Dictionary.Add throws
		// ArgumentException if two stored keys decrypt to the same string.
		if (key_arr == null)
			return;

		if (key_arr.Length <= 0)
			return;
		
		// Inven
		Memory.Instance.User_Inven = new Dictionary<string, string> ();
		for (int i = 0; i < key_arr.Length; i++) {
			Memory.Instance.User_Inven.Add (
				new SimpleAES ().Decrypt (key_arr [i]),
				new SimpleAES ().Decrypt (value_arr [i]));
		}

	}

	public static void Load_UserInvenEquipFromLocal()
	{
		string [] key_eq_arr = Load.LoadStringArray(new SimpleAES().Encrypt("User_InvenEquip_Key"));
		string [] value_eq_arr = Load.LoadStringArray(new SimpleAES().Encrypt("User_InvenEquip_Value"));

		if (key_eq_arr == null)
			return;

		if (key_eq_arr.Length <= 0)
			return;

		// Besides a missing or empty array, an empty first key also leaves User_InvenEquipment
		// untouched. Otherwise it is rebuilt from the paired arrays.
		if (string.IsNullOrEmpty(key_eq_arr[0]))
			return;

		Memory.Instance.User_InvenEquipment = new Dictionary<string, string> ();
		for (int i = 0; i < key_eq_arr.Length; i++) {
			Memory.Instance.User_InvenEquipment.Add (
				new SimpleAES ().Decrypt (key_eq_arr [i]),
				new SimpleAES().Decrypt(value_eq_arr[i]));
		}
	}


	public static bool Check_CreateShopList(string a_categori, string a_id)
	{
		// Shop entries use the "category=id" form, so Check_CreateShopList("weapon", "101") looks
		// for "weapon=101".
		return Memory.Instance.User_ShopCreateList.Contains (a_categori + "=" + a_id);
	}

	public static void Load_CreateShopList()
	{
		// Cleared first so the stored list fully replaces the in-memory one; nothing stored means
		// an empty list.
		Memory.Instance.User_ShopCreateList.Clear();
		string [] load_list = Load.LoadStringArray (new SimpleAES ().Encrypt("User_CreateShopList"));
		if (load_list == null)
			return;

		for (int i = 0; i <load_list.Length ; i++) {
			Memory.Instance.User_ShopCreateList.Add (new SimpleAES ().Decrypt (load_list [i]));
		}
	}

	public static void Save_CreateShopList()
	{
		// Null entries are removed from the live list before sizing the array, so every array slot
		// is filled. Unlike Save_FieldBox, an empty list is still written as an empty array.
		Memory.Instance.User_ShopCreateList.RemoveAll(item => item == null);
		string [] value_arr = new string[Memory.Instance.User_ShopCreateList.Count];
		int idx = 0;
		foreach (string val in Memory.Instance.User_ShopCreateList)
		{
			value_arr [idx] = new SimpleAES ().Encrypt (val);
			idx ++;
		}

		Save.SaveStringArray (new SimpleAES ().Encrypt ("User_CreateShopList"), value_arr);
	}



	public static bool Check_Dogam_in_Item(string a_categori, string a_id)
	{
		// "mate" checks the material list, and any other category string checks the monster list.
		if (a_categori == "mate")
			return Memory.Instance.User_Dogam_Mate.Contains (a_id);
		else
			return Memory.Instance.User_Dogam_Monster.Contains (a_id);
	}

	public static void Load_DogamFromLocal(string a_categori)
	{
		// Only "mate" and "monster" do anything; each clears its list before loading, so any other
		// category string leaves both lists unchanged.
		if (a_categori == "mate") {
			Memory.Instance.User_Dogam_Mate.Clear();
			string [] load_list = Load.LoadStringArray (new SimpleAES ().Encrypt ("User_DogamMate"));
			if (load_list == null)
				return;

			for (int i = 0; i < load_list.Length; i++) {
				Memory.Instance.User_Dogam_Mate.Add (new SimpleAES ().Decrypt (load_list [i]));
			}
		}

		if (a_categori == "monster") {
			Memory.Instance.User_Dogam_Monster.Clear();
			string [] load_list = Load.LoadStringArray (new SimpleAES ().Encrypt ("User_DogamMonster"));
			if (load_list == null)
				return;

			for (int i = 0; i < load_list.Length; i++) {
				Memory.Instance.User_Dogam_Monster.Add (new SimpleAES ().Decrypt (load_list [i]));
			}
		}
	}

	public static void Save_DogamToLocal(string a_categori)
	{
		// Each branch drops null entries from its list before saving; any category other than
		// "mate" or "monster" writes nothing.
		if (a_categori == "mate") {
			Memory.Instance.User_Dogam_Mate.RemoveAll(item => item == null);
			string [] value_arr = new string[Memory.Instance.User_Dogam_Mate.Count];
			int idx = 0;
			foreach (string val in Memory.Instance.User_Dogam_Mate)
			{
				value_arr [idx] = new SimpleAES ().Encrypt (val);
				idx ++;
			}

			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_DogamMate"), value_arr);
		}

		if (a_categori == "monster") {
			Memory.Instance.User_Dogam_Monster.RemoveAll(item => item == null);
			string [] value_arr = new string[Memory.Instance.User_Dogam_Monster.Count];
			int idx = 0;
			foreach (string val in Memory.Instance.User_Dogam_Monster)
			{
				value_arr [idx] = new SimpleAES ().Encrypt (val);
				idx ++;
			}

			Save.SaveStringArray (new SimpleAES ().Encrypt ("User_DogamMonster"), value_arr);
		}
	}

	public static int Load_InvenItem_Count(string a_categori, string a_id)
	{
		// Items are keyed "category_id", so ("mate", "128") reads "mate_128"; an absent key counts
		// as 0 and the stored string goes through ToInt.
		string key_str = string.Format ("{0}_{1}", a_categori, a_id);
		if (!Memory.Instance.User_Inven.ContainsKey (key_str)) {
			return 0;
		}
		return Memory.Instance.User_Inven [key_str].ToInt();
	}

	public static int Load_InvenEquipItem_Count(string a_categori, string a_id)
	{
		int rsp = 0;
		// Each equipment piece has its own save key, so matching pieces are counted one by one.
		// Each entry is expanded through Load_EquipItemDB twice, and each expansion performs a
		// table lookup.
		foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_InvenEquipment) {
			if (Load_EquipItemDB (kvp.Key) ["categori"] == a_categori && Load_EquipItemDB (kvp.Key) ["id"] == a_id)
				rsp++;
		}
		return rsp;
	}

	public static string CreateItemID()
	{
		// Create Unique ID
		long tik = DateTime.Now.Ticks / 10000;
		tik += UnityEngine.Random.Range (0, 100000000);
		return tik.ToString();
	}

	// weapon, cloth
	public static bool Get_EquipItem(string a_categori, string a_id, int a_rnd_atk, int a_rnd_def, int a_rnd_opt1, int a_rnd_opt2)
	{
		// Create Unique ID
		string itemID = CreateItemID();
		// The piece's whole state is one underscore-separated string, for example
		// "weapon_101_2_0_1_0". Load_EquipItemDB and Get_InvenEquipDataToList split it on '_', so
		// category and id must not contain underscores.
		string over_match = string.Format ("{0}_{1}_{2}_{3}_{4}_{5}", a_categori, a_id, a_rnd_atk, a_rnd_def, a_rnd_opt1, a_rnd_opt2);

		// A colliding ID is regenerated only once, and the second value is not checked again
		// before Add, which throws on a duplicate key.
		if (Memory.Instance.User_InvenEquipment.ContainsKey (itemID))
			itemID = CreateItemID ();

		// bag check
		if (Memory.Instance.User_InvenEquipment.Count >= Memory.Instance.User_BagEquip_Max) {
			SceneControl.ShowNotificate ("txt_equipment_equip_fail_bag");
			return false;
		}

		Memory.Instance.User_InvenEquipment.Add (itemID, over_match);
		return true;
	}

	public static void Del_EquipItem(string a_save_key)
	{
		// After removing the piece, every slot that held its save key is reset to the empty marker
		// "100". Stats are not recalculated here, so callers need Calc_UserStatus for totals to
		// reflect the change.
		Memory.Instance.User_InvenEquipment.Remove(a_save_key);
		if (Memory.Instance.User_Equip_Main == a_save_key)
			Memory.Instance.User_Equip_Main = "100";
		if (Memory.Instance.User_Equip_Sub == a_save_key)
			Memory.Instance.User_Equip_Sub = "100";
        if (Memory.Instance.User_Equip_Body == a_save_key)
            Memory.Instance.User_Equip_Body = "100";
        if (Memory.Instance.User_Equip_Head == a_save_key)
            Memory.Instance.User_Equip_Head = "100";

		// Refreshes the equipment panel only when its clone is in the scene; GameObject.Find runs
		// twice, once to test and once to fetch.
		if (GameObject.Find ("Panel_Equipment(Clone)")) {
			GameObject.Find ("Panel_Equipment(Clone)").GetComponent<script_obj_Equipment> ().Update_Equipment ();
		}
	}

	public static void Del_EquipItem(string a_categori, string a_id)
	{
		// Deletes one piece found by category and table id. If none matches, the save key is null
		// and Dictionary.Remove(null) throws ArgumentNullException.
		Del_EquipItem (Get_InvenEquipItemSaveKey (a_categori, a_id));
	}

	private static string Get_InvenEquipItemSaveKey(string a_categori, string a_id)
	{
		string rsp = null;
		// The loop does not stop at the first match, so with several matching pieces the key
		// returned is the last one in enumeration order; null means none matched.
		foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_InvenEquipment) {
			if (Load_EquipItemDB (kvp.Key) ["categori"] == a_categori && Load_EquipItemDB (kvp.Key) ["id"] == a_id)
				rsp = kvp.Key;
		}
		return rsp;
	}

	// weapon, cloth
	public static Dictionary<string, string> Load_EquipItemDB(string a_save_key)
	{
		// Expands a stored piece: the first two fields select the base table row, and the four
		// bonus fields overwrite the zeros Load_ItemDB put in. The key must exist in
		// User_InvenEquipment or the indexer throws KeyNotFoundException.
		string [] split_arr = Memory.Instance.User_InvenEquipment[a_save_key].Split('_');
		string categori = split_arr[0];
		string id = split_arr[1];
		Dictionary<string, string> rsp = Load_ItemDB(categori, id);
		rsp["plus_atk"] = split_arr[2];
		rsp["plus_def"] = split_arr[3];
		rsp["plus_opt1"] = split_arr[4];
		rsp["plus_opt2"] = split_arr[5];
		// The four bonuses are summed into a grade that prefixes the name. For
		// "weapon_101_2_0_1_0" the total is 3, so the name becomes the text of "txt_item_grade_3",
		// a space, then the table name; a total of 0 leaves the name unchanged.
		int plus_total = split_arr[2].ToInt() + split_arr[3].ToInt() + split_arr[4].ToInt() + split_arr[5].ToInt();
		rsp["plus_total"] = plus_total.ToString();
		if (plus_total > 0) {
			rsp ["name"] = string.Format ("{0} {1}", Load_StringFromTextDB ("txt_item_grade_" + plus_total), rsp ["name"]);
		}

		// Adding save_key lets UI code map the returned row back to the inventory entry.
		rsp.Add ("save_key", a_save_key);

		return rsp;
	}

	// mate, gita, material
	public static bool Get_Item(string a_categoi, string a_id, int a_count, bool a_plus = true, bool a_cumulative = true, bool a_show_win = false)
	{
		string key_str = string.Format ("{0}_{1}", a_categoi, a_id);

		// Weapons and cloth are routed to Get_EquipItem as a single piece with zero bonuses, so
		// a_count and the other flags are ignored for them.
		if (a_categoi == "weapon" || a_categoi == "cloth") {
			return Get_EquipItem (a_categoi, a_id, 0, 0, 0, 0);
		}

		// Dogam --------
		if (a_categoi == "mate" && !Memory.Instance.User_Dogam_Mate.Contains (a_id)) {
			Memory.Instance.User_Dogam_Mate.Add (a_id);
			Save_DogamToLocal ("mate");
		}
		// --------


		// 넣으려는 아이템이 인벤에 없을때
		if (!Memory.Instance.User_Inven.ContainsKey (key_str)) {
			// 인벤에 추가인경우
			if (a_plus) {
				// Only materials use bag slots; a new material is refused with an alert once the
				// number of mate entries reaches User_Bag_Max, while other categories have no
				// limit here. An absent item with a_plus false changes nothing and the method
				// still returns true.
				if (a_categoi == "mate")
				{
					if (Get_InvenSlotCount () >= Memory.Instance.User_Bag_Max) {
						SceneControl.ShowNotificate ("txt_inven_alert");
						return false;
					}
					Memory.Instance.User_Inven.Add (key_str, a_count.ToString ());

					if(a_show_win)
					{
						SceneControl.ShowCongratulation("", "txt_system_ok", Myevan.Korean.ReplaceJosa(string.Format(Load_StringFromTextDB("txt_system_check_dogam"), Load_ItemDB(a_categoi, a_id)["name"])));
					}
				}
				else
				{
					Memory.Instance.User_Inven.Add (key_str, a_count.ToString ());

					if(a_show_win)
					{
						SceneControl.ShowCongratulation("", "txt_system_ok", Myevan.Korean.ReplaceJosa(string.Format(Load_StringFromTextDB("txt_system_check_dogam"), Load_ItemDB(a_categoi, a_id)["name"])));
					}
				}
			}
		}
		// 있을때
		else {
			// For an item already held: adding with a_cumulative raises the count, adding without
			// it leaves the count as it is, and removing subtracts. With 3 held, removing 5 gives
			// -2, so the entry is dropped instead of storing a negative count.
			int old_count = Load_InvenItem_Count (a_categoi, a_id);

			// 인벤에 추가인경우
			if (a_plus) {
				// 누적인경우
				if (a_cumulative)
					Memory.Instance.User_Inven [key_str] = (old_count + a_count).ToString ();

			} else
				// 인벤에서 빼는경우
			{
				int count = old_count - a_count;
				if (count <= 0) {
					Memory.Instance.User_Inven.Remove (key_str);
				} else {
					Memory.Instance.User_Inven [key_str] = count.ToString ();
				}
			}

		}

		// Returns false only for a full material bag or a failed equipment add; every other path
		// returns true.
		return true;
	}


	public static Dictionary<string, string> Load_ItemDB(string a_categori, string a_id)
	{
		Dictionary<string, string> rsp = new Dictionary<string, string>();
		// Each category maps to one table; "system" and "latter" both read db_gita. An unknown
		// category leaves rsp as the new empty dictionary, and the keys below are still added.
		switch (a_categori) {
		case "weapon":
			rsp = OwlDataAssetManager.Instance.FindData ("db_weapon", "id", a_id) [0];
			break;
		case "cloth":
			rsp = OwlDataAssetManager.Instance.FindData ("db_cloth", "id", a_id) [0];
			break;
		case "mate":
			rsp = OwlDataAssetManager.Instance.FindData ("db_mate", "id", a_id) [0];
			break;
		case "gita":
			rsp = OwlDataAssetManager.Instance.FindData ("db_gita", "id", a_id) [0];
			break;
		case "system":
			rsp = OwlDataAssetManager.Instance.FindData ("db_gita", "id", a_id) [0];
			break;
		case "latter":
			rsp = OwlDataAssetManager.Instance.FindData ("db_gita", "id", a_id) [0];
			break;
		case "reci":
			rsp = OwlDataAssetManager.Instance.FindData ("db_recipe", "id", a_id) [0];
			// Recipe and field rows get a "type" entry, which lets the icon step below run for
			// them.
			rsp.Add ("type", "reci");
			break;
		case "field":
			rsp = OwlDataAssetManager.Instance.FindData ("db_field", "id", a_id) [0];
			rsp.Add ("type", "field");
			break;
        case "avata":
            rsp = OwlDataAssetManager.Instance.FindData ("db_head_list", "id", a_id) [0];
            break;
		}
		// Zero bonuses are added so every caller can read plus_* and plus_total for any item;
		// Load_EquipItemDB overwrites them for equipment. Dictionary.Add throws ArgumentException
		// if the table row already has one of these keys.
		rsp.Add ("plus_atk", "0");
		rsp.Add ("plus_def", "0");
		rsp.Add ("plus_opt1", "0");
		rsp.Add ("plus_opt2", "0");
		rsp.Add ("plus_total", "0");
		rsp.Add ("categori", a_categori);
		// An icon is added only when the row has a type but no icon of its own, using the
		// category's naming scheme from Load_IconSprite.
		if (!rsp.ContainsKey ("icon") && rsp.ContainsKey ("type")) {
			rsp.Add ("icon", Load_IconSprite (a_categori, rsp ["type"]));
		}
		return rsp;
	}

	/// <summary>
	/// Percentages map to four text bands: 80 and above give prob_1, 50–79 prob_2, 30–49 prob_3,
	/// and anything lower, including negatives, prob_4; 65 gives prob_2.
	/// </summary>
	public static string Load_ProbToText(int a_value)
	{
		// ------------------------------------------
		if (a_value >= 80)
			return Load_StringFromTextDB ("txt_system_prob_1");
		// ------------------------------------------
		if (a_value >= 50)
			return Load_StringFromTextDB ("txt_system_prob_2");
		// ------------------------------------------
		if (a_value >= 30)
			return Load_StringFromTextDB ("txt_system_prob_3");
		// ------------------------------------------

		return Load_StringFromTextDB ("txt_system_prob_4");
	}

	public static string Load_IconSprite(string a_categori, string a_item_type, string a_state = "1")
	{
		// Builds a sprite name from the category: weapons and cloth give "equip_type_state",
		// materials give "type_state", several categories have fixed names, and any other category
		// gives "gita_state", where the type is not used.
		switch (a_categori)
		{
		case "weapon":
			return string.Format ("equip_{0}_{1}", a_item_type, a_state);
		case "cloth":
			return string.Format ("equip_{0}_{1}", a_item_type, a_state);
		case "mate":
			return string.Format ("{0}_{1}", a_item_type, a_state);
		case "reci":
			return "reci";
		case "field":
			return "ui_icon_map";
		case "ap":
			return "ui_icon_ap";
		case "coin":
			return "ui_icon_coin";
		case "star":
			return "ui_icon_star";
		default:
			return string.Format ("gita_{0}", a_state);
		}
	}

	public static string Load_ImageHeadSprite(string a_item_id)
    {
        // Head sprites are named by the given id alone, "head_" plus the id.
        return string.Format ("head_{0}", a_item_id);
    }

	public static string Load_ImageItemSprite(string a_categori, string a_type, string a_image)
	{
		return string.Format("{0}_{1}_{2}", a_categori, a_type, a_image);
	}

	public static string Load_ImageEquipSprite(string a_save_key)
	{
		
		// Expands the piece first, so the save key must be in User_InvenEquipment. For category
		// "head" the name uses the save key itself; otherwise it is built from the row's category,
		// type and img columns.
		Dictionary<string, string> rt_item = Load_EquipItemDB (a_save_key);
		if (rt_item ["categori"] == "head") {
			return string.Format("head_{0}", a_save_key);
		}
		return string.Format("{0}_{1}_{2}", rt_item["categori"], rt_item["type"], rt_item["img"]);
	}


	public static void Save_AP_Time(string a_d_time)
	{
		// The AP charge time is kept as text and read back by Load_AP_Time as a double, with 0
		// when nothing is saved.
		Save.SaveString (new SimpleAES ().Encrypt ("ChargeAP_TIME"), new SimpleAES ().Encrypt (a_d_time));
	}

	public static double Load_AP_Time()
	{
		string timeStr = Load.LoadString (new SimpleAES ().Encrypt ("ChargeAP_TIME"));
		if(string.IsNullOrEmpty(timeStr))
			return 0;

		return new SimpleAES ().Decrypt (timeStr).ToDouble ();
	}

	/// <summary>
	/// Only whether a backup time was ever saved matters; the stored value is not decrypted or
	/// read.
	/// </summary>
	public static bool Check_BackupTime()
	{
		string timeStr = Load.LoadString (new SimpleAES ().Encrypt ("Last_Backup_Time"));
		if(string.IsNullOrEmpty(timeStr))
			return false;

		return true;
	}

	public static void Save_BackupTime(string a_d_time)
	{
		Save.SaveString (new SimpleAES ().Encrypt ("Last_Backup_Time"), new SimpleAES ().Encrypt (a_d_time));
	}

	public static DateTime Load_BackupTime()
	{
		string timeStr = Load.LoadString (new SimpleAES ().Encrypt ("Last_Backup_Time"));
		// With no saved backup time, the current ServerTime.m_DateTime is returned instead.
		if(string.IsNullOrEmpty(timeStr))
		    return ServerTime.m_DateTime;

		return new SimpleAES ().Decrypt (timeStr).ToDateTime ();
	}

	/// <summary>
	/// The backup state is a presence flag: any stored value means true.
	/// </summary>
	public static bool Load_BackupState()
	{
		string stateStr = Load.LoadString (new SimpleAES ().Encrypt ("Backup_State"));
		if(string.IsNullOrEmpty(stateStr))
		    return false;

		return true;
	}

	public static void Save_BackupState(bool a_state)
	{
		// false deletes the entry rather than storing "False", because Load_BackupState treats any
		// stored value as true.
		if (!a_state) {
			Save.Delete (new SimpleAES ().Encrypt ("Backup_State"));
			return;
		}
		Save.SaveString (new SimpleAES ().Encrypt ("Backup_State"), new SimpleAES ().Encrypt (a_state.ToString()));
	}

	/// <summary>
	/// Writes only the two AP values, using the same keys as Save_UserDataToLocal, so AP changes
	/// can be saved without a full save.
	/// </summary>
	public static void Save_AP()
	{
		Save.SaveString(new SimpleAES().Encrypt("User_AP"), new SimpleAES().Encrypt(Memory.Instance.User_AP.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("User_AP_Bonus"), new SimpleAES().Encrypt(Memory.Instance.User_AP_Bonus.ToString()));
	}


	public static void Save_HighScore(int a_get_info, string a_value)
	{
		// 0 selects the score and 1 the title; any other value writes nothing.
		switch (a_get_info)
		{
		case 0:
			Save.SaveString(new SimpleAES().Encrypt("User_Highscore_Point"), new SimpleAES().Encrypt(a_value));
			break;
		case 1:
			Save.SaveString(new SimpleAES().Encrypt("User_Highscore_Title"), new SimpleAES().Encrypt(a_value));
			break;
		}
	}

	public static string Load_HighScore(int a_get_info)
	{
		string rsp = null;
		switch (a_get_info)
		{
        case 0:
                rsp = Load.LoadString (new SimpleAES ().Encrypt ("User_Highscore_Point"));
		        // An unsaved score reads as "0" and an unsaved title as the "no highscore" text;
		        // these defaults are returned directly because they were never encrypted.
		        if(string.IsNullOrEmpty(rsp)) 
			        return "0";                
		        break;
	    case 1:
				rsp = Load.LoadString (new SimpleAES ().Encrypt ("User_Highscore_Title"));
				if (string.IsNullOrEmpty (rsp))
					return Load_StringFromTextDB ("txt_system_no_highscore");
			break;
		}
		// For an a_get_info other than 0 or 1, rsp is still null when it reaches Decrypt.
		return new SimpleAES ().Decrypt (rsp);
	}


	// 自機の方向を変える
	public static void Set_PlayerDirection(bool a_dir_right = false)
	{
		// Does nothing when no object named "Player_Avata" is in the scene; the name must match
		// exactly for GameObject.Find.
		if (GameObject.Find ("Player_Avata")) {
			GameObject.Find ("Player_Avata").GetComponent<script_player_avata>().PlayerDirection(a_dir_right);
		}
	}

	public static void Set_PlayerMoveState(bool a_move = false)
	{
		if (GameObject.Find ("Player_Avata")) {
			GameObject.Find ("Player_Avata").GetComponent<script_player_avata>().PlayerMove(a_move);
		}
	}

	/// <summary>
	/// Adds the level-up rewards from the settings to memory only; nothing is saved here.
	/// </summary>
	public static void Level_Bonus()
	{
		Memory.Instance.User_AP_Bonus += Load_SettingDB("setting_level_up_bonus_ap").ToInt();
		Memory.Instance.User_Star += Load_SettingDB("setting_level_up_bonus_star").ToInt();
		Memory.Instance.User_Money += Load_SettingDB("setting_level_up_bonus_coin").ToInt();
	}

	// ステータスを計算する
	public static void Calc_UserStatus()
	{
		// Base stats come from Lv+1. At Lv 10: Mhp = round(20 + 55 + 121/10) = round(87.1) = 87,
		// Atk = floor(11*2 + 2) = 24, Def = ceil(11/5) = 3. HP is refilled to the new maximum on
		// every call.
		Memory.Instance.User_Mhp = (Mathf.RoundToInt (20f + ((Memory.Instance.User_Lv+1f) * 5f) + (Mathf.Pow (Memory.Instance.User_Lv+1f, 2f) / 10f)));
		Memory.Instance.User_Atk = Mathf.FloorToInt ((Memory.Instance.User_Lv+1f) * 2f + 2f);
		Memory.Instance.User_Def = Mathf.CeilToInt ((Memory.Instance.User_Lv+1f) / 5f);
		Memory.Instance.User_Hp = Memory.Instance.User_Mhp;

		// レベルに合わせて次のレベルに上がるポイントを選択
		Memory.Instance.User_ExpNext = Get_UserExpNext(Memory.Instance.User_Lv);


		// Memory.EquipMateに登録されている装備品のステータスを足す
		Dictionary<string, string> load_item_main = new Dictionary<string, string>();
		Dictionary<string, string> load_item_sub = new Dictionary<string, string>();
		Dictionary<string, string> load_item_body = new Dictionary<string, string>();
		Dictionary<string, string> load_item_head = new Dictionary<string, string>();

		// InvenEquipに装備品がが無い場合
		if (!Memory.Instance.User_InvenEquipment.ContainsKey (Memory.Instance.User_Equip_Main))
			Memory.Instance.User_Equip_Main = "100";
		if (!Memory.Instance.User_InvenEquipment.ContainsKey (Memory.Instance.User_Equip_Sub))
			Memory.Instance.User_Equip_Sub = "100";
		if (!Memory.Instance.User_InvenEquipment.ContainsKey (Memory.Instance.User_Equip_Body))
			Memory.Instance.User_Equip_Body = "100";
		if (!Memory.Instance.User_InvenEquipment.ContainsKey (Memory.Instance.User_Equip_Head))
			Memory.Instance.User_Equip_Head = "100";

		// An empty slot still loads a table row, the weapon or cloth row whose id is the slot
		// marker, so that row's atk, def and option columns count toward the totals; body and head
		// read db_cloth.
		if (Memory.Instance.User_Equip_Main != "100" && Memory.Instance.User_Equip_Main != "0")
			load_item_main = Load_EquipItemDB (Memory.Instance.User_Equip_Main);
		else
			load_item_main = Load_ItemDB ("weapon", Memory.Instance.User_Equip_Main);

		if (Memory.Instance.User_Equip_Sub != "100" && Memory.Instance.User_Equip_Sub != "0")
			load_item_sub = Load_EquipItemDB (Memory.Instance.User_Equip_Sub);
		else
			load_item_sub = Load_ItemDB ("weapon", Memory.Instance.User_Equip_Sub);

		if (Memory.Instance.User_Equip_Body != "100" && Memory.Instance.User_Equip_Body != "0")
			load_item_body = Load_EquipItemDB (Memory.Instance.User_Equip_Body);
		else
			load_item_body = Load_ItemDB ("cloth", Memory.Instance.User_Equip_Body);

		if (Memory.Instance.User_Equip_Head != "100" && Memory.Instance.User_Equip_Head != "0")
			load_item_head = Load_EquipItemDB (Memory.Instance.User_Equip_Head);
		else
			load_item_head = Load_ItemDB ("cloth", Memory.Instance.User_Equip_Head);

		// --------- 기본공격력(강화치 포함)
		Memory.Instance.User_Atk_Equip = 0;
		Memory.Instance.User_Atk_Equip += load_item_main ["atk"].ToInt ();
		Memory.Instance.User_Atk_Equip += load_item_main ["plus_atk"].ToInt ();

		Memory.Instance.User_Atk_Equip += load_item_sub ["atk"].ToInt ();
		Memory.Instance.User_Atk_Equip += load_item_sub ["plus_atk"].ToInt ();

		Memory.Instance.User_Atk_Equip += load_item_body ["atk"].ToInt ();
		Memory.Instance.User_Atk_Equip += load_item_body ["plus_atk"].ToInt ();

		Memory.Instance.User_Atk_Equip += load_item_head ["atk"].ToInt ();
		Memory.Instance.User_Atk_Equip += load_item_head ["plus_atk"].ToInt ();

		// --------- 기본방어력(강화치 포함)
		Memory.Instance.User_Def_Equip = 0;
		Memory.Instance.User_Def_Equip += load_item_main ["def"].ToInt ();
		Memory.Instance.User_Def_Equip += load_item_main ["plus_def"].ToInt ();

		Memory.Instance.User_Def_Equip += load_item_sub ["def"].ToInt ();
		Memory.Instance.User_Def_Equip += load_item_sub ["plus_def"].ToInt ();

		Memory.Instance.User_Def_Equip += load_item_body ["def"].ToInt ();
		Memory.Instance.User_Def_Equip += load_item_body ["plus_def"].ToInt ();

		Memory.Instance.User_Def_Equip += load_item_head ["def"].ToInt ();
		Memory.Instance.User_Def_Equip += load_item_head ["plus_def"].ToInt ();
		
		// All nine option totals are zeroed before summing, so an option from unequipped gear does
		// not carry over between calls.
		Memory.Instance.User_Equip_Option["all"] = 0;
		Memory.Instance.User_Equip_Option["kor"] = 0;
		Memory.Instance.User_Equip_Option["jpn"] = 0;
		Memory.Instance.User_Equip_Option["chn"] = 0;
		Memory.Instance.User_Equip_Option["eng"] = 0;
		Memory.Instance.User_Equip_Option["tui"] = 0;
		Memory.Instance.User_Equip_Option["nam"] = 0;
		Memory.Instance.User_Equip_Option["pan"] = 0;
		Memory.Instance.User_Equip_Option["oven"] = 0;

		// --------- 옵션(강화치 중첩적용)
		if (load_item_body ["opt1_1"] != "-") {
			Memory.Instance.User_Equip_Option [load_item_body ["opt1_1"]] += load_item_body ["opt1_2"].ToInt () + load_item_body ["plus_opt1"].ToInt ();
		}
		if (load_item_body ["opt2_1"] != "-") {
			Memory.Instance.User_Equip_Option [load_item_body ["opt2_1"]] += load_item_body ["opt2_2"].ToInt () + load_item_body ["plus_opt2"].ToInt ();
		}
		if (load_item_head ["opt1_1"] != "-") {
			Memory.Instance.User_Equip_Option [load_item_head ["opt1_1"]] += load_item_head ["opt1_2"].ToInt () + load_item_head ["plus_opt1"].ToInt ();
		}
		if (load_item_head ["opt2_1"] != "-") {
			Memory.Instance.User_Equip_Option [load_item_head ["opt2_1"]] += load_item_head ["opt2_2"].ToInt () + load_item_head ["plus_opt2"].ToInt ();
		}
	}

	public static Dictionary<string, string> Get_ClothDataFromDB(string a_id)
	{
		// Returns the first db_cloth row FindData gives for the id.
		return OwlDataAssetManager.Instance.FindData("db_cloth", "id", a_id)[0];
	}

	// レベルに合わせて次のレベルに上がるポイントを選択
	public static int Get_UserExpNext(int a_now_lv)
	{
		// Level is used directly as an index into Memory.Instance.Level, so that table must cover
		// every reachable level.
		return Memory.Instance.Level[a_now_lv];
	}

	// 装備品からOption文字列を読み込む
	public static string Get_AllOptionFromEquips()
	{
		// Builds one line per active option: weapons format their value column opt*_3, body and
		// head use opt*_2, and each piece's bonus is added to the value passed into the text's
		// {0}.
		string rsp = null;
		// Weapon
		if (Memory.Instance.User_Equip_Main == "100" || Memory.Instance.User_Equip_Main == "0") {
			// none
		} else {
			Dictionary<string, string> load_item = Load_EquipItemDB (Memory.Instance.User_Equip_Main);
			if (load_item ["opt1_text"] != "-") {
				rsp += string.Format (load_item ["opt1_text"], load_item ["opt1_3"].ToInt () + load_item ["plus_opt1"].ToInt ()) + ".";
			}
			if (load_item ["opt2_text"] != "-") {
				rsp += string.Format (load_item ["opt2_text"], load_item ["opt2_3"].ToInt () + load_item ["plus_opt2"].ToInt ()) + ".";
			}
		}

		// SubWeapon
		if (Memory.Instance.User_Equip_Sub == "100" || Memory.Instance.User_Equip_Sub == "0") {
			// none
		} else {
			Dictionary<string, string> load_item = Load_EquipItemDB (Memory.Instance.User_Equip_Sub);
			if (load_item ["opt1_text"] != "-") {
				rsp += string.Format (load_item ["opt1_text"], load_item ["opt1_3"].ToInt () + load_item ["plus_opt1"].ToInt ()) + ".";
			}
			if (load_item ["opt2_text"] != "-") {
				rsp += string.Format (load_item ["opt2_text"], load_item ["opt2_3"].ToInt () + load_item ["plus_opt2"].ToInt ()) + ".";
			}
		}

		// Body
		if (Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0") {
			// none
		} else {
			Dictionary<string, string> load_item = Load_EquipItemDB (Memory.Instance.User_Equip_Body);
			if (load_item ["opt1_text"] != "-") {
				rsp += string.Format (load_item ["opt1_text"], load_item ["opt1_2"].ToInt () + load_item ["plus_opt1"].ToInt ()) + ".";
			}
			if (load_item ["opt2_text"] != "-") {
				rsp += string.Format (load_item ["opt2_text"], load_item ["opt2_2"].ToInt () + load_item ["plus_opt2"].ToInt ()) + ".";
			}
		}

		// Head
		if (Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0") {
			// none
		} else {
			Dictionary<string, string> load_item = Load_EquipItemDB (Memory.Instance.User_Equip_Head);
			if (load_item ["opt1_text"] != "-") {
				rsp += string.Format (load_item ["opt1_text"], load_item ["opt1_2"].ToInt () + load_item ["plus_opt1"].ToInt ()) + ".";
			}
			if (load_item ["opt2_text"] != "-") {
				rsp += string.Format (load_item ["opt2_text"], load_item ["opt2_2"].ToInt () + load_item ["plus_opt2"].ToInt ()) + ".";
			}
		}

		// Each option was followed by ".", so the last one is cut and the rest become line breaks;
		// options "A 3" and "B 5" give "A 3" and "B 5" on two lines. Any "." inside an option text
		// also becomes a line break.
		if (!string.IsNullOrEmpty (rsp)) {
			// cause last "."
			rsp = rsp.Substring (0, rsp.Length - 1);
			rsp = rsp.Replace (".", System.Environment.NewLine);
			return rsp;
		} else {
			return Load_StringFromTextDB ("txt_system_none");
		}
	}


	public static bool Check_ItemEquip(string a_inven_key)
	{
		// Compares an equipment save key with all four slots, so a piece counts as equipped in
		// whichever slot holds it.
		if (a_inven_key == Memory.Instance.User_Equip_Main)
			return true;
		if (a_inven_key == Memory.Instance.User_Equip_Sub)
			return true;
		if (a_inven_key == Memory.Instance.User_Equip_Body)
			return true;
		if (a_inven_key == Memory.Instance.User_Equip_Head)
			return true;

		return false;
	}

	public static bool Check_ItemEquip(string a_type, string a_id)
	{
		// Checks one slot by the table id of the piece in it rather than by save key. Empty
		// markers return false, and an unknown slot name falls through to false.
		switch (a_type) {
		case "main":
			if (Memory.Instance.User_Equip_Main == "100" || Memory.Instance.User_Equip_Main == "0")
				return false;
			if (Load_EquipItemDB (Memory.Instance.User_Equip_Main) ["id"] == a_id)
				return true;
			break;
		case "sub":
			if (Memory.Instance.User_Equip_Sub == "100" || Memory.Instance.User_Equip_Sub == "0")
				return false;
			if (Load_EquipItemDB (Memory.Instance.User_Equip_Sub) ["id"] == a_id)
				return true;
			break;
		case "body":
			if (Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0")
				return false;
			if (Load_EquipItemDB (Memory.Instance.User_Equip_Body) ["id"] == a_id)
				return true;
			break;
		case "head":
			if (Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0")
				return false;
			if (Load_EquipItemDB (Memory.Instance.User_Equip_Head) ["id"] == a_id)
				return true;
			break;
		}

		return false;
	}


	public static List<Dictionary<string, string>> Get_InvenDataToList(string a_cate, string a_sub_cate = null)
	{
		List<Dictionary<string, string>> rsp = new List<Dictionary<string, string>> ();
		foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_Inven) {
			Dictionary<string, string> dic = new Dictionary<string, string> ();
			// Keys split on '_' into type and id, so "mate_128" with value "5" becomes {type:
			// mate, id: 128, count: "5"}; the count stays a string.
			string[] spArr = kvp.Key.Split ('_');
			dic.Add ("type", spArr [0]);
			dic.Add ("id", spArr [1]);
			dic.Add ("count", kvp.Value);

			// mate gita system
			if (a_cate == "all") {
				if (spArr [0] == "mate" || spArr [0] == "gita" || spArr [0] == "system") {
					if (a_sub_cate != null) {
						if (a_sub_cate == Load_ItemDB (spArr [0], spArr [1]) ["type"]) {
							rsp.Add (dic);
						}
					} else
						rsp.Add (dic);
				}
			} else if (a_cate == "gita_all") {
				if (spArr [0] == "gita" || spArr [0] == "system") {
					if (a_sub_cate != null) {
						if (a_sub_cate == Load_ItemDB (spArr [0], spArr [1]) ["type"]) {
							rsp.Add (dic);
						}
					} else
						rsp.Add (dic);
				}
			} else {
				if (a_cate == spArr [0]) {
					if (a_sub_cate != null) {
						if (a_sub_cate == Load_ItemDB (spArr [0], spArr [1]) ["type"]) {
							rsp.Add (dic);
						}
					} else
						rsp.Add (dic);
				}
			}
		}
		return rsp;
	}

	public static List<Dictionary<string, string>> Get_InvenEquipDataToList(string a_cate, string a_sub_cate = null)
	{
		List<Dictionary<string, string>> rsp = new List<Dictionary<string, string>> ();
		foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_InvenEquipment) {
			Dictionary<string, string> dic = new Dictionary<string, string> ();
			// Equipment entries carry their save key and stored bonuses; count is always "1"
			// because each piece is a separate entry.
			dic.Add ("save_key", kvp.Key);
			string[] spArr = kvp.Value.Split ('_');
			dic.Add ("type", spArr [0]);
			dic.Add ("id", spArr [1]);
			dic.Add ("plus_atk", spArr [2]);
			dic.Add ("plus_def", spArr [3]);
			dic.Add ("plus_opt1", spArr [4]);
			dic.Add ("plus_opt2", spArr [5]);
			int plus_total = spArr [2].ToInt() + spArr [3].ToInt() + spArr [4].ToInt() + spArr [5].ToInt();
			dic.Add ("plus_total", plus_total.ToString());
			dic.Add ("count", "1");

			// For equipment, "all" includes every piece; otherwise the stored category must match,
			// and an optional sub-category filters on the table "type" column.
			if (a_cate == "all") {
				if (a_sub_cate != null) {
					if (a_sub_cate == Load_ItemDB (spArr [0], spArr [1]) ["type"]) {
						rsp.Add (dic);
					}
				} else
					rsp.Add (dic);
			} else {
				if (a_cate == spArr [0]) {
					if (a_sub_cate != null) {
						if (a_sub_cate == Load_ItemDB (spArr [0], spArr [1]) ["type"]) {
							rsp.Add (dic);
						}
					} else
						rsp.Add (dic);
				} 
			}
		}
		return rsp;
	}

	public static int Get_InvenSlotCount()
	{
		// Only material entries use bag slots, which is the same count Get_Item compares with
		// User_Bag_Max.
		int count = 0;
		foreach (KeyValuePair<string, string> kvp in Memory.Instance.User_Inven) {
			string[] spArr = kvp.Key.Split ('_');
			if (spArr [0] == "mate")
			    count ++;
		}
		return count;
	}

	public static bool CheckMoney(int a_money)
	{
		// Holding exactly the amount passes; only a balance below it fails.
		if (Memory.Instance.User_Money < a_money) {
			return false;
		}
		return true;
	}


	public static bool CheckStar(int a_star)
	{
		if (Memory.Instance.User_Star < a_star) {
			return false;
		}
		return true;
	}


	public static void Save_LocalData(string a_key, string a_value)
	{
		// Generic encrypted save for keys not covered by the dedicated helpers above.
		Save.SaveString(new SimpleAES().Encrypt(a_key), new SimpleAES().Encrypt(a_value));
	}

	public static string Load_LocalData(string a_key)
	{
		// A missing key returns the text "null", not a null reference, so callers test for that
		// string.
		string rsp = Load.LoadString(new SimpleAES().Encrypt(a_key));
		if (string.IsNullOrEmpty(rsp))
			return "null";

		return new SimpleAES ().Decrypt (rsp);
	}


	public static bool Check_ClassUp()
	{
		return false;
	}

	public static void ShowEquipItemOptions (UILabel m_Item_info_atk, UILabel m_Item_info_def, UILabel m_Item_info_option1, UILabel m_Item_info_option2, Dictionary<string, string> load_item_DB)
	{
		// 攻撃力
		if (load_item_DB ["atk"] == "0") {
			m_Item_info_atk.gameObject.SetActive (false);
		} else {
			m_Item_info_atk.gameObject.SetActive (true);
			if (load_item_DB ["plus_atk"] == "0") {
				m_Item_info_atk.text = string.Format (Load_StringFromTextDB ("txt_item_info_status_atk"), load_item_DB ["atk"]);
			} else {
				string atk = string.Format ("{0}+{1}", load_item_DB ["atk"], load_item_DB ["plus_atk"]);
				m_Item_info_atk.text = string.Format (Load_StringFromTextDB ("txt_item_info_status_atk"), atk);
			}
		}

		// 防御力
		if (load_item_DB ["def"] == "0") {
			m_Item_info_def.gameObject.SetActive (false);
		} else {
			m_Item_info_def.gameObject.SetActive (true);
			if (load_item_DB ["plus_def"] == "0") {
				m_Item_info_def.text = string.Format (Load_StringFromTextDB ("txt_item_info_status_def"), load_item_DB ["def"]);
			} else {
				string def = string.Format ("{0}+{1}", load_item_DB ["def"], load_item_DB ["plus_def"]);
				m_Item_info_def.text = string.Format (Load_StringFromTextDB ("txt_item_info_status_def"), def);
			}
		}

		// 武器か防具かで変更
		string opt1_3 = string.Empty;
		string opt2_3 = string.Empty;
		// Weapons read option values from the opt*_3 columns and all other categories from opt*_2,
		// the same split Get_AllOptionFromEquips uses.
		if (load_item_DB ["categori"] == "weapon") {
			opt1_3 = "opt1_3";
			opt2_3 = "opt2_3";
		} else {
			opt1_3 = "opt1_2";
			opt2_3 = "opt2_2";
		}

		// オプション１
		if (load_item_DB ["opt1_text"] == "-") {
			m_Item_info_option1.gameObject.SetActive (false);
		} else {
			m_Item_info_option1.gameObject.SetActive (true);
			if (load_item_DB ["plus_opt1"] == "0") {
				m_Item_info_option1.text = string.Format (load_item_DB ["opt1_text"], load_item_DB [opt1_3]);
			} else {
				string opt1_3_ = string.Format ("{0}+{1}", load_item_DB [opt1_3], load_item_DB ["plus_opt1"]);
				m_Item_info_option1.text = string.Format (load_item_DB ["opt1_text"], opt1_3_);
			}
		}

		// オプション２
		if (load_item_DB ["opt2_text"] == "-") {
			m_Item_info_option2.gameObject.SetActive (false);
		} else {
			m_Item_info_option2.gameObject.SetActive (true);
			if (load_item_DB ["plus_opt2"] == "0") {
				m_Item_info_option2.text = string.Format (load_item_DB ["opt2_text"], load_item_DB [opt2_3]);
			} else {
				string opt2_3_ = string.Format ("{0}+{1}", load_item_DB [opt2_3], load_item_DB ["plus_opt2"]);
				m_Item_info_option2.text = string.Format (load_item_DB ["opt2_text"], opt2_3_);
			}
		}
	}
		
	// optに入力できる数値は0～a_s_maxまで
	public static int GetRandomStatus (int a_s_max)
	{
		// Builds the outcomes 0 to a_s_max with weights from settings "rnd_stat_prob_0" upward;
		// a_s_max 2 reads three weights. ProbCalc2 picks one value and it is turned back into an
		// int.
		string[] val = new string[a_s_max + 1];
		int[] prob = new int[a_s_max + 1];
		for (int i = 0; i <= a_s_max; i++) {
			val [i] = i.ToString ();
			prob [i] = Load_SettingDB ("rnd_stat_prob_" + i).ToInt ();
		}

		ProbCalc2 prob2 = new ProbCalc2 (val, prob);
		return prob2.GetNext ().ToInt ();
	}

	// 履歴を保存する
	public static void Save_History()
	{
		// An empty history writes nothing, leaving the previously saved array in place.
		if (Memory.Instance.History_Cook.Count <= 0)
			return;

		// The array is sized to the whole list but only the first 500 entries are copied, so any
		// slots past 500 stay null. This key is stored without encryption, unlike the others.
		string[] val = new string[Memory.Instance.History_Cook.Count];
		int idx = 0;
		foreach (string str in Memory.Instance.History_Cook) {
			if(idx < 500)
				val [idx] = str;
			idx++;
		}

		Save.SaveStringArray ("COOK_HISTORY", val);
	}

	// 履歴を読み込む
	public static void Load_History()
	{
		// Reads the unencrypted "COOK_HISTORY" array and keeps at most the first 500 entries; when
		// nothing is stored, the current list is kept.
		string[] load_arr = Load.LoadStringArray("COOK_HISTORY");
		if (load_arr == null)
			return;

		Memory.Instance.History_Cook = new List<string> ();
		for (int i = 0; i < load_arr.GetLength (0); i++) {
			if (i < 500) {
				Memory.Instance.History_Cook.Add (load_arr [i]);
			}
		}
	}

	public static bool CheckCondition(string a_condi)
	{
		// Conditions are "name=number" strings, so "lv=10" is met when User_Lv is 10 or more. A
		// string without "=" throws IndexOutOfRangeException on split_arr[1], and an unknown name
		// returns false.
		string[] split_arr = a_condi.Split ('=');
		int need = split_arr [1].ToInt ();
		switch (split_arr [0]) {
		case "login":
			if (Memory.Instance.Record_Login_Count >= need)
				return true;
			break;
		case "point":
			// The "point" condition reads the saved high score, so it needs no record loaded in
			// Memory.
			if (Load_HighScore (0).ToInt () >= need)
				return true;
			break;
		case "grade3":
			if (Memory.Instance.Record_Cook_grade_3 >= need)
				return true;
			break;
		case "grade4":
			if (Memory.Instance.Record_Cook_grade_4 >= need)
				return true;
			break;
		case "grade5":
			if (Memory.Instance.Record_Cook_grade_5 >= need)
				return true;
			break;
		case "die":
			if (Memory.Instance.Record_Battle_Kill_player >= need)
				return true;
			break;
		case "ads":
			if (Memory.Instance.Record_VideoAds_View >= need)
				return true;
			break;
		case "lv":
			if (Memory.Instance.User_Lv >= need)
				return true;
			break;
        case "backup":
                if (Memory.Instance.Record_Backup_Count >= need)
                    return true;
                break;
		}
		return false;
	}

	/// <summary>
	/// Returns the stored daily value, or 0 when it was never saved.
	/// </summary>
	public static int Load_DailyDay()
	{
		string rspStr = Load.LoadString (new SimpleAES ().Encrypt ("Daily_time"));
		if (string.IsNullOrEmpty (rspStr)) {
			return 0;
		} else {
			return new SimpleAES ().Decrypt (rspStr).ToInt ();
		}
	}

	public static string Load_DailyVer()
	{
		// With no stored version, the current setting version is returned, so a first run counts
		// as up to date.
		string curVer = Load.LoadString (new SimpleAES ().Encrypt ("Daily_Ver"));
		if (string.IsNullOrEmpty (curVer))
		{
			return Load_SettingDB ("setting_daily_event_ver");
		} else {
			return new SimpleAES ().Decrypt (curVer);
		}
	}

	public static int Load_DailyCount()
	{
		// A stored version that differs from the current setting resets the daily count to 0
		// without touching storage.
		string curVer = Load_DailyVer ();
		if(curVer != Load_SettingDB ("setting_daily_event_ver"))
			return 0;

		string rspStr = Load.LoadString (new SimpleAES ().Encrypt ("Daily_Count"));
		if (string.IsNullOrEmpty (rspStr)) {
			return 0;
		} else {
			int rspInt = new SimpleAES ().Decrypt (rspStr).ToInt ();
			// Valid counts are 0–29; a stored 30 or more reads as 0, so the count starts over.
			if (rspInt > 29)
				return 0;
			return rspInt;				
		}
	}

	public static void GameLog(string a_log)
	{
		// The timestamp uses ServerTime as year followed by two-digit month and day, a hyphen,
		// then hour:minute, for example YYYYMMDD-hh:mm.
		string c_time = string.Format ("{0}{1:D2}{2:D2}-{3:D2}:{4:D2}", 
			            ServerTime.m_DateTime.Year,
			            ServerTime.m_DateTime.Month,
			            ServerTime.m_DateTime.Day,
			            ServerTime.m_DateTime.Hour,
			            ServerTime.m_DateTime.Minute);
		// Entries are inserted at index 0, so the log runs newest first.
		Memory.Instance.GameLog.Insert (0, string.Format ("{0}/{1}", c_time, a_log));
	}
}
