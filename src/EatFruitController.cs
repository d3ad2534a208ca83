/*
 * Runs the fruit-eating screen. On start it finds its widgets, subscribes to the model's
 * "Open_fruit" and "Eat_fruit" notifications, and asks the model for the current fruit state. The
 * replies then set the character sprite, the talk text and whether the fruit and eat button are
 * visible. Pressing the button sends the eat request through the model, and a successful reply
 * hides the fruit and the button. OnDestroy unsubscribes, so the model stops calling into a
 * destroyed view.
 */
using UnityEngine;

public class EatFruitController : Controller
{
	private UISprite mFruit;
	private UIButton mEatBtn;
	private UILabel mInfoLabel;
	private UILabel mTalkLabel;
	private UISprite mHuman;

	private EatFruitModel mModel;

	/// <summary>
	/// The view must be built before any notification arrives, and the observers are added before
	/// DoOpenFruit pushes its request so that the reply finds them.
	/// </summary>
	protected override void Start()
	{
		InitializeView();

		mModel = ModelManager.GetModel<EatFruitModel>();

		EventDelegate.Add(mEatBtn.onClick,new EventDelegate.Callback(OnEat));
		mModel.AddObserver("Open_fruit",OnOpenFruit);
		mModel.AddObserver("Eat_fruit",OnEatFruit);
		
		mModel.DoOpenFruit();
	}

	protected override void OnDestroy()
	{
		// mModel stays null if Start never ran, and then there is nothing to unsubscribe.
		if(mModel != null)
		{
			mModel.RemoveObserver("Open_fruit",OnOpenFruit);
			mModel.RemoveObserver("Eat_fruit",OnEatFruit);
		}

		base.OnDestroy();
	}

	private void InitializeView()
	{
		UITexture backTex=UnityHelper.Get<UITexture>(this.transform,"Background");
		// Moves the background down by half the real screen height; for example, a RealHeight of
		// 960 puts it at y = -480.
		backTex.transform.localPosition=new Vector3(0,-Config.RealHeight/2f,0);

		mFruit=UnityHelper.GetSprite(this.transform,"MoveCanvas/Fruit");
		mEatBtn=UnityHelper.GetButton(this.transform,"MoveCanvas/EatBtn");
		mHuman=UnityHelper.GetSprite(this.transform,"MoveCanvas/Human");
		
		mInfoLabel = UnityHelper.GetLabel(this.transform, "InfoCanvas/InfoLabel");
		mInfoLabel.text="Ginseng Tree will have fruits every day at[ff0066]12-14points[-]and[ff0066]18-20points[-]，Eat them will replenish your Vit.";

		mTalkLabel=UnityHelper.GetLabel(this.transform,"TalkCanvas/Label");

	}
	
	private void OnEat()
	{
		mModel.DoEatFruit();
	}
	
	/// <summary>
	/// Hiding the button means no second eat request can be sent from this screen until a new open
	/// reply shows the button again.
	/// </summary>
	private void OnEatFruit(object data)
	{
		mTalkLabel.fontSize=40;
		mTalkLabel.text="[5E1F00]No!!~~~[-]";
		mEatBtn.gameObject.SetActive(false);
		mFruit.gameObject.SetActive(false);
	}

	/// <summary>
	/// data is the status int passed on by the model. A status of 0 or 2 shows the waiting pose
	/// with no fruit, and 1 shows the fruit and enables eating. Any other value only changes the
	/// font size.
	/// </summary>
	private void OnOpenFruit(object data)
	{
		mTalkLabel.fontSize=26;
		switch((int)data)
		{
			case 0:
			case 2:
				{
					mHuman.spriteName="Drooling";
					mHuman.width=300;
					mHuman.height=400;
					mHuman.transform.localPosition=new Vector3(319f,-297f,0);
					mTalkLabel.text="[5E1F00]When fruits are,\nmature, I'll \nlet you eat!~[-]";
					mEatBtn.gameObject.SetActive(false);
					mFruit.gameObject.SetActive(false);
			}
				break;
			case 1:
			{
					mHuman.spriteName="Tummy";
					mHuman.width=400;
					mHuman.height=300;
					mHuman.transform.localPosition=new Vector3(341f,-381f,0);
					mTalkLabel.text="[5E1F00]Do leave some\nfor me.！[-]";
					mEatBtn.gameObject.SetActive(true);
					mFruit.gameObject.SetActive(true);
			}
				break;
		}

	}
}
