/*
 * Backs up the player's progress to a Firebase Realtime Database record keyed by the user's UID,
 * reads that record's backup_state flag, restores a backup into memory and local saves, and marks
 * a backup deleted by writing "0" to the flag. Each public method stores a caller GameObject and
 * two method names, builds a Firebase reference, attaches success and failure handlers to it, and
 * starts the request as a coroutine on this component. When the request finishes, the matching
 * handler reports back through SendMessage with either the complete or the failed method name. The
 * caller and callback names live in shared fields, so one request is expected to be in flight at a
 * time. OnDisable detaches the handlers from the most recently created references.
 */
using FirebaseCSharp;
using OwlCodeExtensions;
using System.Collections.Generic;
using UnityEngine;

public class FirebaseManager : MonoBehaviour {

    /// <summary>
    /// Root reference, recreated by every public method; SetUserData listens for update events on
    /// it, while the other methods only derive child references from it.
    /// </summary>
    private Firebase firebase;
    /// <summary>
    /// Reference to the user's whole record at &lt;UID&gt;, created by GetUserData for the restore
    /// fetch.
    /// </summary>
    private Firebase frb_child;
    /// <summary>
    /// Reference to the &lt;UID&gt;/backup_state child; CheckBackupState fetches it and DelUserData
    /// writes it.
    /// </summary>
    private Firebase frb_backup_state;
    /// <summary>
    /// Object notified when the current request ends. Every reporting handler reads this, so each
    /// public method sets it before starting its request, and a later call replaces it before an
    /// earlier response arrives.
    /// </summary>
    private GameObject m_target;
    /// <summary>
    /// Name of the method invoked on m_target on success; with DontRequireReceiver, a target
    /// lacking that method is silently ignored instead of raising an error.
    /// </summary>
    private string m_method_complete;
    /// <summary>
    /// Name invoked on m_target when the request errors, the fetched data is missing, or the backup
    /// state reads "0".
    /// </summary>
    private string m_method_failed;

    /// <summary>
    /// Detaches handlers only from the references the latest calls created; the null checks cover
    /// methods that were never called, since each field stays null until its method runs.
    /// </summary>
    void OnDisable()
    {
        if (firebase != null)
        {
            firebase.OnUpdateSuccess -= SetOKHandler;
            firebase.OnUpdateFailed -= SetFailHandler;
        }
        if (frb_child != null)
        {
            frb_child.OnFetchSuccess -= GetOKHandler;
            frb_child.OnFetchFailed -= GetFailHandler;
        }
        if (frb_backup_state != null)
        {
            frb_backup_state.OnUpdateSuccess -= SetStateOKHandler;
            frb_backup_state.OnUpdateFailed -= SetStateFailHandler;
            frb_backup_state.OnFetchSuccess -= GetStateOKHandler;
            frb_backup_state.OnFetchFailed -= GetStateFailHandler;
        }
    }
    
