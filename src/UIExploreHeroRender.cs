/*
 * Draws one hero body on the exploration map and animates it with NGUI tweens. Walk bobs it
 * vertically in a ping-pong tween with the blade shown, and Stand stops that tween. FadeIn,
 * FadeOut and Move tween alpha and position. Shake enables this behaviour so Update jitters the x
 * position until the duration runs out.
 */
using UnityEngine;

public class UIExploreHeroRender : UIScriptBehaviour 
{
	private UITexture mBody;
	private GameObject mBlade;
	
	private int mType;
	
	private UITweener mTween;
	private Vector3 mPosition;
	
	private float mShakeTime;
	private float mShakeDuration;
	private int mShakeDirection = 1;
	
	protected override void Start ()
	{
		GetBlade();
		
		mBody = UnityHelper.Get<UITexture>(transform, "Body");

		base.Start();
	}
	
	protected override void CommitData ()
	{
		XmlHero value = mData as XmlHero;
		
		if(value != null)
		{
			string path = AssetURI.GetHeroPath(value.body_img);
			mBody.mainTexture = AssetManager.Load<Texture>(path);
			
			Vector3 scale = new Vector3(0.45f, 0.45f, 1f);
			
			// A body of type 1 with gender 1 is mirrored by negating the x scale. UIExploreMap
			// creates the player's body as type 1.
			if(mType == 1 && value.gender == 1)
			{
				scale.x = -scale.x;
			}
			
			mBody.transform.localScale = scale;
		}
	}
	
	/// <summary>
	/// Walk and Stand can run before this object's Start, since UIExploreMap calls them right after
	/// instantiation, so the blade is looked up on demand.
	/// </summary>
	private void GetBlade()
	{
		if(mBlade == null)
		{
			mBlade = UnityHelper.GetObject(transform, "Blade");
		}
	}
	
	/// <summary>
	/// Every 0.05 s of accumulated time while the shake lasts, the x position moves by a random 2
	/// to 5 units, alternating sign each step. After the duration goes negative, the stored rest
	/// position is restored and Update stops.
	/// </summary>
	private void Update()
	{
		mShakeTime += Time.deltaTime;
		mShakeDuration -= Time.deltaTime;
		
		if(mShakeTime >= 0.05f && mShakeDuration > 0f)
		{
			mShakeTime -= 0.05f;
			
			Vector3 position = transform.localPosition;
			int offset = NGUITools.RandomRange(2, 5);
			offset *= mShakeDirection;
			mShakeDirection *= -1;
			
			position.x += offset;
			transform.localPosition = position;
		}
		else if(mShakeDuration < 0f)
		{
			transform.localPosition = mPosition;
			enabled = false;
		}
	}
	
	public int Type
	{
		set
		{
			mType = value;
		}
	}
	
	public void Walk(float offset, float duration)
	{
		GetBlade();
		
		// A call while the previous bob tween is still enabled is ignored, so tweens do not stack.
		if(mTween != null && mTween.enabled)
		{
			return;
		}
		
		Vector3 position = transform.localPosition;
		position.y += offset;
		mBlade.SetActive(true);
		
		mTween = TweenPosition.Begin(gameObject, duration, position);
		mTween.method = UITweener.Method.EaseInOut;
		mTween.style = UITweener.Style.PingPong;
	}
	
	public void Stand()
	{
		GetBlade();
		
		mBlade.SetActive(false);
		
		if(mTween != null)
		{
			mTween.enabled = false;
		}
	}
	
	public void FadeOut(float duration)
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, duration, 0f);
		tween.from = 1f;

		// The true flag makes the callback run once, hiding the object when the fade ends.
		EventDelegate.Add(tween.onFinished, delegate(){
			gameObject.SetActive(false);
		}, true);
	}
	
	public void FadeIn(float duration)
	{
		TweenAlpha tween = TweenAlpha.Begin(gameObject, duration, 1f);
		tween.from = 0f;
		
		gameObject.SetActive(true);
	}
	
	public void Move(Vector3 position, float duration, EventDelegate.Callback onFinish = null)
	{
		// Disabling stops any running shake without restoring its rest position.
		if(enabled)
		{
			enabled = false;
		}
		
		TweenPosition tween = TweenPosition.Begin(gameObject, duration, position);
		tween.method = UITweener.Method.EaseOut;
		
		if(onFinish != null)
		{
			EventDelegate.Add(tween.onFinished, onFinish, true);
		}
	}
	
	public void Shake(float duration)
	{
		// The current position becomes the rest position restored when the shake ends.
		mPosition = transform.localPosition;
		mShakeDuration = duration;
		
		enabled = true;
	}
}
