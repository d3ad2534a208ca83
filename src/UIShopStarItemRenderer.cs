/*
 * Shows one star whose data is a float delay. A value of -1 shows the star at once. Any other
 * value schedules StarEffects after that many seconds, which pops the star in from double size
 * with a sound. RemoveEffects calls RemoveTimerHandler on the pending effect and shows the star at
 * normal size. OnDestroy also removes it.
 */
using UnityEngine;

public class UIShopStarItemRenderer : UIItemRenderer
{
    private UISprite mStar;

    protected override void Start()
    {
        mStar = UnityHelper.GetSprite(transform, "Star");
        mStar.gameObject.SetActive(false);
        base.Start();
    }

    void OnDestroy()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(StarEffects);
    }
    
    protected override void CommitData()
    {
        if (mData != null)
        {
            // mData must hold a boxed float. Unboxing a boxed int here throws.
            if ((float) mData != -1)
            {
                UpdateManager.GetInstance().DelayCall(StarEffects, (float)mData);
            }
            else
            {
                mStar.gameObject.SetActive(true);
            }
            
            
        }
    }

    protected void StarEffects()    
    {
        // The star starts at double size and tweens back to normal size over 0.3 seconds.
        mStar.transform.localScale = new Vector3(2,2,1);
        mStar.gameObject.SetActive(true);
        
        AudioManager.GetInstance().PlaySound("zhaojiang_xingxing");
        TweenScale.Begin(mStar.gameObject, 0.3f,Vector3.one); 
        
        
    }

    public void RemoveEffects()
    {
        UpdateManager.GetInstance().RemoveTimerHandler(StarEffects);
        mStar.transform.localScale = Vector3.one;
        mStar.gameObject.SetActive(true);
    }
}
