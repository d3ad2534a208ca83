/*
 * Builds a server gift row from the level gift row prefab. The copy's own renderer script is
 * removed so this one binds the view, the background sprite is swapped, and the component is
 * disabled after a first Validate.
 */
using UnityEngine;

public class ServiceGiftItemRenderer : LevelGiftItemRenderer {
	
	override protected void Start() {
        GameObject tmp = AssetManager.LoadAtModule("LevleGiftItemRenderer", "LevelGift");
        GameObject obj = (GameObject)GameObject.Instantiate(tmp);
        obj.transform.parent = gameObject.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        Destroy(obj.GetComponent<LevelGiftItemRenderer>());

        UISprite sprite = UnityHelper.GetSprite(obj, "Background");
        sprite.spriteName = "cell_bg1";

        InitView(obj.transform);
        mIsStart = true;
        this.enabled = false;
        Validate();
    }
}