    #region [Save to Cloud]
    /// <summary>
    /// Gathers the in-memory user state from Memory.Instance and MainSystem into nested
    /// dictionaries and sends it as one update shaped { UID: { default_data, optional list
    /// sections, cooltime_data, record_data, backup_time, gpgs_id, backup_state } }. SetOKHandler
    /// or SetFailHandler reports the outcome.
    /// </summary>
    public void SetUserData(GameObject a_target, string a_method_complete, string a_method_failed)
    {
        m_target = a_target;
        m_method_complete = a_method_complete;
        m_method_failed = a_method_failed;

        // Handlers are attached before the coroutine starts, so the response always finds them in
        // place.
        firebase = Firebase.CreateNew("YOUR_FIREBASE_DB.firebaseio.com");
        firebase.OnUpdateSuccess += SetOKHandler;
        firebase.OnUpdateFailed += SetFailHandler;

        // Top-level payload; it ends up holding a single entry, the user's UID mapped to the
        // record m.
        var frb_json = new Dictionary<string, object>();

        Dictionary<string, object> m = new Dictionary<string, object>(); // USER DEFAULT
        // USER INFO
        Dictionary<string, object> default_data = new Dictionary<string, object>();
        // Scalar profile fields. GetOKHandler matches these exact key strings when restoring, so
        // renaming a key here without renaming it there stops that field from being restored.
        default_data.Add("lv", Memory.Instance.User_Lv);
        default_data.Add("class", Memory.Instance.User_Class);
        default_data.Add("name", Memory.Instance.User_Name);
        default_data.Add("ap", Memory.Instance.User_AP);
        default_data.Add("ap_bonus", Memory.Instance.User_AP_Bonus);
        default_data.Add("money", Memory.Instance.User_Money);
        default_data.Add("star", Memory.Instance.User_Star);
        default_data.Add("exp", Memory.Instance.User_Exp);
        default_data.Add("bag1", MainSystem.Load_UserBag_Lv());
        default_data.Add("bag2", MainSystem.Load_UserBagEquip_Lv());
        default_data.Add("high_point", MainSystem.Load_HighScore(0));
        default_data.Add("high_cook", MainSystem.Load_HighScore(1));
        default_data.Add("avata", Memory.Instance.User_Avata);
        default_data.Add("equip_main", Memory.Instance.User_Equip_Main);
        default_data.Add("equip_sub", Memory.Instance.User_Equip_Sub);
        default_data.Add("equip_body", Memory.Instance.User_Equip_Body);
        default_data.Add("equip_head", Memory.Instance.User_Equip_Head);
        // The four tool levels are flattened into separate keys; the restore maps each one back
        // into User_Tool_Level under the same short name.
        default_data.Add("tool_nam", Memory.Instance.User_Tool_Level["nam"]);
        default_data.Add("tool_tui", Memory.Instance.User_Tool_Level["tui"]);
        default_data.Add("tool_oven", Memory.Instance.User_Tool_Level["oven"]);
        default_data.Add("tool_pan", Memory.Instance.User_Tool_Level["pan"]);
        default_data.Add("daily_time", MainSystem.Load_DailyDay());
        default_data.Add("daily_ver", MainSystem.Load_DailyVer());
        default_data.Add("daily_count", MainSystem.Load_DailyCount());
        // Stored as its string form; the restore writes that string through Save.SaveString under
        // an encrypted key instead of putting it back into Memory.
        default_data.Add("iap_banner", Memory.Instance.IAP_Banner.ToString());
        m.Add("default_data", default_data);

        // USER INVEN
        ShowLog("INVEN=======================");
        // Empty collections are left out of the record entirely. On restore a missing section
        // means its branch never runs, so the device's current collection of that kind is kept
        // unchanged.
        if (Memory.Instance.User_Inven.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            foreach (KeyValuePair<string, string> x in Memory.Instance.User_Inven)
            {
                ShowLog(x.Key + "#" + x.Value);
                // Each pair becomes one "key#value" string under a sequential index key: key
                // "apple" with value "3" at position 0 gives "0": "apple#3". GetOKHandler reads
                // the section back as a list and splits each entry on '#'.
                i.Add(index.ToString(), string.Format("{0}#{1}", x.Key, x.Value));
                index++;
            }
            m.Add("inven_data", i);
        }

        ShowLog("INVEN Equip=================");
        if (Memory.Instance.User_InvenEquipment.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            foreach (KeyValuePair<string, string> x in Memory.Instance.User_InvenEquipment)
            {
                ShowLog(x.Key + "#" + x.Value);
                i.Add(index.ToString(), string.Format("{0}#{1}", x.Key, x.Value));
                index++;
            }
            m.Add("inven_equip_data", i);
        }

        // USER DOGAM
        ShowLog("Dogam_Mate===================");
        if (Memory.Instance.User_Dogam_Mate.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            // Repeats are skipped and index advances only on an add, so index keys stay
            // contiguous: ["a","b","a","c"] packs as "0":"a", "1":"b", "2":"c".
            foreach (string x in Memory.Instance.User_Dogam_Mate)
            {
                ShowLog(x);
                if (!i.ContainsValue(x))
                {
                    i.Add(index.ToString(), x);
                    index++;
                }
            }
            m.Add("dogam_mate_data", i);
        }

        ShowLog("Dogam_Monster===================");
        if (Memory.Instance.User_Dogam_Monster.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            foreach (string x in Memory.Instance.User_Dogam_Monster)
            {
                ShowLog(x);
                if (!i.ContainsValue(x))
                {
                    i.Add(index.ToString(), x);
                    index++;
                }
            }
            m.Add("dogam_mob_data", i);
        }

        // USER CREATE
        ShowLog("ShopCreateList===================");
        // Same de-duplicating, contiguous-index packing as the Dogam lists above.
        if (Memory.Instance.User_ShopCreateList.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            foreach (string x in Memory.Instance.User_ShopCreateList)
            {
                ShowLog(x);
                if (!i.ContainsValue(x))
                {
                    i.Add(index.ToString(), x);
                    index++;
                }
            }
            m.Add("create_data", i);
        }

        ShowLog("FieldBox=====================");
        if (Memory.Instance.User_FieldBox.Count > 0)
        {
            Dictionary<string, object> i = new Dictionary<string, object>();
            int index = 0;
            foreach (string x in Memory.Instance.User_FieldBox)
            {
                ShowLog(x);
                if (!i.ContainsValue(x))
                {
                    i.Add(index.ToString(), x);
                    index++;
                }
            }
            m.Add("fieldbox_data", i);
        }

        // USER COOLTIME
        Dictionary<string, object> cooltime_data = new Dictionary<string, object>();
        // Each cooldown is read by its MainSystem save key and stored under a short name; the
        // restore maps each short name back to the same save key, parsing the first four as double
        // and passing ap_charge on as a string.
        cooltime_data.Add("ad_field", MainSystem.Load_CoolTime("AD_TIME_FIELD"));
        cooltime_data.Add("ad_dorong", MainSystem.Load_CoolTime("AD_TIME_DORONG"));
        cooltime_data.Add("ad_store", MainSystem.Load_CoolTime("AD_TIME_STORE"));
        cooltime_data.Add("class_up", MainSystem.Load_CoolTime("COOL_TIME_ClassUp"));
        cooltime_data.Add("ap_charge", MainSystem.Load_AP_Time());
        m.Add("cooltime_data", cooltime_data);

        // USER RECORD
        Dictionary<string, object> record_data = new Dictionary<string, object>();
        record_data.Add("record_firstlogin", Memory.Instance.Record_First_Login);
        record_data.Add("record_logincount", Memory.Instance.Record_Login_Count);
        //DAMAGE
        record_data.Add("record_bestdmg", Memory.Instance.Record_Best_DMG);
        record_data.Add("record_bestmonster", Memory.Instance.Record_Best_DMG_Monster);
        //BATTLE
        record_data.Add("record_killmonster", Memory.Instance.Record_Battle_Kill_monster);
        record_data.Add("record_killboss", Memory.Instance.Record_Battle_Kill_boss);
        record_data.Add("record_killplayer", Memory.Instance.Record_Battle_Kill_player);
        //FIELD
        record_data.Add("record_fielditem", Memory.Instance.Record_Field_Get_Item);
        //COOK
        record_data.Add("record_cookcount", Memory.Instance.Record_Cook_Count);
        record_data.Add("record_cookgrade1", Memory.Instance.Record_Cook_grade_1);
        record_data.Add("record_cookgrade2", Memory.Instance.Record_Cook_grade_2);
        record_data.Add("record_cookgrade3", Memory.Instance.Record_Cook_grade_3);
        record_data.Add("record_cookgrade4", Memory.Instance.Record_Cook_grade_4);
        record_data.Add("record_cookgrade5", Memory.Instance.Record_Cook_grade_5);
        //CREATE
        record_data.Add("record_createmain", Memory.Instance.Record_Create_main);
        record_data.Add("record_createsub", Memory.Instance.Record_Create_sub);
        record_data.Add("record_createhead", Memory.Instance.Record_Create_head);
        record_data.Add("record_createbody", Memory.Instance.Record_Create_body);
        //ETC
        record_data.Add("record_videoads", Memory.Instance.Record_VideoAds_View);
        // The counter is raised in memory before the upload starts, so the uploaded
        // record_backupcnt includes this backup; the in-memory value stays raised even if the
        // update then fails.
        Memory.Instance.Record_Backup_Count += 1;
        ShowLog("record_backupcnt " + Memory.Instance.Record_Backup_Count);
        record_data.Add("record_backupcnt", Memory.Instance.Record_Backup_Count);
        m.Add("record_data", record_data);

        // Timestamp from ServerTime in its ToString form; the restore passes this string unchanged
        // to MainSystem.Save_BackupTime.
        m.Add("backup_time", ServerTime.m_DateTime.ToString());
        m.Add("gpgs_id", Memory.Instance.User_PID);
        // Marks the backup as present. DelUserData overwrites this with "0", and both
        // CheckBackupState and GetUserData treat "0" as no usable backup.
        m.Add("backup_state", "1");
        // The whole record sits under the user's UID, the same key the fetch and delete paths
        // build their child references from.
        frb_json.Add(Memory.Instance.User_UID, m);

        // ToCoroutine wraps the library's UpdateValue call with the payload; the result arrives
        // later through SetOKHandler or SetFailHandler.
        StartCoroutine(Firebase.ToCoroutine(firebase.UpdateValue, frb_json));
    }
    #endregion
    #region [Check State]
    /// <summary>
    /// Fetches only the backup_state child to learn whether a usable backup exists without
    /// downloading the record; GetStateOKHandler or GetStateFailHandler reports the result.
    /// </summary>
    public void CheckBackupState(GameObject a_target, string a_method_complete, string a_method_failed)
    {
        m_target = a_target;
        m_method_complete = a_method_complete;
        m_method_failed = a_method_failed;

        firebase = Firebase.CreateNew("YOUR_FIREBASE_DB.firebaseio.com");
        // Path is <UID>/backup_state, the node SetUserData writes "1" to and DelUserData writes
        // "0" to.
        frb_backup_state = firebase.Child(Memory.Instance.User_UID).Child("backup_state");
        frb_backup_state.OnFetchSuccess += GetStateOKHandler;
        frb_backup_state.OnFetchFailed += GetStateFailHandler;

        StartCoroutine(Firebase.ToCoroutine(frb_backup_state.GetValue));
    }
    #endregion
    #region [Save to Local]
    /// <summary>
    /// Fetches the user's whole record; GetOKHandler then writes it into Memory.Instance and local
    /// saves, replacing the device's progress.
    /// </summary>
    public void GetUserData(GameObject a_target, string a_method_complete, string a_method_failed)
    {
        m_target = a_target;
        m_method_complete = a_method_complete;
        m_method_failed = a_method_failed;

        firebase = Firebase.CreateNew("YOUR_FIREBASE_DB.firebaseio.com");
        frb_child = firebase.Child(Memory.Instance.User_UID);
        frb_child.OnFetchSuccess += GetOKHandler;
        frb_child.OnFetchFailed += GetFailHandler;

        // GetValue takes no payload, so ToCoroutine is given only the method.
        StartCoroutine(Firebase.ToCoroutine(frb_child.GetValue));
    }
    #endregion
    #region [Delete Data]
    /// <summary>
    /// Deletes by flagging: overwrites &lt;UID&gt;/backup_state with "0" and leaves the rest of the
    /// record on the server, which is why both readers check for "0".
    /// </summary>
    public void DelUserData(GameObject a_target, string a_method_complete, string a_method_failed)
    {
        ShowLog("DelUserData!");

        m_target = a_target;
        m_method_complete = a_method_complete;
        m_method_failed = a_method_failed;

        firebase = Firebase.CreateNew("YOUR_FIREBASE_DB.firebaseio.com");
        frb_backup_state = firebase.Child(Memory.Instance.User_UID).Child("backup_state");
        ShowLog(frb_backup_state.ToString());

        frb_backup_state.OnUpdateSuccess += SetStateOKHandler;
        frb_backup_state.OnUpdateFailed += SetStateFailHandler;

        // A string "0", matching the string "1" SetUserData writes, so the ToString comparisons on
        // the reading side see "0".
        object json = "0";
        StartCoroutine(Firebase.ToCoroutine(frb_backup_state.SetValue, json));
    }

