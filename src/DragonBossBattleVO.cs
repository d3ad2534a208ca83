/// <summary>
/// The faction's Dragonlord (9,39 bossInfo): the summoned dragon (boss_id, "0" when none), its hit
/// points, the player's attack cool-down in seconds and the auto-attack switch (1: on).
/// </summary>
public class DragonBossBattleVO
{
    public string boss_id;
    public int hp;
    public int max_hp;
    public int coldtime;
    public int auto;
}
