/*
 * Holds inspector-assigned labels, sliders and reward arrays for a result panel; there is no
 * logic, so other code must fill them.
 */
using UnityEngine;

public class PVEResult : MonoBehaviour
{
    /// <summary>
    /// The trailing count member equals the number of troop types before it, which is five.
    /// </summary>
    public enum TroopType
    {
        infantry = 0,
        ranged,
        cavalry,
        mage,
        siege,
        count
    }
	public UILabel titleLabel;
	public UILabel xpEarned;
	public UILabel troopsSurvived;
	public UILabel enemyKilled;
   	public UILabel lostInfantryLabel;
    public UISlider lostInfantrySlider;

    public UILabel lostCavalryLabel;
    public UISlider lostCavalrySlider;

    public UILabel lostRangedLabel;
    public UISlider lostRangedSlider;

	public UILabel lostArtilleryCloseLabel;
	public UISlider lostArtilleryCloseSlider;

	public UILabel lostArtilleryDistanceLabel;
	public UISlider lostArtilleryDistanceSlider;
    
    public UISprite[] rewardObject;
    public UILabel[] rewardLabel;
}
