using UnityEngine;

/// <summary>
/// A bar of the profile (experience, stamina) with the text shown on it.
/// </summary>
public class PlayerProfileSlider : MonoBehaviour
{
	public UISlider slider;
	public UILabel contextLable;
}
