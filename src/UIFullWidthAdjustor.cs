using UnityEngine;

/// <summary>
/// Scales its object so that a layout of Config.RealWidth fills the width of the screen.
/// </summary>
public class UIFullWidthAdjustor : MonoBehaviour
{
    private void Start()
    {
        float scale = Config.RealHeight * Config.Aspect / Config.RealWidth;
        transform.localScale = new Vector3(scale, scale, 1f);
    }
}
