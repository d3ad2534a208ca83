using UnityEngine;

/// <summary>
/// The guide's talker: the speaking hero's figure ("Body") on the left or right, the speaker's
/// name ("Name") and words ("Message").
/// </summary>
public class GuideTalker : MonoBehaviour
{
    public enum Type
    {
        Left,
        Right
    }

    private void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Show(string body, string name, string msg, Type type)
    {
        UITexture figure = UnityHelper.Get<UITexture>(transform, "Body");
        figure.mainTexture = AssetManager.Load<Texture>(AssetURI.GetHeroPath(body));
        // The figure stands on the speaker's side of the screen, facing the middle.
        float side = (type == Type.Left) ? -1f : 1f;
        figure.transform.localPosition = new Vector3(side * Config.RealWidth / 4, 0f, 0f);
        figure.transform.localScale = new Vector3(-side, 1f, 1f);
        UnityHelper.GetLabel(transform, "Name").text = name;
        UnityHelper.GetLabel(transform, "Message").text = msg;
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
