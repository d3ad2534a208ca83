/*
 * Shows one time-limited hero's body art on this object's UITexture from an XmlHero.
 */
using UnityEngine;

public class UILimitHeroRender : UIItemRenderer
{
    #region Implement

    UITexture mTexture;

    protected override void Start()
    {
        mTexture = GetComponent<UITexture>();
        base.Start();
    }

    protected override void CommitData()
    {
        XmlHero myData = mData as XmlHero;
        if (myData != null)
        {
            string url = AssetURI.GetHeroPath(myData.body_img);
            mTexture.mainTexture = AssetManager.Load<Texture>(url);
        }
    }

    /// <summary>
    /// Reports a click on the hero to the owning list as "ClickHero", passing the row's data, but
    /// only when a handler is set.
    /// </summary>
    void OnClick()
    {
        if (eventHandler != null)
            eventHandler("ClickHero", mData);
    }
    #endregion
}
