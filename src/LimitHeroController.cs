/// <summary>
/// The time-limited hero event: the heroes on offer, the ranking and the player's standing; "Buy"
/// summons and the summoned hero is revealed in "Show".
/// </summary>
public class LimitHeroController : Controller
{
    private LimitHeroModel mModel;
    private UIListContent mHeroes;
    private UIListContent mRanks;
    private LimitHeroShowController mShow;

    protected override void Start()
    {
        // Hero rows report their clicks to OnClickHero. The ranking list gets no handler.
        mHeroes = UnityHelper.Get<UIListContent>(transform, "Heroes");
        mHeroes.ItemRenderer = Load("LimitHeroRender");
        mHeroes.eventHandler = OnClickHero;
        mRanks = UnityHelper.Get<UIListContent>(transform, "Ranks");
        mRanks.ItemRenderer = Load("LimitHeroRankRender");
        mShow = UnityHelper.Get<LimitHeroShowController>(transform, "Show");
        // The reveal stays hidden until a summon succeeds.
        mShow.gameObject.SetActive(false);
        EventDelegate.Add(UnityHelper.GetButton(transform, "Buy").onClick, OnBuy);

        mModel = ModelManager.GetModel<LimitHeroModel>();
        // Both Initialize and Update rebuild the hero list, the ranking and the player's figures
        // from mModel.Data.
        mModel.AddObserver("Initialize", OnInitialize);
        mModel.AddObserver("Update", OnInitialize);
        mModel.AddObserver("BuySucced", OnBuySucced);
        // The observers are registered before the request is sent, so the reply finds them.
        mModel.DoInitialize();
    }

    protected override void OnDestroy()
    {
        // mModel is null only if Start never ran. Setting it to null makes a second call do
        // nothing.
        if (mModel != null)
        {
            mModel.RemoveObserver("Initialize", OnInitialize);
            mModel.RemoveObserver("Update", OnInitialize);
            mModel.RemoveObserver("BuySucced", OnBuySucced);
            mModel = null;
        }
    }

    private void OnInitialize(object data)
    {
        LimitHeroValue value = mModel.Data;
        ListCollection heroes = new ListCollection();
        // Each hero id is looked up in the XmlHero table, so the rows hold XmlHero rows, which
        // HeroPopup.Show also accepts.
        foreach (int id in value.heroList)
        {
            heroes.Add(XmlModel.Get<XmlHero>(id));
        }
        mHeroes.DataProvider = heroes;
        mRanks.DataProvider = new ListCollection(value.rankListVO);
        ShowMine();
    }

    private void ShowMine()
    {
        LimitHeroValue value = mModel.Data;
        UnityHelper.GetLabel(transform, "Rank").text = "Ranking:" + value.my_rank;
        UnityHelper.GetLabel(transform, "Point").text = "Credits:" + value.my_core;
        // A cost of 0 is shown as "Free" instead of the number.
        UnityHelper.GetLabel(transform, "Buy/Cost").text = value.gold_cost == 0 ? "Free" : value.gold_cost.ToString();
    }

    private void OnBuy()
    {
        AudioManager.PlayButtonSound();
        mModel.DoBuy(2);
    }

    private void OnBuySucced(object data)
    {
        ShowMine();
        // The reveal is activated before its Data is set. The reply's data must be an int, or the
        // cast throws.
        mShow.gameObject.SetActive(true);
        mShow.Data = (int)data;
    }

    private void OnClickHero(string type, object data)
    {
        if (type == "ClickHero")
        {
            // The popup offers only a Back button and passes no callback.
            HeroPopup.Show(data, "Back");
        }
    }
}
