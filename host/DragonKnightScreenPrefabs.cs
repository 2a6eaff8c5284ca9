// The prefabs of the dragon-knight screens: the skill dialog, the level-up popup, the PVP splash, result and comparison popups, and the tutorial's step.
using System.Reflection;
using UI;
using UnityEngine;

public static partial class Program
{
	static void RegisterDragonKnightScreenPrefabs()
	{
		// The skill dialog's stage row (a template, off) holds a row of skill icons: each is a button
		// opening the skill's info, its texture in the node that greys while it is locked.
		DragonKnightSkillDlg skills = Prefab<DragonKnightSkillDlg>(UIManager.DIALOG_ROOT + "DragonKnight/DragonKnightSkillDlg");
		Resources.AddToPrefab(skills.itemPrefab, typeof(DragonKnightSkillStageRenderer));
		skills.itemPrefab.SetActive(false);
		DragonKnightSkillStageRenderer stage = skills.itemPrefab.GetComponent<DragonKnightSkillStageRenderer>();
		Resources.AddToPrefab(stage.itemPrefab, typeof(DragonKnightSkillItemRenderer));
		stage.itemPrefab.SetActive(false);
		DragonKnightSkillItemRenderer skill = stage.itemPrefab.GetComponent<DragonKnightSkillItemRenderer>();
		skill.skillTexture.transform.SetParent(skill.skillItemNode.transform, false);
		OnClick(skill, skill, "OnSkillItemClicked");
		DragonKnightSkillInfoPopup info = Prefab<DragonKnightSkillInfoPopup>(UIManager.POPUP_ROOT + "DragonKnight/DragonKnightSkillInfoPopup");
		NamedButtons(info, "CloseButton", "OnCloseBtnPressed");

		DragonKnightLevelUpPopup levelUp = Prefab<DragonKnightLevelUpPopup>(UIManager.POPUP_ROOT + "DragonKnight/DragonKnightLevelUpPopup");
		NamedButtons(levelUp, "CloseButton", "OnClosePressed");
		DragonKnightPVPSplashPopup splash = Prefab<DragonKnightPVPSplashPopup>(UIManager.POPUP_ROOT + "DragonKnight/DragonKnightPVPSplashPopup");
		NamedButtons(splash, "StartButton", "OnStartGame");
		TutorialPopup tutorial = Prefab<TutorialPopup>(UIManager.POPUP_ROOT + "Tutorial/TutorialPopup");
		NamedButtons(tutorial, "NextButton", "OnNext");
		DragonKnightPVPResultPopup result = Prefab<DragonKnightPVPResultPopup>(UIManager.POPUP_ROOT + "DragonKnight/DragonKnightPVPResultPopup");
		NamedButtons(result, "CompareButton", "OnCompare", "OkayButton", "OnOkay");

		// Each side of the comparison: its benefit row templates (off) and a slot for each kind of
		// equipment, empty until an item is shown, showing its tip when tapped.
		DragonKnightPVPComparisonPopup comparison = Prefab<DragonKnightPVPComparisonPopup>(UIManager.POPUP_ROOT + "DragonKnight/DragonKnightPVPComparisonPopup");
		NamedButtons(comparison, "CloseButton", "OnClosePressed");
		FieldInfo equipmentType = typeof(DragonKnightEquipmentSlot).GetField("m_EquipmentType", BindingFlags.Instance | BindingFlags.NonPublic);
		FieldInfo equippedMark = typeof(DragonKnightEquipmentSlot).GetField("m_Equipped", BindingFlags.Instance | BindingFlags.NonPublic);
		foreach (DragonKnightPVPComparisonPanel panel in new[] { comparison.m_SourcePanel, comparison.m_TargetPanel })
		{
			foreach (GameObject row in new[] { panel.m_ItemPrefab, panel.m_ItemPrefabLast })
			{
				Resources.AddToPrefab(row, typeof(DragonKnightPVPBenefitRenderer));
				row.SetActive(false);
			}
			panel.m_EquipmentSlots = new DragonKnightEquipmentSlot[(int)HeroItemType.Amulet];
			for (HeroItemType type = HeroItemType.Helmet; type <= HeroItemType.Amulet; type++)
			{
				DragonKnightEquipmentSlot slot = Part<DragonKnightEquipmentSlot>(panel, type + "Slot");
				equipmentType.SetValue(slot, type);
				((GameObject)equippedMark.GetValue(slot)).SetActive(false);
				OnClick(slot, slot, "OnItemClick");
				panel.m_EquipmentSlots[(int)type - 1] = slot;
			}
		}
	}
}
