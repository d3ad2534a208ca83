using UnityEngine;

/// <summary>
/// The guide's arrow: it points along a direction at a rect, from distance away.
/// </summary>
public class GuideArrow : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show(Rect rect, Vector3 direction, float distance)
    {
        transform.localPosition = new Vector3(rect.x - direction.x * distance, rect.y - direction.y * distance, 0f);
        transform.localRotation = Quaternion.Euler(0f, 0f, (float)(System.Math.Atan2(direction.y, direction.x) * 180 / System.Math.PI));
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
