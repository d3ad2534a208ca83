using UnityEngine;

/// <summary>
/// A hero's half-length image (XmlHero.halflen_img) on its "Body" texture.
/// </summary>
public class UIHeroHalfBodyRender : UIItemRenderer
{
    private UITexture mBody;

    protected override void Start()
    {
        mBody = UnityHelper.Get<UITexture>(transform, "Body");
        base.Start();
    }

    protected override void CommitData()
    {
        XmlHero hero = mData as XmlHero;
        if (hero != null)
        {
            mBody.mainTexture = AssetManager.Load<Texture>(AssetURI.GetHeroPath(hero.halflen_img));
        }
    }
}
