using UnityEngine;

/// <summary>
/// A line-up place's head ("Formation/Lineup/HeadPanel"): the hero's head, the selection frame or
/// the level that opens the place; tapping it raises "SelectHero".
/// </summary>
public class UIFormationHeadRenderer : UIItemRenderer
{
    public UISprite headIcon;
    public GameObject selected;
    public UILabel lockLevel;

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(gameObject).onClick += OnClickHead;
    }

    private void OnClickHead(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler("SelectHero", mData);
        }
    }

    protected override void CommitData()
    {
        FormationItemValue value = mData as FormationItemValue;
        if (value != null)
        {
            headIcon.gameObject.SetActive(value.hero != null);
            if (value.hero != null)
            {
                headIcon.atlas = AssetManager.LoadAtCommon("HeadIcon").GetComponent<UIAtlas>();
                headIcon.spriteName = XmlModel.Get<XmlHero>(value.hero.hero_id).head_icon;
            }
            selected.SetActive(value.isSelected);
            lockLevel.gameObject.SetActive(value.isLock);
            lockLevel.text = "LV." + value.lockLevel;
        }
    }
}
