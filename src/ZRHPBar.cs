/*
 * Floating health bar that follows one vehicle on screen and flashes the size of each HP change.
 * Each frame, Update places the bar over the vehicle. UpdateBar then compares the stored HP with
 * the live value and, on a change of at least one point, writes the difference and starts a fade.
 * Animate fades the text backdrop in to full alpha, then back out to zero, then stops. Init hides
 * bars for AI vehicles and for networked vehicles this client does not own.
 */
using UnityEngine;

public class ZRHPBar : MonoBehaviour
{
    public ZRVehicle vehicle;
    public UnityEngine.UI.Image sprite;
    public UnityEngine.UI.Image textBack;
    public UnityEngine.UI.Image bar;
    public UnityEngine.UI.Text text;

    public float koefX;
    public float koefY;

    public float upAnimationSpeed = 10f;
    public float downAnimationSpeed = 2f;

    /// <summary>
    /// 1 fades the text in, -1 fades it out and 0 means idle, so the starting value fades away any
    /// initial alpha.
    /// </summary>
    public int dir = -1;
    public float current = 100f;
    public float next = 100f;

    Camera camera;
    RectTransform tr;

    public float alpha = 0;

    bool controlled;

    private void Start()
    {
        camera = ZRCamera.instance.mCamera;
        tr = (RectTransform)transform;
    }

    public void Init(ZRVehicle vehicle)
    {
        this.vehicle = vehicle;
        vehicle.hpBar = this;
        gameObject.SetActive(true);
        
        current = vehicle.commonSettings.currentSettings[ZRSetting.HP].current;

        Color color = vehicle.playerControlled ? ZRGameController.instance.hpBarAlly : ZRGameController.instance.hpBarEnemy;

        sprite.color = color;

        if (vehicle.sync == null)
        {
            if (vehicle.ai)
                gameObject.SetActive(false);
        }
        else
        {
            if (!vehicle.sync.photonView.isMine)
                gameObject.SetActive(false);
        }
    }

    void Update()
    {
        // Deactivating stops Update as well, so the bar of a destroyed AI vehicle stays hidden.
        if (vehicle == null || (vehicle.ai && vehicle.destroyed))
        {
            gameObject.SetActive(false);
            return;
        }

        // Recolours only when playerControlled flips, not every frame.
        if (controlled != vehicle.playerControlled)
        {
            controlled = vehicle.playerControlled;
            Color color = vehicle.playerControlled ? ZRGameController.instance.hpBarAlly : ZRGameController.instance.hpBarEnemy;
            sprite.color = color;
        }

        MoveBar();
        UpdateBar();
        Animate();
    }

    void Animate()
    {
        if (dir == 0)
            return;

        Color color = textBack.color;

        float speed = dir > 0 ? upAnimationSpeed : downAnimationSpeed;

        alpha = color.a;
        // Starts from the backdrop's actual alpha, so a new change during a fade continues from
        // there; alpha 0.5, dir 1, speed 10 and deltaTime 0.02 give 0.7.
        alpha += dir * speed * Time.deltaTime;

        if (alpha >= 1f)
        {
            alpha = 1f;
            dir = -1;            
        }

        if (alpha <= 0)
        {
            alpha = 0;
            dir = 0;
            current = next;
        }

        color.a = alpha;

        textBack.color = color;

        color = text.color;
        color.a = alpha;
        text.color = color;
    }

    void MoveBar()
    {
        // Subtracting half the screen size turns the screen point, measured from the bottom-left,
        // into an offset from the screen centre.
        Vector2 v = camera.WorldToScreenPoint(vehicle.transform.position + Vector3.up * 10f);

        v.x -= Screen.width / 2;
        v.y -= Screen.height / 2;

        tr.anchoredPosition = v;
    }

    void UpdateBar()
    {
        next = vehicle.commonSettings.currentSettings[ZRSetting.HP].current;

        if (Mathf.Abs(current - next) < 1f)
            return;

        // Shows next minus current, so a drop from 100 to 75 displays -25.
        text.text = ((int)(-(current - next))).ToString();

        dir = 1;

        current = next;
        sprite.fillAmount = vehicle.commonSettings.currentSettings[ZRSetting.HP].percent;
    }
}
