using UnityEngine;

/// <summary>
/// A line-up place's figure ("Formation/Lineup/HeroPanel/HeroBody"): the hero's body and name, or
/// an empty place; tapping it raises "PickPlace".
/// </summary>
public class UIFormationBodyRenderer : UIItemRenderer
{
    public UISprite body;
    public UILabel heroName;

    protected override void Start()
    {
        base.Start();
        UIEventListener.Get(gameObject).onClick += OnClickBody;
    }

    private void OnClickBody(GameObject go)
    {
        if (eventHandler != null)
        {
            eventHandler("PickPlace", mData);
        }
    }

    protected override void CommitData()
    {
        FormationItemValue value = mData as FormationItemValue;
        if (value != null)
        {
            body.gameObject.SetActive(value.hero != null);
            heroName.text = value.hero != null ? value.hero.hero_name : string.Empty;
            if (value.hero != null)
            {
                body.spriteName = XmlModel.Get<XmlHero>(value.hero.hero_id).body_img;
            }
        }
    }
}
