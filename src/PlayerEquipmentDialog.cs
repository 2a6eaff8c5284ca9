using UI;

/// <summary>
/// The equipment dialog of a slot ("PlayerProfile/PlayerEquipmentDlg" for the hero,
/// "PlayerProfile/DragonKnightEquipmentDialog" for the dragon knight); only its parameter is used
/// here.
/// </summary>
public class PlayerEquipmentDialog : Dialog
{
	public class Parameter : DialogParameter
	{
		public HeroItemType equipmentType;
		public BagType bagType;
	}
}
