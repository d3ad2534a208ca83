using UnityEngine;

/// <summary>
/// The guide's shade over the screen ("Mask") with a hole ("Hole") over the widget to tap; an
/// empty rect shades the whole screen.
/// </summary>
public class GuideOverlay : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 0 leaves the hole but shows no shade.
    /// </summary>
    public float Alpha
    {
        set { UnityHelper.GetSprite(transform, "Mask").alpha = value; }
    }

    public void Show(Rect rect)
    {
        Show(rect, Vector3.zero, Vector3.zero);
    }

    /// <summary>
    /// offset moves the hole off the rect; padding widens it on each side.
    /// </summary>
    public void Show(Rect rect, Vector3 offset, Vector3 padding)
    {
        UISprite hole = UnityHelper.GetSprite(transform, "Hole");
        hole.transform.localPosition = new Vector3(rect.x + offset.x, rect.y + offset.y, 0f);
        hole.width = (int)(rect.width + padding.x * 2);
        hole.height = (int)(rect.height + padding.y * 2);
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
