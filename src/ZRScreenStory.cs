/*
 * Full-screen story card showing the current task's image and translated texts. The loaded flag
 * controls when the card can close. Show clears it and hides the hint, and Start and
 * OnLevelWasLoaded set it and reveal the hint once a level above index 0 is in place. After that,
 * any touch or mouse press closes the card and calls ZRGameController.Load, and a tournament task
 * closes it at once.
 */
using UnityEngine;

public class ZRScreenStory : MonoBehaviour
{
    public static ZRScreenStory instance;

    public UnityEngine.UI.Text title;
    public UnityEngine.UI.Text part;
    public UnityEngine.UI.Text text;
    public UnityEngine.UI.Text hint;

    public UnityEngine.UI.Image image;

    bool loaded = false;

    void Start()
    {
        if (instance == null)
            instance = this;

        Input.simulateMouseWithTouches = true;

        if (Application.loadedLevel > 0 && ZRStaff.instance != null)
        {           
            ZRTask task = ZRStaff.GetTask();
            Show(task.screen, task.name, task.part, task.text);      
            loaded = true;

            hint.gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }

    void OnLevelWasLoaded(int id)
    {
        if (instance == null)
            instance = this;

        if (id > 0)
        {
            loaded = true;
            hint.gameObject.SetActive(true);
        }
        else
            gameObject.SetActive(false);
    }

    public static void Show(Sprite sprite, string title, string part, string text)
    {
        // Until a level load sets this again, Update ignores input.
        instance.loaded = false;
        instance.hint.gameObject.SetActive(false);
        // Translates the hint's current text in place.
        instance.hint.text = instance.hint.text.Translate();
        instance.image.sprite = sprite;

        instance.title.text = title.Translate();
        instance.part.text = part.Translate();
        instance.text.text = text.Translate();

        instance.gameObject.SetActive(true);

        RectTransform rect = (RectTransform)instance.transform;

        // Zero offsets make the rectangle match its anchors exactly.
        rect.anchoredPosition = Vector3.zero;
        rect.offsetMin = Vector2.zero;
        rect.offsetMax = Vector2.zero;
    }

    void Update()
    {
        if (!loaded)
            return;

        // Tournament tasks close the card without waiting for input.
        if (ZRStaff.GetTask().type == ZRTaskType.Tournament)
        {
            Close();
        }
        else
        if (Input.touchCount > 0)
            Close();
        else
        if (Input.GetMouseButton(0))
            Close();
    }

    void Close()
    {
        loaded = false;
        ZRGameController.Load();
        gameObject.SetActive(false);
    }
}
