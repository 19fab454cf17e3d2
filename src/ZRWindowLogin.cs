/*
 * Login window that keeps the entered login, password and save choice in PlayerPrefs. Opening
 * reloads the stored values into the fields. Closing saves them, storing the password only when
 * save is on, and then notifies ZRPlayer.
 */
using UnityEngine;

public class ZRWindowLogin : ZRWindow
{
    public static ZRWindowLogin instance;
    public string login = string.Empty;
    string password = string.Empty;

    bool save = false;

    public UnityEngine.UI.Toggle saveToggle;
    public UnityEngine.UI.InputField loginField;
    public UnityEngine.UI.InputField passwordField;

    void Start()
    {
        instance = this;
        Load();
        // Opens only when no login has been stored.
        Show(login == string.Empty);
    }

    /// <summary>
    /// Field edits reach the stored values only through these handlers.
    /// </summary>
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

    public override void Show(bool value)
    {
        if (!value)
            Save();
        else
            Load();
        
        base.Show(value);
    }

    void Save()
    {
        // With save off an empty password is written, replacing any earlier one.
        if (save)
            PlayerPrefs.SetString("password", password);
        else
            PlayerPrefs.SetString("password", string.Empty);

        PlayerPrefs.SetString("login", login);
        PlayerPrefs.SetInt("save", save ? 1 : 0);    
        ZRPlayer.UpdateLogin();
    }

    void Load()
    {
        login = PlayerPrefs.GetString("login", string.Empty);
        password = PlayerPrefs.GetString("password", string.Empty);

        save = PlayerPrefs.GetInt("save", 0) == 1;
        
        loginField.text = login;
        passwordField.text = password;
        saveToggle.isOn = save;
    }
}
