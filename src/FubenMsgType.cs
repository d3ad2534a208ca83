/// <summary>
/// Commands of the dungeon module (MessageType.FUBEN_MODEL); DungeonModel.cs lists each request
/// and reply.
/// </summary>
public enum FubenMsgType
{
    REQ_QUERY_FUBEN_DATA = 1,
    REQ_PROC_OF_FUBEN = 2,
    REQ_SWEEP = 3,
    REQ_FUBEN_ELITES_DATA = 4,
    REQ_PROC_OF_FUBEN_ELITE = 5,
    REQ_GET_TOP_FIVE = 6,
    REQ_ENTER_FUBEN_BATTLE = 7,
    REQ_ENTER_FUBEN_BATTLE_ELITE = 8,
    REQ_CHAPTER_REWARD_STAR = 9,
    REQ_GET_ACTIVITY_FUBEN = 10,
    REQ_ENTER_ACTIVITY_FUBEN = 11,
    REQ_PRE_BUY_FUBEN = 12,
    REQ_BUY_FUBEN = 13,
    REQ_SWEEP_CLEAN_TIME = 14,
    REQ_GET_FUBEN_PROC = 15,
    REQ_EXCHANGE_STAR = 16,
    REQ_EXHANGE_HERO_START = 17,
    REQ_GET_ELITE_HARD_BATTLE_NUM = 18,
    REQ_ADD_NORMAL_ELITE_TIMES = 19,
}
