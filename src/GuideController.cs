/*
 * Runs a scripted, step-by-step tutorial. The integer GuideModel.Step names the next step:
 * NextAction looks up the public method "Action" + Step by reflection, adds one to Step and
 * invokes it. Each ActionNNNN method does one thing on screen, such as a talker line, a
 * highlighted control, a battle phase or a fade, and then arranges for NextAction to run again.
 * That call can come from a click, a one-shot UI delegate, a model notification, a delay or the
 * end of an animation. JumpAction moves a chain to another range, BackAction retries a step, and a
 * chain ends either with Destroy, whose OnDestroy resets Step to 0, or by not scheduling another
 * step. Every step shares the overlay, arrow, talker and popup children and the BoxCollider; the
 * collider is on while a step waits or takes clicks itself, and off while a highlighted control
 * elsewhere should get the click.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using WP.Plugins;

public class GuideController : Controller 
{
	/// <summary>
	/// Static, so the table is built once and shared by every instance. A key is a step number;
	/// NextAction passes its value to GuideModel.DoSavePoint just before that step runs.
	/// </summary>
	private static Dictionary<int, int> SavePoint = null;
	/// <summary>
	/// Source for talker audio; HideTalker stops it and PlaySound swaps its clip.
	/// </summary>
	private AudioSource mSound = null;
	/// <summary>
	/// Collider on this object. AddClick, DelayCallNext and the waiting steps turn it on, and the
	/// highlighting helpers turn it off so the highlighted control can be clicked.
	/// </summary>
	private BoxCollider mCollider = null;
	/// <summary>
	/// These child widgets are found by name in Start and reused by every step. A step that leaves
	/// one visible depends on a later step to hide it.
	/// </summary>
	private GuideOverlay mOverlay = null;
	private GuideArrow mArrow = null;
	private GuideTalker mTalker = null;
	private GuidePopup mPopup = null;
	/// <summary>
	/// Handler run by OnClick. AddClick sets it, and it is cleared once mEventCount drops back to
	/// zero.
	/// </summary>
	private VoidEventHandler mOnClick = null;
	/// <summary>
	/// While this is true, ExecuteAction notifications from GuideModel are ignored. Action22000
	/// sets it and Action22025 clears it, so the steps in between can only be driven by their own
	/// callbacks.
	/// </summary>
	private bool mIsAction = false;
	/// <summary>
	/// Runtime type passed to Helper.GetMethod. GetType returns the most derived type, so lookups
	/// use the actual object's type.
	/// </summary>
	private Type mType = null;
	private GuideModel mModel = null;
	private UserValue mUser = null;
	/// <summary>
	/// Number of AddClick calls still waiting for a click. OnClick counts it down and drops the
	/// handler at zero.
	/// </summary>
	private int mEventCount = 0;

	/// <summary>
	/// Cached lazily by GetBattleController and GetBattleModel, so battle steps can call those
	/// getters many times cheaply.
	/// </summary>
	private BattleController mBattleController = null;
	private BattleModel mBattleModel = null;

	/// <summary>
	/// Scratch direction vector reused by most steps. Vector3 is a struct, so each Show call
	/// receives a copy and the field can be overwritten right after. Every step sets it before use,
	/// because its current value comes from whichever step ran last.
	/// </summary>
	private static Vector3 HELPER = new Vector3();
	/// <summary>
	/// Static copy of the zero vector, passed as the third overlay argument in ShowNavigation.
	/// </summary>
	private static Vector3 ZERO = Vector3.zero;

	/// <summary>
	/// Unity calls Start once before the first frame. The component lookups here must finish before
	/// NextAction runs, because every step uses these children and the collider.
	/// </summary>
	protected override void Start()
	{
		mIsCorss = false;

		mSound = GetComponent<AudioSource>();
		mCollider = GetComponent<BoxCollider>();
		mOverlay = UnityHelper.Get<GuideOverlay>(transform, "Overlay");
		mArrow = UnityHelper.Get<GuideArrow>(transform, "Arrow");
		mTalker = UnityHelper.Get<GuideTalker>(transform, "Talker");
		mPopup = UnityHelper.Get<GuidePopup>(transform, "Popup");
		// Starts off, so the guide takes no clicks until a step turns the collider on.
		mCollider.enabled = false;

		// Called on every Start, but the table is filled only on the first call because it is
		// static.
		InitSavePoint();

		mType = GetType();
		mUser = GlobalModel.GetUser();
		mModel = ModelManager.GetModel<GuideModel>();
		// Steps can also be started from outside: the ExecuteAction notification runs the current
		// Step unless mIsAction is set.
		mModel.AddObserver("ExecuteAction", OnExecuteAction);

		// A Step of 0 means no guide is pending. Any other value resumes at once at that step, for
		// example Step 12000 runs Action12000 straight away.
		if(mModel.Step != 0)
		{
			NextAction();
		}
	}
	
	/// <summary>
	/// Resets Step to 0 so a later instance's Start does not resume this chain. It also
	/// unsubscribes, so the model no longer calls into a destroyed object.
	/// </summary>
	protected override void OnDestroy()
	{
		// mModel is still null if Start never ran, so there is nothing to reset or unsubscribe.
		if(mModel != null)
		{
			mModel.Step = 0;
			mModel.RemoveObserver("ExecuteAction", OnExecuteAction);
		}

		base.OnDestroy();
	}

	/// <summary>
	/// Observer callback for ExecuteAction. The payload is ignored and the current Step is run,
	/// unless a sequence that blocks outside triggers is in progress.
	/// </summary>
	private void OnExecuteAction(object data)
	{
		if(!mIsAction) OnNextAction(data);
	}

	private void InitSavePoint()
	{
		// The null check makes the fill happen once per process, however many guide objects start.
		if(SavePoint == null)
		{
			SavePoint = new Dictionary<int, int>();
			// Reaching step 9005, for example, first calls DoSavePoint(1002) and then runs
			// Action9005. A key with no matching Action method never triggers.
			SavePoint[9005] = 1002;
			SavePoint[9022] = 1003;
			SavePoint[9027] = 1004;
			SavePoint[10003] = 1005;
			SavePoint[10009] = 1006;
			SavePoint[10016] = 1007;
			SavePoint[10029] = 1008;
			SavePoint[10046] = 1009;
			SavePoint[11003] = 1010;
			SavePoint[12001] = 1011;
			SavePoint[12003] = 1012;
			SavePoint[12012] = 1013;
			SavePoint[12018] = 1014;
			SavePoint[12038] = 1015;
			SavePoint[14001] = 1016;
			SavePoint[14004] = 1017;
			SavePoint[14005] = 1018;
			SavePoint[15006] = 1019;
			SavePoint[15012] = 1020;
			SavePoint[15017] = 1021;
			SavePoint[15023] = 1022;
			SavePoint[16006] = 1023;
			SavePoint[19001] = 1024;
			SavePoint[19004] = 1025;
			SavePoint[19005] = 1026;
			SavePoint[20008] = 1027;
			SavePoint[20010] = 1028;
			SavePoint[20016] = 1029;
			SavePoint[20018] = 1030;
		}
	}

	/// <summary>
	/// Not called from this class. NGUI sends an OnClick message to the object whose collider was
	/// clicked, so this runs only while mCollider is on. A click with no handler does nothing, and
	/// the collider still takes the click.
	/// </summary>
	private void OnClick()
	{
		if(mOnClick != null)
		{
			mOnClick();
			// The counter lets a handler survive several clicks. After two AddClick calls the
			// first click runs the handler and leaves the count at 1; the second runs it again,
			// brings the count to 0 and clears the handler.
			if((--mEventCount) == 0)
			{
				mOnClick = null;
			}
		}
	}

	/// <summary>
	/// Adapts NextAction to the observer and delegate signature that passes one data argument; the
	/// argument is not used.
	/// </summary>
	private void OnNextAction(object data)
	{
		NextAction();
	}

	/// <summary>
	/// Sets Step to the target and runs it now. For example, JumpAction(12000) runs Action12000 and
	/// leaves Step at 12001; numbers between the old and new step are skipped.
	/// </summary>
	private void JumpAction(int step)
	{
		mModel.Step = step;
		NextAction(); 
	}

	/// <summary>
	/// Turns the collider on so the next click anywhere on it reaches OnClick. The handler replaces
	/// any earlier one, but the count still grows.
	/// </summary>
	private void AddClick(VoidEventHandler handler)
	{
		mCollider.enabled = true;
		mOnClick = handler;
		mEventCount++;
	}
	
	/// <summary>
	/// While an action runs, Step already points one past it, so subtracting 2 reruns the action
	/// before it. From Action13009 (Step 13010) this runs Action13008, a 1.5 s delay, which then
	/// runs Action13009 again. It is used as a retry loop while a popup is not yet present.
	/// </summary>
	private void BackAction()
	{
		mModel.Step -= 2;
		NextAction();
	}

	/// <summary>
	/// Central dispatcher, and the only place steps are started apart from Start. Save-point
	/// reporting happens first, then lookup, then the increment, then the invoke.
	/// </summary>
	private void NextAction()
	{
		try 
		{ 
			// Checked against the step about to run, before Step is advanced.
			if(SavePoint.ContainsKey(mModel.Step))
				mModel.DoSavePoint(SavePoint[mModel.Step]);

			// Step is advanced before Invoke. A nested NextAction, JumpAction or BackAction call
			// made while the action runs therefore continues from the following step rather than
			// rerunning this one.
			MethodInfo method = Helper.GetMethod(mType, "Action" + mModel.Step); mModel.Step ++;
			// Any failure to find the method, and any exception the action throws before it
			// returns, lands in the catch below. Exceptions thrown later inside delayed callbacks
			// do not pass through this try, except where those callbacks call NextAction
			// themselves.
			method.Invoke(this, null); 
		} 
		catch 
		{ 
			if(Config.IsDebugVersion)
			{
				// Step - 1 recovers the number of the step that was invoked, since Step was
				// already advanced. No further step is scheduled, so the guide stays where it
				// stopped.
				Alert.Show("Guide step: " + (mModel.Step - 1) + " exception!", string.Empty, 1u);
			}
			else
			{
				// Outside debug builds the whole guide is removed; OnDestroy then resets Step to
				// 0.
				Destroy(gameObject);
			}
		} 
	}

	/// <summary>
	/// Width and height come from the combined widget bounds of the target and its children. x and
	/// y are the target's pivot position converted into this object's local space, so they are not
	/// always a corner or the centre, and callers shift them (for example y -= height / 2) to line
	/// up with the widget.
	/// </summary>
	private Rect CalculateBounds(Transform trans)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(trans);
		Vector3 position = GetLocalPosition(trans.position);
		return new Rect(){ x = position.x, y = position.y, width = bounds.size.x, height = bounds.size.y };
	}

	private GameObject GetModuleObject(string node)
	{
		// Looks under the parent of the open modules, so it finds only objects inside an open
		// module page.
		return UnityHelper.GetObject(ModuleManager.Parent, node);
	}

	private GameObject GetRootObject(string node)
	{
		// Looks under the first UIRoot, where popups and the battle view live, rather than inside
		// module pages.
		return UnityHelper.GetObject(UIRoot.list[0].gameObject, node);
	}
	
	private Vector3 GetLocalPosition(Vector3 world)
	{
		// Converts a world position into this object's local space, the space the overlay and
		// arrow use.
		return transform.InverseTransformPoint(world);
	}

	//获取相对位置
	private Vector3 GetLocalPosition(Transform trans, Vector3 pos)
	{
		// pos is in trans's local space; it is lifted to world space and then brought into the
		// guide's local space.
		Vector3 world = trans.TransformPoint(pos);
		return GetLocalPosition(world);
	}

	//显示引导按钮
	private void ShowGuideObject(GameObject go, Vector3 direction, float distance, float xOffset = 0, float yOffset = 0)
	{
		// Highlights a target: the overlay and arrow take the same rectangle, moved by the
		// offsets, for example yOffset -104 lowers it 104 units. The collider is turned off so the
		// click reaches the target, and the caller must hook that click to advance.
		Rect rect = CalculateBounds(go.transform);
		rect.x += xOffset;
		rect.y += yOffset;
		mOverlay.Show(rect);	
		mArrow.Show(rect, direction, distance);
		mCollider.enabled = false;
	}

	/// <summary>
	/// One-time click handler for highlighted list items. It turns the item's drag scroll back on,
	/// since the highlighting step turned it off, and removes itself so a later click on the same
	/// object does not advance the guide again. A null object returns without advancing.
	/// </summary>
	private void ClickRender(GameObject go)
	{
		if(go == null) return;
		UIDragScrollView scroll = go.GetComponent<UIDragScrollView>();
		if(scroll != null)
		{
			scroll.enabled = true;
		}

		UIEventListener.Get(go).onClick -= ClickRender;
		NextAction();
	}


	private void DelayCallNext(float delay)
	{
		// Clears the highlight and turns on the collider so the guide takes clicks during the
		// wait. Several steps exist only to call this, giving a module or popup time to appear
		// before the next step looks up its objects.
		mOverlay.Hide();
		mArrow.Hide();
		mCollider.enabled = true;
		// UIDelayCall is attached to this gameObject.
		UIDelayCall.Begin(gameObject, delay, NextAction);
	}

	//得带战斗控制器的引用
	private BattleController GetBattleController()
	{
		// Looked up once by child name under the first UIRoot and cached. A destroyed controller
		// compares equal to null in Unity, so after a battle object is destroyed the next call
		// finds the new one.
		if(mBattleController == null)
		{
			mBattleController = UnityHelper.Get<BattleController>(UIRoot.list[0].gameObject, "Battle");
		}
		
		return mBattleController;
	}

	//得带BattleModel的引用
	private BattleModel GetBattleModel()
	{
		if(mBattleModel == null)
		{
			// Fetched from ModelManager once and cached for the many battle steps.
			mBattleModel = ModelManager.GetModel<BattleModel>();
		}
		
		return mBattleModel;
	}

	// 创建技能卡牌
	private void CreateBattleCard(int teachID, bool isBoss = false)
	{
		// Reads a teach record and creates the cards it lists, then advances after a delay chosen
		// by the record's card mode. The record has separate male and female card lists and a
		// card_join string shared by both.
		BattleController controller = GetBattleController();
		XmlTeach teach = XmlModel.Get<XmlTeach>(teachID);
		string[] cardJoin = null;
		// Gender rule: maleorfe 0 always uses the male list, maleorfe 1 uses it only when the
		// user's sex is 1, and every other combination uses the female list. For example, maleorfe
		// 1 with sex 2 picks card_join_fe.
		if(teach.maleorfe == 0 || (teach.maleorfe == 1 && mUser.sex == 1)) 
		{
			// Entries are separated by '|'; each entry is a comma list that is split below.
			cardJoin = teach.card_join_m.Split('|');
		} 
		else 
		{
			cardJoin = teach.card_join_fe.Split('|');
		}

		// Comma fields of card_join: [0] is the card mode, and [1] and [2], when present, are a
		// sound name and a float for it. An empty string splits to a single empty field, which
		// selects the first mode branch.
		string[] skillID = teach.card_join.Split(',');
		
		for(int i=0; i<cardJoin.Length; ++i)
		{
			// Entry fields used: [0] side ("we" for the owner, anything else for the enemy), [1]
			// position and [4] hero id; fields 2 and 3 are not read here.
			string[] join = cardJoin[i].Split(',');
			// Entries with fewer than 5 fields are skipped, so a trailing '|' or an empty list
			// creates nothing.
			if(join.Length < 5) continue;
			
			BattleDirection direction = join[0] == "we" ? BattleDirection.Owner : BattleDirection.Enemy;
			BattleArmyValue value = new BattleArmyValue();
			XmlHero hero = XmlModel.Get<XmlHero>(join[4]);
			
			// int.Parse throws on a non-numeric field; that propagates to NextAction's catch,
			// since this runs inside the step.
			value.hero_id = int.Parse(join[4]);
			value.pos = int.Parse(join[1]);
			// Boss framing comes from the hero record's show_cardbox or from the isBoss argument;
			// Action23018 passes true.
			value.isBoss = hero.show_cardbox == 1 || isBoss;
			
			// Mode "" creates a normal card with 2 as the third argument, "2" creates an effect
			// card, and any other value is parsed and passed through as the third argument.
			if(skillID[0] == string.Empty) 
			{
				controller.CreateCard(value, direction, 2);
			} 
			else if(skillID[0] == "2") 
			{
				controller.CreateEffectCard(value, direction);
			} 
			else 
			{
				controller.CreateCard(value, direction, int.Parse(skillID[0]));
			}
		}

		// Delay per mode: "" gives 0.8 s, "3" gives 0.5 s, "1" or "2" give 1.2 s, and any other
		// mode advances with no delay.
		float delay = 0;
		if(skillID[0] == string.Empty) 
		{
			delay = 0.8f;
		} 
		else if(skillID[0] == "3") 
		{
			delay = 0.5f;
		} 
		else if(skillID[0] == "1" || skillID[0] == "2") 
		{
			delay = 1.2f;
		}
		
		// The sound plays only when card_join has at least three fields. For example "1,hit,0.5"
		// creates cards with mode 1, plays "hit" with 0.5 and advances after 1.2 s.
		if(skillID.Length > 2)
		{
			AudioManager.GetInstance().PlaySound(skillID[1], float.Parse(skillID[2]));
		}
		
		// Advances the guide itself, so the calling step must not schedule NextAction again.
		DelayCallNext(delay);
	}

	// 删除技能卡牌
	private void DeleteBattleCard(int teachID)
	{
		// Uses the same gender choice and entry format as CreateBattleCard, but removes the card
		// at each entry's position and side. Then it always waits 0.8 s before advancing.
		BattleController controller = GetBattleController();
		XmlTeach teach = XmlModel.Get<XmlTeach>(teachID);
		string[] cardJoin = null;
		if(teach.maleorfe == 0 || (teach.maleorfe == 1 && mUser.sex == 1)) 
		{
			cardJoin = teach.card_join_m.Split('|');
		} 
		else 
		{
			cardJoin = teach.card_join_fe.Split('|');
		}
		
		for(int i=0; i<cardJoin.Length; ++i)
		{
			string[] join = cardJoin[i].Split(',');
			// Short entries are skipped exactly as when creating, so the same record removes
			// exactly the cards it created.
			if(join.Length < 5) continue;
			
			BattleDirection direction = join[0] == "we" ? BattleDirection.Owner : BattleDirection.Enemy;
			controller.RemoveCard(int.Parse(join[1]), direction);
		}
		
		DelayCallNext(0.8f);
	}

	private void CreateTalker(int teachID)
	{
		// Builds a talker line from a teach record with the same gender rule as CreateBattleCard.
		// The step does not advance until the talker is clicked.
		XmlTeach teach = XmlModel.Get<XmlTeach>(teachID);
		string[] dialogues = null;
		string mp3 = null;
		if(teach.maleorfe == 0 || (teach.maleorfe == 1 && mUser.sex == 1)) 
		{
			dialogues = teach.dialogue_m.Split(',');
			mp3 = teach.dialogue_m_mp3;
		} 
		else 
		{
			dialogues = teach.dialogue_fe.Split(',');
			mp3 = teach.dialogue_fe_mp3;
		}

		// Dialogue fields: [0] side ("L" for left, anything else for right), [1] name mode and [2]
		// the hero id whose portrait is shown.
		int hero = int.Parse(dialogues[2]);
		// Name mode "0" shows the player's nickname; any other value passes an empty name, which
		// makes ShowTalker use the hero's own name.
		string name = dialogues[1] == "0" ? mUser.nickname : string.Empty;
		GuideTalker.Type type = (dialogues[0] == "L") ? GuideTalker.Type.Left : GuideTalker.Type.Right;
		ShowTalker(hero, name, teach.dialogue, type);
	}

	/// <summary>
	/// Undoes ShowTalker: stops audio, hides the talker and overlay, and turns off the collider so
	/// a left-over AddClick handler no longer receives clicks. Most steps that follow a talker call
	/// this first.
	/// </summary>
	private void HideTalker()
	{
		mSound.Stop();
		mTalker.Hide();
		mOverlay.Hide();
		mCollider.enabled = false;
	}

	/// <summary>
	/// Does nothing at all, not even stop, while sound is switched off globally. A null or empty
	/// name stops the current clip.
	/// </summary>
	private void PlaySound(string name)
	{
		if(!AudioManager.GetInstance().IsSound) return;
		if(name == null || name == string.Empty)
		{
			mSound.Stop();
			return;
		}

		string path = AssetURI.GetAudioPath("Guide", name);
		AudioClip clip = AssetManager.Load<AudioClip>(path);

		mSound.clip = clip;
		// Rewinds to the start, so a clip that was already loaded replays from the beginning.
		mSound.time = 0;
		mSound.Play();
	}

	private void ShowText(string name)
	{
		// Spawns a text animation prefab under the guide, plays it, then destroys it and advances
		// on a timer.
		GameObject prefab = Load(name);
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;

		UISprite sprite = go.GetComponent<UISprite>();
		// Depth 10 sets its draw order among the guide's widgets.
		sprite.depth = 10;
		
		Animation animation = go.GetComponent<Animation>();
		AnimationState state = animation["GuideText"];
		// Scheduled from the clip's length before playing, so the text is destroyed and the guide
		// advances 0.5 s after the animation would end, whether or not it actually finished.
		UpdateManager.GetInstance().DelayCall(() => {
			Destroy(go); 
			NextAction();
		}, state.length + 0.5f);

		animation.Play("GuideText");
		animation.enabled = true;
	}

	private void ShowTalker(int heroID, string name, string msg, GuideTalker.Type type)
	{
		XmlHero hero = XmlModel.Get<XmlHero>(heroID);
		// An empty name falls back to the hero record's name; see CreateTalker's name mode.
		if(name == string.Empty) name = hero.name;

		mTalker.Show(hero.body_img, name, msg, type);
		// The overlay receives a zero-size rect here instead of a target rect.
		mOverlay.Show(new Rect());
		// A click on the guide's collider advances; mEventCount grows by one per talker line, and
		// HideTalker turns the collider off in a following step.
		AddClick(NextAction);
	}

	private void ShowNavigation(string node)
	{
		// Navigation buttons are looked up under the city view, not under the module parent.
		GameObject go = UnityHelper.GetObject(ModuleManager.City, node);
		Rect bounds = CalculateBounds(go.transform);

		// The (-5, 0, 0) and zero vectors are extra arguments to the overlay's three-argument
		// Show. The arrow then points down along (0, -1, 0) at a distance equal to the button's
		// height.
		HELPER.Set(-5, 0, 0);
		mOverlay.Show(bounds, HELPER, ZERO);
		HELPER.Set(0, -1, 0);
		mArrow.Show(bounds, HELPER, bounds.height);
		mCollider.enabled = false;

		UIButton button = go.GetComponent<UIButton>();
		// The final true registers the delegate as one-shot, so only the first press advances the
		// guide. The collider is turned back on at once so nothing else is clicked before the next
		// step sets up.
		EventDelegate.Add(button.onClick, delegate() 
		{ 
			mCollider.enabled = true; 
			mOverlay.Hide(); 
			mArrow.Hide(); 
			NextAction(); 
		}, true);
	}

	private void ShowDungeon(int index, float delay = 0.6f)
	{
		// Highlights item index of the dungeon list. The list may still be filling, so the
		// highlight is delayed or deferred to the list's next validation.
		GameObject go = GetModuleObject("Dungeon/ScrollView/ListContent");
		UIListContent content = go.GetComponent<UIListContent>();
		UIItemRenderer[] itemRender = go.GetComponentsInChildren<UIItemRenderer>();
		
		VoidEventHandler highlightSprite = delegate 
		{
			// Renderers are queried again inside the delegate because the list may have rebuilt
			// its items since the outer lookup.
			itemRender = go.GetComponentsInChildren<UIItemRenderer>();
			Rect bounds = CalculateBounds(itemRender[index].transform);
			UIDragScrollView scroll = itemRender[index].GetComponent<UIDragScrollView>();
			
			// Moves the rect down by half its height to match the item's pivot; for a 100-high
			// item y drops by 50.
			bounds.y -= bounds.height / 2;
			mOverlay.Show(bounds);
			
			HELPER.Set(0, 1, 0);
			mArrow.Show(bounds, HELPER, 120);
			mCollider.enabled = false;
			// Drag scrolling is turned off on the item so touching it cannot scroll the list;
			// ClickRender turns it back on.
			scroll.enabled = false;
			
			UIEventListener.Get(itemRender[index].gameObject).onClick += ClickRender;
		};

		// The collider is on until the delegate runs, then the delegate turns it off.
		mCollider.enabled = true;
		// With index 1, at least two renderers must exist to highlight now; otherwise this waits
		// for the list's onValidate.
		if(itemRender != null && itemRender.Length > index)
		{
			UpdateManager.GetInstance().DelayCall(highlightSprite, delay);
		}
		else
		{
			content.onValidate = delegate
			{
				// Clearing onValidate first makes the wait one-shot, so a later revalidation does
				// not highlight again.
				content.onValidate = null;
				UpdateManager.GetInstance().DelayCall(highlightSprite, delay);
			};
		}
	}

	private void ShowDungeonNode(int index)
	{
		// Same pattern as ShowDungeon, for a node on the open dungeon map, but with no delay: the
		// highlight runs at once or on the map's next onValidate.
		GameObject go = GetModuleObject("Dungeon/DungeonMap(Clone)");
		DungeonMapController controller = go.GetComponent<DungeonMapController>();
		CpointSprite[] itemRender = go.GetComponentsInChildren<CpointSprite>();
		
		VoidEventHandler highlightSprite = delegate 
		{
			itemRender = go.GetComponentsInChildren<CpointSprite>();
			UIDragScrollView scroll = itemRender[index].GetComponent<UIDragScrollView>();
			Rect bounds = CalculateBounds(itemRender[index].transform);
			
			// The target box is fixed at 140 by 140 and nudged 10 units down, whatever the node's
			// widget bounds measure.
			bounds.y -= 10;
			bounds.width = 140;
			bounds.height = 140;
			mOverlay.Show(bounds);
			
			HELPER.Set(1, 0, 0);
			mArrow.Show(bounds, HELPER, 100);
			mCollider.enabled = false;
			scroll.enabled = false;
			
			UIEventListener.Get(itemRender[index].gameObject).onClick += ClickRender;
		};
		
		mCollider.enabled = true;
		if(itemRender != null && itemRender.Length > index)
		{
			highlightSprite();
		}
		else
		{
			controller.onValidate = delegate
			{
				controller.onValidate = null;
				highlightSprite();
			};
		}
	}

	private void ShowDungeonNodeFight(int index)
	{
		// The index selects a numbered child in the fight-select path, so the path only resolves
		// once that popup exists.
		GameObject go = GetModuleObject("Dungeon/DungeonMap(Clone)/DungeonFightSelect(Clone)/NodeFightSelect/" + index + "/Fight");
		UIButton button = go.GetComponent<UIButton>();
		Rect bounds = CalculateBounds(go.transform);

		mOverlay.Show(bounds);
		HELPER.Set(1, 0, 0);
		mArrow.Show(bounds, HELPER, 90);

		// One-shot click handler. The collider is not changed here, so it keeps whatever state the
		// previous step left.
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	private void ShowFormationHead(int index)
	{
		// Highlights a hero head in the formation lineup; it runs at once if index is in range,
		// otherwise on the list's next onValidate.
		GameObject go = GetModuleObject("Formation/Lineup/HeadPanel/ScrollView/ListContent");
		UIFormationHeadRenderer[] itemRender = go.GetComponentsInChildren<UIFormationHeadRenderer>();
		
		VoidEventHandler validate = delegate
		{
			itemRender = go.GetComponentsInChildren<UIFormationHeadRenderer>();
			UIDragScrollView scroll = itemRender[index].GetComponent<UIDragScrollView>();
			Rect bounds = CalculateBounds(itemRender[index].transform);

			mOverlay.Show(bounds);
			HELPER.Set(0, 1, 0);
			mArrow.Show(bounds, HELPER, 100);
			mCollider.enabled = false;
			scroll.enabled = false;

			UIEventListener.Get(itemRender[index].gameObject).onClick += ClickRender;
		};

		// For index 2 at least three head renderers must already exist.
		if(index < itemRender.Length)
		{
			validate();
		}
		else
		{
			UIListContent content = go.GetComponent<UIListContent>();
			content.onValidate = delegate 
			{ 
				content.onValidate = null;
				validate();
			};
		}
	}

	/// <summary>
	/// Highlights a hero body in the formation grid with a fixed 320 by 380 box. If the grid has
	/// too few items yet, it retries every 0.1 s until the item exists.
	/// </summary>
	private void ShowFormationBody(int index)
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroBody/Grid");
		UIFormationBodyRenderer[] itemRender = go.GetComponentsInChildren<UIFormationBodyRenderer>();
		if(index < itemRender.Length)
		{
			itemRender = go.GetComponentsInChildren<UIFormationBodyRenderer>();
			UIDragScrollView scroll = itemRender[index].GetComponent<UIDragScrollView>();
			Rect bounds = CalculateBounds(itemRender[index].transform);
			
			bounds.width = 320;
			bounds.height = 380;
			mOverlay.Show(bounds);
			HELPER.Set(1, 0, 0);
			mArrow.Show(bounds, HELPER, 120);
			mCollider.enabled = false;
			scroll.enabled = false;
			
			UIEventListener.Get(itemRender[index].gameObject).onClick += ClickRender;
		}
		else
		{
			// Polls through UIDelayCall on this object, so the retries stop if the guide is
			// destroyed.
			UIDelayCall.Begin(gameObject, 0.1f, delegate{ ShowFormationBody(index); });
		}
	}

	private void ShowFormationBackup(int index)
	{
		// Unlike the other list helpers, this always waits for the backup list's next onValidate,
		// so it highlights only if the list validates after this call.
		GameObject go = GetModuleObject("Formation/Backup/ScrollPanel/ListContent");
		UIListContent content = go.GetComponent<UIListContent>();
		
		content.onValidate = delegate
		{
			content.onValidate = null;
			UIFormationBackupHeroRenderer[] itemRender = go.GetComponentsInChildren<UIFormationBackupHeroRenderer>();
			UIDragScrollView scroll = itemRender[index].GetComponent<UIDragScrollView>();
			// The highlighted area is the item's lineup button, not the whole row, and the
			// one-shot handler is added to that button.
			Rect bounds = CalculateBounds(itemRender[index].lineup.transform);
			
			mOverlay.Show(bounds);
			HELPER.Set(1, 0, 0);
			mArrow.Show(bounds, HELPER, 100);
			mCollider.enabled = false;
			scroll.enabled = false;
			
			EventDelegate.Add(itemRender[index].lineup.onClick, NextAction, true);
		};
	}

	private void ShowActivityRender(string name)
	{
		// Finds the activity entry whose Data prints as name, highlights it 104 units lower and
		// hooks ClickRender. Only the first match is used.
		GameObject go = GetModuleObject("Activity/ScrollView/ListContent");
		UIListContent content = go.GetComponent<UIListContent>();
		UIItemRenderer[] itemRender = go.GetComponentsInChildren<UIItemRenderer>();
		
		// Called before measuring so item positions are not taken mid-animation.
		content.ClaerAnimate();
		HELPER.Set(0, -1, 0);
		for(int i=0; i<itemRender.Length; ++i)
		{
			// If no entry matches, nothing is highlighted and no handler is added, so the step
			// never advances by itself.
			if(itemRender[i].Data.ToString() == name)
			{
				ShowGuideObject(itemRender[i].gameObject, HELPER, 130, 0, -104);
				UIDragScrollView scroll = itemRender[i].GetComponent<UIDragScrollView>();
				scroll.enabled = false;
				UIEventListener.Get(itemRender[i].gameObject).onClick += ClickRender;
				break;
			}
		}
	}

	private void ShowTrainingRender(string name)
	{
		// Same as ShowActivityRender, but for the training list.
		GameObject go = GetModuleObject("Training/ScrollView/ListContent");
		UIListContent content = go.GetComponent<UIListContent>();
		UIItemRenderer[] itemRender = go.GetComponentsInChildren<UIItemRenderer>();
		
		content.ClaerAnimate();
		HELPER.Set(0, -1, 0);
		for(int i=0; i<itemRender.Length; ++i)
		{
			if(itemRender[i].Data.ToString() == name)
			{
				ShowGuideObject(itemRender[i].gameObject, HELPER, 130, 0, -104);
				UIDragScrollView scroll = itemRender[i].GetComponent<UIDragScrollView>();
				scroll.enabled = false;
				UIEventListener.Get(itemRender[i].gameObject).onClick += ClickRender;
				break;
			}
		}
	}

	private void ShowBlackBackground(float time, bool invert)
	{
		// Turns on the collider, then uses a full-screen black sprite created on first use and
		// reused afterwards.
		mCollider.enabled = true;

		UISprite black = UnityHelper.GetSprite(gameObject, "BlackBackground");
		if(black == null)
		{
			UIAtlas commonAtlas = AssetManager.LoadAtCommon("Common", typeof(UIAtlas)) as UIAtlas;
			GameObject go = NGUITools.AddChild(gameObject); go.name = "BlackBackground";
			black = go.AddComponent<UISprite>();
			black.atlas = commonAtlas;
			black.spriteName = "black_bg";
			black.type = UIBasicSprite.Type.Sliced;
			// 4 units larger than the screen in each dimension.
			black.width = (int)Config.RealWidth + 4;
			black.height = (int)Config.RealHeight + 4;
		}

		// With time 0 the alpha is set at once and the guide does not advance, so the caller must
		// advance by other means (see Action9000).
		if(time == 0)
		{
			black.alpha = invert ? 0 : 1;
		}
		else
		{
			TweenAlpha tween = null;
			// invert fades to transparent, then destroys the sprite and advances; otherwise the
			// sprite fades from 0 to 1, stays on screen and advances. Each handler is one-shot.
			if(invert)
			{
				tween = TweenAlpha.Begin(black.gameObject, time, 0);
				EventDelegate.Add(tween.onFinished, delegate
				{
					Destroy(black.gameObject);
					NextAction();
				}, true);
			}
			else
			{
				black.alpha = 0;
				tween = TweenAlpha.Begin(black.gameObject, time, 1);
				EventDelegate.Add(tween.onFinished, delegate
				{
					NextAction();
				}, true);
			}
		}
	}


	public void Action9000()
	{
		// Starts the music, then the black screen and the first text. ShowBlackBackground with
		// time 0 does not advance, so ShowText's timer is the only NextAction for this step.
		AudioManager.GetInstance().PlayMusic("main_bg", true);
		AudioManager.GetInstance().PlayMusic("fight_bg1", false);

		ShowBlackBackground(0f, false);
		ShowText("GuideText1");
	}

	public void Action9001()
	{
		ShowText("GuideText2");
	}

	public void Action9002()
	{
		BattleModel model = GetBattleModel();
		// The observer is registered before the battle starts, so a synchronous Initialized
		// notification is not missed.
		model.AddOnceObserver("Initialized", OnNextAction);
		model.StartGuideOneBattle();
	}

	public void Action9003()
	{
		BattleController controller = GetBattleController();
		controller.MoveToNext();
		// Fades the black screen away; the tween's end advances the guide.
		ShowBlackBackground(0.5f, true);
	}

	public void Action9004()
	{
		CreateBattleCard(3);
	}

	public void Action9005()
	{
		CreateTalker(4);
	}

	public void Action9006()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		// Shows the next enemy army as effect cards and waits 1.5 s instead of waiting for a
		// battle event.
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		controller.CreateListEffectCard(army, BattleDirection.Enemy);

		DelayCallNext(1.5f);
	}

	public void Action9007()
	{
		CreateTalker(6);
	}

	public void Action9008()
	{
		CreateTalker(7);
	}

	public void Action9009()
	{
		CreateTalker(8);
	}

	public void Action9010()
	{
		HideTalker();
		// Talker-then-card pair: HideTalker closes the previous line, and CreateBattleCard
		// advances after its own delay.
		CreateBattleCard(9);
	}

	public void Action9011()
	{
		CreateTalker(10);
	}

	public void Action9012()
	{
		HideTalker();
		CreateBattleCard(11);
	}

	public void Action9013()
	{
		CreateTalker(12);
	}

	public void Action9014()
	{
		HideTalker();
		CreateBattleCard(13);
	}

	public void Action9015()
	{
		CreateTalker(14);
	}

	public void Action9016()
	{
		HideTalker();
		CreateBattleCard(15);
	}

	public void Action9017()
	{
		CreateTalker(16);
	}

	public void Action9018()
	{
		HideTalker();
		CreateBattleCard(17);
	}

	public void Action9019()
	{
		CreateTalker(18);
	}

	public void Action9020()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		// Battle-phase pattern used throughout: register a one-shot CourseFinish observer, then
		// DoBattle; the notification runs the next step.
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action9021()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();

		// Enemy-arrival pattern: register MoveFinish, create the next enemy cards, then
		// MoveToNext; the move's end advances.
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action9022()
	{
		CreateTalker(21);
	}

	public void Action9023()
	{
		CreateTalker(22);
	}

	public void Action9024()
	{
		CreateTalker(23);
	}

	public void Action9025()
	{
		CreateTalker(24);
	}

	public void Action9026()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action9027()
	{
		CreateTalker(26);
	}

	public void Action9028()
	{
		CreateTalker(27);
	}

	public void Action9029()
	{
		HideTalker();
		
		BattleController controller = GetBattleController();
		controller.RemoveAllEnemy();

		// Plays a non-looping effect over the guide at a fixed 640 by 957 size. At frame 12 it
		// changes the battle scene to the scene named by teach record 28, and the animation's end
		// advances.
		UIAnimation animation = EffectManager.Show("RefineSucceed", string.Empty, 99, transform);
		animation.width = 640;
		animation.height = 957;
		animation.framerate = 12;
		animation.loop = false;
		animation.destroyOnFinish = true;
		animation.AddEvent(12, delegate 
		{
			BattleController batter = GetBattleController();
			BattleSceneController scene = UnityHelper.Get<BattleSceneController>(batter, "Battleground/Scene");
			XmlTeach teach = XmlModel.Get<XmlTeach>(28);
			scene.Change(teach.sence_set);
		});
		animation.onFinished = NextAction;
		animation.Play();
	}

	public void Action9030()
	{
		CreateBattleCard(30);
	}

	public void Action9031()
	{
		CreateTalker(31);
	}

	public void Action9032()
	{
		CreateTalker(32);
	}

	public void Action9033()
	{
		CreateTalker(33);
	}

	public void Action9034()
	{
		CreateTalker(34);
	}

	public void Action9035()
	{
		CreateTalker(35);
	}

	public void Action9036()
	{
		CreateTalker(36);
	}

	public void Action9037()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.GetNextEnemyArmy();
		model.DoBattle();
	}

	public void Action9038()
	{
		// Fades to black over 1 s; the tween's end runs Action9039.
		ShowBlackBackground(1f, false);
	}

	public void Action9039()
	{
		BattleController controller = GetBattleController();
		controller.FinishBattle(false);

		ShowText("GuideText3");
	}

	public void Action9040()
	{
		ShowText("GuideText4");
	}

	public void Action9041()
	{
		ShowText("GuideText5");
	}

	public void Action9042()
	{
		// Skips Action10000, so the black screen from Action9038 stays up while the second battle
		// starts.
		JumpAction(10001);
	}

	public void Action10000()
	{
		// Action9042 jumps past this step.
		ShowBlackBackground(1f, false);
	}

	public void Action10001()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("Initialized", OnNextAction);
		model.StartGuideTwoBattle();
	}

	public void Action10002()
	{
		BattleModel model = GetBattleModel();
		BattleController controller = GetBattleController();
		
		// Builds both armies while the screen is still black, then fades in; the fade's end
		// advances.
		controller.CreateListCard(model.GetOwnerArmy(), BattleDirection.Owner);
		controller.CreateListCard(model.GetNextEnemyArmy(), BattleDirection.Enemy);
		ShowBlackBackground(1f, true);
	}

	public void Action10003()
	{
		CreateTalker(37);
	}

	public void Action10004()
	{
		CreateTalker(38);
	}

	public void Action10005()
	{
		CreateTalker(39);
	}

	public void Action10006()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("MoveFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.MoveToNext();
	}

	public void Action10007()
	{
		CreateTalker(40);
	}

	public void Action10008()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action10009()
	{
		CreateTalker(41);
	}

	public void Action10010()
	{
		CreateTalker(42);
	}

	public void Action10011()
	{
		CreateTalker(43);
	}

	public void Action10012()
	{
		CreateTalker(44);
	}

	public void Action10013()
	{
		CreateTalker(45);
	}

	public void Action10014()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("MoveFinish", OnNextAction);
		
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action10015()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action10016()
	{
		CreateTalker(46);
	}

	public void Action10017()
	{
		CreateTalker(47);
	}

	public void Action10018()
	{
		CreateTalker(48);
	}

	public void Action10019()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		model.AddOnceObserver("MoveFinish", OnNextAction);

		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action10020()
	{
		CreateBattleCard(49);
	}

	public void Action10021()
	{
		CreateTalker(50);
	}

	public void Action10022()
	{
		CreateTalker(51);
	}

	public void Action10023()
	{
		CreateTalker(52);
	}

	public void Action10024()
	{
		CreateTalker(53);
	}

	public void Action10025()
	{
		CreateTalker(54);
	}

	public void Action10026()
	{
		CreateTalker(55);
	}

	public void Action10027()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action10028()
	{
		BattleModel model = GetBattleModel();
		// Clears the battle model's node name before the move.
		model.NodeName = string.Empty;
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.MoveToNext();
	}

	public void Action10029()
	{
		CreateTalker(57);
	}

	public void Action10030()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		controller.CreateListEffectCard(army, BattleDirection.Enemy);

		DelayCallNext(1f);
	}

	public void Action10031()
	{
		CreateTalker(59);
	}

	public void Action10032()
	{
		CreateTalker(60);
	}

	public void Action10033()
	{
		HideTalker();
		CreateBattleCard(61);
	}

	public void Action10034()
	{
		CreateTalker(62);
	}

	public void Action10035()
	{
		HideTalker();
		CreateBattleCard(63);
	}

	public void Action10036()
	{
		CreateTalker(64);
	}

	public void Action10037()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		// A scripted guide battle with argument 4, finished by the same CourseFinish observer as
		// DoBattle.
		model.DoGuideBattle(4);
	}

	public void Action10038()
	{
		CreateTalker(66);
	}

	public void Action10039()
	{
		HideTalker();
		// DeleteBattleCard advances after 0.8 s.
		DeleteBattleCard(67);
	}

	public void Action10040()
	{
		CreateTalker(68);
	}

	public void Action10041()
	{
		HideTalker();
		DeleteBattleCard(69);
	}

	public void Action10042()
	{
		CreateTalker(70);
	}

	public void Action10043()
	{
		CreateTalker(71);
	}

	public void Action10044()
	{
		CreateTalker(72);
	}

	public void Action10045()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		// ShowReward comes after registering BattleFinish; the end of the reward screen continues
		// the guide.
		model.AddOnceObserver("BattleFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.ShowReward();
	}

	public void Action10046()
	{
		CreateTalker(73);
	}

	public void Action10047()
	{
		HideTalker();
		// Ends the battle tutorial and starts the formation chapter.
		JumpAction(11000);
	}

	public void Action11000()
	{
		ShowNavigation("AnchorBottom/Navigations/Formation");
	}

	public void Action11001()
	{
		// Retry target: Action11002 jumps back here while the formation module is not open, giving
		// a 0.1 s polling loop.
		DelayCallNext(0.1f);
	}

	public void Action11002()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeadPanel/ScrollView/ListContent");
		// The module is not open yet, so go back one step and try again after 0.1 s.
		if(go == null)
		{
			JumpAction(11001);
			return;
		}
		ShowFormationHead(1);
	}

	public void Action11003()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroBody/Grid");
		UICenterOnChild center = go.GetComponent<UICenterOnChild>();
		
		SpringPanel.OnFinished callback = null;
		// Waits for the body grid to finish centring. The callback unsubscribes itself before
		// advancing, so later centring does not advance the guide again.
		callback = delegate
		{
			center.onFinished -= callback;
			NextAction();
		};
		
		center.onFinished += callback;
	}
	
	public void Action11004()
	{
		ShowFormationBody(1);
	}

	public void Action11005()
	{
		ShowFormationBackup(0);
	}

	public void Action11006()
	{
		mOverlay.Hide();
		mArrow.Hide();
		mCollider.enabled = true;

		Model model = ModelManager.GetModel<FormationModel>();
		// Collider on, highlight off: the guide waits only for FormationModel's LineupHeroSucceed
		// notification.
		model.AddOnceObserver("LineupHeroSucceed", OnNextAction);
	}

	public void Action11007()
	{
		JumpAction(12000);
	}

	public void Action12000()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}

	public void Action12001()
	{
		ShowDungeon(1);
	}

	public void Action12002()
	{
		ShowDungeonNode(1);
	}

	public void Action12003()
	{
		ShowDungeonNodeFight(0);
	}

	public void Action12004()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		BattleModel model = GetBattleModel();
		// Marks the battle as a guide battle before it initializes; the Initialized notification
		// then runs the card setup in Action12005.
		model.IsGuide = true;
		model.AddOnceObserver("Initialized", OnNextAction);
	}

	public void Action12005()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(model.GetOwnerArmy(), BattleDirection.Owner);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action12006()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action12007()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action12008()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action12009()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action12010()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action12011()
	{
		BattleModel model = GetBattleModel();
		// Same node-name clear and final move as Action10028.
		model.NodeName = string.Empty;
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.MoveToNext();
	}

	public void Action12012()
	{
		CreateTalker(74);
	}

	public void Action12013()
	{
		CreateTalker(75);
	}

	public void Action12014()
	{
		CreateTalker(76);
	}

	public void Action12015()
	{
		CreateTalker(77);
	}

	public void Action12016()
	{
		CreateTalker(78);
	}

	public void Action12017()
	{
		CreateTalker(79);
	}

	public void Action12018()
	{
		HideTalker();
		CreateBattleCard(80);
	}

	public void Action12019()
	{
		CreateTalker(81);
	}

	public void Action12020()
	{
		CreateTalker(82);
	}

	public void Action12021()
	{
		CreateTalker(83);
	}

	public void Action12022()
	{
		CreateTalker(84);
	}

	public void Action12023()
	{
		HideTalker();
		CreateBattleCard(85);
	}

	public void Action12024()
	{
		CreateTalker(86);
	}

	public void Action12025()
	{
		HideTalker();
		CreateBattleCard(87);
	}

	public void Action12026()
	{
		CreateTalker(88);
	}

	public void Action12027()
	{
		HideTalker();
		CreateBattleCard(89);
	}

	public void Action12028()
	{
		CreateTalker(90);
	}

	public void Action12029()
	{
		HideTalker();
		CreateBattleCard(91);
	}

	public void Action12030()
	{
		CreateTalker(92);
	}

	public void Action12031()
	{
		CreateTalker(93);
	}

	public void Action12032()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		// Scripted guide battle with argument 5.
		model.DoGuideBattle(5);
	}

	public void Action12033()
	{
		DeleteBattleCard(95);
	}

	public void Action12034()
	{
		CreateTalker(96);
	}

	public void Action12035()
	{
		CreateTalker(97);
	}

	public void Action12036()
	{
		CreateTalker(98);
	}

	public void Action12037()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("BattleFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.ShowReward();
	}

	public void Action12038()
	{
		// Shows the main module first, so the talker appears over the main screen.
		ModuleManager.Show("Main");
		CreateTalker(99);
	}

	public void Action12039()
	{
		HideTalker();
		JumpAction(13000);
	}

	public void Action13000()
	{
		ShowNavigation("AnchorBottom/Navigations/Formation");
	}

	public void Action13001()
	{
		DelayCallNext(0.1f);
	}

	public void Action13002()
	{
		ShowFormationBody(0);
	}

	public void Action13003()
	{
		DelayCallNext(0.1f);
	}

	public void Action13004()
	{
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroPopup(Clone)/Border/Bottom");
		UIButton button = go.GetComponentInChildren<UIButton>();
		
		// If the hero popup has no button yet, jump to Action13003 (a 0.1 s delay), which runs
		// this step again.
		if(button != null)
		{
			Rect rect = CalculateBounds(button.transform);
			rect.y += rect.height / 2;
			mOverlay.Show(rect);
			HELPER.Set(1, 0, 0);
			mArrow.Show(rect, HELPER, 120);
			mCollider.enabled = false;
			
			// Registered without the one-shot flag, unlike most button steps.
			EventDelegate.Add(button.onClick, NextAction);
		}
		else
		{
			JumpAction(13003);
		}
	}

	public void Action13005()
	{
		DelayCallNext(0.2f);
	}

	public void Action13006()
	{
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroRelivePopup(Clone)/Border/Bottom");
		UIButton[] button = go.GetComponentsInChildren<UIButton>();
		
		Rect rect = CalculateBounds(button[1].transform);
		rect.y += rect.height / 2;
		mOverlay.Show(rect);
		// Alpha 0 keeps the overlay in place but invisible, so only the arrow shows; Action13007
		// restores alpha 1.
		mOverlay.Alpha = 0;
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 120);
		mCollider.enabled = false;
		
		EventDelegate.Add(button[1].onClick, NextAction);
	}

	public void Action13007()
	{
		// Restores overlay alpha before hiding, so later overlays are visible again.
		mOverlay.Alpha = 1;
		mOverlay.Hide();
		mArrow.Hide();

		HeroModel model = ModelManager.GetModel<HeroModel>();
		model.AddOnceObserver("ReliveSucceed", OnNextAction);
	}

	public void Action13008()
	{
		DelayCallNext(1.5f);
	}

	public void Action13009()
	{
		mCollider.enabled = false;

		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroReliveSuccPopup(Clone)");
		// The success popup is not there yet: BackAction reruns Action13008 (1.5 s) and then this
		// step.
		if(go == null)
		{
			BackAction();
			return;
		}
		UIEventListener.Get(go).onClick += ClickRender;
	}

	public void Action13010()
	{
		JumpAction(14000);
	}

	public void Action14000()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}

	public void Action14001()
	{
		ShowDungeon(1);
	}

	public void Action14002()
	{
		ShowDungeonNode(2);
	}

	public void Action14003()
	{
		ShowDungeonNodeFight(0);
	}

	public void Action14004()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		// Same as GetBattleModel() except that the cache is not used.
		BattleModel model = ModelManager.GetModel<BattleModel>();
		model.AddOnceObserver("BattleFinish", OnNextAction);
	}

	public void Action14005()
	{
		JumpAction(15000);
	}

	public void Action15000()
	{
		// If the dungeon module is already open, navigation and list selection are skipped and
		// Action15003 waits 1 s before the node is shown.
		if(ModuleManager.Current != null && ModuleManager.Current.name == "Dungeon")
		{
			JumpAction(15003);
		}
		else
		{
			ShowNavigation("AnchorBottom/Navigations/Dungeon");
		}
	}

	public void Action15001()
	{
		ShowDungeon(1);
	}

	public void Action15002()
	{
		// Reached after the list item is clicked; skips the 1 s wait used by the already-open
		// path.
		JumpAction(15004);
	}

	public void Action15003()
	{
		DelayCallNext(1.0f);
	}

	public void Action15004()
	{
		ShowDungeonNode(3);
	}

	public void Action15005()
	{
		ShowDungeonNodeFight(0);
	}

	public void Action15006()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		BattleModel model = GetBattleModel();
		model.IsGuide = true;
		model.AddOnceObserver("Initialized", OnNextAction);
	}

	public void Action15007()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(model.GetOwnerArmy(), BattleDirection.Owner);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action15008()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action15009()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action15010()
	{
		CreateBattleCard(100);
	}

	public void Action15011()
	{
		CreateTalker(101);
	}

	public void Action15012()
	{
		CreateTalker(102);
	}

	public void Action15013()
	{
		CreateTalker(103);
	}

	public void Action15014()
	{
		HideTalker();
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action15015()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action15016()
	{
		CreateTalker(106);
	}

	public void Action15017()
	{
		CreateTalker(107);
	}

	public void Action15018()
	{
		CreateTalker(108);
	}

	public void Action15019()
	{
		HideTalker();
		CreateBattleCard(109);
	}

	public void Action15020()
	{
		CreateTalker(110);
	}

	public void Action15021()
	{
		HideTalker();
		
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action15022()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("BattleFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.ShowReward();
	}

	public void Action15023()
	{
		ModuleManager.Show("Main");
		CreateTalker(112);
	}

	public void Action15024()
	{
		HideTalker();
		JumpAction(16000);
	}

	public void Action16000()
	{
		ShowNavigation("AnchorBottom/Navigations/Shop");
	}

	public void Action16001()
	{
		ShopModel model = ModelManager.GetModel<ShopModel>();
		// Only registers an observer; the guide continues when ShopModel reports
		// Tear_package_hero.
		model.AddOnceObserver("Tear_package_hero", OnNextAction);
	}

	public void Action16002()
	{
		DelayCallNext(0.5f);
	}

	public void Action16003()
	{
		GameObject go = GetModuleObject("Shop/PackageHeroCanvs/CenterCanvas/PackageHero1/Image");
		Rect rect = CalculateBounds(go.transform);
		// Moves the highlight 20 units right of the measured pivot.
		rect.x += 20;
		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);
		mCollider.enabled = false;
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action16004()
	{
		ShopModel model = ModelManager.GetModel<ShopModel>();
		model.AddOnceObserver("Show_hero", OnNextAction);
	}

	public void Action16005()
	{
		DelayCallNext(1.2f);
	}

	public void Action16006()
	{
		GameObject go = GetModuleObject("Shop/ShopHeroShowWin(Clone)/Infomation/Close");
		UIButton button = go.GetComponent<UIButton>();
		Rect rect = CalculateBounds(button.transform);
		// The close button's box is fixed at 120 by 70 and the overlay is made invisible;
		// Action16007 restores alpha.
		rect.width = 120;
		rect.height = 70;
		mOverlay.Show(rect);
		mOverlay.Alpha = 0;
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 100);
		mCollider.enabled = false;
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action16007()
	{
		mOverlay.Alpha = 1;
		mOverlay.Hide();
		mArrow.Hide();
		
		JumpAction(17000);
	}

	public void Action17000()
	{
		ShowNavigation("AnchorBottom/Navigations/Formation");
	}
	
	public void Action17001()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action17002()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeadPanel/ScrollView/ListContent");
		// Same retry loop as Action11002, through BackAction: from Step 17003 it reruns
		// Action17001 and then this step.
		if(go == null)
		{
			BackAction();
			return;
		}

		ShowFormationHead(2);
	}
	
	public void Action17003()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroBody/Grid");
		UICenterOnChild center = go.GetComponent<UICenterOnChild>();
		
		SpringPanel.OnFinished callback = null;
		callback = delegate
		{
			center.onFinished -= callback;
			NextAction();
		};
		
		center.onFinished += callback;
	}
	
	public void Action17004()
	{
		ShowFormationBody(2);
	}
	
	public void Action17005()
	{
		ShowFormationBackup(0);
	}
	
	public void Action17006()
	{
		mOverlay.Hide();
		mArrow.Hide();
		mCollider.enabled = true;
		
		Model model = ModelManager.GetModel<FormationModel>();
		model.AddOnceObserver("LineupHeroSucceed", OnNextAction);
	}

	public void Action17007()
	{
		JumpAction(18000);
	}

	public void Action18000()
	{
		// With the formation module already open, jump straight to highlighting a hero body and
		// skip navigation and the head list.
		if(ModuleManager.Current != null && ModuleManager.Current.name == "Formation")
		{
			JumpAction(18004);
		}
		else
		{
			ShowNavigation("AnchorBottom/Navigations/Formation");
		}
	}
	
	public void Action18001()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action18002()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeadPanel/ScrollView/ListContent");
		if(go == null)
		{
			BackAction();
			return;
		}
		
		ShowFormationHead(2);
	}
	
	public void Action18003()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroBody/Grid");
		UICenterOnChild center = go.GetComponent<UICenterOnChild>();
		
		SpringPanel.OnFinished callback = null;
		callback = delegate
		{
			center.onFinished -= callback;
			NextAction();
		};
		
		center.onFinished += callback;
	}
	
	public void Action18004()
	{
		ShowFormationBody(2);
	}

	public void Action18005()
	{
		DelayCallNext(0.1f);
	}

	public void Action18006()
	{
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroPopup(Clone)/Border/Bottom");
		UIButton[] button = go.GetComponentsInChildren<UIButton>();

		// The second button of the hero popup is needed. With fewer than two, jump to Action18005
		// (0.1 s delay) and retry.
		if(button.Length > 1)
		{
			Rect rect = CalculateBounds(button[1].transform);
			rect.y += rect.height / 2;
			mOverlay.Show(rect);
			HELPER.Set(0, -1, 0);
			mArrow.Show(rect, HELPER, 70);
			mCollider.enabled = false;
			
			EventDelegate.Add(button[1].onClick, NextAction, true);
		}
		else
		{
			JumpAction(18005);
		}
	}

	public void Action18007()
	{
		// Only the arrow is hidden; CreateTalker shows the overlay again.
		mArrow.Hide();
		CreateTalker(113);
	}

	public void Action18008()
	{
		HideTalker();

		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroStrengthenPopup(Clone)");
		UIButton button = UnityHelper.GetButton(go, "Border/Bottom/HeroAutoAdd");

		Rect rect = CalculateBounds(button.transform);
		// Puts the rect's y at half the button height, less 3 units; for a 60-high button y rises
		// by 27.
		rect.y += rect.height / 2 - 3;

		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);

		mCollider.enabled = false;
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action18009()
	{
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "HeroStrengthenPopup(Clone)");
		UIButton button = UnityHelper.GetButton(go, "Border/Bottom/HeroStrengthen");
		
		Rect rect = CalculateBounds(button.transform);
		rect.y += rect.height / 2 - 3;
		
		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);

		mCollider.enabled = false;
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action18010()
	{
		mOverlay.Hide();
		mArrow.Hide();
		// Blocks input and waits for HeroModel's StrengthenSucceed notification.
		mCollider.enabled = true;

		HeroModel model = ModelManager.GetModel<HeroModel>();
		model.AddOnceObserver("StrengthenSucceed", OnNextAction);
	}

	public void Action18011()
	{
		DelayCallNext(2f);
	}

	public void Action18012()
	{
		JumpAction(19000);
	}

	public void Action19000()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}

	public void Action19001()
	{
		ShowDungeon(1);
	}

	public void Action19002()
	{
		ShowDungeonNode(4);
	}

	public void Action19003()
	{
		ShowDungeonNodeFight(0);
	}

	public void Action19004()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		BattleModel model = ModelManager.GetModel<BattleModel>();
		model.AddOnceObserver("BattleFinish", OnNextAction);
	}

	public void Action19005()
	{
		JumpAction(20000);
	}

	public void Action20000()
	{
		// Already in the dungeon module: wait 0.8 s in Action20003 and go on to the talkers,
		// skipping navigation.
		if(ModuleManager.Current != null && ModuleManager.Current.name == "Dungeon")
		{
			JumpAction(20003);
		}
		else
		{
			ShowNavigation("AnchorBottom/Navigations/Dungeon");
		}
	}

	public void Action20001()
	{
		ShowDungeon(1);
	}

	public void Action20002()
	{
		mOverlay.Hide();
		mArrow.Hide();
		// Reached after the list item click on the navigation path; skips the 0.8 s wait.
		JumpAction(20004);
	}

	public void Action20003()
	{
		DelayCallNext(0.8f);
	}

	public void Action20004()
	{
		CreateTalker(114);
	}

	public void Action20005()
	{
		CreateTalker(115);
	}

	public void Action20006()
	{
		CreateTalker(116);
	}

	public void Action20007()
	{
		HideTalker();
		// Closes the last talker line and highlights map node 5 in the same step.
		ShowDungeonNode(5);
	}

	public void Action20008()
	{
		ShowDungeonNodeFight(0);
	}

	public void Action20009()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		BattleModel model = ModelManager.GetModel<BattleModel>();
		model.AddOnceObserver("BattleFinish", OnNextAction);
	}

	public void Action20010()
	{
		DelayCallNext(0.1f);
	}

	public void Action20011()
	{
		GameObject go = GetModuleObject("Dungeon/DungeonMap(Clone)/Reward/CopperBox");
		Rect rect = CalculateBounds(go.transform);
		// The reward box's highlight is fixed at 80 by 70.
		rect.width = 80;
		rect.height = 70;
		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);
		mCollider.enabled = false;
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action20012()
	{
		GameObject go = GetModuleObject("Dungeon/DungeonMap(Clone)/DungeonBoxReward(Clone)/GetReward");
		Rect rect = CalculateBounds(go.transform);
		mOverlay.Show(rect);
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 130);
		mCollider.enabled = false;
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action20013()
	{
		mOverlay.Hide();
		mArrow.Hide();
		// Blocks input until DungeonModel reports GetDungeonStarReward.
		mCollider.enabled = true;

		DungeonModel model = ModelManager.GetModel<DungeonModel>();
		model.AddOnceObserver("GetDungeonStarReward", OnNextAction);
	}

	public void Action20014()
	{
		DelayCallNext(0.5f);
	}

	public void Action20015()
	{
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "RewardPopup(Clone)");
		UIButton button = UnityHelper.GetButton(go, "Popup/Confirm");
		Rect rect = CalculateBounds(button.transform);
		mOverlay.Show(rect);
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 100);
		mCollider.enabled = false;
		
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action20016()
	{
		GameObject go = GetModuleObject("Dungeon/DungeonMap(Clone)/GoBack");
		Rect rect = CalculateBounds(go.transform);
		mOverlay.Show(rect);
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 100);
		mCollider.enabled = false;
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action20017()
	{
		// A delay of 0 still goes through DelayCall rather than running the highlight inline.
		ShowDungeon(1, 0.0f);
	}

	public void Action20018()
	{
		mOverlay.Hide();
		mArrow.Hide();

		JumpAction(21000);
	}

	public void Action21000()
	{
		// Marks the user's is_newer flag and logs. No NextAction is scheduled, so the chain stops
		// here unless Step is driven again.
		GlobalModel.GetUser().is_newer = 1;
		Logger.Log("Newbie guide completed!!");
	}

	public void Action22000()
	{
		// From here until Action22025, ExecuteAction notifications are ignored, so only this
		// sequence's own callbacks move it forward.
		mIsAction = true;
		BattleModel model = GetBattleModel();
		model.IsGuide = true;
		model.AddOnceObserver("Initialized", OnNextAction);
	}

	public void Action22001()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(model.GetOwnerArmy(), BattleDirection.Owner);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action22002()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action22003()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action22004()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action22005()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action22006()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action22007()
	{
		CreateTalker(117);
	}

	public void Action22008()
	{
		CreateTalker(118);
	}

	public void Action22009()
	{
		CreateTalker(119);
	}

	public void Action22010()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		model.AddOnceObserver("BattleFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.ShowReward();
	}

	public void Action22011()
	{
		ModuleManager.Show("Main");
		// Shows the main module before the talker.
		CreateTalker(150);
	}

	public void Action22012()
	{
		HideTalker();
		ShowNavigation("AnchorBottom/Navigations/Formation");
	}

	public void Action22013()
	{
		DelayCallNext(0.1f);
	}

	public void Action22014()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroAttribute/AutoEquip");
		Rect rect = CalculateBounds(go.transform);
		mOverlay.Show(rect);
		HELPER.Set(1, 0, 0);
		mArrow.Show(rect, HELPER, 120);
		mCollider.enabled = false;
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action22015()
	{
		FormationModel model = ModelManager.GetModel<FormationModel>();
		model.AddOnceObserver("SetupItemSucceed", OnNextAction);
	}

	public void Action22016()
	{
		GameObject go = GetModuleObject("Formation/Lineup/HeroPanel/HeroEquip/Equip1");
		Rect rect = CalculateBounds(go.transform);
		rect.y -= 15;
		rect.height += 15;
		mOverlay.Show(rect);
		HELPER.Set(-1, 0, 0);
		mArrow.Show(rect, HELPER, 100);
		mCollider.enabled = false;
		
		// Uses the UIEventListener already on Equip1 rather than UIEventListener.Get, so the
		// handler is added to that component.
		UIEventListener listener = go.GetComponent<UIEventListener>();
		listener.onClick += ClickRender;
	}

	public void Action22017()
	{
		DelayCallNext(0.1f);
	}

	public void Action22018()
	{
		// Either equipment popup may be open. The third button of whichever is found is
		// highlighted; if neither is there yet, BackAction reruns the 0.1 s delay of Action22017
		// and then this step.
		GameObject go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "EquipBasePopup(Clone)/ButtonGrid");
		if(go != null)
		{
			UIButton[] button = go.GetComponentsInChildren<UIButton>();
			Rect rect = CalculateBounds(button[2].transform);
			rect.y += rect.height / 2;
			mOverlay.Show(rect);
			HELPER.Set(0, -1, 0);
			mArrow.Show(rect, HELPER, 70);
			mCollider.enabled = false;
			
			EventDelegate.Add(button[2].onClick, NextAction, true);
		}
		else
		{
			go = UnityHelper.GetObject(UIRoot.list[0].gameObject, "EquipSuitPopup(Clone)/Border/Bottom");
			if(go != null)
			{
				UIButton[] button = go.GetComponentsInChildren<UIButton>();
				Rect rect = CalculateBounds(button[2].transform);
				rect.y += rect.height / 2;
				mOverlay.Show(rect);
				HELPER.Set(0, -1, 0);
				mArrow.Show(rect, HELPER, 70);
				mCollider.enabled = false;
				
				EventDelegate.Add(button[2].onClick, NextAction, true);
			}
			else
			{
				BackAction();
			}
		}
	}

	public void Action22019()
	{
		DelayCallNext(0.15f);
	}
	
	public void Action22020()
	{
		GameObject go = GetModuleObject("Formation/EquipStrengthenPopup(Clone)/buttonGroup");
		UIButton[] button = go.GetComponentsInChildren<UIButton>();
		Rect rect = CalculateBounds(button[0].transform);
		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);
		mCollider.enabled = false;
		
		EventDelegate.Add(button[0].onClick, NextAction, true);
	}
	
	public void Action22021()
	{
		EquipModel model = ModelManager.GetModel<EquipModel>();
		model.AddOnceObserver("Auto_up_item_level", OnNextAction);
	}
	
	public void Action22022()
	{
		GameObject go = GetModuleObject("Formation/EquipStrengthenPopup(Clone)/buttonGroup");
		UIButton[] button = go.GetComponentsInChildren<UIButton>();
		Rect rect = CalculateBounds(button[1].transform);
		mOverlay.Show(rect);
		HELPER.Set(0, -1, 0);
		mArrow.Show(rect, HELPER, 70);
		mCollider.enabled = false;
		
		EventDelegate.Add(button[1].onClick, NextAction, true);
	}
	
	public void Action22023()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}
	
	public void Action22024()
	{
		ShowDungeon(1);
	}

	public void Action22025()
	{
		mOverlay.Hide();
		mArrow.Hide();
		// Ends the block on outside triggers. No NextAction is scheduled, so the next
		// ExecuteAction runs step 22026.
		mIsAction = false;
	}

	public void Action23000()
	{
		BattleModel model = GetBattleModel();
		model.IsGuide = true;
		model.AddOnceObserver("Initialized", OnNextAction);
	}

	public void Action23001()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(model.GetOwnerArmy(), BattleDirection.Owner);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action23002()
	{
		CreateBattleCard(120);
	}

	public void Action23003()
	{
		CreateTalker(121);
	}

	public void Action23004()
	{
		CreateTalker(122);
	}

	public void Action23005()
	{
		CreateTalker(123);
	}

	public void Action23006()
	{
		CreateTalker(124);
	}

	public void Action23007()
	{
		HideTalker();
		BattleModel model1 = GetBattleModel();
		model1.AddOnceObserver("CourseFinish", OnNextAction);
		model1.DoBattle();
	}

	public void Action23008()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action23009()
	{
		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action23010()
	{
		BattleModel model = GetBattleModel();
		List<BattleArmyValue> army = model.GetNextEnemyArmy();
		BattleController controller = GetBattleController();
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		controller.CreateListCard(army, BattleDirection.Enemy);
		controller.MoveToNext();
	}

	public void Action23011()
	{
		CreateTalker(126);
	}

	public void Action23012()
	{
		CreateTalker(127);
	}

	public void Action23013()
	{
		CreateTalker(128);
	}

	public void Action23014()
	{
		CreateTalker(129);
	}

	public void Action23015()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoBattle();
	}

	public void Action23016()
	{
		BattleModel model = GetBattleModel();
		model.NodeName = string.Empty;
		
		model.AddOnceObserver("MoveFinish", OnNextAction);
		
		BattleController controller = GetBattleController();
		controller.MoveToNext();
	}

	public void Action23017()
	{
		UIAnimation animation = EffectManager.Show("RefineSucceed", string.Empty, 99, transform);
		animation.width = 640;
		animation.height = 957;
		animation.framerate = 12;
		animation.loop = false;
		animation.destroyOnFinish = true;
		// Same scene change as Action9029, using teach record 131 at frame 12.
		animation.AddEvent(12, delegate 
		{
			BattleController batter = GetBattleController();
			BattleSceneController scene = UnityHelper.Get<BattleSceneController>(batter, "Battleground/Scene");
			XmlTeach teach = XmlModel.Get<XmlTeach>(131);
			scene.Change(teach.sence_set);
		});
		animation.onFinished = NextAction;
		animation.Play();
	}

	public void Action23018()
	{
		// Forces boss framing on every card this record creates.
		CreateBattleCard(132, true);
	}

	public void Action23019()
	{
		CreateTalker(133);
	}

	public void Action23020()
	{
		CreateTalker(134);
	}

	public void Action23021()
	{
		HideTalker();

		BattleModel model = GetBattleModel();
		model.AddOnceObserver("CourseFinish", OnNextAction);
		model.DoGuideBattle(6);
	}

	public void Action23022()
	{
		BattleController controller = GetBattleController();
		// Shows the reward without registering an observer, so nothing advances after this step.
		controller.ShowReward();
	}

	public void Action50000()
	{
		// Feature-tutorial opener used by each 5xxxx–7xxxx range: the popup shows the model's Open
		// data, and closing it runs the next step.
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action50001()
	{
		ShowNavigation("AnchorBottom/Navigations/Activity");
	}

	public void Action50002()
	{
		DelayCallNext(0.5f);
	}

	public void Action50003()
	{
		ShowActivityRender("SnatchTreasure");
	}

	public void Action50004()
	{
		mArrow.Hide();
		mOverlay.Hide();

		SnatchTreasureModel model = ModelManager.GetModel<SnatchTreasureModel>();
		model.AddOnceObserver("get_fragment_list_succeed", OnNextAction);
	}

	public void Action50005()
	{
		GameObject go = GetModuleObject("SnatchTreasure/Treasure/TreasureBody/Grid/Body0");
		UIItemRenderer render = go.GetComponent<UIItemRenderer>();
		// Advances when the first treasure body validates; Action50006 clears this so a later
		// validation does not advance again.
		render.onValidate = NextAction;
	}

	public void Action50006()
	{
		GameObject go = GetModuleObject("SnatchTreasure/Treasure/TreasureBody/Grid/Body0");
		UIItemRenderer render = go.GetComponent<UIItemRenderer>();
		render.onValidate = null;
		
		GameObject button = UnityHelper.GetObject(go, "frag2");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(button, HELPER, 80);
		UIDragScrollView scroll = button.GetComponent<UIDragScrollView>();
		scroll.enabled = false;
		
		UIEventListener.Get(button).onClick += ClickRender;
	}

	public void Action50007()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		SnatchTreasureModel model = ModelManager.GetModel<SnatchTreasureModel>();
		model.AddOnceObserver("get_indiana_list_succeed", OnNextAction);
	}

	public void Action50008()
	{
		DelayCallNext(0.3f);
	}

	public void Action50009()
	{
		string path = "SnatchTreasure/Enemy/ScrollView/ListContent/SnatchTreasureEnemyItemRenderer(Clone)/Snatch";
		GameObject go = GetModuleObject(path);
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 75);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action50010()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		BattleModel model = ModelManager.GetModel<BattleModel>();
		model.AddOnceObserver("ShowReward", OnNextAction);
	}

	public void Action50011()
	{
		GameObject go = GetRootObject("Battle/BattleDragFinish(Clone)/Victory/Items");
		UIBattleDrawItemRender[] renders = go.GetComponentsInChildren<UIBattleDrawItemRender>();
		

		HELPER.Set(0, -1, 0);
		// Highlights the second reward item on the battle result screen.
		ShowGuideObject(renders[1].gameObject, HELPER, 110);
		
		UIEventListener.Get(renders[1].gameObject).onClick += ClickRender;
	}

	public void Action50012()
	{
		GameObject go = GetRootObject("Battle/BattleDragFinish(Clone)/Button/Confirm");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 60);

		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action50013()
	{
		GameObject go = GetModuleObject("SnatchTreasure/Treasure/Bottom/Compose");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 75);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action50014()
	{
		mOverlay.Hide();
		mArrow.Hide();
		
		SnatchTreasureModel model = ModelManager.GetModel<SnatchTreasureModel>();
		model.AddOnceObserver("fragment_synthesis_succeed", OnNextAction);
	}
	
	public void Action50015()
	{
		DelayCallNext(2.5f);
	}
	
	public void Action50016()
	{
		string path = "TreasureUnionPopup(Clone)/Border/Bottom/PopupBtnItemRenderer(Clone)/Button";
		GameObject go = GetRootObject(path);
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 70, 0, 35);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action50017()
	{
		mOverlay.Hide();
		mArrow.Hide();
		CreateTalker(144);
	}
	
	public void Action50018()
	{
		HideTalker();
		// Destroying ends the tutorial; OnDestroy resets Step to 0 and unsubscribes.
		Destroy(gameObject);
	}

	public void Action51000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action51001()
	{
		MoreActivityModel model = ModelManager.GetModel<MoreActivityModel>();
		// Selects the Sign page as the module opened by the next navigation.
		model.defaultModule = "Sign";
		ShowNavigation("AnchorTop/SubNavigations/MoreActivity");
	}

	public void Action51002()
	{
		SignModel model = ModelManager.GetModel<SignModel>();
		model.AddOnceObserver("SinginInfoResult", OnNextAction);
	}

	public void Action51003()
	{
		string path = "MoreActivity/Sign/LevelGiftModule(Clone)/Popup/ScrollView/ListContent/LevleGiftItemRenderer(Clone)";
		GameObject go = GetModuleObject(path);
		GameObject button = UnityHelper.GetObject(go, "BtnReward");

		// The drag scroll is taken from the item row, while the highlight and handler go on its
		// BtnReward child.
		UIDragScrollView scroll = go.GetComponent<UIDragScrollView>();
		HELPER.Set(0, -1, 0);
		ShowGuideObject(button, HELPER, 75);
		scroll.enabled = false;
		
		UIButton cmp = button.GetComponent<UIButton>();
		EventDelegate.Add(cmp.onClick, NextAction, true);
	}

	public void Action51004()
	{
		mOverlay.Hide();
		mArrow.Hide();

		SignModel model = ModelManager.GetModel<SignModel>();
		model.AddOnceObserver("SigninAwardResult", OnNextAction);
	}
	
	public void Action51005()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action51006()
	{
		GameObject go = GetRootObject("RewardPopup(Clone)/Popup/Confirm");
		HELPER.Set(1, 0, 0);
		ShowGuideObject(go, HELPER, 110);

		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action51007()
	{
		mOverlay.Hide();
		mArrow.Hide();
		CreateTalker(151);
	}

	public void Action51008()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action52000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action52001()
	{
		ShowNavigation("AnchorTop/SubNavigations/Arena");
	}

	public void Action52002()
	{
		CreateTalker(145);
	}

	public void Action52003()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action53000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action53001()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}

	public void Action53002()
	{
		DelayCallNext(0.1f);
	}

	public void Action53003()
	{
		GameObject go = GetModuleObject("Dungeon/TabElite");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 65);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		// A one-shot toggle handler, so switching to the elite tab advances once.
		EventDelegate.Add(toggle.onChange, NextAction, true);
	}

	public void Action53004()
	{
		DungeonModel model = ModelManager.GetModel<DungeonModel>();
		// If the elite list is already loaded, advance at once; otherwise wait for
		// EliteDungeonResult.
		if(model.mEliteDungeonList.Count > 0)
		{
			NextAction();
		}
		else
		{
			model.AddOnceObserver("EliteDungeonResult", OnNextAction);
		}
	}
	
	public void Action53005()
	{
		DelayCallNext(0.3f);
	}

	public void Action53006()
	{
		ShowDungeon(1, 0.3f);
	}

	public void Action53007()
	{
		mOverlay.Hide();
		mArrow.Hide();
		DelayCallNext(0.1f);
	}

	public void Action53008()
	{
		GameObject go = GetModuleObject("Dungeon/DungeonEliteFight(Clone)/Fight");
		HELPER.Set(1, 0, 0);
		ShowGuideObject(go, HELPER, 130);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action53009()
	{
		Destroy(gameObject);
	}

	public void Action54000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action54001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Dragon");
	}

	public void Action54002()
	{
		DelayCallNext(0.3f);
	}

	public void Action54003()
	{
		CreateTalker(146);
	}

	public void Action54004()
	{
		HideTalker();
		GameObject go = GetModuleObject("Dragon/DragonSmelt/Border/BtnShop");
		HELPER.Set(1, 0, 0);
		ShowGuideObject(go, HELPER, 80);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action54005()
	{
		mArrow.Hide();
		mOverlay.Hide();
		CreateTalker(147);
	}
	
	public void Action54006()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action55000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action55001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}

	public void Action55002()
	{
		DelayCallNext(0.5f);
	}

	public void Action55003()
	{
		ShowTrainingRender("DaoHeng");
	}

	public void Action55004()
	{
		mArrow.Hide();
		CreateTalker(152);
	}

	public void Action55005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action56000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action56001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}

	public void Action56002()
	{
		DelayCallNext(0.5f);
	}

	public void Action56003()
	{
		ShowTrainingRender("Fate");
	}

	public void Action56004()
	{
		mArrow.Hide();
		FateModel model = ModelManager.GetModel<FateModel>();
		model.AddOnceObserver("get_fate_list_succeed", OnNextAction);
	}

	public void Action56005()
	{
		DelayCallNext(0.1f);
	}

	public void Action56006()
	{
		string path = "Fate/FatePanel/FateMain/FateBall";
		GameObject go = GetModuleObject(path);
		UIFateBallItemRenderer[] renders = go.GetComponentsInChildren<UIFateBallItemRenderer>();
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(renders[3].gameObject, HELPER, 130);
		UIEventListener.Get(renders[3].gameObject).onClick += ClickRender;
	}

	public void Action56007()
	{
		mArrow.Hide();
		mOverlay.Hide();
		FateModel model = ModelManager.GetModel<FateModel>();
		model.AddOnceObserver("up_fate_level_succeed", OnNextAction);
	}

	public void Action56008()
	{
		GameObject go = GetModuleObject("Fate/Attribute/Background");
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 120);
		AddClick(NextAction);
	}

	public void Action56009()
	{
		mArrow.Hide();
		mOverlay.Hide();
		CreateTalker(148);
	}

	public void Action56010()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action57000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action57001()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}

	public void Action57002()
	{
		DelayCallNext(0.1f);
	}

	public void Action57003()
	{
		GameObject go = GetModuleObject("Dungeon/TabActivity");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 65);

		UIToggle toggle = go.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, NextAction, true);
	}

	public void Action57004()
	{
		DungeonModel model = ModelManager.GetModel<DungeonModel>();
		if(model.mActivityDungeonList.Count > 0)
		{
			NextAction();
		}
		else
		{
			model.AddOnceObserver("ActivityDungeonResult", OnNextAction);
		}
	}
	
	public void Action57005()
	{
		DelayCallNext(0.3f);
	}

	public void Action57006()
	{
		// On screens shorter than 931 the list scrolls by the difference so the target item is
		// visible; at height 800 it moves by 131.
		if(Config.RealHeight < 931)
		{
			float offset = 931 - Config.RealHeight;
			GameObject go = GetModuleObject("Dungeon/ScrollView");
			UIScrollView scroll = go.GetComponent<UIScrollView>();
			scroll.MoveRelative(new Vector3(0, offset, 0));
		}
		ShowDungeon(2, 0.3f);
	}

	public void Action57007()
	{
		mOverlay.Hide();
		mArrow.Hide();
		Destroy(gameObject);
	}

	public void Action58000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action58001()
	{
		ShowNavigation("AnchorBottom/Navigations/Activity");
	}
	
	public void Action58002()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action58003()
	{
		ShowActivityRender("LockDemonTower");
	}
	
	public void Action58004()
	{
		mArrow.Hide();
		mOverlay.Hide();
		
		LockDemonTowerModel model = ModelManager.GetModel<LockDemonTowerModel>();
		model.AddOnceObserver("GetTowerList", OnNextAction);
	}
	
	public void Action58005()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action58006()
	{
		string path = "LockDemonTower/Background/TowerTiEffect/BossHalfBodyRender/Light";
		GameObject go = GetModuleObject(path);
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 160);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action58007()
	{
		mArrow.Hide();
		mOverlay.Hide();
		Destroy(gameObject);
	}

	public void Action59000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action59001()
	{
		ShowNavigation("AnchorBottom/Navigations/Activity");
	}
	
	public void Action59002()
	{
		DelayCallNext(1.0f);
	}

	public void Action59003()
	{
		// Unconditional: at height 1200 it moves by 276, and on screens taller than 1476 the
		// offset is negative.
		float offset = 1476 - Config.RealHeight;
		GameObject go = GetModuleObject("Activity/ScrollView");
		UIScrollView scroll = go.GetComponent<UIScrollView>();
		scroll.MoveRelative(new Vector3(0, offset, 0));

		ShowActivityRender("MatchMagical");
	}
	
	public void Action59004()
	{
		mArrow.Hide();
		mOverlay.Hide();
		CreateTalker(153);
	}
	
	public void Action59005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action60000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action60001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}
	
	public void Action60002()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action60003()
	{
		ShowTrainingRender("Ghost");
	}
	
	public void Action60004()
	{
		mArrow.Hide();
		DelayCallNext(0.1f);
	}
	
	public void Action60005()
	{
		string path = "Ghost/GhostChoose/BottomInfo/Reward";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 73);
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}

	public void Action60006()
	{
		mArrow.Hide();
		CreateTalker(149);
	}
	
	public void Action60007()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action61000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action61001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Genuine");
	}
	
	public void Action61002()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action61003()
	{
		string path = "Genuine/GenuineGet/GenuineCtrl/BtnGenuine";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 73);
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action61004()
	{
		GenuineModel model = ModelManager.GetModel<GenuineModel>();
		model.AddOnceObserver("startGenuineResult", OnNextAction);
	}
	
	public void Action61005()
	{
		ShowNavigation("AnchorBottom/Navigations/Formation");
	}
	
	public void Action61006()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action61007()
	{
		string path = "Formation/Lineup/HeroPanel/HeroAttribute/Genuine";
		GameObject go = GetModuleObject(path);
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 64, 0, 32);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action61008()
	{
		mArrow.Hide();
		mOverlay.Hide();
		DelayCallNext(0.1f);
	}
	
	public void Action61009()
	{
		string path = "Formation/Lineup/HeroPanel/HeroGenuine";
		GameObject go = GetModuleObject(path);
		UIFormationGenuineItemRenderer[] renders = go.GetComponentsInChildren<UIFormationGenuineItemRenderer>();
		HELPER.Set(-1, 0, 0);
		ShowGuideObject(renders[0].gameObject, HELPER, 70);
		UIEventListener.Get(renders[0].gameObject).onClick += ClickRender;
	}
	
	public void Action61010()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action61011()
	{
		string path = "Formation/Backup/ScrollPanel/ListContent";
		GameObject go = GetModuleObject(path);
		UIDragScrollView[] scroll = go.GetComponentsInChildren<UIDragScrollView>();
		// The Setup button is found inside the first draggable backup row.
		GameObject button = UnityHelper.GetObject(scroll[0], "Setup");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(button, HELPER, 63);
		
		UIButton cmp = button.GetComponent<UIButton>();
		EventDelegate.Add(cmp.onClick, NextAction, true);
	}
	
	public void Action61012()
	{
		mArrow.Hide();
		CreateTalker(154);
	}
	
	public void Action61013()
	{
		HideTalker();
		Destroy(gameObject);
	}
	
	public void Action62000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action62001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Equip");
	}
	
	public void Action62002()
	{
		DelayCallNext(0.3f);
	}
	
	public void Action62003()
	{
		string path = "Equip/ScrollView/EquipListContent";
		GameObject go = GetModuleObject(path);
		UIDragScrollView[] scroll = go.GetComponentsInChildren<UIDragScrollView>();
		// The refine button is found inside the first draggable equipment row.
		GameObject button = UnityHelper.GetObject(scroll[0].gameObject, "ButtonRefine");
		
		HELPER.Set(1, 0, 0);
		ShowGuideObject(button, HELPER, 80);
		UIButton cmp = button.GetComponent<UIButton>();
		EventDelegate.Add(cmp.onClick, NextAction, true);
	}
	
	public void Action62004()
	{
		mArrow.Hide();
		mOverlay.Hide();
		CreateTalker(156);
	}
	
	public void Action62005()
	{
		HideTalker();
		Destroy(gameObject);
	}
	
	public void Action63000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action63001()
	{
		ShowNavigation("AnchorBottom/Navigations/Dungeon");
	}
	
	public void Action63002()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action63003()
	{
		GameObject go = GetModuleObject("Dungeon/TabActivity");
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 65);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, NextAction, true);
	}

	public void Action63004()
	{
		mOverlay.Hide();
		mArrow.Hide();
		Destroy(gameObject);
	}


	public void Action64000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action64001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/ArmyGroup");
	}

	public void Action64002()
	{
		CreateTalker(155);
	}

	public void Action64003()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action65000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action65001()
	{
		ShowNavigation("AnchorBottom/Navigations/Activity");
	}
	
	public void Action65002()
	{
		DelayCallNext(0.5f);
	}
	
	public void Action65003()
	{
		ShowActivityRender("Copper");
	}

	public void Action65004()
	{
		mOverlay.Hide();
		CreateTalker(158);
	}
	
	public void Action65005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action66000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action66001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}
	
	public void Action66002()
	{
		DelayCallNext(0.5f);
	}
	
	public void Action66003()
	{
		if(Config.RealHeight < 1056)
		{
			float offset = 1056 - Config.RealHeight;
			GameObject go = GetModuleObject("Training/ScrollView");
			UIScrollView scroll = go.GetComponent<UIScrollView>();
			scroll.MoveRelative(new Vector3(0, offset, 0));
		}

		ShowTrainingRender("Fighting");
	}
	
	public void Action66004()
	{
		string path = "Fighting/BackgroundOne/FightButton";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 120);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action66005()
	{
		mArrow.Hide();	
		CreateTalker(162);
	}
	
	public void Action66006()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action67000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action67001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Hero");
	}
	
	public void Action67002()
	{
		string path = "Hero/Menu/TabBuff";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		// Registered without the one-shot flag, so it stays across two changes: the first runs
		// Action67003 (highlight only), the next runs Action67004, which removes it.
		EventDelegate.Add(toggle.onChange, NextAction);
	}
	
	public void Action67003()
	{
		string path = "Hero/Menu/TabBuff";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		// No handler is added here; the toggle handler from Action67002 advances.
		ShowGuideObject(go, HELPER, 70, 0, 30);
	}
	
	public void Action67004()
	{
		string path = "Hero/Menu/TabBuff";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		// Removes the handler added in Action67002 so further tab changes do not advance the
		// guide.
		EventDelegate.Remove(toggle.onChange, NextAction);
		mArrow.Hide();
		CreateTalker(163);
	}
	
	public void Action67005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action68000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action68001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Tactics");
	}
	
	public void Action68002()
	{
		mArrow.Hide();	
		CreateTalker(159);
	}
	
	public void Action68003()
	{
		HideTalker();
		string path = "Tactics/Check/Top/Compose";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 60);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action68004()
	{
		mArrow.Hide();	
		mOverlay.Hide();
		
		TacticsModel model = ModelManager.GetModel<TacticsModel>();
		model.AddOnceObserver("ComposeSucceed", OnNextAction);
	}

	public void Action68005()
	{
		string path = "Tactics/Menu/TabStrengthen";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, 1, 0);
		ShowGuideObject(go, HELPER, 70, 0, 30);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		EventDelegate.Add(toggle.onChange, NextAction, true);
	}
	
	public void Action68006()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action68007()
	{
		string path = "Tactics/Strengthen/Bottom/Fragment/Confirm";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 60);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action68008()
	{
		DelayCallNext(0.1f);
	}
	
	public void Action68009()
	{
		string path = "Tactics/Strengthen/Center/TacticsUseFragmentPopup(Clone)/Confirm";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 80);
		
		UIButton button = go.GetComponent<UIButton>();
		EventDelegate.Add(button.onClick, NextAction, true);
	}
	
	public void Action68010()
	{
		mArrow.Hide();	
		mOverlay.Hide();
		
		TacticsModel model = ModelManager.GetModel<TacticsModel>();
		model.AddOnceObserver("StrengthenSucceed", OnNextAction);
	}
	
	public void Action68011()
	{
		CreateTalker(160);
	}
	
	public void Action68012()
	{
		HideTalker();
		// Hides the current module before pointing at the next navigation button.
		ModuleManager.Hide();
		
		ShowNavigation("AnchorBottom/SubNavigations/Stone");
	}
	
	public void Action68013()
	{
		mArrow.Hide();	
		CreateTalker(161);
	}
	
	public void Action68014()
	{
		HideTalker();
		ShowNavigation("AnchorBottom/Navigations/Activity");
	}
	
	public void Action68015()
	{
		DelayCallNext(0.5f);
	}
	
	public void Action68016()
	{
		// Same height check as Action66003: screens shorter than 1056 scroll by the difference.
		if(Config.RealHeight < 1056)
		{
			float offset = 1056 - Config.RealHeight;
			GameObject go = GetModuleObject("Activity/ScrollView");
			UIScrollView scroll = go.GetComponent<UIScrollView>();
			scroll.MoveRelative(new Vector3(0, offset, 0));
		}
		
		ShowActivityRender("Explore");
	}
	
	public void Action68017()
	{
		mArrow.Hide();	
		mOverlay.Hide();
  		
		ExploreModel model = ModelManager.GetModel<ExploreModel>();
		model.AddOnceObserver("InitSucceed", OnNextAction);
	}
	
	public void Action68018()
	{
		string path = "Explore/Content/ScrollView/Layout";
		GameObject go = GetModuleObject(path);
		UIDragScrollView[] scroll = go.GetComponentsInChildren<UIDragScrollView>();
		
		HELPER.Set(0, -1, 0);
		// Highlights the second draggable item 85 units lower and turns off its drag until
		// ClickRender turns it back on.
		ShowGuideObject(scroll[1].gameObject, HELPER, 120, 0, -85);
		scroll[1].enabled = false;
		UIEventListener.Get(scroll[1].gameObject).onClick += ClickRender;
	}
	
	public void Action68019()
	{
		mArrow.Hide();	
		CreateTalker(164);
	}
	
	public void Action68020()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action69000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action69001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Equip");
	}

	public void Action69002()
	{
		string path = "Equip/Menu/TabFashion";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		// Same two-change toggle pattern as Action67002, for the fashion tab; Action69004 removes
		// it.
		EventDelegate.Add(toggle.onChange, NextAction);
	}
	
	public void Action69003()
	{
		string path = "Equip/Menu/TabFashion";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 70, 0, 30);
	}
	
	public void Action69004()
	{
		string path = "Equip/Menu/TabFashion";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		EventDelegate.Remove(toggle.onChange, NextAction);
		mArrow.Hide();
		CreateTalker(165);
	}

	public void Action69005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action70000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action70001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}
	
	public void Action70002()
	{
		DelayCallNext(0.5f);
	}
	
	public void Action70003()
	{
		// Unconditional scroll by 1266 minus the screen height, so the offset can be negative on
		// tall screens.
		float offset = 1266 - Config.RealHeight;
		GameObject go = GetModuleObject("Training/ScrollView");
		UIScrollView scroll = go.GetComponent<UIScrollView>();
		scroll.MoveRelative(new Vector3(0, offset, 0));

		ShowTrainingRender("HellBattle");
	}
	
	public void Action70004()
	{
		mArrow.Hide();	
		CreateTalker(166);
	}
	
	public void Action70005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action71000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}

	public void Action71001()
	{
		ShowNavigation("AnchorBottom/SubNavigations/Bag");
	}

	public void Action71002()
	{
		string path = "Bag/Menu/TabTreasureCollect";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		// Same two-change toggle pattern, for the treasure collection tab; Action71004 removes it.
		EventDelegate.Add(toggle.onChange, NextAction);
	}
	
	public void Action71003()
	{
		string path = "Bag/Menu/TabTreasureCollect";
		GameObject go = GetModuleObject(path);
		
		HELPER.Set(0, -1, 0);
		ShowGuideObject(go, HELPER, 70, 0, 30);
	}
	
	public void Action71004()
	{
		string path = "Bag/Menu/TabTreasureCollect";
		GameObject go = GetModuleObject(path);
		
		UIToggle toggle = go.GetComponent<UIToggle>();
		EventDelegate.Remove(toggle.onChange, NextAction);
		mArrow.Hide();
		CreateTalker(167);
	}
	
	public void Action71005()
	{
		HideTalker();
		Destroy(gameObject);
	}

	public void Action72000()
	{
		mPopup.Data = mModel.Open;
		mPopup.onClose = NextAction;
	}
	
	public void Action72001()
	{
		ShowNavigation("AnchorBottom/Navigations/Training");
	}
	
	public void Action72002()
	{
		DelayCallNext(0.5f);
	}
	
	public void Action72003()
	{
		// Unconditional scroll by 1476 minus the screen height before the Expedition entry is
		// looked up.
		float offset = 1476 - Config.RealHeight;
		GameObject go = GetModuleObject("Training/ScrollView");
		UIScrollView scroll = go.GetComponent<UIScrollView>();
		scroll.MoveRelative(new Vector3(0, offset, 0));

		ShowTrainingRender("Expedition");
	}
	
	public void Action72004()
	{
		mArrow.Hide();	
		CreateTalker(168);
	}
	
	public void Action72005()
	{
		HideTalker();
		// Last step of this range; destroying the guide resets Step to 0 through OnDestroy.
		Destroy(gameObject);
	}
}
