/*
 * Animates the exploration scene. Two background sprites scroll left in Update while the map is
 * not paused, and Start creates two hero bodies, the player's and a hidden enemy. Walk and Stand
 * reset the scene to the player alone at the centre. Story fades the player out and shows a chest
 * just before the next event. Battle starts a loop of DoBattle, MoveCenter, Animate and MoveBack
 * that clashes the bodies until mArea.nexttime drops below 5, then plays a death effect on the
 * loser. mIsPause is shared by all these paths.
 */
using UnityEngine;

public class UIExploreMap : UIScriptBehaviour 
{
	/// <summary>
	/// 地图背景移动速度
	/// </summary>
	private const float SPEED = 50f;
	
	private UISprite mPart1;
	private UISprite mPart2;
	private UISprite mChest;
	private UIExploreHeroRender mOwner;
	private UIExploreHeroRender mEnemy;
	private UIAnimation mAnimation;
	
	/// <summary>
	/// 探险信息
	/// </summary>
	private ExploreAreaValue mArea;
	
	/// <summary>
	/// 探险事件
	/// </summary>
	private ExploreEventValue mEvent;
	
	/// <summary>
	/// 是否暂停移动
	/// </summary>
	private bool mIsPause = true;
	
	protected override void Start ()
	{
		mPart1 = UnityHelper.GetSprite(transform, "Part1");
		mPart2 = UnityHelper.GetSprite(transform, "Part2");
		mChest = UnityHelper.GetSprite(transform, "Chest");
		
		mEnemy = CreateBody(null, new Vector3(150f, 0f, 0f), 0);
		mEnemy.gameObject.SetActive(false);
		
		XmlHero hero = XmlModel.Get<XmlHero>(GlobalModel.GetUser().hero_id);
		mOwner = CreateBody(hero, Vector3.zero, 1);
		
		// Walk may run before Start. It clears mIsPause but returns before moving anything, so the
		// bob is started here instead.
		if(!mIsPause)
		{
			mOwner.Walk(8f, 0.4f);
		}
			
		base.Start();
		
		enabled = true;
	}
	
	private void Update()
	{
		// Part1 moves left by 50 units per second and snaps back to 0 at minus its width. Part2
		// always sits one width to its right, so the two tiles loop without a gap.
		if(mIsStart && !mIsPause)
		{
			float distance = SPEED * Time.deltaTime;
			Vector3 position = mPart1.transform.localPosition;
			position.x -= distance;
			
			if(position.x <= -mPart1.width)
			{
				position.x = 0f;
			}
			
			mPart1.transform.localPosition = position;
			position.x += mPart1.width;
			mPart2.transform.localPosition = position;
		}
	}
	
	/// <summary>
	/// Instantiates a body under the map. Type 1 is used for the player and 0 for the enemy.
	/// </summary>
	private UIExploreHeroRender CreateBody(XmlHero data, Vector3 position, int type)
	{
		GameObject obj = AssetManager.LoadAtModule("ExploreHeroRender", "Explore");
		GameObject render = Instantiate(obj) as GameObject;
		render.transform.parent = transform;
		render.transform.localScale = Vector3.one;
		render.transform.localPosition = position;
		
		UIExploreHeroRender script = render.GetComponent<UIExploreHeroRender>();
		script.Type = type;
		script.Data = data;
		
		return script;
	}
	
	private UIAnimation CreateAnimation()
	{
		string path = AssetURI.GetEffectPath("130112");
		GameObject sequence = AssetManager.Load(path);
		
		GameObject obj = Instantiate(sequence) as GameObject;
		obj.transform.parent = transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = Vector3.zero;
		
		UIAnimation script = obj.GetComponent<UIAnimation>();
		script.depth = 20;
		script.destroyOnFinish = false;
		
		return script;
	}
	
	/// <summary>
	/// Plays a one-shot death effect at the hero's x and y -20, destroyed when done and followed by
	/// onFinish. The hero fades out over 1 s at the same time.
	/// </summary>
	private void HeroDead(UIExploreHeroRender hero, EventDelegate.Callback onFinish = null)
	{
		Vector3 position = hero.transform.localPosition;
		position.y = -20f;
		
		string path = AssetURI.GetUIEffectsPath("TowerDead");
		UIAtlas atlas = AssetManager.Load<UIAtlas>(path);
		
		GameObject obj = new GameObject();
		obj.layer = LayerMask.NameToLayer("Module");
		obj.transform.parent = transform;
		obj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		obj.transform.localPosition = position;
		obj.name = "Animation";
		
		UISprite sprite = obj.AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.depth = 10;
		sprite.width = 382;
		sprite.height = 382;
		
		UIAnimation script = obj.AddComponent<UIAnimation>();
		script.loop = false;
		script.framerate = 9;
		script.destroyOnFinish = true;
		script.onFinished = onFinish;
		script.Play();
		
		hero.FadeOut(1f);
	}
	
	/// <summary>
	/// Both bodies meet at x -50 and +50 over 0.2 s. Only the enemy's arrival triggers Animate.
	/// </summary>
	private void MoveCenter()
	{
		Vector3 position = new Vector3(-50f, 0f, 0f);
		mOwner.Move(position, 0.2f, null);

		position.x = -position.x;
		mEnemy.Move(position, 0.2f, Animate);
	}
	
