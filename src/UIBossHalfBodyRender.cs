using UnityEngine;

/// <summary>
/// A boss's half-length image ("Body"), from Data, its XmlHero row.
/// </summary>
public class UIBossHalfBodyRender : UIItemRenderer
{
    protected override void CommitData()
    {
        if (mData != null)
        {
            XmlHero hero = (XmlHero)mData;
            UnityHelper.Get<UITexture>(transform, "Body").mainTexture = AssetManager.Load<Texture>(AssetURI.GetHeroPath(hero.halflen_img));
        }
    }
}
