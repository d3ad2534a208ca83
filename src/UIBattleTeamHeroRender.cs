/*
 * Drives one battle card on the field: its portrait, nickname, HP bar and movement. Tween moves
 * (to a channel slot, to the center, back to the saved spot, and the death fall) use fixed-length
 * tweens. MoveTo instead walks at 200 units per second through Update, which is enabled only
 * during such a walk. mSavePosition ties these moves together: MoveToChannel and SavePosition set
 * it, MoveToCenter keeps its x, and MoveToOriginal returns to it.
 */
using UnityEngine;

public class UIBattleTeamHeroRender : UIScriptBehaviour
{
    /// <summary>
    /// Also used as the y distance from the center in MoveToChannel.
    /// </summary>
    private const float MoveSpeed = 200.0f; // 移动速度

    public EventDelegate.Callback onMoveFinish;

    private UIHeroHalfBodyRender mRender;
    private UIProgressBar mHPProgress;
    private UILabel mNickname;
    private Animation mAnimation;
    private GameObject mExitTips;

    private int mChannel;          // 位置
    private bool mIdle;            // 闲置中
    private float mMoveTime;       // 移动时间
    private Vector3 mMoveSpeed;    // 移动速度
    private Vector3 mMoveTarget;   // 移动目标

    private bool mIsDead;          // 死亡状态
    private int mMaxHP;            // 生命上限
    private int mCurrentHP;        // 当前生命

    private string mName;          // 昵称
    private Vector3 mSavePosition; // 保存坐标
    private BattleDirection mDirection; // 战场方向

