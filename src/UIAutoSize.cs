using UnityEngine;

/// <summary>
/// Makes the widget of its object as tall as the widgets under it, plus padding.
/// </summary>
public class UIAutoSize : MonoBehaviour
{
    public int padding = 10;

    public void Resize()
    {
        UIWidget[] widgets = GetComponents<UIWidget>();
        if (widgets.Length == 0)
        {
            return;
        }
        // At the least height, the widget itself hardly adds to the bounds of what is under it.
        widgets[0].height = 2;
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
        widgets[0].height = Mathf.RoundToInt(bounds.size.y) + padding;
    }
}
