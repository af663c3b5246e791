/*
 * Fills a fixed pool of grid slots with inventory items for a picker window, then reports the
 * chosen item back to the panel that opened it. Each slot's name stores "category=id=count", and
 * OnClick_SelectItem splits it to load the item. The caller's object and message name are held
 * until the pick. OpenWindow[1] marks the window open, and Update closes it with Escape only when
 * window 0 is also open and window 2 is not.
 */
using System.Collections.Generic;
using Myevan;
using OwlCodeExtensions;
using UnityEngine;

public class script_obj_SelectItem : MonoBehaviour
{
    public script_obj_cook m_cook_panel;

    public script_obj_Equipment m_equip_panel;

    public script_obj_ClassUp m_class_up_panel;

    public GameObject m_obj_Panel;

    public UILabel m_lbl_title;

    public UILabel m_lbl_comment;

    public UIGrid m_grid;

    public UIScrollView m_obj_scrollview;

    public UIScrollBar m_list_scroll_bar;

    /// <summary>
    /// Object that opened the picker; OnClick_SelectItem sends it m_send_msg with the item's data.
    /// </summary>
    private GameObject m_target;

    private string m_send_msg;

    /// <summary>
    /// Inventory rows for the current listing; slot i shows row i.
    /// </summary>
    private List<Dictionary<string, string>> m_gen_List = new List<Dictionary<string, string>>();

    /// <summary>
    /// Always lists the "mate" category and shows rows whose item type matches either given type.
    /// Slots past the list, or rows of another type, are hidden rather than compacted, and rows
    /// past the slot count are not shown. Items above the user's class get a disabled button, half
    /// alpha and a red class label.
    /// </summary>
    public void ShowSelectPanel(string a_item_type1, string a_item_type2, string a_str_title, GameObject a_target, string a_send_msg)
    {
        Memory.Instance.OpenWindow[1] = true;
        script_system_Sound.PlaySE_ID(3);
        m_target = a_target;
        m_send_msg = a_send_msg;
        m_lbl_title.text = a_str_title;
        m_gen_List = MainSystem.Get_InvenDataToList("mate");
        m_lbl_comment.gameObject.SetActive(false);
        // With no materials, the list panel is hidden and the empty comment shown instead.
        if (m_gen_List.Count <= 0)
        {
            m_obj_Panel.SetActive(false);
            m_lbl_comment.gameObject.SetActive(true);
            return;
        }

        for (int i = 0; i < m_grid.transform.childCount; i++)
        {
            GameObject obj_slot = m_grid.transform.GetChild(i).gameObject;
            if (i < m_gen_List.Count)
            {
                Dictionary<string, string> item_DB = MainSystem.Load_ItemDB(m_gen_List[i]["type"], m_gen_List[i]["id"]);
                if (item_DB["type"] == a_item_type1 || item_DB["type"] == a_item_type2)
                {
                    obj_slot.name = string.Format("mate={0}={1}", item_DB["id"], m_gen_List[i]["count"]);
                    obj_slot.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["type"], item_DB["type"]);
                    obj_slot.transform.FindChild("Type").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", item_DB["type"]));
                    obj_slot.transform.FindChild("Name").GetComponent<UILabel>().text = item_DB["name"];
                    obj_slot.transform.FindChild("Count").GetComponent<UILabel>().text = string.Format("x{0}", m_gen_List[i]["count"]);
                    UISprite img_slot = obj_slot.transform.FindChild("Slot").GetComponent<UISprite>();
                    UILabel lbl_class = obj_slot.transform.FindChild("Class").GetComponent<UILabel>();
                    lbl_class.text = string.Format("[{0}]", MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}", item_DB["class"])));
                    if (item_DB["class"].ToInt() > Memory.Instance.User_Class)
                    {
                        obj_slot.GetComponent<UIButton>().enabled = false;
                        img_slot.alpha = 0.5f;
                        lbl_class.color = MainSystem.ConvertColor(255, 0, 0, 255);
                    }
                    else
                    {
                        obj_slot.GetComponent<UIButton>().enabled = true;
                        img_slot.alpha = 1f;
                        lbl_class.color = MainSystem.ConvertColor(165, 111, 75, 255);
                    }

                    obj_slot.SetActive(true);
                }
                else
                {
                    obj_slot.SetActive(false);
                }
            }
            else
            {
                obj_slot.SetActive(false);
            }
        }

