using UnityEngine;

/// <summary>
/// The detail popup of a hero (a HeroValue or its XmlHero row), with the buttons as EquipPopup.
/// </summary>
public class HeroPopup : UIScriptBehaviour
{
    public enum Type
    {
        Owner,
    }

    public static void Show(object hero, string buttons, TypeEventHandler callback = null, Type type = Type.Owner, object arg4 = null, object arg5 = null)
    {
        GameObject go = Object.Instantiate(AssetManager.LoadAtCommon("HeroPopup")) as GameObject;
        HeroValue value = hero as HeroValue;
        XmlHero xml = hero as XmlHero;
        if (xml == null)
        {
            xml = XmlModel.Get<XmlHero>(value.hero_id);
        }
        UnityHelper.GetLabel(go, "Level").text = "Lv." + (value != null ? value.hero_level : 1);
        UnityHelper.GetLabel(go, "Qualification").text = "Aptitude: " + xml.qualifications;
        EquipPopup.Open(go, xml.name, xml.quality, xml.info, buttons, callback, hero);
    }
}
