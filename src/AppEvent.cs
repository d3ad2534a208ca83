/// <summary>
/// Event names passed between the army copy screens.
/// </summary>
public static class AppEvent
{
    /// <summary>
    /// Each value equals its constant's name. Join_copy_team carries a team_id, Copy_team_go_fight
    /// carries null, and Open_copy_team_win and Open_copy_reward_win carry a stage's data.
    /// Get_copy_team is raised after any team reply.
    /// </summary>
    public const string Copy_team_go_fight = "Copy_team_go_fight";
    public const string Create_copy_team = "Create_copy_team";
    public const string Dissolution_copy_team = "Dissolution_copy_team";
    public const string Get_copy_team = "Get_copy_team";
    public const string Join_copy_team = "Join_copy_team";
    public const string Open_copy_explain_win = "Open_copy_explain_win";
    public const string Open_copy_reward_win = "Open_copy_reward_win";
    public const string Open_copy_team_win = "Open_copy_team_win";
    public const string Out_copy_team = "Out_copy_team";
    public const string Refresh_copy_team_win = "Refresh_copy_team_win";
}
