/*
 * Shows the battle backdrop and starts its music from a BattleSceneValue. Both parts come from one
 * atlas found by the scene name, using sprites named name + "_1" and name + "_2". Destroying the
 * object calls PlayMusicBack on the audio manager.
 */
using UnityEngine;

public class BattleTeamSceneController : UIScriptBehaviour
{
    private UISprite mPart1;
    private UISprite mPart2;

    protected override void Start()
    {
        mPart1 = UnityHelper.GetSprite(transform, "Part1");
        mPart2 = UnityHelper.GetSprite(transform, "Part2");
        base.Start();
    }
    protected override void CommitData()
    {
        BattleSceneValue val = mData as BattleSceneValue;
        if (val != null)
        {
            string path = AssetURI.GetBattleScenePath(val.name);
            UIAtlas atlas = AssetManager.Load<UIAtlas>(path);

            mPart1.atlas = atlas;
            mPart1.spriteName = val.name + "_1";

            mPart2.atlas = atlas;
            mPart2.spriteName = val.name + "_2";

            // 战斗音乐
            AudioManager.GetInstance().PlayMusic(val.music, false);

        }
    }
    private void OnDestroy()
    {
        AudioManager.GetInstance().PlayMusicBack();
    }
}
