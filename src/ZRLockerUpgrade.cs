/*
 * Button for speeding up a level-up by watching a video or paying money. SetVideo and SetMoney
 * reveal the hidden button and choose the mode, and Accelerate acts on whichever was set last.
 */
using UnityEngine;

public class ZRLockerUpgrade : MonoBehaviour
{
    public GameObject button;
    public UnityEngine.UI.Text costLabel;

    public Sprite money;
    public Sprite video;

    public UnityEngine.UI.Image icon;

	public bool inited = false;

    public bool showVideo = false;

    public int cost = 0;

    void Start()
    {
        button.SetActive(false);
    }

    public void SetVideo()
    {
        if (!button.activeSelf)
            button.SetActive(true);

        showVideo = true;
        icon.sprite = video;
        costLabel.text = "lblWatchVideo".Translate();
    }

    public void SetMoney(int cost)
    {
        if (!button.activeSelf)
            button.SetActive(true);

        showVideo = false;
        icon.sprite = money;
        // Kept for Accelerate, which passes it to LevelUpFaster.
        this.cost = cost;
        costLabel.text = cost.ToString();
    }

    public void Accelerate()
    {
        if (showVideo)
            ZRStaff.ShowAds();
        else
            ZRStaff.LevelUpFaster(cost);           
    }
}