    protected override void Start()
    {
        mRender = UnityHelper.Get<UIHeroHalfBodyRender>(transform, "HeroRender");
        mHPProgress = UnityHelper.Get<UIProgressBar>(transform, "HPProgressBar");
        mNickname = UnityHelper.GetLabel(transform, "Nickname");
        mExitTips = UnityHelper.GetObject(transform, "ExitTips");

        base.Start();
        // Update stays off unless MoveTo was already called before Start ran.
        enabled = (mMoveTime > 0.0f);
    }
    protected override void CommitData()
    {
        BattleCardValue val = mData as BattleCardValue;
        if (val != null)
        {
            XmlHero hero = XmlModel.Get<XmlHero>(val.hero_id);
            mRender.Data = hero;

            // Direction and Nickname are read here, so they need to be set before Data. Owner
            // cards show the name below the card (y -110) and enemy cards show it above (y 140).
            Vector3 nickname = new Vector3(0, -110, 0);
            if (mDirection == BattleDirection.Enemy)
            {
                nickname.y = 140;
            }
            mNickname.transform.localPosition = nickname;
            mNickname.text = mName;
            mNickname.color = ColorConfig.GetColor(hero.quality);

            // The given hp is both the maximum and the current value, so the bar starts full.
            mMaxHP = val.hp;
            mCurrentHP = val.hp;
            mHPProgress.value = 1;
        }
    }
    private void Update()
    {
        // When the time runs out, the card snaps to the exact target, which corrects any overshoot
        // from the last step. mSavePosition gets the position from just before the snap.
        mMoveTime -= Time.deltaTime;
        if (mMoveTime > 0.0f)
        {
            Vector3 delta = mMoveSpeed * Time.deltaTime;
            transform.localPosition += delta;
        }
        else
        {
            WalkFinish();
            enabled = false;

            mSavePosition = transform.localPosition;
            transform.localPosition = mMoveTarget;

            // The callback is cleared after the call, so it runs once per walk.
            if (onMoveFinish != null)
            {
                onMoveFinish();
                onMoveFinish = null;
            }
        }
    }
    private void WalkStart()
    {
        if (mAnimation == null)
        {
            mAnimation = GetComponent<Animation>();
        }
        mAnimation.enabled = true;
        mAnimation.Play("CardMove");
    }
    private void WalkFinish()
    {
        if (mAnimation == null)
        {
            mAnimation = GetComponent<Animation>();
        }
        transform.localScale = Vector3.one;
        mAnimation.enabled = false;
        mAnimation.Stop();
    }
    public Vector3 GetPosition(Transform parent)
    {
        return parent.InverseTransformPoint(transform.position);
    }
    public void MoveToChannel(int channel)
    {
        // Places the card in its channel. x is -180, 0 or 180 for channel % 3 of 0, 1 or 2, and y
        // is -200 for owner and 200 for enemy; e.g. enemy channel 1 goes to (0, 200). The target
        // is saved as the return spot.
        float value = (mDirection == BattleDirection.Owner) ? (-MoveSpeed) : (MoveSpeed);
        Vector3 to = new Vector3(-180 + channel % 3 * 180, value);
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, to);
        tween.method = UITweener.Method.EaseOut;
        mSavePosition = to;
    }
    public void MoveToCenter(EventDelegate.Callback onFinish)
    {
        Vector3 to = new Vector3();
        to.x = mSavePosition.x;
        // Only y moves toward the middle: -80 for owner, 80 for enemy. onFinish is added as a
        // one-shot to the tween's finish list.
        to.y = (mDirection == BattleDirection.Owner) ? -80 : 80;

        TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, to);
        tween.method = UITweener.Method.EaseIn;
        if (onFinish != null)
        {
            EventDelegate.Add(tween.onFinished, onFinish, true);
        }
    }
    public void MoveToOriginal()
    {
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.3f, mSavePosition);
        tween.method = UITweener.Method.EaseOut;
    }
    /// <summary>
    /// Marks the card dead and spins it in a looping 0.3-second full turn. It drops to y -700 for
    /// owner or 700 for enemy over 1.5 s, and the object is then destroyed.
    /// </summary>
    public void MoveToDead()
    {
        mIsDead = true;
        float direction = (mDirection == BattleDirection.Owner) ? 1f : -1f;

        TweenRotation tween = UITweener.Begin<TweenRotation>(gameObject, 0.3f);
        tween.from = new Vector3(0.0f, 0.0f, 0.0f);
        tween.to = new Vector3(0.0f, 0.0f, 360.0f * direction);
        tween.style = UITweener.Style.Loop;

        Vector3 to = transform.localPosition;
        to.y = -700.0f * direction;

        TweenPosition tween2 = TweenPosition.Begin(gameObject, 1.5f, to);
        tween2.method = UITweener.Method.EaseOut;
        EventDelegate.Add(tween2.onFinished, delegate ()
        {
            Destroy(gameObject);
        });
    }
    /// <summary>
    /// Walk time is distance / 200, so a move of 300 units takes 1.5 s. The velocity points at the
    /// target at 200 units per second.
    /// </summary>
    public void MoveTo(Vector3 position)
    {
        Vector3 distance = position - transform.localPosition;

        mMoveTarget = position;
        mMoveTime = distance.magnitude / MoveSpeed;
        mMoveSpeed = distance.normalized * MoveSpeed;

        enabled = true;
        WalkStart();
    }
    /// <summary>
    /// Both HP setters redraw the bar as current / max, so SetMaxHP keeps the current HP and only
    /// changes the ratio.
    /// </summary>
    public void SetMaxHP(int value)
    {
        mMaxHP = value;
        mHPProgress.value = (float)mCurrentHP / (float)mMaxHP;
    }
    public void SetHP(int value)
    {
        mCurrentHP = value;
        mHPProgress.value = (float)mCurrentHP / (float)mMaxHP;
    }
    public void SavePosition()
    {
        mSavePosition = transform.localPosition;
    }
    public void ShowExit()
    {
        mExitTips.SetActive(true);
    }
    public string Nickname
    {
        get { return mName; }
        set { mName = value; }
    }
    public BattleDirection Direction
    {
        get { return mDirection; }
        set { mDirection = value; }
    }
    public int Channel
    {
        get { return mChannel; }
        set { mChannel = value; }
    }
    public bool Idle
    {
        get { return mIdle; }
        set { mIdle = value; }
    }
    public bool IsDead
    {
        get { return mIsDead; }
    }
    public float MoveTime { get { return mMoveTime; } }
}
