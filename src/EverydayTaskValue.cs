/// <summary>
/// The daily tasks (List_taskValue rows), the activeness score and the activeness chests (id: the
/// XmlEverydayGift row, which is the score it needs).
/// </summary>
public class EverydayTaskValue
{
    public ListCollection list_task;
    public int score;
    public System.Collections.Generic.List<List_taskValue> list_score;
}
