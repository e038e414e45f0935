/*
 * A cart entry that remembers the song row that added it, along with its song id, price and song
 * record. Its minus button takes the song out of the cart. For songs it first shows the add button
 * again on the source row. It then subtracts the price from the global total, drops the id,
 * deactivates the entry so it can be pooled, and deletes the cart key. Update redraws the name,
 * price, audio marks and level icon every frame from these fields.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ShoppingCartBtnData : MonoBehaviour {
	/// <summary>
	/// The typeid: 0:音频; 1：课程 2：关卡
	/// </summary>
	public int typeId = -1;
	/// <summary>
	/// The song row that created this entry. OnClick uses it to show that row's add button again.
	/// </summary>
	public GameObject parentobj;
	public string fid = string.Empty;
	public string price = string.Empty;
	public Songjason songjson = new Songjason();

	/// <summary>
	/// Binds the minus button once, in Awake. Pooled entries are only deactivated and reactivated,
	/// so the binding is not repeated.
	/// </summary>
	void Awake()  
	{
		transform.Find("JianBtn").GetComponent<Button>().onClick.RemoveAllListeners();
		transform.Find("JianBtn").GetComponent<Button>().onClick.AddListener(()=>
		{
			OnClick();
		});

	}
	void OnClick()
	{
		switch(typeId)
		{
		case 0:
		{
			// The row is a genre row or a search row; either holds the add button.
			GameObject addbtn = parentobj.GetComponent<SongButtonCallBack>() != null ? parentobj.GetComponent<SongButtonCallBack>()._addbtnobj : parentobj.GetComponent<SerchSongButtonCallBack>()._addbtnobj;
			if (!addbtn.activeSelf)
			{
				addbtn.SetActive(true);
			}
			
			break;
		}
		default:
			break;
		}
		
		// The price is subtracted only if this entry is found in the pool. For example, a total of
		// 8.46 minus a price of "3.456" leaves 5.00.
		foreach(var x in GrobalVariable.ObjShoppingCart)
		{

			if(x== gameObject)
			{
				GrobalVariable.TotlePrice -= float.Parse(float.Parse(price).ToString("f2"));
				GrobalVariable.F_idList.Remove(fid);
				x.SetActive(false);
			 
				break;
			}
		}
		// The cart key is removed even when the entry was not found in the pool.
		GrobalVariable.ObjShoppingCartData.Remove(fid);
	}


	void OnBaseData()
	{
		// Shows the object's name, which the code that adds to the cart sets to the song name.
		transform.Find("Name").GetComponent<Text>().text = name;
		transform.Find("Gold/Num").GetComponent<Text>().text = float.Parse(price).ToString("f2");
		switch(typeId)
		{

		case 0:
		{
			if (songjson.F_Audio_Example == string.Empty)
			{
				transform.Find("Example/gou").gameObject.SetActive(false);
			}

			if (songjson.F_Audio_Accompany == string.Empty)
			{
				transform.Find("Accompany/gou").gameObject.SetActive(false);
			}

			Sprite	LvSpoite= null;
			// Uses the same difficulty-to-sprite mapping as the song rows: 1 through 10 load their
			// own sprite, and any other integer uses 1.
			switch(int.Parse(songjson.F_Difficulty_Level))
			{
				case 1:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/1");
					break;
				case 2:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/2");
					break;
				case 3:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/3");
					break;
				case 4:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/4");
					break;
				case 5:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/5");
					break;
				case 6:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/6");
					break;
				case 7:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/7");
					break;
				case 8:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/8");
					break;
				case 9:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/9");
					break;
				case 10:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/10");
					break;
				default:
					LvSpoite = Resources.Load<Sprite>("Image/ZLSongUI/1");
					break;
					
			}
			transform.Find("LevelIcn").GetComponent<Image>().sprite = LvSpoite;
		}
			break;
		}
	}

	void Update()
	{
		// Redraws from the current fields every frame, so a reused entry picks up the data of its
		// new song.
		OnBaseData();
	}

}
