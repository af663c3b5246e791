// The talk window and what it drives: the rows of a talk, the camp's tutorial chain, the story events.
using System.Linq;
using UnityEngine;
using Xunit;

public class TalkTests
{
	static T Find<T>(string a_path) where T : Component
	{
		return Player.Find(a_path).GetComponent<T>();
	}

	/// <summary>
	/// The talk's own camera is off while an event scene covers the talk.
	/// </summary>
	static bool TalkCamera => GameObject.Find("NPC_Talk_Camera").GetComponent<UICamera>().enabled;

	// The title's and the start's talks: each row types out, waits for a tap (or goes on by itself after a fade), and calls back at the end.
	[Fact]
	public void TalkRowsTypeOutGoOnByTapOrFadeAndCallBack()
	{
		using (Play p = new Play())
		{
			// The title's Banx: a talk with no callback.
			string s = p.Do("wait 12", "click Scene_Title OnClick_ShowBanx", "wait 1");
			Assert.Contains("m_obj_talk: Welcome to the camp, traveler!", s);
			p.TalkThrough();
			Assert.Contains("m_btn_GameStart [button]", p.Screen);

			// At 0.1 seconds the window is up but the first row has not typed out.
			s = p.Do("click Scene_Title OnClick_GameStart", "wait 0.1");
			Assert.Contains("m_obj_name: Banx", s);
			Assert.Contains("m_npc_sprite_0/m_npc_sprite <npc_banx>", s);
			Assert.DoesNotContain("new chef.", s);
			// A tap before the text is out does nothing; the speaker ("talker") stands higher.
			s = p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 1");
			Assert.Contains("m_obj_talk: Hello! You must be the new chef.", s);
			Assert.Equal(5f, Find<script_npc_control>("m_npc_sprite_0").m_TalkPos.transform.localPosition.y);

			// "[p]" shows the player's own avatar in that place.
			s = p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 1");
			Assert.Contains("m_npc_sprite_1/m_player/head <head_101>", s);
			// The player's avatar takes the NPC sprite's place; no sprite is drawn there.
			Assert.DoesNotContain("m_npc_sprite_1/m_npc_sprite <", s);
			// The earlier speaker drops back to 0 once another speaks.
			Assert.Equal(0f, Find<script_npc_control>("m_npc_sprite_0").m_TalkPos.transform.localPosition.y);
			s = p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 1");
			// The last row's callback closes the talk and opens registration.
			Assert.DoesNotContain("Panel_NPC_Talk", s);
			Assert.Contains("Panel_Regist_Player(Clone)", s);

			// The opening: "[p]" as speaker and in the text is the new name; the fade-out row goes on by itself.
			s = p.Do("set m_input_name Anna", "click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 2");
			Assert.Contains("m_obj_name: Anna", s);
			Assert.Contains("m_obj_talk: I am Anna. Nice to meet you!", s);
			s = p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 0.2");
			// The fade row shows no name, only a button with no text; its line appears once the
			// fade is done.
			Assert.Contains("m_btn_NoText [button]", s);
			Assert.DoesNotContain("m_obj_name", s);
			Assert.Contains("m_obj_talk: Let's start cooking!", p.Do("wait 0.5"));
			Assert.Contains("m_lbl_UserName: Anna", p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 2"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A new player from the title through the registration to the camp, whose first talk is left for the test.
	static string NewPlayer(Play p)
	{
		p.Do("wait 12", "click Scene_Title OnClick_GameStart", "wait 3");
		p.TalkThrough();
		p.Do("set m_input_name Chef", "click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 2");
		// Two taps finish the opening talk; the camp's first talk is then showing.
		return p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 1", "click Panel_NPC_Talk(Clone) NextLine", "wait 2");
	}

	// Taps the talk's rows and then the tutorial window that follows; returns the tutorial's index.
	static int TalkToTutorial(Play p)
	{
		p.TalkThrough();
		// Fails if the tutorial window is not open when the talk ends.
		return Find<script_obj_tutorial>("Panel_Tuto(Clone)").m_tutorial_number;
	}

	// The first camp visit: the equipment tutorial, then the field list's, to the first field run; each step once.
	[Fact]
	public void TutorialLeadsThroughTheEquipmentToTheFirstField()
	{
		using (Play p = new Play())
		{
			Assert.Contains("m_obj_talk: This is your camp.", NewPlayer(p));
			// Step 0 comes before any flag; tuto_1 is saved once the equipment window opens.
			Assert.Equal(0, TalkToTutorial(p));
			string s = p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			Assert.Contains("Panel_Equipment(Clone)", s);
			Assert.Equal(1, Find<script_obj_tutorial>("Panel_Tuto(Clone)").m_tutorial_number);
			Assert.True(Load.LoadBool("TUTORIAL_tuto_1"));

			// Tapping the pointed item equips it, and the talk goes on.
			s = p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			Assert.Contains("m_obj_weapon_main/Name: Wooden Ladle", s);
			Assert.Contains("m_obj_UserAvata/m_obj_weapon_main <weapon_main_101>", s);
			Assert.Contains("m_obj_talk: Good! Now you look like a chef.", s);
			Assert.Equal(2, TalkToTutorial(p));
			s = p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			// Step 2 closes the equipment window.
			Assert.DoesNotContain("Panel_Equipment(Clone)", s);
			Assert.Equal(3, Find<script_obj_tutorial>("Panel_Tuto(Clone)").m_tutorial_number);
			p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			Assert.Equal(4, Find<script_obj_tutorial>("Panel_Tuto(Clone)").m_tutorial_number);
			Assert.Contains("m_btn_GoField [button]", p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1"));
			Assert.Equal(5, Find<script_obj_tutorial>("Panel_Tuto(Clone)").m_tutorial_number);
			p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 3");
			Assert.NotNull(GameObject.Find("Scene_Field"));
			// tuto_3 is saved on the way into the field.
			Assert.True(Load.LoadBool("TUTORIAL_tuto_3"));

			// Back in the camp the chain goes on with the next step, not the first again.
			p.Again();
			s = p.Do("click Scene_Title OnClick_GameStart", "wait 3");
			Assert.Contains("m_obj_talk: Let me show you the cooking tools.", s);
			// The ladle equipped in the tutorial is still worn after the restart.
			Assert.Equal("weapon_main_101", GameObject.Find("Player_Avata").GetComponent<script_player_avata>().m_obj_weapon_main.CurrentSprite.name);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// After the first field (and the story it brought): the cooking tutorial in the cook panel, the first dish, and the closing talk; then no more.
	[Fact]
	public void TutorialLeadsThroughTheFirstDishToItsEndAndNotAgain()
	{
		using (Play p = new Play())
		{
			// Flags 1 to 3 are set as after the first field, so the chain resumes at the cooking
			// step.
			for (int i = 1; i <= 3; i++) Save.SaveBool("TUTORIAL_tuto_" + i, true);
			// The story shown after registration; its narration comes before the camp's talk.
			Memory.Instance.Show_story = "story=latter_701";
			Assert.Contains("m_lbl_narration: Dear Chef, / thank you for the meal. - Zen", NewPlayer(p));
			Assert.Contains("m_obj_talk: Let me show you the cooking tools.", p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 2"));
			Assert.Equal(6, TalkToTutorial(p));
			string s = p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			Assert.Contains("Panel_Cook(Clone)", s);
			Assert.Contains("m_obj_talk: Pick a tool to see its recipes.", s);
			Assert.True(Load.LoadBool("TUTORIAL_tuto_4"));
			Assert.Equal(7, TalkToTutorial(p));
			s = p.Do("click Panel_Tuto(Clone) OnClick_Touched", "wait 1");
			Assert.Contains("Recipe_0/", s);
			Assert.Contains("m_obj_talk: Choose a main material, then cook!", s);
			p.TalkThrough();

			// The first dish: its result closes into the praise.
			p.Do("click Recipe_0 OnClick_Select_Main_Mate", "wait 1", "click m_obj_Panel_SelectMate OnClick_SelectItem mate=128=1", "wait 1", "click Recipe_0 OnClick_Cook", "wait 8");
			s = p.Do("click Panel_CookResult(Clone) CloseWindow", "wait 1");
			Assert.Contains("m_obj_talk: Well done! That smells great.", s);
			Assert.True(Load.LoadBool("TUTORIAL_tuto_5"));
			p.TalkThrough();
			// The closing talk comes only once the cook panel is closed, which takes two taps
			// here.
			s = p.Do("click Panel_Cook(Clone) CloseWindow", "wait 1", "click Panel_Cook(Clone) CloseWindow", "wait 1");
			Assert.Contains("m_obj_talk: You know the basics now. Enjoy!", s);
			Assert.True(Load.LoadBool("TUTORIAL_tuto_6"));
			p.TalkThrough();

			p.Again();
			s = p.Do("click Scene_Title OnClick_GameStart", "wait 3");
			Assert.Contains("m_lbl_UserName: Chef", s);
			// With tuto_6 saved, neither a talk nor a tutorial opens.
			Assert.DoesNotContain("Panel_NPC_Talk", s);
			Assert.DoesNotContain("Panel_Tuto", s);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A letter's story from the story list: events open over the talk, play their narration and clouds, and close back.
	[Fact]
	public void StoryEventsPlayOverTheTalkAndCloseBackIntoIt()
	{
		using (Play p = new Play())
		{
			p.ToCamp();
			p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1");
			// Gives letter 605, which the story list then offers.
			MainSystem.Get_Item("latter", "605", 1);
			p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "wait 1", "click Panel_Menu(Clone) OnClick_Btn Btn_StoryList", "wait 1");

			// The story opens from black (the screen effect is used in the frame the window is made).
			string s = p.Do("click Panel_Latter_List(Clone) OnClick_Latter 605");
			UISprite fx = Find<UISprite>("m_screen_fx");
			Assert.Equal(Color.black, new Color(fx.color.r, fx.color.g, fx.color.b));
			Assert.True(fx.alpha > 0.4f);
			Assert.Contains("m_obj_name: Chef", p.Do("wait 1"));
			// One second later the fade is gone.
			Assert.Equal(0f, fx.alpha);

			// Event 0: the airplane narration over the clouds; the talk's camera is off meanwhile.
			s = p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 3.5");
			Assert.Contains("event_scene_1(Clone)/m_obj_narration/m_lbl_narration: Long ago", s);
			Assert.Contains("m_obj_name: Zen", s);
			Assert.False(TalkCamera);
			script_npc_control zen = Find<script_npc_control>("m_npc_sprite_0");
			// The NPC is drawn at half scale during the event and is sent "shake".
			Assert.Equal(0.5f, zen.m_npc_sprite.transform.localScale.x);
			Assert.Equal("shake", zen.GetComponent<PlayMakerFSM>().Fsm.SentEvents.Last());
			Transform cloud = Player.Find("event_scene_1(Clone)").transform.Find("m_obj_Clouds_Front_0");
			// The front cloud starts left of -300.
			Assert.True(cloud.localPosition.x < -300f);
			s = p.Do("wait 1", "click event_scene_1(Clone) NextLine", "wait 1");
			Assert.Contains("m_lbl_narration: Chef arrived there one morning.", s);
			s = p.Do("click event_scene_1(Clone) NextLine", "wait 4");
			Assert.DoesNotContain("m_obj_narration", s);
			Assert.Contains("m_obj_title <title_story_eng>", s);
			// The event scene closes by itself within 7 seconds and gives the camera back.
			Assert.DoesNotContain("event_scene_1", p.Do("wait 7"));
			Assert.True(TalkCamera);

			// Event 3 (a sound) on leaving the row, then the white fade goes on by itself to the next row.
			p.Do("click Panel_NPC_Talk(Clone) NextLine");
			Assert.NotNull(Player.Find("event_scene_default(Clone)"));
			// The thunder sound plays on one of the channels.
			Assert.Contains(SoundManager.GetSingleton().Channels.Values, c => c.Clip != null && c.Clip.name == "se_thunder");
			s = p.Do("wait 1");
			Assert.Contains("m_obj_talk: I should get back", s);
			// The face is dimmed to 0.5 red, the other NPC shows a heart, and the background turns
			// black.
			Assert.Equal(0.5f, Find<script_npc_control>("m_npc_sprite_0").m_avata_face.color.r);
			Assert.True(Find<script_npc_control>("m_npc_sprite_1").m_fx_heart.enabled);
			Assert.Equal(new Color(0f, 0f, 0f, 1f), Find<tk2dSprite>("m_background").color);

			// Event 1 (the airplane passes), then event 2: two dialogues of db_text_event, the airplane leaving between them.
			s = p.Do("wait 2", "click Panel_NPC_Talk(Clone) NextLine", "wait 1");
			Assert.Contains("m_lbl_narration: The plane comes back...", s);
			Assert.Contains("event_scene_2(Clone)", s);
			s = p.Do("wait 3", "click Panel_NPC_Talk(Clone) NextLine", "wait 4");
			// Event 2 closes on the tap and event 3 follows.
			Assert.DoesNotContain("event_scene_2(Clone)", s);
			Assert.Contains("event_scene_3(Clone)/m_obj_text/m_lbl_name: Zen", s);
			Assert.Contains("m_lbl_text: Who goes there?", s);
			s = p.Do("click event_scene_3(Clone) NextLine", "wait 1");
			Assert.Contains("m_lbl_name: Chef", s);
			s = p.Do("click event_scene_3(Clone) NextLine", "wait 5");
			Assert.Contains("m_lbl_text: Then cook something for me, Chef.", s);
			// The camera stays off until the last dialogue of the event closes.
			Assert.False(TalkCamera);
			s = p.Do("click event_scene_3(Clone) NextLine", "wait 1");
			Assert.DoesNotContain("event_scene_3", s);
			Assert.True(TalkCamera);

			// The last row ends the talk by itself.
			Assert.Contains("Panel_NPC_Talk(Clone)", p.Do("click Panel_NPC_Talk(Clone) NextLine", "wait 1"));
			// The talk closes after 1.5 seconds without a tap.
			Assert.DoesNotContain("Panel_NPC_Talk(Clone)", p.Do("wait 1.5"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
