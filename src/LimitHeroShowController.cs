/*
 * Plays the summon reveal for one time-limited hero and then shows that hero's info panel with
 * rank, credits and buy cost. Setting Data to a hero id starts the refresh, and CommitData hides
 * everything and replays Animation1. When Animation1 finishes, OnAnimationFinish looks up the hero
 * and the cached LimitHeroValue from LimitHeroModel, fills the panel, and tweens the hero art in
 * along with a fading copy of it. When the hero tween ends, OnTweenFinish reveals the panel and
 * pops the stars in one by one. The Buy button sends a request through the model.
 */
using UnityEngine;

public class LimitHeroShowController : UIAutoCommitBehaviour
{
    #region UIImplement

    UITexture mHero;
    GameObject mInfomation;
    UISprite mQuality;
    UIGrid mStarGrid;
    UISprite[] mStars;
    UILabel mName;
    UILabel mTimes;
    UILabel mRank;
    UILabel mPoint;
    UISprite mGoldIcon;
    UILabel mGoldCost;
    UILabel mGoldFree;
    UIAnimation mAnimation1;
    UIAnimation mAnimation2;

    protected override void Start()
    {
        mInfomation = UnityHelper.GetObject(transform, "Infomation");
        mHero = UnityHelper.Get<UITexture>(transform, "Hero");
        mQuality = UnityHelper.GetSprite(mInfomation, "Quality");
        mStarGrid = UnityHelper.Get<UIGrid>(mInfomation, "Quality/Stars");
        mStars = mStarGrid.GetComponentsInChildren<UISprite>(true);
        mName = UnityHelper.GetLabel(mInfomation, "Name");
        mTimes = UnityHelper.GetLabel(mInfomation, "Times");
        mRank = UnityHelper.GetLabel(mInfomation, "Check/Rank");
        mPoint = UnityHelper.GetLabel(mInfomation, "Check/Point");
        mGoldIcon = UnityHelper.GetSprite(mInfomation, "Buy/Icon");
        mGoldCost = UnityHelper.GetLabel(mInfomation, "Buy/Cost");
        mGoldFree = UnityHelper.GetLabel(mInfomation, "Buy/Free");
        mAnimation1 = UnityHelper.Get<UIAnimation>(transform, "Animation1");
        mAnimation2 = UnityHelper.Get<UIAnimation>(transform, "Animation2");

        UIButton check = UnityHelper.GetButton(mInfomation, "Check");
        UIButton buy = UnityHelper.GetButton(mInfomation, "Buy");
        UIButton close = UnityHelper.GetButton(mInfomation, "Close");
        EventDelegate.Add(check.onClick, OnCheck);
        EventDelegate.Add(buy.onClick, OnBuy);
        EventDelegate.Add(close.onClick, OnClose);
        // Animation1 finishing starts the hero reveal in OnAnimationFinish.
        mAnimation1.onFinished = OnAnimationFinish;

        Vector3 pos = close.transform.localPosition;
        // These offsets scale with screen height above 852, and at exactly 852 they are zero. With
        // RealHeight 1136 the extra 284 gives -80-450 = -530 for Close, -60-380 = -440 for Check
        // and Buy, and -34-321 = -355 for Times.
        pos.y = -(Config.RealHeight - 852f) * 0.28169f - 450;
        close.transform.localPosition = pos;

        pos = check.transform.localPosition;
        pos.y = -(Config.RealHeight - 852f) * 0.21126f - 380;
        check.transform.localPosition = pos;
        // Buy takes Check's y and the mirrored x, so the two buttons sit on opposite sides at the
        // same height.
        pos.x = -pos.x;
        buy.transform.localPosition = pos;

        pos = mTimes.transform.localPosition;
        pos.y = -(Config.RealHeight - 852f) * 0.11972f - 321;
        mTimes.transform.localPosition = pos;
        mModel = ModelManager.GetModel<LimitHeroModel>();

        base.Start();
    }

    /// <summary>
    /// Every new hero id restarts the sequence from the beginning: the hero art and info are hidden
    /// until the animations bring them back.
    /// </summary>
    protected override void CommitData()
    {
        mHero.gameObject.SetActive(false);
        mInfomation.SetActive(false);
        mAnimation1.ResetToBeginning();
        mAnimation1.gameObject.SetActive(true);

        AudioManager.GetInstance().PlaySound("zhaojiang_yun");
    }
    #endregion

