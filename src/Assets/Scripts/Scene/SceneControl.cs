/*
 * Acts as a static registry and factory for UI windows. A SceneControl's Awake copies the window
 * prefabs assigned in its inspector into a static dictionary keyed by string. Every static Show
 * method then instantiates the prefab under its key and hands its arguments to the window's own
 * script. The dictionary, the event list and the level-up effect are static, so they outlive the
 * scene object and are shared by every caller, and an Awake must have run before any Show call.
 * Many Show methods look up the clone's name to keep a single copy open, while the rest add a new
 * copy on each call.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneControl : MonoBehaviour {
	
	/// <summary>
	/// Window prefabs assigned in the inspector. Only Awake reads them, copying each into
	/// set_obj_List, so reassigning a field at runtime does not change what a Show call creates.
	/// </summary>
	public GameObject m_obj_RegistPlayer;
	public GameObject m_obj_NotificateWindow;
	public GameObject m_obj_AlertWindow;
	public GameObject m_obj_ConfrimWindow;
	public GameObject m_obj_CongratulationWindow;
	public GameObject m_obj_ItemInfoWindow;
	public GameObject m_obj_StoreWindow;
	public GameObject m_obj_ClassUpWindow;
	public GameObject m_obj_LatterList;
	public GameObject m_obj_DMG;
	public GameObject m_obj_EquipWindow;
	public GameObject m_obj_InvenWindow;
	public GameObject m_obj_CookWindow;
	public GameObject m_obj_Shop;
	public GameObject m_obj_Hair;
	public GameObject m_obj_Mart;
	public GameObject m_obj_FieldList;
	public GameObject m_obj_FieldResult;
	public GameObject m_obj_CookResult;
	public GameObject m_obj_CookUpgrade;
	public GameObject m_obj_Collection;
	public GameObject m_obj_Option;
	public GameObject m_obj_Record;
	public GameObject m_obj_History;
	public GameObject m_obj_Menu;
	public GameObject m_obj_Mail;
	public GameObject m_obj_Tuto;
	public GameObject m_obj_Dorong;
	public GameObject m_obj_Dogam;
	public GameObject m_obj_NpcTalkWindow;
	public GameObject m_obj_Staff;
	public GameObject m_obj_Review;
	public script_fx_levelup m_script_Levelup;
	/// <summary>
	/// Static copy of the inspector's level-up script, so FxLevelUp works without an instance.
	/// Awake only overwrites it with a non-null value, so a scene whose SceneControl has none keeps
	/// the one captured earlier.
	/// </summary>
	static script_fx_levelup m_fx_LevelUP;

	public GameObject m_obj_SnsShare;
	public GameObject m_obj_Connect;
	public GameObject m_obj_Quit;


	/// <summary>
	/// Prefab registry filled by StartInitialized. Once a key exists, later registrations under it
	/// are ignored, and an unassigned inspector field is stored as null. Show methods index it
	/// directly, so a key that was never registered throws KeyNotFoundException.
	/// </summary>
	static Dictionary<string, GameObject> set_obj_List = new Dictionary<string, GameObject>();

	/// <summary>
	/// Prefabs for ShowEvent, addressed by position. Unlike the registry, it is replaced as a whole
	/// by each EventInitialized call.
	/// </summary>
	static List<GameObject> set_event_List = new List<GameObject>();

	/// <summary>
	/// Inspector-assigned event prefabs, whose order defines the ids ShowEvent accepts; for
	/// example, the third element is id 2.
	/// </summary>
	public GameObject[] m_events = new GameObject[]{};

	/// <summary>
	/// The level-up script is captured first, then every window prefab is registered, then the
	/// event list is rebuilt. Scene objects run Awake before their Start, so windows opened from
	/// Start methods find their prefabs already registered.
	/// </summary>
	void Awake(){
		if( m_script_Levelup != null){
			m_fx_LevelUP = m_script_Levelup;
		}

		StartInitialized("m_obj_RegistPlayer", m_obj_RegistPlayer);
		StartInitialized("m_obj_NotificateWindow", m_obj_NotificateWindow);
		StartInitialized("m_obj_AlertWindow", m_obj_AlertWindow);
		StartInitialized("m_obj_ConfrimWindow", m_obj_ConfrimWindow);
		StartInitialized("m_obj_CongratulationWindow", m_obj_CongratulationWindow);
		StartInitialized("m_obj_ItemInfoWindow", m_obj_ItemInfoWindow);
		StartInitialized("m_obj_StoreWindow", m_obj_StoreWindow);
		StartInitialized("m_obj_ClassUpWindow", m_obj_ClassUpWindow);
		StartInitialized("m_obj_LatterList", m_obj_LatterList);
		StartInitialized("m_obj_DMG", m_obj_DMG);
		StartInitialized("m_obj_EquipWindow", m_obj_EquipWindow);
		StartInitialized("m_obj_InvenWindow", m_obj_InvenWindow);
		StartInitialized("m_obj_CookWindow", m_obj_CookWindow);
		StartInitialized("m_obj_CookUpgrade", m_obj_CookUpgrade);
		StartInitialized("m_obj_Shop", m_obj_Shop);
		StartInitialized("m_obj_Hair", m_obj_Hair);
		StartInitialized("m_obj_Mart", m_obj_Mart);
		StartInitialized("m_obj_FieldList", m_obj_FieldList);
		StartInitialized("m_obj_FieldResult", m_obj_FieldResult);
		StartInitialized("m_obj_CookResult", m_obj_CookResult);
		StartInitialized("m_obj_Collection", m_obj_Collection);
		StartInitialized("m_obj_Option", m_obj_Option);
		StartInitialized("m_obj_Record", m_obj_Record);
		StartInitialized("m_obj_History", m_obj_History);
		// The menu prefab is stored under m_obj_MenuPanel rather than under its field name, and
		// ShowMenuPanel looks it up by that key.
		StartInitialized("m_obj_MenuPanel", m_obj_Menu);
		StartInitialized("m_obj_Mail", m_obj_Mail);
		StartInitialized("m_obj_SnsShare", m_obj_SnsShare);
		StartInitialized("m_obj_Connect", m_obj_Connect);
		StartInitialized("m_obj_Dorong", m_obj_Dorong);
		StartInitialized("m_obj_Dogam", m_obj_Dogam);
		StartInitialized("m_obj_Tuto", m_obj_Tuto);
		StartInitialized("m_obj_NpcTalkWindow", m_obj_NpcTalkWindow);
		StartInitialized("m_obj_Staff", m_obj_Staff);
		StartInitialized("m_obj_Quit", m_obj_Quit);
		StartInitialized("m_obj_Review", m_obj_Review);

		EventInitialized(m_events);
	}

	/// <summary>
	/// Adds only if the key is absent, so a second call with the same key keeps the first prefab.
	/// This is why a later scene's SceneControl leaves earlier entries in place.
	/// </summary>
	public static void StartInitialized(string a_key, GameObject a_obj){
		if(!set_obj_List.ContainsKey(a_key)){
			set_obj_List.Add(a_key, a_obj);
		}
	}

	/// <summary>
	/// Clears the list and then copies each element in order, so the list mirrors the most recent
	/// array. An empty array leaves ShowEvent with no valid ids.
	/// </summary>
	public static void EventInitialized(GameObject[] a_event){
		set_event_List.Clear();
		for (int i = 0; i < a_event.GetLength(0); ++i) {
			set_event_List.Add(a_event[i]);
		}
	}
	/// <summary>
	/// Forwards to the captured level-up script, which requires that some Awake with a non-null
	/// m_script_Levelup has already run.
	/// </summary>
	public static void FxLevelUp(bool a_reward = true){
		m_fx_LevelUP.ShowLevelUP(a_reward);
	}
	public static void ShowReview(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Review(Clone)")){
			// Unlike most windows here, no setup method is called on the new copy.
			Instantiate(set_obj_List["m_obj_Review"], new Vector3(0, 2000, 0), Quaternion.identity);
		}
	}
	public static void ShowQuit(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Exit(Clone)")){
			// Quit spawns at x -2000 instead of 0; the SNS share, NPC talk and staff panels use
			// the same offset.
			Instantiate(set_obj_List["m_obj_Quit"], new Vector3(-2000, 2000, 0), Quaternion.identity);
		}
	}
	public static void ShowDogam(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_CollectionBook(Clone)")){
			GameObject tempWindow = Instantiate(set_obj_List["m_obj_Dogam"], new Vector3(0, 2000, 0), Quaternion.identity);
			// Instantiate runs the copy's Awake before returning if the copy is active, so this
			// setup call comes after Awake but before the copy's Start.
			tempWindow.GetComponent<script_obj_collectionbook>().ShowWindow();
		}
	}
	/// <summary>
	/// a_target and a_method, both null by default, are passed on to the registration window
	/// unchanged.
	/// </summary>
	public static void ShowRegistPlayer(GameObject a_target = null, string a_method = null){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Regist_Player(Clone)")){
			GameObject tempWindow = Instantiate(set_obj_List["m_obj_RegistPlayer"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempWindow.GetComponent<script_obj_RegistPlayer>().ShowRegist(a_target, a_method);
		}
	}
	/// <summary>
	/// There is no single-copy check, so each call adds another notification. a_type_id and a_time
	/// (1 by default) go straight to the window's ShowWindow.
	/// </summary>
	public static void ShowNotificate(string a_str_id, bool a_type_id = true, float a_time = 1){
		// obj_Notificate Instance
		GameObject tempNotificate = Instantiate(set_obj_List["m_obj_NotificateWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_WindowNotificate tempScript = tempNotificate.GetComponent<script_obj_WindowNotificate>();
		tempScript.ShowWindow(a_str_id, a_type_id, a_time);
	}

	/// <summary>
	/// Not guarded by Find, so repeated calls stack alert windows. ShowAlert sends ids to
	/// ShowWindow, while ShowAlert_String sends text to ShowWindow_String with the same prefab.
	/// </summary>
	public static void ShowAlert(string a_str_id, string a_btn_id, GameObject a_send_obj = null, string a_method_confirm = null){
		// obj_Object Instance
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_AlertWindow"], new Vector3(0, 2000, 0), Quaternion.identity);

		script_obj_WindowAlert tempScript = tempWindow.GetComponent<script_obj_WindowAlert>();
		tempScript.ShowWindow(a_str_id, a_btn_id, a_send_obj, a_method_confirm);
	}

	public static void ShowAlert_String(string a_str, string a_btn, GameObject a_send_obj = null, string a_method_confirm = null){
		// obj_Object Instance
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_AlertWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowAlert tempScript = tempWindow.GetComponent<script_obj_WindowAlert>();
		tempScript.ShowWindow_String(a_str, a_btn, a_send_obj, a_method_confirm);
	}

	/// <summary>
	/// When a_input_msg is set, a_str_id is ignored: the message is shown as given, and the button
	/// text is fetched through MainSystem.Load_StringFromTextDB from a_btn_id. Otherwise both ids
	/// go to ShowWindow with no target object or method. Both branches drive the alert script on
	/// the congratulation prefab.
	/// </summary>
	public static void ShowCongratulation(string a_str_id, string a_btn_id, string a_input_msg = null){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_CongratulationWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		if(a_input_msg != null){
			tempWindow.GetComponent<script_obj_WindowAlert>().ShowMsgWindow(a_input_msg, MainSystem.Load_StringFromTextDB(a_btn_id));
		} else {
			tempWindow.GetComponent<script_obj_WindowAlert>().ShowWindow(a_str_id, a_btn_id, null, null);
		}
	}

	/// <summary>
	/// Uses the same alert prefab as ShowAlert, but a_str and a_btn_str go to ShowMsgWindow with no
	/// object or method to notify.
	/// </summary>
	public static void ShowMsg(string a_str, string a_btn_str){
		// obj_Object Instance
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_AlertWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		tempWindow.GetComponent<script_obj_WindowAlert>().ShowMsgWindow(a_str, a_btn_str);
	}

	/// <summary>
	/// The confirm variants share one prefab, and none checks for an open copy. They differ only in
	/// which script method receives the arguments: ShowWindow, ShowWindow_String, ShowWindowString,
	/// ShowWindow_Coast or ShowWindow_Coast_String.
	/// </summary>
	public static void ShowConfirm(string a_str_id, string a_btn_A_id, string a_btn_B_id, GameObject a_send_obj, string a_method_confirm, string a_method_cancel){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_ConfrimWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowConfrim tempScript = tempWindow.GetComponent<script_obj_WindowConfrim>();
		tempScript.ShowWindow(a_str_id, a_btn_A_id, a_btn_B_id, a_send_obj, a_method_confirm, a_method_cancel);
	}

	public static void ShowConfirm_String(string a_str, string a_btn_A, string a_btn_B, GameObject a_send_obj, string a_method_confirm, string a_method_cancel){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_ConfrimWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowConfrim tempScript = tempWindow.GetComponent<script_obj_WindowConfrim>();
		tempScript.ShowWindow_String(a_str, a_btn_A, a_btn_B, a_send_obj, a_method_confirm, a_method_cancel);
	}

	public static void ShowConfirmString(string a_str, string a_btn_A_id, string a_btn_B_id, GameObject a_send_obj, string a_method_confirm, string a_method_cancel){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_ConfrimWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowConfrim tempScript = tempWindow.GetComponent<script_obj_WindowConfrim>();
		tempScript.ShowWindowString(a_str, a_btn_A_id, a_btn_B_id, a_send_obj, a_method_confirm, a_method_cancel);
	}

	/// <summary>
	/// a_coast_type and a_coast_value are passed as strings alongside the usual confirm arguments.
	/// </summary>
	public static void ShowConfirmCoast(string a_str_id, string a_btn_A_id, string a_btn_B_id, GameObject a_send_obj, string a_method_confirm, string a_method_cancel, string a_coast_type, string a_coast_value){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_ConfrimWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowConfrim tempScript = tempWindow.GetComponent<script_obj_WindowConfrim>();
		tempScript.ShowWindow_Coast(a_str_id, a_btn_A_id, a_btn_B_id, a_send_obj, a_method_confirm, a_method_cancel, a_coast_type, a_coast_value);
	}

	public static void ShowConfirmCoastString(string a_str, string a_btn_A_id, string a_btn_B_id, GameObject a_send_obj, string a_method_confirm, string a_method_cancel, string a_coast_type, string a_coast_value){
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_ConfrimWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		
		script_obj_WindowConfrim tempScript = tempWindow.GetComponent<script_obj_WindowConfrim>();
		tempScript.ShowWindow_Coast_String(a_str, a_btn_A_id, a_btn_B_id, a_send_obj, a_method_confirm, a_method_cancel, a_coast_type, a_coast_value);
	}

	/// <summary>
	/// Item info windows are not guarded, so each call adds one. ShowItemInfo takes a type and a
	/// data dictionary, while ShowEquipItemInfo takes only a key.
	/// </summary>
	public static void ShowItemInfo(string a_type, Dictionary<string, string> a_item_db){
		GameObject tempItemInfo = Instantiate(set_obj_List["m_obj_ItemInfoWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_ItemInfo tempScript = tempItemInfo.GetComponent<script_obj_ItemInfo>();
		tempScript.ShowWindow(a_type, a_item_db);
	}
	public static void ShowEquipItemInfo(string a_equip_item_key){
		GameObject tempItemInfo = Instantiate(set_obj_List["m_obj_ItemInfoWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_ItemInfo tempScript = tempItemInfo.GetComponent<script_obj_ItemInfo>();
		tempScript.ShowEquipItemWindow(a_equip_item_key);
	}

	/// <summary>
	/// There is no Find guard, so calling this twice opens two option panels.
	/// </summary>
	public static void ShowOption(){
		GameObject tempOption = Instantiate(set_obj_List["m_obj_Option"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_Option tempScript = tempOption.GetComponent<script_obj_Option>();
		tempScript.ShowOptionPanel();
	}
	public static void ShowRecord(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Record(Clone)")){
			Instantiate(set_obj_List["m_obj_Record"], new Vector3(0, 2000, 0), Quaternion.identity);
		}
	}

	public static void ShowHistory(){
		if(!GameObject.Find("Panel_History(Clone)")){
			Instantiate(set_obj_List["m_obj_History"], new Vector3(0, 2000, 0), Quaternion.identity);
		}
	}

	/// <summary>
	/// Each call creates a new tutorial window, and the index, target and method go to ShowTutorail
	/// unchanged.
	/// </summary>
	public static void ShowTuto(int a_tuto_index, GameObject a_target, string a_method){
		GameObject tempTuto = Instantiate(set_obj_List["m_obj_Tuto"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_tutorial tempScript = tempTuto.GetComponent<script_obj_tutorial>();
		tempScript.ShowTutorail(a_tuto_index, a_target, a_method);
	}

	/// <summary>
	/// Spawns at a_gen_pos rather than at the fixed window position. The three FSM variables are
	/// written before start_move is sent, so the values are in place when the FSM handles the
	/// event. The variable and event names must match those defined in the prefab's FSM.
	/// </summary>
	public static void ShowDMG(string a_dmg, Vector3 a_gen_pos, Vector3 a_pos, Color a_color){
		GameObject tempObj = Instantiate(set_obj_List["m_obj_DMG"], a_gen_pos, Quaternion.identity);
		PlayMakerFSM tempFsm = tempObj.GetComponent<PlayMakerFSM>();
		tempFsm.Fsm.Variables.GetFsmString("dmg").Value = a_dmg;
		tempFsm.Fsm.Variables.GetFsmVector3("move_pos").Value = a_pos;
		tempFsm.Fsm.Variables.GetFsmColor("color").Value = a_color;
		tempFsm.Fsm.Event("start_move");
	}

	/// <summary>
	/// a_type defaults to "0" and reaches ShowStorePanel only when a new store opens. If a store is
	/// already open, the call does nothing, even when a different type is passed.
	/// </summary>
	public static void ShowStore(string a_type = "0"){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Store(Clone)")){
			GameObject tempWindow = Instantiate(set_obj_List["m_obj_StoreWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
			script_obj_Store tempScript = tempWindow.GetComponent<script_obj_Store>();
			tempScript.ShowStorePanel(a_type);
		}
	}

	public static void ShowEquipment(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Equipment(Clone)")){
			GameObject tempEquip = Instantiate(set_obj_List["m_obj_EquipWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempEquip.GetComponent<script_obj_Equipment>().ShowWindow();
			if(GameObject.Find("Panel_Inven(Clone)")){
				// Equipment and inventory are mutually exclusive, so opening one removes the
				// other. DestroyImmediate removes it at once, so a Find later in the same frame no
				// longer sees it, whereas Destroy would leave it until the frame ends.
				DestroyImmediate(GameObject.Find("Panel_Inven(Clone)"));
			}
		}
	}
	public static void ShowInven(){
		if(!GameObject.Find("Panel_Inven(Clone)")){
			GameObject tempInven = Instantiate(set_obj_List["m_obj_InvenWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempInven.GetComponent<script_obj_Inven>().ShowInvenPanel();
			// Mirrors ShowEquipment: an open equipment panel is removed when the inventory opens.
			if(GameObject.Find("Panel_Equipment(Clone)")){
				DestroyImmediate(GameObject.Find("Panel_Equipment(Clone)"));
			}
		}
	}

	/// <summary>
	/// Mail has no Find guard and no setup call, so each call adds another bare mail window.
	/// </summary>
	public static void ShowMail(){
		// obj_Object Instance
		Instantiate(set_obj_List["m_obj_Mail"], new Vector3(0, 2000, 0), Quaternion.identity);
	}

	public static void ShowShop(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Shop(Clone)")){
			GameObject tempShop = Instantiate(set_obj_List["m_obj_Shop"], new Vector3(0, 2000, 0), Quaternion.identity);
			// The shop and mart prefabs both carry script_obj_ShopMart_Item and open the same way,
			// each guarded by its own clone name.
			tempShop.GetComponent<script_obj_ShopMart_Item>().ShowWindow();
		}
	}
	
	public static void ShowCook(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Cook(Clone)")){
			GameObject tempCook = Instantiate(set_obj_List["m_obj_CookWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempCook.GetComponent<script_obj_cook>().ShowCookPanel();
		}
	}

	/// <summary>
	/// a_tool_name takes effect only when no upgrade panel is open; an open panel keeps its current
	/// tool.
	/// </summary>
	public static void ShowCookUpgrade(string a_tool_name){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Cook_Upgrade(Clone)")){
			GameObject tempInfoWindow = Instantiate(set_obj_List["m_obj_CookUpgrade"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempInfoWindow.GetComponent<script_obj_tool_upgrade_info>().ShowWindow(a_tool_name);
		}
	}
	public static void ShowClassUp(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Class_Up(Clone)")){
			GameObject tempClassUp = Instantiate(set_obj_List["m_obj_ClassUpWindow"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempClassUp.GetComponent<script_obj_ClassUp>().ShowClassUpPanel();
		}
	}

	public static void ShowFieldList(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_FieldList(Clone)")){
			GameObject tempFieldList = Instantiate(set_obj_List["m_obj_FieldList"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempFieldList.GetComponent<script_obj_field_list>().ShowWindow();
		}
	}

	public static void ShowMenuPanel(){
		if(!GameObject.Find("Panel_Menu(Clone)")){
			Instantiate(set_obj_List["m_obj_MenuPanel"], new Vector3(0, 2000, 0), Quaternion.identity);
		}
	}

	/// <summary>
	/// Result windows stack. a_type is an int, while the money and result text arrive as strings
	/// and are passed through unchanged.
	/// </summary>
	public static void ShowFieldResult(int a_type, string a_map_name, string a_get_money, string a_str_result){
		// obj_Object Instance
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_FieldResult"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_field_Result tempScript = tempWindow.GetComponent<script_obj_field_Result>();
		tempScript.ShowWindow(a_type, a_map_name, a_get_money, a_str_result);
	}

	public static void ShowCookResult(Dictionary<string, string> a_result_data){
		// obj_Object Instance
		GameObject tempWindow = Instantiate(set_obj_List["m_obj_CookResult"], new Vector3(0, 2000, 0), Quaternion.identity);
		script_obj_cook_result tempScript = tempWindow.GetComponent<script_obj_cook_result>();
		// The second argument is always true from this entry point.
		tempScript.ShowCookResult(a_result_data, true);
	}

	public static void ShowCollection(){
	}

	public static void ShowSnsShare(string a_cook_name, string a_grade, string a_cook_point, string a_cook_icon){
		// There is no guard, so repeated calls open several share panels, each at x -2000.
		GameObject tempObj = Instantiate(set_obj_List["m_obj_SnsShare"], new Vector3(-2000, 2000, 0), Quaternion.identity);
		tempObj.GetComponent<script_obj_SNS>().Show_SNS_Share(a_cook_name, a_grade, a_cook_point, a_cook_icon);
	}

	public static void ShowLatterList(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Latter_List(Clone)")){
			GameObject tempList = Instantiate(set_obj_List["m_obj_LatterList"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempList.GetComponent<script_obj_LatterList>().ShowLatterList();
		}
	}
	public static void ShowShopHair(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Shop_Hair(Clone)")){
			GameObject tempHair = Instantiate(set_obj_List["m_obj_Hair"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempHair.GetComponent<script_obj_ShopMart_Avata>().ShowWindow();
		}
	}
	public static void ShowShopMart(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Shop_Mart(Clone)")){
			GameObject tempMart = Instantiate(set_obj_List["m_obj_Mart"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempMart.GetComponent<script_obj_ShopMart_Item>().ShowWindow();
		}
	}
	public static void ShowDorong(){
		// obj_Object Instance
		if(!GameObject.Find("Panel_Dorong_Ads(Clone)")){
			GameObject tempDorong = Instantiate(set_obj_List["m_obj_Dorong"], new Vector3(0, 2000, 0), Quaternion.identity);
			tempDorong.GetComponent<script_obj_Dorong>().ShowWindow();
		}
	}
	/// <summary>
	/// a_event_id is a position in the list built by EventInitialized. With three events, ids 0 to
	/// 2 are valid and 3 throws ArgumentOutOfRangeException. There is no guard, so the same event
	/// can open twice.
	/// </summary>
	public static void ShowEvent(int a_event_id){
		Instantiate(set_event_List[a_event_id], new Vector3(0, 2000, 0), Quaternion.identity);
	}

	public static void ShowConnect(){
		// SVConnecting is set on every call, but the indicator is created only when
		// Memory.Instance holds none. Unity's == treats a destroyed object as null, so after
		// CloseConnect the next call creates a fresh one.
		Memory.Instance.SVConnecting = true;
		if(Memory.Instance.OBJ_Connect == null){
			Memory.Instance.OBJ_Connect = Instantiate(set_obj_List["m_obj_Connect"], new Vector3(0, 2000, 0), Quaternion.identity);
		}
	}
	public static void CloseConnect(){
		// The flag is cleared only inside this check, so if no indicator is stored, SVConnecting
		// keeps its current value. After DestroyImmediate, OBJ_Connect compares equal to null at
		// once, so a ShowConnect in the same frame creates a new one.
		if(Memory.Instance.OBJ_Connect != null){
			Memory.Instance.SVConnecting = false;
			DestroyImmediate(Memory.Instance.OBJ_Connect);
		}
	}


	public static void ShowNpcTalk(string a_key, GameObject a_target = null, string a_method_name = null){
		// While a talk panel is open, a second call is dropped along with its key, target and
		// method.
		if(!GameObject.Find("Panel_NPC_Talk(Clone)")){
			GameObject tempObj = Instantiate(set_obj_List["m_obj_NpcTalkWindow"], new Vector3(-2000, 2000, 0), Quaternion.identity);
			tempObj.GetComponent<script_npc_talk>().ShowNpcTalk(a_key, a_target, a_method_name);
		}
	}
	public static void ShowStaff(){
		if(!GameObject.Find("Panel_Staff(Clone)")){
			Instantiate(set_obj_List["m_obj_Staff"], new Vector3(-2000, 2000, 0), Quaternion.identity);
		}
	}

	public static void LabelFont_Resize(UILabel label, int size){
		// The size is applied only when Device_Language is anything other than "Kor"; for "Kor"
		// the label keeps the size it already has.
		if(Memory.Instance.Device_Language != "Kor"){
			label.fontSize = size;
		}
	}
}
