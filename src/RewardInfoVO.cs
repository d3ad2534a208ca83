/// <summary>
/// The rewards of one fight of a sweep: silver, soul and exp (rewardinfo), items (spoils) and lucky
/// items (luckyinfo).
/// </summary>
public class RewardInfoVO
{
    public FubenRewardVO[] rewardinfo;
    public FubenRewardVO[] spoils;
    public FubenRewardVO[] luckyinfo;
}
