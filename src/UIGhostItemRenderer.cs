using UnityEngine;

/// <summary>
/// A demon's picture ("Icon", named after the demon) and a mark shown at status 1.
/// </summary>
public abstract class UIGhostItemRenderer : UIItemRenderer
{
    private UISprite mIcon;
    private GameObject mMark;

    // The name of the mark's child.
    protected abstract string Mark { get; }

    protected override void Start()
    {
        mIcon = UnityHelper.GetSprite(transform, "Icon");
        mMark = UnityHelper.GetObject(transform, Mark);
        base.Start();
    }

    protected void Show(int ghost, int status)
    {
        mIcon.spriteName = "ghost_" + ghost;
        mIcon.alpha = 1f;
        mMark.SetActive(status == 1);
    }

    /// <summary>
    /// The caught demon fades out; the next data shows it again.
    /// </summary>
    public void ShowDisappearEffect()
    {
        TweenAlpha.Begin(mIcon.gameObject, 0.3f, 0f);
    }
}
