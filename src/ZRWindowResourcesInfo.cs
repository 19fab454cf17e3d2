/*
 * Shows a prompt for a missing resource amount, with the matching icon, a bank button for money
 * only, and a label built from translated keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZRWindowResourcesInfo : ZRWindow {
    public static ZRWindowResourcesInfo instance;
    public Image icon;
    public Sprite money;
    public Sprite expa;
    public Sprite keys;
    public Text key;
    public Text value;
    public GameObject cancel;
    public GameObject toBank;

    void Start() {
        instance = this;
        Show(false);
    }

    public void Show(ZRUserParam param, int need) {
        Sprite s = null;
        switch (param) {
            case ZRUserParam.Money:
                s = money;
                break;
            case ZRUserParam.Expa:
                s = expa;
                break;
            case ZRUserParam.Keys:
                s = keys;
                break;
        }
        icon.sprite = s;
        toBank.gameObject.SetActive(param == ZRUserParam.Money);
        RectTransform back = (RectTransform)cancel.transform;
        // Cancel sits centred on its own and moves 256 units left when the bank button is shown as
        // well.
        back.anchoredPosition = Vector3.zero;
        if (toBank.activeSelf) {
            back.anchoredPosition = new Vector3(-256, 0, 0);
        }
        // The resource name key is "lbl" plus the enum name, so Money looks up "lblMoney".
        key.text = "lblNeed".Translate() + " (" + ("lbl" + param.ToString()).Translate() + "):";
        value.text = need.ToString();
        Show(true);
    }
}