	/// <summary>
	/// The player's return to -150 calls DoBattle, which closes the round.
	/// </summary>
	private void MoveBack()
	{
		Vector3 position = new Vector3(-150f, 0f, 0f);
		mAnimation.gameObject.SetActive(false);
		mOwner.Move(position, 0.2f, DoBattle);
		
		position.x = -position.x;
		mEnemy.Move(position, 0.2f, null);
	}
	
	private void Animate()
	{
		// The effect is created once and reused, since it is not destroyed when it finishes.
		if(mAnimation == null)
		{
			mAnimation = CreateAnimation();
		}
		
		mOwner.Shake(0.25f);
		mEnemy.Shake(0.25f);
		
		mAnimation.gameObject.SetActive(true);
		mAnimation.ResetToBeginning();
		mAnimation.onFinished = MoveBack;
	}
	
	/// <summary>
	/// Each round rechecks mArea.nexttime. Under 5, the loser dies: on a win of 1 the enemy dies
	/// and a chest fades in at its spot, otherwise the player dies. Otherwise the next round starts
	/// after 1 s.
	/// </summary>
	private void DoBattle()
	{
		if(mArea.nexttime < 5)
		{
			if(mEvent.win == 1)
			{
				HeroDead(mEnemy, delegate()
				{
					mChest.transform.localPosition = new Vector3(150f, -23f, 0f);
					mChest.gameObject.SetActive(true);
					mChest.alpha = 0f;
					TweenAlpha.Begin(mChest.gameObject, 1f, 1f);
				});
			}
			else
			{
				HeroDead(mOwner, null);
			}
		}
		else
		{
			UIDelayCall.Begin(gameObject, 1f, MoveCenter);
		}
	}

	public void Walk()
	{
		if(!mIsPause)
		{
			return;
		}
		
		// mIsPause is cleared before the start check so Start can begin the bob.
		mIsPause = false;
		
		if(!mIsStart)
		{
			return;
		}
		
		if(mChest.gameObject.activeSelf)
		{
			mChest.gameObject.SetActive(false);
		}
		
		if(mEnemy.gameObject.activeSelf)
		{
			mEnemy.gameObject.SetActive(false);
		}
		
		// The player fades in again if a story or battle hid it or moved it off centre.
		if(!mOwner.gameObject.activeSelf || mOwner.transform.localPosition.x != 0f)
		{
			mOwner.FadeIn(1f);
		}
		
		mOwner.transform.localPosition = Vector3.zero;
		mOwner.Walk(8f, 0.4f);
	}
	
	public void Stand()
	{
		mIsPause = true;

		if(!mIsStart)
		{
			return;
		}
		
		if(mChest.gameObject.activeSelf)
		{
			mChest.gameObject.SetActive(false);
		}
		
		if(mEnemy.gameObject.activeSelf)
		{
			mEnemy.gameObject.SetActive(false);
		}

		if(!mOwner.gameObject.activeSelf || mOwner.transform.localPosition.x != 0f)
		{
			mOwner.FadeIn(1f);
		}

		mOwner.transform.localPosition = Vector3.zero;
		mOwner.Stand();
	}
	
	public void Story(ExploreAreaValue value)
	{
		// The chest appears 3 s before the next event. For example, nexttime 10 fires after 7 s,
		// and 3 or less does nothing.
		int time = value.nexttime - 3;
		
		if(time <= 0)
		{
			return;
		}
		
		UIDelayCall.Begin(gameObject, time, delegate() {
			mIsPause = true;
			mOwner.Stand();
			mOwner.FadeOut(1f);
			
			mChest.transform.localPosition = new Vector3(0f, -23f, 0f);
			mChest.gameObject.SetActive(true);
			mChest.alpha = 0f;
			TweenAlpha.Begin(mChest.gameObject, 2f, 1f);
		});
	}
	
	public void Battle(ExploreAreaValue area, ExploreEventValue e)
	{
		// Below 5 s there is no time for a round. A missing case entry also aborts before any
		// state changes.
		if(area.nexttime < 5)
		{
			return;
		}
		
		XmlExploreCase xml = XmlModel.Get<XmlExploreCase>(e.event_id);
		
		if(xml == null)
			return;
		
		mArea = area;
		mEvent = e;
		
		mIsPause = true;
		mOwner.Stand();
		// After 0.5 s DoBattle runs and starts the first round.
		mOwner.Move(new Vector3(-150f, 0f, 0f), 0.5f, DoBattle);
		
		XmlHero hero = null;
		
		// A hero id of 0 builds a temporary hero from the case's boss image and quality.
		if(e.hero_id == 0)
		{
			hero = new XmlHero();
			hero.body_img = xml.boss_img;
			hero.quality = xml.quality;
		}
		else
		{
			hero = XmlModel.Get<XmlHero>(e.hero_id);
		}
		
		mEnemy.Data = hero;
		mEnemy.FadeIn(0.5f);
	}
}