    /// <summary>
    /// Success of DelUserData's write to backup_state; reports the complete method.
    /// </summary>
    private void SetStateOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        ShowLog("[OK] Set from key: <" + sender.FullKey + ">");
        m_target.SendMessage(m_method_complete, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Failure of DelUserData's write; the flag keeps its previous value and the failed method is
    /// reported.
    /// </summary>
    private void SetStateFailHandler(Firebase sender, FirebaseError err)
    {
        ShowLog("[ERR] Set from key: <" + sender.FullKey + ">, " + err.Message + " (" + err.ErrorCode + ")");
        m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
    }
    #endregion

    /// <summary>
    /// Interprets the fetched backup_state: a missing node or a value of "0" reports failed,
    /// anything else reports complete. After SetUserData the node holds "1" and gives complete;
    /// after DelUserData it holds "0" and gives failed.
    /// </summary>
    private void GetStateOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        ShowLog("[OK] Get from key: <" + sender.FullKey + ">");
        ShowLog("[OK] Raw Json: " + snapshot.RawJson);

        // The literal "null" is the JSON text the database returns for a path that does not exist,
        // so a user who never backed up lands here.
        if (snapshot.RawJson == null || snapshot.RawJson == "null" || snapshot.RawJson == string.Empty)
        {
            m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
            return;
        }

        // Compared through ToString, so both a stored string "0" and an integer 0 count as a
        // deleted backup.
        if (snapshot.RawValue.ToString() == "0")
        {
            ShowLog("Backup State is 0!");
            m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
            return;
        }

        m_target.SendMessage(m_method_complete, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Network or server error on the state fetch; it is reported the same way as an absent or
    /// deleted backup, so the caller cannot tell them apart.
    /// </summary>
    private void GetStateFailHandler(Firebase sender, FirebaseError err)
    {
        ShowLog("[ERR] Get from key: <" + sender.FullKey + ">,  " + err.Message + " (" + err.ErrorCode + ")");
        m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Restores a full backup: rejects a missing record, rejects a record whose backup_state is
    /// "0", then applies each top-level section to the matching in-memory fields, persists
    /// everything locally, and reports complete.
    /// </summary>
    private void GetOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        ShowLog("[OK] Get from key: <" + sender.FullKey + ">");
        ShowLog("[OK] Raw Json: " + snapshot.RawJson);

        // Same missing-record test as GetStateOKHandler; here it returns before anything in memory
        // or local storage is touched.
        if (snapshot.RawJson == null || snapshot.RawJson == "null" || snapshot.RawJson == string.Empty)
        {
            m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
            return;
        }

        // m maps each top-level key to its parsed value; keyed sections are cast below to
        // Dictionary<string, object>, and the index-keyed sections SetUserData packed are read
        // back as List<object>.
        var m = snapshot.Value<Dictionary<string, object>>();
        var keys = snapshot.Keys;

        if (keys != null)
        {
            // This check is a full pass finished before any section is applied, so a deleted
            // backup changes no local state; folding it into the loop below would let sections
            // that come before backup_state be applied first.
            foreach (var key in keys)
            {
                if (key == "backup_state" && m[key].ToString() == "0")
                {
                    m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
                    return;
                }
            }

            // Keys without a branch in this chain, such as gpgs_id and backup_state, are ignored.
            foreach (var key in keys)
            {
                // TIME
                if (key == "backup_time")
                {
                    MainSystem.Save_BackupTime(m[key].ToString());
                }

                // DEFAULT DATA
                else if (key == "default_data")
                {
                    ShowLog("Load User Default Data");

                    var my_data = (Dictionary<string, object>)m[key];
                    // Each entry is matched against the key names SetUserData writes; unknown keys
                    // are skipped, and keys absent from the backup leave the current value in
                    // place.
                    foreach (var key1 in my_data)
                    {
                        ShowLog(key1.Key + " / " + key1.Value);
                        if (key1.Key == "lv")
                            Memory.Instance.User_Lv = key1.Value.ToString().ToInt();
                        if (key1.Key == "class")
                            Memory.Instance.User_Class = key1.Value.ToString().ToInt();
                        if (key1.Key == "name")
                            Memory.Instance.User_Name = key1.Value.ToString();
                        if (key1.Key == "ap")
                            Memory.Instance.User_AP = key1.Value.ToString().ToInt();
                        if (key1.Key == "ap_bonus")
                            Memory.Instance.User_AP_Bonus = key1.Value.ToString().ToInt();
                        if (key1.Key == "money")
                            Memory.Instance.User_Money = key1.Value.ToString().ToInt();
                        if (key1.Key == "star")
                            Memory.Instance.User_Star = key1.Value.ToString().ToInt();
                        if (key1.Key == "exp")
                            Memory.Instance.User_Exp = key1.Value.ToString().ToInt();
                        if (key1.Key == "bag1")
                            MainSystem.Save_UserBag_Lv(key1.Value.ToString());
                        if (key1.Key == "bag2")
                            MainSystem.Save_UserBagEquip_Lv(key1.Value.ToString());
                        if (key1.Key == "high_point")
                            MainSystem.Save_HighScore(0, key1.Value.ToString());
                        if (key1.Key == "high_cook")
                            MainSystem.Save_HighScore(1, key1.Value.ToString());
                        if (key1.Key == "avata")
                            Memory.Instance.User_Avata = key1.Value.ToString();
                        if (key1.Key == "equip_main")
                            Memory.Instance.User_Equip_Main = key1.Value.ToString();
                        if (key1.Key == "equip_sub")
                            Memory.Instance.User_Equip_Sub = key1.Value.ToString();
                        if (key1.Key == "equip_body")
                            Memory.Instance.User_Equip_Body = key1.Value.ToString();
                        if (key1.Key == "equip_head")
                            Memory.Instance.User_Equip_Head = key1.Value.ToString();
                        //TOOL
                        if (key1.Key == "tool_nam")
                            Memory.Instance.User_Tool_Level["nam"] = key1.Value.ToString().ToInt();
                        if (key1.Key == "tool_tui")
                            Memory.Instance.User_Tool_Level["tui"] = key1.Value.ToString().ToInt();
                        if (key1.Key == "tool_oven")
                            Memory.Instance.User_Tool_Level["oven"] = key1.Value.ToString().ToInt();
                        if (key1.Key == "tool_pan")
                            Memory.Instance.User_Tool_Level["pan"] = key1.Value.ToString().ToInt();
                        // The daily values bypass Memory and MainSystem: both the key name and the
                        // value are passed through SimpleAES.Encrypt and stored with
                        // Save.SaveString.
                        if (key1.Key == "daily_time")
                            Save.SaveString(new SimpleAES().Encrypt("Daily_time"), new SimpleAES().Encrypt(key1.Value.ToString()));
                        if (key1.Key == "daily_ver")
                            Save.SaveString(new SimpleAES().Encrypt("Daily_Ver"), new SimpleAES().Encrypt(key1.Value.ToString()));
                        if (key1.Key == "daily_count")
                            Save.SaveString(new SimpleAES().Encrypt("Daily_Count"), new SimpleAES().Encrypt(key1.Value.ToString()));
                        if (key1.Key == "iap_banner")
                            Save.SaveString(new SimpleAES().Encrypt("IAP_DELETE_ADS"), new SimpleAES().Encrypt(key1.Value.ToString()));
                    }
                }

                // INVEN DATA
                else if (key == "inven_data")
                {
                    ShowLog("Load User Inven Data");

                    // A new dictionary is created before filling, so the restored inventory
                    // replaces the local one rather than merging with it.
                    Memory.Instance.User_Inven = new Dictionary<string, string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        // Reverses the "key#value" packing from SetUserData: "apple#3" splits into
                        // "apple" and "3".
                        string[] parseValue = item.ToString().Split('#');
                        ShowLog(item.ToString() + " / " + parseValue[0] + " # " + parseValue[1]);
                        Memory.Instance.User_Inven.Add(parseValue[0], parseValue[1]);
                    }
                }
                else if (key == "inven_equip_data")
                {
                    ShowLog("Load User Inven-Equip Data");

                    // Same replace-and-split restore as the inventory, for equipment.
                    Memory.Instance.User_InvenEquipment = new Dictionary<string, string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        string[] parseValue = item.ToString().Split('#');
                        ShowLog(item.ToString() + " / " + parseValue[0] + " # " + parseValue[1]);
                        Memory.Instance.User_InvenEquipment.Add(parseValue[0], parseValue[1]);
                    }
                }

                // DOGAM DATA
                else if (key == "dogam_mate_data")
                {
                    ShowLog("Load Dogam-Material");
                    // The list is rebuilt from scratch, and the Contains check keeps each entry
                    // once even if the stored list repeats one.
                    Memory.Instance.User_Dogam_Mate = new List<string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        ShowLog(item.ToString());
                        if (!Memory.Instance.User_Dogam_Mate.Contains(item.ToString()))
                            Memory.Instance.User_Dogam_Mate.Add(item.ToString());
                    }
                }
                else if (key == "dogam_mob_data")
                {
                    ShowLog("Load Dogam-Monster");
                    Memory.Instance.User_Dogam_Monster = new List<string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        ShowLog(item.ToString());
                        if (!Memory.Instance.User_Dogam_Monster.Contains(item.ToString()))
                            Memory.Instance.User_Dogam_Monster.Add(item.ToString());
                    }
                }

                // CREATE DATA
                else if (key == "create_data")
                {
                    ShowLog("Load Shop Create");
                    // Same de-duplicating rebuild as the Dogam lists.
                    Memory.Instance.User_ShopCreateList = new List<string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        ShowLog(item.ToString());
                        if (!Memory.Instance.User_ShopCreateList.Contains(item.ToString()))
                            Memory.Instance.User_ShopCreateList.Add(item.ToString());
                    }
                }
                else if (key == "fieldbox_data")
                {
                    ShowLog("Load Field Box");
                    Memory.Instance.User_FieldBox = new List<string>();
                    foreach (var item in (List<object>)m[key])
                    {
                        ShowLog(item.ToString());
                        if (!Memory.Instance.User_FieldBox.Contains(item.ToString()))
                            Memory.Instance.User_FieldBox.Add(item.ToString());
                    }
                }

