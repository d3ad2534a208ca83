using UnityEngine;

/// <summary>
/// A target demon: its picture ("Icon", named after the demon) and the "Catched" mark once caught.
/// </summary>
public class UIGhostTargetItemRenderer : UIItemRenderer
{
    private UISprite mIcon;
    private GameObject mCatched;

    protected override void Start()
    {
        mIcon = UnityHelper.GetSprite(transform, "Icon");
        mCatched = UnityHelper.GetObject(transform, "Catched");
        base.Start();
    }

    protected override void CommitData()
    {
        GhostTargetValue value = (GhostTargetValue)mData;
        mIcon.spriteName = "ghost_" + value.target;
        mIcon.alpha = 1f;
        mCatched.SetActive(value.status == 1);
    }

    /// <summary>
    /// The caught set fades out; the next data shows it again.
    /// </summary>
    public void ShowDisappearEffect()
    {
        TweenAlpha.Begin(mIcon.gameObject, 0.3f, 0f);
    }
}
