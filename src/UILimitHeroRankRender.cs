/*
 * Shows one ranking row as "rank.nickname" with the score on a separate label, for example
 * "3.Name" and "1200".
 */
using UnityEngine;
public class UILimitHeroRankRender : UIItemRenderer
{
    #region UIImplement
    UILabel mName;
    UILabel mPoint;

    protected override void Start()
    {
        mName = UnityHelper.GetLabel(transform, "Name");
        mPoint = UnityHelper.GetLabel(transform, "Point");
        base.Start();
    }

    protected override void CommitData()
    {
        LimitRankValue myData = mData as LimitRankValue;
        if(myData!=null)
        {
            mName.text = myData.rank + "."+myData.nickname;
            mPoint.text = myData.score.ToString();
        }
    }

    #endregion
}