                // COOLTIME DATA
                else if (key == "cooltime_data")
                {
                    ShowLog("Load CoolTime Data");

                    var mycooltimedata = (Dictionary<string, object>)m[key];
                    foreach (var key1 in mycooltimedata)
                    {
                        ShowLog(key1.Key + " / " + key1.Value);
                        if (key1.Key == "ad_field")
                            MainSystem.Save_CoolTime("AD_TIME_FIELD", key1.Value.ToString().ToDouble());
                        if (key1.Key == "ad_dorong")
                            MainSystem.Save_CoolTime("AD_TIME_DORONG", key1.Value.ToString().ToDouble());
                        if (key1.Key == "ad_store")
                            MainSystem.Save_CoolTime("AD_TIME_STORE", key1.Value.ToString().ToDouble());
                        if (key1.Key == "class_up")
                            MainSystem.Save_CoolTime("COOL_TIME_ClassUp", key1.Value.ToString().ToDouble());
                        if (key1.Key == "ap_charge")
                            MainSystem.Save_AP_Time(key1.Value.ToString());
                    }
                }

                // RECORD DATA
                else if (key == "record_data")
                {
                    ShowLog("Load Record Data");

                    // Record counters are matched by the record_* names SetUserData writes; names
                    // not present in the backup leave the in-memory counter unchanged.
                    var my_data = (Dictionary<string, object>)m[key];
                    foreach (var key1 in my_data)
                    {
                        ShowLog(key1.Key + " / " + key1.Value);
                        //FIRST LOGIN
                        if (key1.Key == "record_firstlogin")
                            Memory.Instance.Record_First_Login = key1.Value.ToString();
                        if (key1.Key == "record_logincount")
                            Memory.Instance.Record_Login_Count = key1.Value.ToString().ToInt();
                        //DAMAGE
                        if (key1.Key == "record_bestdmg")
                            Memory.Instance.Record_Best_DMG = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_bestmonster")
                            Memory.Instance.Record_Best_DMG_Monster = key1.Value.ToString();
                        //BATTLE
                        if (key1.Key == "record_killmonster")
                            Memory.Instance.Record_Battle_Kill_monster = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_killboss")
                            Memory.Instance.Record_Battle_Kill_boss = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_killplayer")
                            Memory.Instance.Record_Battle_Kill_player = key1.Value.ToString().ToInt();
                        //FIELD
                        if (key1.Key == "record_fielditem")
                            Memory.Instance.Record_Field_Get_Item = key1.Value.ToString().ToInt();
                        //COOK
                        if (key1.Key == "record_cookcount")
                            Memory.Instance.Record_Cook_Count = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_cookgrade1")
                            Memory.Instance.Record_Cook_grade_1 = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_cookgrade2")
                            Memory.Instance.Record_Cook_grade_2 = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_cookgrade3")
                            Memory.Instance.Record_Cook_grade_3 = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_cookgrade4")
                            Memory.Instance.Record_Cook_grade_4 = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_cookgrade5")
                            Memory.Instance.Record_Cook_grade_5 = key1.Value.ToString().ToInt();
                        //CREATE
                        if (key1.Key == "record_createmain")
                            Memory.Instance.Record_Create_main = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_createsub")
                            Memory.Instance.Record_Create_sub = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_createhead")
                            Memory.Instance.Record_Create_head = key1.Value.ToString().ToInt();
                        if (key1.Key == "record_createbody")
                            Memory.Instance.Record_Create_body = key1.Value.ToString().ToInt();
                        //ETC
                        if (key1.Key == "record_videoads")
                            Memory.Instance.Record_VideoAds_View = key1.Value.ToString().ToInt();
                        // Restores the counter SetUserData raised before uploading, so the next
                        // backup continues counting from the restored value.
                        if (key1.Key == "record_backupcnt")
                            Memory.Instance.Record_Backup_Count = key1.Value.ToString().ToInt();
                    }
                }
            }
        }

        // Persistence runs after every section is applied, and also when the snapshot has no keys,
        // so the local saves take whatever state memory holds at this point.
        MainSystem.Save_UserDataToLocal();
        MainSystem.Save_UserInvenToLocal();
        MainSystem.Save_CreateShopList();
        MainSystem.Save_FieldBox();
        MainSystem.Save_DogamToLocal("mate");
        MainSystem.Save_DogamToLocal("monster");

        MainSystem.SaveRecord(null);

        // All six tutorial flags are set to true, so a restored device has them marked as
        // completed.
        Save.SaveBool("TUTORIAL_tuto_1", true);
        Save.SaveBool("TUTORIAL_tuto_2", true);
        Save.SaveBool("TUTORIAL_tuto_3", true);
        Save.SaveBool("TUTORIAL_tuto_4", true);
        Save.SaveBool("TUTORIAL_tuto_5", true);
        Save.SaveBool("TUTORIAL_tuto_6", true);

        // Reached only after the restore and local saves finish.
        m_target.SendMessage(m_method_complete, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Network or server error on the full fetch; nothing has been applied locally at this point.
    /// </summary>
    private void GetFailHandler(Firebase sender, FirebaseError err)
    {
        ShowLog("[ERR] Get from key: <" + sender.FullKey + ">,  " + err.Message + " (" + err.ErrorCode + ")");
        m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reports the outcome of SetUserData's update on the root reference.
    /// </summary>
    private void SetOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        ShowLog("[OK] Set from key: <" + sender.FullKey + ">");
        m_target.SendMessage(m_method_complete, SendMessageOptions.DontRequireReceiver);
    }
    
    private void SetFailHandler(Firebase sender, FirebaseError err)
    {
        ShowLog("[ERR] Set from key: <" + sender.FullKey + ">, " + err.Message + " (" + err.ErrorCode + ")");
        m_target.SendMessage(m_method_failed, SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Only logs; unlike the other handlers it sends no message to m_target.
    /// </summary>
    private void DelOKHandler(Firebase sender, DataSnapshot snapshot)
    {
        ShowLog("[OK] Del from key: <" + sender.FullKey + ">");
    }
    
    private void DelFailHandler(Firebase sender, FirebaseError err)
    {
        ShowLog("[ERR] Del from key: <" + sender.FullKey + ">, " + err.Message + " (" + err.ErrorCode + ")");
    }

    /// <summary>
    /// Body is empty, so every diagnostic string built in this class is discarded; this single
    /// method is where those strings would be routed to a log.
    /// </summary>
    private void ShowLog(string a_str)
    {
    }
}
