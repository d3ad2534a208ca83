/*
 * Shows a boss's dragon as a half-length hero image that keeps drifting up and down, with the
 * picture chosen by the boss's dragon_id.
 */
using UnityEngine;

public class DragonBossBattleItemRenderer : UIItemRenderer
{
    private UITexture mBody;
	
	protected override void Start()
	{
		mBody = UnityHelper.Get<UITexture>(transform, "Body");
		TweenPosition.Begin(mBody.gameObject, 1.5f,new Vector3(mBody.transform.localPosition.x,mBody.transform.localPosition.y + 20,0));
		TweenPosition tp = mBody.GetComponent<TweenPosition> ();
		// PingPong runs the 1.5-second move back and forth between the start point and 20 units
		// higher instead of stopping at the top.
		tp.style = UITweener.Style.PingPong;
		
		base.Start ();
	}
	
	protected override void CommitData()
	{
		base.CommitData ();
		XmlBoss value = (XmlBoss)mData;
		mBody.mainTexture = AssetManager.Load <Texture>(AssetURI.GetHeroPath(XmlModel.Get<XmlHero>(value.dragon_id).halflen_img));
	}
}
