using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The widgets of one upgrade slot in the hangar.
/// </summary>
[System.Serializable]
public class ZRUpgradeInfo
{
	public ZRLevelGroup levelGroup;
	public Image bg;
	public GameObject empty;
	public Image image;
}
