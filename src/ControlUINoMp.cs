/*
 * Shows a notice that fades in and out. Show starts a run unless one is already going. Update
 * raises the alpha of the background, icon and label for the first 0.2 seconds and holds until one
 * second. It then lowers the alpha by 0.1 per frame until the label alpha is no longer positive,
 * and hides the object.
 */
using UnityEngine;

public class ControlUINoMp : MonoBehaviour
{
    public static ControlUINoMp Instance;

    public UISprite bg;

    public UISprite icon;

    public UILabel label;

    private float startTime;

    private bool bStarted;

    private void Awake()
    {
        ControlUINoMp.Instance = this;
        base.gameObject.SetActive(false);
    }

    public void Show()
    {
        if (this.bStarted)
        {
            return;
        }
        base.gameObject.SetActive(true);
        this.startTime = 0f;
        this.bStarted = true;
    }

    private void Update()
    {
        if (!this.bStarted)
        {
            return;
        }
        this.startTime += Time.deltaTime;
        // The steps are per frame, not per second, so at 60 frames per second about 12 steps fall
        // within the first 0.2 seconds.
        if (this.startTime <= 0.2f)
        {
            this.bg.alpha += 0.2f;
            this.icon.alpha += 0.2f;
            this.label.alpha += 0.2f;
        }
        if (this.startTime < 1f)
        {
            return;
        }
        // The fade-out ends once the label alpha reaches zero or below; the background and icon
        // take the same steps.
        if (this.label.alpha > 0f)
        {
            this.bg.alpha -= 0.1f;
            this.icon.alpha -= 0.1f;
            this.label.alpha -= 0.1f;
            return;
        }
        this.bStarted = false;
        base.gameObject.SetActive(false);
    }
}
