/*
 * Base for mutually exclusive windows. Showing one announces it through ZRStaff, and every other
 * open window listening to that event hides itself. Showing or hiding also toggles a shared
 * dimming overlay, and a shown window reports its name to analytics.
 */
using UnityEngine;

public class ZRWindow : MonoBehaviour
{
    public static GameObject darkness;

    public bool useDarkness = true;

    void OnWindowOpenedReaction(ZRWindow window)
    {
        if (window != this)
            Show(false);
    }

    public virtual void Show(bool value)
    {
        if (gameObject == null)
            return;

        if (darkness == null)
            darkness = GameObject.Find("Darkness");

        // Removing first keeps a window from subscribing twice when it is shown repeatedly.
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;

        if (value)
        {
            // The announcement goes out before this window subscribes, so the window does not hear
            // its own notice.
            ZRStaff.WindowOpened(this);            
            ZRStaff.OnWindowOpenedEvent += OnWindowOpenedReaction;
        }
        else
            ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;

        gameObject.SetActive(value);
       
        if (useDarkness && darkness != null)
        {
            darkness.gameObject.SetActive(value);

            RectTransform rect = darkness.transform as RectTransform;

            rect.offsetMax = Vector2.zero;
            rect.offsetMin = Vector2.zero;
        }

        transform.localPosition = Vector3.zero;

        if (value)
            ZRAnalytics.SendWindow(name);
    }

    void OnDestroy()
    {
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
    }

    void OnLevelWasLoaded(int id)
    {
        ZRStaff.OnWindowOpenedEvent -= OnWindowOpenedReaction;
    }
}
