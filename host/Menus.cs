/*
 * Builds the NGUI menu scenes from compact text tables. RegisterMenus passes each scene's table
 * and key lists to Menu, which registers a builder with EngineHost. When the builder runs, it
 * makes the root with UIRoot and the menu component, then expands repeated lines. Widget turns
 * each finished line into a node with its flag components and label text. Reflection then fills
 * the menu's panel and sound fields, so these must come after the widgets exist.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The seven menu scenes: a root NGUI_&lt;scene&gt; with UIRoot and the menu's component, and under it every widget
/// the menu looks up, one a line: "path flags[ =label text]" (repeated lines: see Menu). Flags: b button
/// (UIButtonComponent and BoxCollider), c its collider off, l UILabel, s UISprite, u UITexture, x UISlider,
/// g UIGrid, p UIPanel, d UIDragPanelContents, t UITweener (TweenPosition waiting for Play), w the same with a
/// delay, r rd_TweenPosition, a AudioSource with a clip, k UIButtonSound and UIButtonScale, h inactive.
/// </summary>
public static partial class GameWorld
{
	static void RegisterMenus()
	{
		// Key list 0 ("1 2") turns every "#0" in a line into 1 and then 2, so
		// "DangerTimeBarPanel_#0/DangerTimeBar_#0_1" becomes
		// "DangerTimeBarPanel_1/DangerTimeBar_1_1". Key list 1 makes IntroTutorial, OutroTutorial
		// and so on, hidden. The later Label lines reach those same nodes through Node's lookup
		// instead of making new ones.
		Menu<NGUI_InGameHud>("InGameHud", @"
TopPanel t
TopPanel/CloudLoadButton b
TopPanel/CloudSaveButton b
LeftButtonsPanel/CharacterSelectionButton bt
LeftButtonsPanel/ShopButton bt
LeftButtonsPanel/OptionButton bt
RightButtonsPanel/RunPanel/RunButton bt
RightButtonsPanel/UpgradePanel/UpgradeButton bt
RightButtonsPanel/ObjectivesPanel/ObjectivesButton bt
RightPanel r
LeftPanel r
DistancePanel th
DistancePanel/RunCounter l =0
RupexPanel th
RupexPanel/ScoreCounter l =0
ComboPanel th
ComboPanel/ComboCounter l =1
EnergyPanel th
EnergyPanel/EnergyBar x
SkillsPanel gth
SkillsPanel/DashPanel/DashActiveSprite s
SkillsPanel/DashPanel/DashInactiveSprite sh
SkillsPanel/PileDrivePanel/PileDriveActiveSprite s
SkillsPanel/PileDrivePanel/PileDriveInactiveSprite sh
DashButtonPanel h
DashButtonPanel/DashButton bct
DangerTimePanel th
DangerTimePanel/DangerTimeBarPanel_#0/DangerTimeBar_#0_1 x
DangerTimePanel/DangerTimeBarPanel_#0/DangerTimeBar_#0_2 x
DangerTimePanel/SirenPanel_#0 s
PausedPanel h
PausedPanel/PausedLabel l =PAUSED
DialogPanel h
DialogPanel/DialogLabel l
DialogPanel/YesButton b
DialogPanel/NoButton b
InformationPanel h
InformationPanel/InformationLabel l
InformationPanel/OkButton b
TutorialPanel/#1Tutorial h
TutorialPanel/#1Tutorial/HandSprite s
TutorialPanel/IntroTutorial/Label l =The cops are after you! TAPINPUT to start running.
TutorialPanel/StrafeTutorial/Label l =STRAFEINPUT to change lanes.
TutorialPanel/JumpTutorial/Label l =UPINPUT to jump over obstacles.
TutorialPanel/SlideTutorial/Label l =DOWNINPUT to slide under obstacles.
TutorialPanel/DashTutorial/Label l =DASHINPUT to dash through obstacles.
TutorialPanel/PileDriveTutorial/Label l =Jump, then DOWNINPUT in the air to pile drive.
TutorialPanel/DoubleJumpTutorial/Label l =UPINPUT again in the air to double jump.
TutorialPanel/KiteTutorial/Label l =UPINPUT a third time in the air to fly your kite.
TutorialPanel/OutroTutorial/Label l =You are on your own now. TAPINPUT to run on.", "1 2", "Intro Outro Strafe Jump DoubleJump Slide PileDrive Dash Kite");

		// "$" keeps the key after its last "_", or the whole key when it has none, so Twitter
		// gives "TwitterButtonPanel/TwitterButton". ObjectivePanel_#1 repeats for 1, 2 and 3.
		Menu<NGUI_EndScreen>("EndScreen", @"
EndScreenPanel h
EndScreenPanel/BackgroundTexture u
EndScreenPanel/ResultPanel h
EndScreenPanel/ResultPanel/RupexLabel l
EndScreenPanel/ResultPanel/DistanceLabel l
EndScreenPanel/ResultPanel/TotalScoreLabel l
EndScreenPanel/ResultPanel/HighScoreBar sh
EndScreenPanel/NewHighScoreLabel lh =New highscore!
EndScreenPanel/AchievementPanel a
EndScreenPanel/AchievementPanel/AchievementBackground sh
EndScreenPanel/AchievementPanel/CupSprite sh
EndScreenPanel/AchievementPanel/AchievementDescription lh
EndScreenPanel/AchievementPanel/RewardPanel h
EndScreenPanel/AchievementPanel/RewardPanel/RewardLabel l
EndScreenPanel/RestartPanel h
EndScreenPanel/RestartPanel/RestartButton b
EndScreenPanel/PlayerMoneyPanel h
EndScreenPanel/PlayerMoneyPanel/PlayerMoneyLabel l
EndScreenPanel/BottomPanel/BottomBackground sh
EndScreenPanel/BottomPanel/MainMenuPanel h
EndScreenPanel/BottomPanel/MainMenuPanel/MainMenuButton b
EndScreenPanel/BottomPanel/UpgradesPanel h
EndScreenPanel/BottomPanel/UpgradesPanel/UpgradesButton b
EndScreenPanel/#0ButtonPanel/$Button b
EndScreenPanel/#0ButtonPanel/Background s
EndScreenPanel/#0ButtonPanel/Check sh
ObjectivesPanel/ObjectivePanel_#1 ah
ObjectivesPanel/ObjectivePanel_#1/Background sh
ObjectivesPanel/ObjectivePanel_#1/Description lh
ObjectivesPanel/ObjectivePanel_#1/NewDescription lh
ObjectivesPanel/ObjectivePanel_#1/RewardLabel lh
ObjectivesPanel/ObjectivePanel_#1/GreenCheck sh
ObjectivesPanel/ObjectivePanel_#1/RedCheck sh
ObjectivesPanel/ObjectivePanel_#1/YellowCheck sh", "Twitter Facebook Share", "1 2 3");

		// One button and one information block per avatar enum name. "=#0" is replaced along with
		// the path, so each NameLabel shows its avatar's name.
		Menu<NGUI_CharacterSelectMenu>("CharacterSelectMenu", @"
BackgroundPanel/OwnedRupexLabel l
BackgroundPanel/ExitButton b
BackgroundPanel/JailedPanel h
BackgroundPanel/JailedPanel/RedBox s
BackgroundPanel/JailedPanel/ConditionLabel l
BackgroundPanel/JailedPanel/BailOutPanel/BailOutPriceLabel l
BackgroundPanel/JailedPanel/BailOutPanel/BailOutButton b
BackgroundPanel/JailedPanel/Bars s
BackgroundPanel/Buttons/#0Button b
BackgroundPanel/Buttons/#0Button/Background s
BackgroundPanel/Buttons/#0Button/Bars s
BackgroundPanel/Buttons/#0Button/Frame s
BackgroundPanel/CharacterInformations/#0/PictureOfCharacter s
BackgroundPanel/CharacterInformations/#0/NameLabel l =#0", string.Join(" ", Enum.GetNames(typeof(PlayerAvataretards))));

		// Enumerable.Range(10, 22) yields 10..31, so there are 22 hidden Achievement entries under
		// the grid.
		Menu<NGUI_ObjectivesMenu>("ObjectivesMenu", @"
BackgroundPanel/HighScoreLabel l
BackgroundPanel/ExitButton b
BackgroundPanel/LeaderboardButton b
BackgroundPanel/AchievementsButton b
BackgroundPanel/#0Button b
BackgroundPanel/#0Button/Background s
BackgroundPanel/#0Button/Check sh
BackgroundPanel/ObjectivesPanel/ObjectivesEntry_#1/ObjectiveLabel l
BackgroundPanel/ObjectivesPanel/ObjectivesEntry_#1/RewardLabel l
BackgroundPanel/AchievementPanel/Grid g
BackgroundPanel/AchievementPanel/Grid/Achievement#2 dh
BackgroundPanel/AchievementPanel/Grid/Achievement#2/AchievementNameLabel l
BackgroundPanel/AchievementPanel/Grid/Achievement#2/BackgroundSprite s
BackgroundPanel/AchievementPanel/Grid/Achievement#2/NextStepLabel l", "Twitter Facebook Share", "1 2 3",
			string.Join(" ", Enumerable.Range(10, 22)));

		// No line holds "#", so no key lists are passed.
		Menu<NGUI_OptionsMenu>("OptionsMenu", @"
Panel p
Panel/Slider_BGM x
Panel/Slider_SFX x
Panel/ExitButton b");

		// With key "1_Dash", the skill entry is "1_DashSkillEntry" and its SkillNameLabel text "$"
		// becomes "Dash". Key list 1 makes SelectedSkillDescriptionLabel, SelectedSkillNameLabel
		// and so on.
		Menu<NGUI_UpgradeMenu>("UpgradeMenu", @"
BackgroundPanel/CurrentMoneyLabel l
BackgroundPanel/AchievementUnlockedPanel htw
BackgroundPanel/AchievementUnlockedPanel/AchievementDescriptionLabel l
BackgroundPanel/AchievementUnlockedPanel/AchievementRewardLabel lt
UpgradePanel/ExitButton b
UpgradePanel/SkillSlidePanel p
UpgradePanel/SkillSlidePanel/#0SkillEntry/BackgroundSprite s
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillFrameSprite sb
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillUpgradableSprite s
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillLockedSprite s
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillMaxedOutSprite s
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillLevelLabel l
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillPriceLabel l
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillPriceCurrencyLabel l =RX
UpgradePanel/SkillSlidePanel/#0SkillEntry/SkillNameLabel l =$
UpgradePanel/SelectedSkillPanel/SelectedSkill#1Label l
UpgradePanel/SelectedSkillPanel/SelectedSkillPriceCurrencyLabel l =RX
UpgradePanel/SelectedSkillPanel/SelectedSkillArtTexture u
UpgradePanel/UpgradeButton bk
UpgradePanel/UpgradeButton/Background s
UpgradePanel/UpgradeButton/Foreground s", "1_Dash 2_Dive 3_Kite 7_Magnet 8_Bonus 6_EnergyDrink", "Description Name Price Stats");

		// "@" is the key's index, so the price label of BigRupex (index 2) is
		// "BigRupexShopEntry/ShopEntryPrice_2".
		Menu<NGUI_ShopMenu>("ShopMenu", @"
BackgroundPanel/CurrentMoneyLabel l
BackgroundPanel/ExitButton b
BackgroundPanel/#0ShopEntry/BuyButton b
BackgroundPanel/#0ShopEntry/Check sh
BackgroundPanel/#0ShopEntry/ShopEntryPrice_@ l
BackgroundPanel/#0ShopEntry/NameLabel l =$
InformationPanel h
InformationPanel/InformationLabel l
InformationPanel/OkButton b", "SmallRupex MediumRupex BigRupex StartCombo Keys");
	}

	// Registers a menu scene. A line holding "#0", "#1", ... is repeated for each key of that list, with "#n" the
	// key, "$" the key after its last "_" and "@" the key's index.
	static void Menu<T>(string scene, string table, params string[] keys) where T : Component
	{
		// Only the builder is stored here; each load of the scene runs it and makes a fresh
		// hierarchy.
		EngineHost.RegisterScene(scene, () =>
		{
			GameObject root = new GameObject("NGUI_" + scene);
			root.layer = Ngui;
			root.AddComponent<UIRoot>();
			T menu = root.AddComponent<T>();
			// Trim drops the newline that opens each verbatim table, so no empty first line
			// reaches Widget.
			foreach (string line in table.Trim().Split('\n'))
			{
				// Only the first "#" decides whether the line repeats and which list it uses;
				// lines without "#" never have "$" or "@" replaced.
				int hash = line.IndexOf('#');
				if (hash < 0)
				{
					Widget(root, line);
					continue;
				}
				// The one digit after "#" indexes the params array, so "#1" reads keys[1] and at
				// most ten lists can be addressed.
				string[] names = keys[line[hash + 1] - '0'].Split(' ');
				// Every occurrence of the two-character marker is replaced, label text included,
				// then "$" and "@". For ShopMenu key 4, "Keys", "#0ShopEntry/ShopEntryPrice_@"
				// becomes "KeysShopEntry/ShopEntryPrice_4".
				for (int i = 0; i < names.Length; i++)
					Widget(root, line.Replace(line.Substring(hash, 2), names[i]).Replace("$", names[i].Substring(names[i].LastIndexOf('_') + 1)).Replace("@", "" + i));
			}
			// Inspector values: the panel a menu stretches, and its sounds.
			foreach (FieldInfo field in typeof(T).GetFields())
			{
				// Finds the BackgroundPanel built by the loop above. It is only looked up for menu
				// types with a public m_Panel field.
				if (field.Name == "m_Panel") field.SetValue(menu, root.transform.Find("BackgroundPanel").gameObject);
				// Each public AudioClip field gets its own half-second clip named after the field.
				if (field.FieldType == typeof(AudioClip)) field.SetValue(menu, Sound(field.Name, 0.5f));
			}
		});
	}

	// Where button colliders sit before the UI camera: lower right, away from the screen centre that `tap` touches.
	static readonly Vector3 ButtonSpot = new Vector3(6, -3.5f, 0);

	/// <summary>
	/// Parses "path flags[ =text]" and applies the flags left to right. Order within the flags
	/// matters: 'c' reads the BoxCollider that an earlier 'b' added.
	/// </summary>
	static void Widget(GameObject root, string line)
	{
		// The split stops at the first " =", so label text may itself hold " =". For example,
		// "PausedPanel/PausedLabel l =PAUSED" gives ["PausedPanel/PausedLabel l", "PAUSED"].
		string[] parts = line.Trim().Split(new[] { " =" }, 2, StringSplitOptions.None);
		string[] words = parts[0].Split(' ');
		GameObject go = Node(root, words[0]);
		// A line with a path but no flags only makes (or finds) the node.
		foreach (char flag in words.Length > 1 ? words[1] : "")
		{
			switch (flag)
			{
				// The collider is offset to ButtonSpot so UICamera rays hit buttons rather than
				// the screen centre.
				case 'b': go.AddComponent<UIButtonComponent>(); go.AddComponent<BoxCollider>().center = ButtonSpot; break;
				case 'c': go.GetComponent<BoxCollider>().enabled = false; break;
				case 'l': go.AddComponent<UILabel>(); break;
				case 's': go.AddComponent<UISprite>(); break;
				case 'u': go.AddComponent<UITexture>(); break;
				case 'x': go.AddComponent<UISlider>(); break;
				case 'g': go.AddComponent<UIGrid>(); break;
				case 'p': go.AddComponent<UIPanel>(); break;
				case 'd': go.AddComponent<UIDragPanelContents>(); break;
				// The tween stays disabled until the menu plays it.
				case 't': go.AddComponent<TweenPosition>().enabled = false; break;
				// Like 't', but it starts two seconds after being played.
				case 'w': TweenPosition late = go.AddComponent<TweenPosition>(); late.enabled = false; late.delay = 2; break;
				case 'r': go.AddComponent<rd_TweenPosition>(); break;
				// The clip is named after the object, for example "AchievementPanel" or
				// "ObjectivePanel_1".
				case 'a': go.AddComponent<AudioSource>().clip = Sound(go.name, 0.5f); break;
				case 'k': go.AddComponent<UIButtonSound>().audioClip = Sound("Click", 0.2f); go.AddComponent<UIButtonScale>(); break;
				// The object is deactivated last among its own flags; its children, made by later
				// lines, remain active themselves.
				case 'h': go.SetActive(false); break;
			}
		}
		// Text needs a UILabel, so any line with " =" must also carry the 'l' flag.
		if (parts.Length > 1) go.GetComponent<UILabel>().text = parts[1];
	}
}