    #region Method
    void OnAnimationFinish()
    {
        mAnimation1.gameObject.SetActive(false);
        mAnimation2.ResetToBeginning();

        // Animation2 is shown 0.3s later. Its finish handler clears itself and hides the
        // animation, so it runs once per reveal.
        UIDelayCall.Begin(gameObject, 0.3f, delegate () 
        {
            mAnimation2.gameObject.SetActive(true);
            mAnimation2.onFinished = delegate ()
            {
                mAnimation2.onFinished = null;
                mAnimation2.gameObject.SetActive(false);
            };
        });

        XmlHero heroData = XmlModel.Get<XmlHero>(mData);
        // Reads the model's cached list data, so a list reply must have filled it before this
        // runs.
        LimitHeroValue value = mModel.Data;
        
        if (heroData != null)
        {
            string url = AssetURI.GetHeroPath(heroData.body_img);
            mHero.mainTexture = AssetManager.Load<Texture>(url);
            mHero.gameObject.SetActive(true);
            mHero.alpha = 0.5f;
            mHero.transform.localScale = new Vector3(3f, 3f, 1f);
            // A gold cost of 0 means the summon is free: the Free label replaces the gold icon and
            // cost.
            bool freeFlag = value.gold_cost == 0;
            // With next_num 3 the text reads "Buy 3 more times" before the guaranteed 5-star
            // summon. At 0, desc2 says this summon grants it.
            string desc1 = "[00ffff]Buy[00ff00]" + value.next_num + "[-] more times，Next Summon God will grant [ff6600]5-Star Heroes[-]![-]";
            string desc2 = "[00ffff]This Summon God will grant you[ff6600]5-Star Heroes[-]![-]";
            mTimes.text = value.next_num > 0 ? desc1 : desc2;
            // Ranks above 100 show as "100+". For example, 57 shows as "57" and 130 as "100+".
            mRank.text = "[ff6600]Ranking:[-] [00ff00]" + ((value.my_rank <= 100) ? value.my_rank.ToString() : "100+");
            mPoint.text = "[ff6600]Credits:[-] " + value.my_core;
            mGoldCost.text = value.gold_cost.ToString();
            mGoldIcon.gameObject.SetActive(!freeFlag);
            mGoldCost.gameObject.SetActive(!freeFlag);
            mGoldFree.gameObject.SetActive(freeFlag);
            mQuality.spriteName = "stars_bg_" + heroData.quality;
            mName.text = heroData.name;
            mName.color = ColorConfig.GetColor(heroData.quality);

            // Only the first quality stars stay active. For example, quality 4 shows stars 0–3 and
            // hides the rest.
            for (int i = 0; i < mStars.Length; i++)
            {
                mStars[i].gameObject.SetActive(i < heroData.quality);
            }

            // The hero art starts at scale 3 and alpha 0.5 and eases down to full size and opacity
            // over 0.3s. The true argument makes OnTweenFinish fire once for this tween only.
            TweenAlpha.Begin(mHero.gameObject, 0.3f, 1);
            TweenScale tween = TweenScale.Begin(mHero.gameObject, 0.3f, Vector3.one);
            tween.method = UITweener.Method.EaseOut;
            EventDelegate.Add(tween.onFinished, OnTweenFinish, true);
            
            // A copy of the hero art follows the same zoom 0.1s later, fading from 0.3 to 0.8.
            // When its scale tween ends it plays the appear sound and destroys itself.
            GameObject shadow = Instantiate(mHero.gameObject) as GameObject;
            shadow.transform.parent = mHero.transform.parent;
            shadow.transform.localScale = mHero.transform.localScale;
            shadow.transform.localPosition = mHero.transform.localPosition;
            TweenAlpha ta = TweenAlpha.Begin(shadow, 0.3f, 0.8f);
            ta.delay = 0.1f;
            ta.from = 0.3f;
            TweenScale ts = TweenScale.Begin(shadow,0.3f, Vector3.one);
            ts.delay = 0.1f;
            ts.method = UITweener.Method.EaseOut;
            EventDelegate.Add(ts.onFinished, delegate()
            {
                AudioManager.GetInstance().PlaySound("wujiangchuxian");
                Destroy(shadow);
            });
        }
    }

    void OnTweenFinish()
    {
        mInfomation.SetActive(true);
        // The grid is repositioned after the panel is shown, so only the stars left active in
        // OnAnimationFinish are laid out.
        mStarGrid.Reposition();

        for (int i = 0; i < mStars.Length; i++)
        {
            if(mStars[i].gameObject.activeSelf)
            {
                mStars[i].alpha = 0f;
                mStars[i].transform.localScale = new Vector3(4, 4, 1);
                TweenScale ts = TweenScale.Begin(mStars[i].gameObject, 0.3f, Vector3.one);
                ts.method = UITweener.Method.EaseOut;
                // Each active star pops in from scale 4 and alpha 0, staggered by 0.2s per index,
                // with its sound 0.1s after its own start. For example, star 2 starts at 0.4s and
                // sounds at 0.5s.
                ts.delay = i * 0.2f;
                TweenAlpha ta = TweenAlpha.Begin(mStars[i].gameObject, 0.2f, 1);
                ta.delay = i * 0.2f;

                UIDelayCall.Begin(mStars[i].gameObject, 0.1f + i * 0.2f, OnStarSound);
            }
        }
    }

    void OnStarSound()
    {
        AudioManager.GetInstance().PlaySound("zhaojiang_xingxing");
    }

    void OnCheck()
    {
        AudioManager.PlayButtonSound();

        HeroPopup.Show(XmlModel.Get<XmlHero>(mData), "Back");
    }

    void OnBuy()
    {
        AudioManager.PlayButtonSound();
        // The reply comes back through LimitHeroModel's BuySucced event, not to this method.
        mModel.DoBuy(2);
    }

    void OnClose()
    {
         AudioManager.PlayButtonSound();

        // The object is only deactivated, so setting Data again later replays the whole sequence.
        gameObject.SetActive(false);
    }
    #endregion

    #region Call
    /// <summary>
    /// Hero id looked up in XmlModel for the art, name, quality and the Check popup.
    /// </summary>
    public int Data
    {
        set
        {
            mData = value;
            this.InvalidNow();
        }
    }

    #endregion

    #region Member

    int mData;
    LimitHeroModel mModel;
    #endregion
}
