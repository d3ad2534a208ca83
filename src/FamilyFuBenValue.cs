/// <summary>
/// The faction dungeon: attempts (curproc of max_fight), assists (suproc of max_sup) and its stages.
/// </summary>
public class FamilyFuBenValue
{
    public FamilyTeachInfoValue teachInfo;
    public int curproc;
    public int max_fight;
    public int suproc;
    public int max_sup;
    public ListCollection list;
}
