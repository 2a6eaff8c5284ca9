using System.Collections.Generic;
using DB;
using UI;

/// <summary>
/// The popup that sums up the effects of worn equipment and artifacts
/// ("Equipment/EquipmentEffectPopup"); only its parameter is used here.
/// </summary>
public class EquipmentEffectPopup : Popup
{
	public class Parameter : PopupParameter
	{
		public BagType BagType;
		public List<InventoryItemData> AllInventoryItemData;
		public List<ArtifactData> AllArtifactData;
	}
}
