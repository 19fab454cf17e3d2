/*
 * Restores the saved login, password and save flag into the form on Start, tracks edits through
 * the Update callbacks, and on Login stores them in PlayerPrefs before loading scene index 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRLogin : MonoBehaviour
{
	bool save;
		
	public Toggle	saveToggle;
	
	public InputField loginField;
	public InputField passwordField;
	
	public string login = string.Empty;
	string password = string.Empty;
	
	void Start()
	{
		login = PlayerPrefs.GetString("login", string.Empty);
		password = PlayerPrefs.GetString("password", string.Empty);
		save = PlayerPrefs.GetInt("save", 0) == 1;
		
		loginField.text = login;
		passwordField.text = password;
		saveToggle.isOn = save;
	}
	
	public void UpdateLogin()
	{
		login = loginField.text;
	}
	
	public void UpdatePassword()
	{
		password = passwordField.text;
	}
	
	public void UpdateSaver()
	{
		save = saveToggle.isOn;
	}
	
	public void Login()
	{
		// The password is kept only when saving is on; otherwise the stored password is blanked.
		// The login is always stored.
		if(save)
		{
			PlayerPrefs.SetString("password", password);
		}
		else
		{
			PlayerPrefs.SetString("password", string.Empty);			
		}
		
		PlayerPrefs.SetString("login", login);
		PlayerPrefs.SetInt("save", save ? 1 : 0);
		
		Application.LoadLevel(1);		
	}

	void Update()
	{
			
	}
}
