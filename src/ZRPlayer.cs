using UnityEngine;
using UnityEngine.UI;

public enum ZRUserParam
{
	Money,
	Expa,
	Keys,
	Battles
}

/// <summary>
/// The player's resources, stored in PlayerPrefs under the param's name ("Money", "Expa", "Keys",
/// "Battles"), and the hangar labels that show them with the login and the rank.
/// </summary>
public class ZRPlayer : MonoBehaviour
{
	public static ZRPlayer instance;

	public Text money;
	public Text expa;
	public Text keys;
	public Text battles;
	public Text login;
	public Text rank;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		Refresh();
		UpdateLogin();
	}

	void OnDestroy()
	{
		if (instance == this) instance = null;
	}

	public static int GetValue(ZRUserParam param)
	{
		return PlayerPrefs.GetInt(param.ToString(), 0);
	}

	/// <summary>
	/// Adds delta to the stored value. A change that would go below zero is refused: the resources
	/// window shows how much is missing, and false is returned.
	/// </summary>
	public static bool ChangeValue(ZRUserParam param, int delta)
	{
		int value = GetValue(param) + delta;
		if (value < 0)
		{
			if (ZRWindowResourcesInfo.instance != null) ZRWindowResourcesInfo.instance.Show(param, -value);
			return false;
		}

		PlayerPrefs.SetInt(param.ToString(), value);
		if (instance != null) instance.Refresh();
		return true;
	}

	public static void UpdateLogin()
	{
		if (instance == null || instance.login == null) return;
		instance.login.text = PlayerPrefs.GetString("login", string.Empty);
	}

	void Refresh()
	{
		if (money != null) money.text = GetValue(ZRUserParam.Money).ToString();
		if (expa != null) expa.text = GetValue(ZRUserParam.Expa).ToString();
		if (keys != null) keys.text = GetValue(ZRUserParam.Keys).ToString();
		if (battles != null) battles.text = GetValue(ZRUserParam.Battles).ToString();

		if (rank != null && ZRStaff.instance != null)
		{
			ZRRank r = ZRStaff.GetRank(GetValue(ZRUserParam.Battles));
			if (r != null)
			{
				rank.text = r.name.Translate();
				rank.color = r.color;
			}
		}
	}
}
