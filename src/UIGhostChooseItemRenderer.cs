using UnityEngine;

/// <summary>
/// A demon to catch: its picture ("Icon", named after the demon) and the "Target" mark when it is
/// a target demon.
/// </summary>
public class UIGhostChooseItemRenderer : UIItemRenderer
{
    private UISprite mIcon;
    private GameObject mTarget;

    protected override void Start()
    {
        mIcon = UnityHelper.GetSprite(transform, "Icon");
        mTarget = UnityHelper.GetObject(transform, "Target");
        base.Start();
    }

    protected override void CommitData()
    {
        GhostChooseValue value = (GhostChooseValue)mData;
        mIcon.spriteName = "ghost_" + value.targetid;
        mIcon.alpha = 1f;
        mTarget.SetActive(value.status == 1);
    }

    /// <summary>
    /// The caught demon fades out; the next data shows it again.
    /// </summary>
    public void ShowDisappearEffect()
    {
        TweenAlpha.Begin(mIcon.gameObject, 0.3f, 0f);
    }
}
