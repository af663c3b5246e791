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

    private GameObject m_target;

    private string m_send_msg;

    private List<Dictionary<string, string>> m_gen_List = new List<Dictionary<string, string>>();

    public void ShowSelectPanel(string a_item_type1, string a_item_type2, string a_str_title, GameObject a_target, string a_send_msg)
    {
        Memory.Instance.OpenWindow[1] = true;
        script_system_Sound.PlaySE_ID(3);
        m_target = a_target;
        m_send_msg = a_send_msg;
        m_lbl_title.text = a_str_title;
        m_gen_List = MainSystem.Get_InvenDataToList("mate");
        m_lbl_comment.gameObject.SetActive(false);
        if (m_gen_List.Count <= 0)
        {
            m_obj_Panel.SetActive(false);
            m_lbl_comment.gameObject.SetActive(true);
            return;
        }

        for (int i = 0; i < m_grid.transform.childCount; i++)
        {
            GameObject gameObject = m_grid.transform.GetChild(i).gameObject;
            if (i < m_gen_List.Count)
            {
                Dictionary<string, string> dictionary = MainSystem.Load_ItemDB(m_gen_List[i]["type"], m_gen_List[i]["id"]);
                if (dictionary["type"] == a_item_type1 || dictionary["type"] == a_item_type2)
                {
                    gameObject.name = string.Format("mate={0}={1}", dictionary["id"], m_gen_List[i]["count"]);
                    gameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["type"], dictionary["type"]);
                    gameObject.transform.FindChild("Type").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", dictionary["type"]));
                    gameObject.transform.FindChild("Name").GetComponent<UILabel>().text = dictionary["name"];
                    gameObject.transform.FindChild("Count").GetComponent<UILabel>().text = string.Format("x{0}", m_gen_List[i]["count"]);
                    UISprite component = gameObject.transform.FindChild("Slot").GetComponent<UISprite>();
                    UILabel component2 = gameObject.transform.FindChild("Class").GetComponent<UILabel>();
                    component2.text = string.Format("[{0}]", MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}", dictionary["class"])));
                    if (dictionary["class"].ToInt() > Memory.Instance.User_Class)
                    {
                        gameObject.GetComponent<UIButton>().enabled = false;
                        component.alpha = 0.5f;
                        component2.color = MainSystem.ConvertColor(255, 0, 0, 255);
                    }
                    else
                    {
                        gameObject.GetComponent<UIButton>().enabled = true;
                        component.alpha = 1f;
                        component2.color = MainSystem.ConvertColor(165, 111, 75, 255);
                    }

                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        m_grid.Reposition();
        ResetListPosition();
    }

    public void ShowSelectPanel2(string a_item_categori, string a_item_type, string a_str_title, GameObject a_target, string a_send_msg)
    {
        Memory.Instance.OpenWindow[1] = true;
        script_system_Sound.PlaySE_ID(3);
        m_target = a_target;
        m_send_msg = a_send_msg;
        m_lbl_title.text = a_str_title;
        m_lbl_comment.gameObject.SetActive(false);
        if (Memory.Instance.User_Inven.Count <= 0)
        {
            m_obj_Panel.SetActive(false);
            m_lbl_comment.gameObject.SetActive(true);
            return;
        }

        m_gen_List = MainSystem.Get_InvenDataToList(a_item_categori);
        for (int i = 0; i < m_grid.transform.childCount; i++)
        {
            GameObject gameObject = m_grid.transform.GetChild(i).gameObject;
            if (i < m_gen_List.Count)
            {
                Dictionary<string, string> dictionary = MainSystem.Load_ItemDB(m_gen_List[i]["type"], m_gen_List[i]["id"]);
                if (dictionary["type"] == a_item_type)
                {
                    gameObject.name = string.Format("{0}={1}={2}", a_item_categori, dictionary["id"], m_gen_List[i]["count"]);
                    gameObject.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["type"], dictionary["type"]);
                    gameObject.transform.FindChild("Type").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", dictionary["type"]));
                    gameObject.transform.FindChild("Class").GetComponent<UILabel>().text = string.Format("[{0}]", MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}", dictionary["class"])));
                    gameObject.transform.FindChild("Name").GetComponent<UILabel>().text = dictionary["name"];
                    gameObject.transform.FindChild("Count").GetComponent<UILabel>().text = string.Format("x{0}", m_gen_List[i]["count"]);
                    if (dictionary["class"].ToInt() > Memory.Instance.User_Class)
                    {
                        gameObject.transform.FindChild("Slot").GetComponent<UISprite>().alpha = 0.5f;
                    }
                    else
                    {
                        gameObject.transform.FindChild("Slot").GetComponent<UISprite>().alpha = 1f;
                    }

                    if ((bool)gameObject.transform.FindChild("State"))
                    {
                        string text = string.Empty;
                        if (dictionary["atk"] != "0")
                        {
                            text += string.Format("Atk:{0}  ", dictionary["atk"]);
                        }

                        if (dictionary["def"] != "0")
                        {
                            text += string.Format("Def:{0}  ", dictionary["def"]);
                        }

                        int num = 0;
                        if (dictionary["opt1_text"] != "-")
                        {
                            num++;
                        }

                        if (dictionary["opt2_text"] != "-")
                        {
                            num++;
                        }

                        if (num > 0)
                        {
                            text += string.Format("Option:{0}", num);
                        }

                        gameObject.transform.FindChild("State").GetComponent<UILabel>().text = text;
                    }

                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        m_grid.Reposition();
        ResetListPosition();
    }

    private void ResetListPosition()
    {
        Transform transform = m_obj_scrollview.transform;
        transform.localPosition = new Vector3(0f, transform.localPosition.y);
        m_obj_scrollview.panel.clipOffset = new Vector2(0f, 0f);
        m_obj_scrollview.ResetPosition();
        m_list_scroll_bar.value = 0f;
    }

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

    public void OnClick_SelectItem(string a_item)
    {
        CloseWindow();
        string[] array = a_item.Split('=');
        Dictionary<string, string> dictionary = MainSystem.Load_ItemDB(array[0], array[1]);
        if ((bool)m_target.GetComponent<script_obj_recipe_slot>())
        {
            m_target.GetComponent<script_obj_recipe_slot>().m_lbl_mate_main_name.text = string.Format("{0} (x{1})", dictionary["name"], array[2]);
        }

        m_target.SendMessage(m_send_msg, dictionary, SendMessageOptions.DontRequireReceiver);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0] && Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
        {
            CloseWindow();
        }
    }
}