        m_grid.Reposition();
        ResetListPosition();
    }

    /// <summary>
    /// Lists the given category, showing only rows of the given type. Unlike ShowSelectPanel, items
    /// above the user's class only get half alpha; their button stays enabled.
    /// </summary>
    public void ShowSelectPanel2(string a_item_categori, string a_item_type, string a_str_title, GameObject a_target, string a_send_msg)
    {
        Memory.Instance.OpenWindow[1] = true;
        script_system_Sound.PlaySE_ID(3);
        m_target = a_target;
        m_send_msg = a_send_msg;
        m_lbl_title.text = a_str_title;
        m_lbl_comment.gameObject.SetActive(false);
        // The empty check uses the whole inventory, not the chosen category, so an empty category
        // still shows the list with every slot hidden.
        if (Memory.Instance.User_Inven.Count <= 0)
        {
            m_obj_Panel.SetActive(false);
            m_lbl_comment.gameObject.SetActive(true);
            return;
        }

        m_gen_List = MainSystem.Get_InvenDataToList(a_item_categori);
        for (int i = 0; i < m_grid.transform.childCount; i++)
        {
            GameObject obj_slot = m_grid.transform.GetChild(i).gameObject;
            if (i < m_gen_List.Count)
            {
                Dictionary<string, string> item_DB = MainSystem.Load_ItemDB(m_gen_List[i]["type"], m_gen_List[i]["id"]);
                if (item_DB["type"] == a_item_type)
                {
                    obj_slot.name = string.Format("{0}={1}={2}", a_item_categori, item_DB["id"], m_gen_List[i]["count"]);
                    obj_slot.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["type"], item_DB["type"]);
                    obj_slot.transform.FindChild("Type").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", item_DB["type"]));
                    obj_slot.transform.FindChild("Class").GetComponent<UILabel>().text = string.Format("[{0}]", MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}", item_DB["class"])));
                    obj_slot.transform.FindChild("Name").GetComponent<UILabel>().text = item_DB["name"];
                    obj_slot.transform.FindChild("Count").GetComponent<UILabel>().text = string.Format("x{0}", m_gen_List[i]["count"]);
                    if (item_DB["class"].ToInt() > Memory.Instance.User_Class)
                    {
                        obj_slot.transform.FindChild("Slot").GetComponent<UISprite>().alpha = 0.5f;
                    }
                    else
                    {
                        obj_slot.transform.FindChild("Slot").GetComponent<UISprite>().alpha = 1f;
                    }

                    // Only slot prefabs with a State child get the stats line. Zero atk/def are
                    // skipped and options with text "-" are not counted: atk "12", def "0" and one
                    // option give "Atk:12  Option:1".
                    if (obj_slot.transform.FindChild("State"))
                    {
                        string state_text = string.Empty;
                        if (item_DB["atk"] != "0")
                        {
                            state_text += string.Format("Atk:{0}  ", item_DB["atk"]);
                        }

                        if (item_DB["def"] != "0")
                        {
                            state_text += string.Format("Def:{0}  ", item_DB["def"]);
                        }

                        int option_count = 0;
                        if (item_DB["opt1_text"] != "-")
                        {
                            option_count++;
                        }

                        if (item_DB["opt2_text"] != "-")
                        {
                            option_count++;
                        }

                        if (option_count > 0)
                        {
                            state_text += string.Format("Option:{0}", option_count);
                        }

                        obj_slot.transform.FindChild("State").GetComponent<UILabel>().text = state_text;
                    }

                    obj_slot.SetActive(true);
                }
                else
                {
                    obj_slot.SetActive(false);
                }
            }
            else
            {
                obj_slot.SetActive(false);
            }
        }

        m_grid.Reposition();
        ResetListPosition();
    }

    /// <summary>
    /// Moves the scroll view back to x 0 with no clip offset and puts the scroll bar at 0, so each
    /// listing starts at the top.
    /// </summary>
    private void ResetListPosition()
    {
        Transform scroll_transform = m_obj_scrollview.transform;
        scroll_transform.localPosition = new Vector3(0f, scroll_transform.localPosition.y);
        m_obj_scrollview.panel.clipOffset = new Vector2(0f, 0f);
        m_obj_scrollview.ResetPosition();
        m_list_scroll_bar.value = 0f;
    }

    /// <summary>
    /// Clears the open flag and tells whichever host panels are assigned to close their material
    /// list.
    /// </summary>
    public void CloseWindow()
    {
        Memory.Instance.OpenWindow[1] = false;
        script_system_Sound.PlaySE_ID(0);
        if (m_cook_panel != null)
        {
            m_cook_panel.Show_SelectMate(false);
        }

        if (m_equip_panel != null)
        {
            m_equip_panel.OnClick_CloseList();
        }

        if (m_class_up_panel != null)
        {
            m_class_up_panel.Show_SelectMate(false);
        }
    }

    /// <summary>
    /// Expects a slot name "category=id=count": "mate=101=5" loads item 101 of category "mate". The
    /// window closes before the result is sent. A recipe slot target also gets "Name (x5)" as its
    /// label.
    /// </summary>
    public void OnClick_SelectItem(string a_item)
    {
        CloseWindow();
        string[] item_parts = a_item.Split('=');
        Dictionary<string, string> item_DB = MainSystem.Load_ItemDB(item_parts[0], item_parts[1]);
        if (m_target.GetComponent<script_obj_recipe_slot>())
        {
            m_target.GetComponent<script_obj_recipe_slot>().m_lbl_mate_main_name.text = string.Format("{0} (x{1})", item_DB["name"], item_parts[2]);
        }

        // DontRequireReceiver means no error is raised if the target has no method with this name.
        m_target.SendMessage(m_send_msg, item_DB, SendMessageOptions.DontRequireReceiver);
    }

    private void Update()
    {
        // Escape closes the picker only while no server connection is running and only when it is
        // the top window: windows 0 and 1 open, window 2 closed.
        if (Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0] && Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
        {
            CloseWindow();
        }
    }
}
