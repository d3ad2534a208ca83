/*
 * After base setup, fits the top-ten list's clip region into a fixed 734-unit height, less the
 * description and a 66-unit margin.
 */
using UnityEngine;

public class DragonBossBattleTopTenController : DangerPopupController
{
	protected override void Start()
	{
		base.Start();

        int height = 734;

		Vector4 clipRegion = pnlDanger.baseClipRegion;
		// A 40-high description gives a 628 clip height, centred at -314 so that it hangs below
		// the panel origin.
		clipRegion.w = height - mLblDesc.height - 66;
		clipRegion.y = - clipRegion.w / 2;
		pnlDanger.baseClipRegion = clipRegion;
        pnlDanger.transform.localPosition = new Vector3(0, -Config.RealHeight / 2f + bg.height / 2 - 66, 0);
		
		UISprite Sprite = UnityHelper.GetSprite(transform, "Sprite");
		
		Sprite.height = (int)clipRegion.w + 10;
		
		Sprite.transform.localPosition = new Vector3(0, -Config.RealHeight / 2f + bg.height / 2 - 66, 0);
	}
}
