/// <summary>
/// Reward summary of a finished battle for the finish panels: the team-battle summary plus the
/// player's name (leftName), the fought node, and a boss fight's damage and prestige.
/// </summary>
public class BattleRewardValue : BattleTeamRewardValue
{
    public string leftName;
    public string node;
    public int damage;
    public int prestige;
}
