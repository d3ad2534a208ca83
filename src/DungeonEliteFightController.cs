/*
 * Shows one elite dungeon before a fight. Setting Data reads the dungeon's XML row, fills the
 * portrait, name, coin and soul labels and a reward grid, and then resizes the panel to one of
 * three heights based on the reward count. The fight button asks the shared DungeonModel to
 * challenge while attempts remain, and the close button destroys the panel.
 */
using UnityEngine;

public class DungeonEliteFightController : MonoBehaviour 
{
	public UISprite background;
	public UIButton close;
	public UISprite head;
	
	public UISprite headIcon;
	public UILabel eliteName;
	public UILabel silverNum;
	public UILabel soulNum;
	
	public UIButton fight;
	
	private GameObject itemListGO;

	private DungeonModel mModel;
	private FubenEliteListVO mData;
	private XmlEliteDungeon xmlData;
	
	private void Awake()
	{
		mModel = ModelManager.GetModel<DungeonModel>();
	}
	
	private void Start () 
	{
		EventDelegate.Add(close.onClick, OnClose);
		EventDelegate.Add(fight.onClick, OnFight);
	}
	
	private void OnDestroy()
	{
		if(close!=null)
		{
			EventDelegate.Remove(close.onClick, OnClose);	
		}
		
		if(fight!=null)
		{
			EventDelegate.Remove(fight.onClick, OnFight);	
		}
	}
	
	/// <summary>
	/// 添加数据并提交
	/// </summary>
	public void CommitData()
	{
		// CommitData does nothing until Data is set; the Data setter calls it.
		if(mData!=null)
		{
			xmlData = XmlModel.Get<XmlEliteDungeon>(mData.elite_id);
			headIcon.atlas = AssetManager.LoadAtCommon("HeadIcon").GetComponent<UIAtlas>();
			headIcon.spriteName = xmlData.head_icon;
			eliteName.text = xmlData.name;
			silverNum.text = xmlData.coins.ToString();
			soulNum.text = xmlData.general_soul.ToString();
			
			if(itemListGO == null)
			{
				GameObject prefab = AssetManager.LoadAtModule("ItemListSprite","Dungeon");
				itemListGO = Instantiate(prefab) as GameObject;
				itemListGO.transform.parent = transform;				
				itemListGO.transform.localScale = Vector3.one;
			}
			
			// mission_rewards holds entries separated by '|', each made of comma-separated type,
			// id and count fields.
			string itemStr = xmlData.mission_rewards;
			string[] temp = itemStr.Split('|');
			
			int count = temp.Length;
			
			ItemValue[] itemValues = getItemValues(xmlData.mission_rewards);
			
			ItemListSprite itemListSprite = itemListGO.GetComponent<ItemListSprite>();
				
			itemListSprite.displayNum = 4;
			itemListSprite.isTitle = true;
			itemListSprite.title = "Possible drops";
			itemListSprite.Data = itemValues;
			
			itemListGO.transform.localPosition = new Vector3(0,180,0);
			// With displayNum 4, up to 4 entries use height 460, 5 to 8 use 610 and more use 750,
			// and the panel y and collider centre shift by 146, 72 or 0; for example, 6 entries
			// give 610, with the fight button at -170.
			if(count <= itemListSprite.displayNum)
			{
				background.height = 460;
				fight.transform.localPosition = new Vector3(0,-20,0);
				transform.localPosition = new Vector3(0,-Config.RealHeight/2f-146,0);
				transform.GetComponent<BoxCollider>().center = new Vector3(0,146,0);
			}
			else if(count > itemListSprite.displayNum && count <= itemListSprite.displayNum*2)
			{
				
				background.height = 610;
				fight.transform.localPosition = new Vector3(0,-170,0);
				transform.localPosition = new Vector3(0,-Config.RealHeight/2f-72,0);
				transform.GetComponent<BoxCollider>().center = new Vector3(0,72,0);
			}
			else
			{
				background.height = 750;
				fight.transform.localPosition = new Vector3(0,-310,0);
				transform.localPosition = new Vector3(0,-Config.RealHeight/2f,0);
				transform.GetComponent<BoxCollider>().center = new Vector3(0,0,0);
			}
			
		}
	}
	
	/// <summary>
	/// 获取属性数组
	/// </summary>
	private ItemValue[] getItemValues(string itemStr)
	{
		// The array always has one slot per entry, but an entry with fewer than three fields
		// leaves its slot null, and a non-numeric field makes int.Parse throw a FormatException.
		string[] temp = itemStr.Split('|');
						
		int count = temp.Length;
						
		ItemValue[] data = new ItemValue[count];
						
		for(int i=0;i< count;i++)
		{
			string[] temp2 = temp[i].Split(',');
			
			if(temp2.Length>2)
			{
				ItemValue itemValue = new ItemValue();
				itemValue.type = int.Parse(temp2[0]);
				itemValue.id = int.Parse(temp2[1]);
				itemValue.count = int.Parse(temp2[2]);
				data[i] = itemValue;
			}
		}
		
		return data;
	}
	
	/// <summary>
	/// 挑战
	/// </summary>
	private void OnFight()
	{
		// Fighting is allowed only while used attempts are below the total, the same rule the
		// screen checks before opening this panel.
		if(mModel.mEliteCount[0] < mModel.mEliteCount[1])
		{
			mModel.DoChallengeEliteNpc(mData.elite_id);
		}
		else
		{
			Alert.Show("Today’s elite dungeon challenge attempts are used up.！","",1,null,null);
		}
		
	}
	
	/// <summary>
	/// 关闭
	/// </summary>
	private void OnClose()
	{
		if(gameObject!=null)
		{
			// Once destroyed, the screen's reference to this panel compares equal to null, so the
			// next entry builds a new one.
			Destroy(gameObject);
		}
	}
	
	public FubenEliteListVO Data
	{
		get
		{
			return mData;
		}
		
		// Assigning Data immediately refills the panel through CommitData.
		set
		{
			mData = value;
			CommitData();
		}
	
	}
}
