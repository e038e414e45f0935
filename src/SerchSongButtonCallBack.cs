/*
 * One reusable row in a scrolling song search list. ScrollCellIndex fills the row from the
 * selected category's song list. It also picks the row's DownLoadData from that category's
 * download dictionary, and Update polls that record every frame to redraw the download button.
 * Clicking the row highlights it, fills RequestRecord and raises OnSongTypeEvent. The add button
 * puts the song into the global cart, either by reusing an inactive pooled cart entry or by
 * instantiating a new one. CheckIsMyClassSongs uses the purchase flag to choose whether the add
 * button or the download button is visible.
 */
using UnityEngine;
using UnityEngine.UI;
public class SerchSongButtonCallBack : MonoBehaviour {
	private bool IsReused;
	/// <summary>
	/// Song id of the row's current song, set by ScrollCellIndex. It is the key into the global
	/// cart dictionary and the value Listener compares against.
	/// </summary>
	private string fid = string.Empty;
	private string cid = string.Empty;
	/// <summary>
	/// 购买状态
	/// </summary>
	private string f_purchased;
	/// <summary>
	/// These are shown only when the current song has an example or an accompaniment audio.
	/// </summary>
	public GameObject _ObjExample, _ObjAccompany;
	// 购物车“按钮”对象
	public GameObject _addbtnobj, _downbtnobj;
	/// <summary>
	/// Record of the song now shown in this row. Every call to ScrollCellIndex replaces it, and
	/// AddBtnClick hands it to a cart entry.
	/// </summary>
	public Songjason sj = new Songjason();
	/// <summary>
	/// 下载歌曲
	/// </summary>
	private DownLoadData _downloaddata = new DownLoadData();
	// Use this for initialization


	void Awake()
	{
		IsReused = false;

	}

	/// <summary>
	/// Shows the Selected highlight only when message equals this row's song id, and hides it
	/// otherwise. Onclick passes fid, so a click always turns the highlight on.
	/// </summary>
	void Listener(string message)
	{
		if (message.Equals(fid))
		{
			transform.Find("Button/Selected").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("Button/Selected").gameObject.SetActive(false);
		}
	}

 

	/// <summary>
	/// 下载E回调
	/// </summary>
	/// <param name="downloaddata">Downloaddata.</param>
	private void DownloadEventListener(DownLoadData downloaddata)
	{
		// Chooses the download button's look from the state string, which is compared against enum
		// names. A state not yet added shows the DL sprite at full alpha. Downloading or paused
		// shows the Downloading child. Downloaded shows DLFinish. Any other string leaves the
		// button as it is.
		if (_downloaddata == downloaddata)
		{

			if (downloaddata.DownloadState == DownloadStateEnum.NotAddDownload.ToString())
			{
				_downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/DL");
				_downbtnobj.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
				{
					_downbtnobj.transform.Find("Downloading").gameObject.SetActive(false);
				}
				

			}
			else if (downloaddata.DownloadState == DownloadStateEnum.Downloading.ToString() ||
			         downloaddata.DownloadState == DownloadStateEnum.PauseDownload.ToString())
			{
				_downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/downloading");
				// Alpha 0 makes the button image invisible, so only the Downloading child is seen
				// while a download runs or is paused.
				_downbtnobj.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0);
				if (!_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
				{
					_downbtnobj.transform.Find("Downloading").gameObject.SetActive(true);
				}
				

			}
			else if (downloaddata.DownloadState == DownloadStateEnum.Downloaded.ToString())
			{
				_downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/DLFinish");
				_downbtnobj.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				if (_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
				{
					_downbtnobj.transform.Find("Downloading").gameObject.SetActive(false);
				}
				

			}

		}
	}



	/// <summary>
	/// Marks the row, leaves homework mode and sets the study type to songs. It then fills
	/// RequestRecord with token, song id and category before raising OnSongTypeEvent, so a handler
	/// of that event already sees the new request values.
	/// </summary>
	void Onclick()
	{
		Listener(fid);
		GrobalVariable.IsHomeWork = false;

		// 搜索里面的歌曲
		GrobalVariable.Study_Type = StudyType.Songs;
		RequestRecord.Token = GrobalVariable.masteruser.Token;
		RequestRecord.F_SongID = fid;
		RequestRecord.F_CategoryID = GrobalVariable.Select_Category_Id;
		Delegates.OnSongTypeEvent(sj.F_purchased, _downloaddata);
	}

	/// <summary>
	/// Does nothing if the song id is already a cart key, so one song is never added twice.
	/// </summary>
	void AddBtnClick()
	{

		if(!GrobalVariable.ObjShoppingCartData.ContainsKey(fid))
		{
			GrobalVariable.ObjShoppingCartData.Add(fid, sj);
			// The price is parsed, rounded to two decimals as text and parsed again before it is
			// added. For example, "3.456" becomes "3.46" and then adds 3.46 to the total. A price
			// that is not a number makes float.Parse throw.
			GrobalVariable.TotlePrice += float.Parse(float.Parse(sj.F_Price).ToString("f2"));
			GrobalVariable.F_idList.Add(sj.F_Id);
			if(_addbtnobj.activeSelf)
			{
				_addbtnobj.SetActive(false);
			}
			
			// Reuses the first inactive pooled cart entry. IsReused records that reuse so no new
			// prefab is created, and it is reset before returning.
			foreach(var x in GrobalVariable.ObjShoppingCart)
			{
				if(!x.activeSelf)
				{
					IsReused = true;
					x.SetActive(true);
					x.transform.SetParent(ShoppingCarts.Shoppingparent);
					x.GetComponent<ShoppingCartBtnData>().songjson = sj;
					x.GetComponent<ShoppingCartBtnData>().fid = sj.F_Id;
					x.GetComponent<ShoppingCartBtnData>().name = sj.F_Name;
					x.GetComponent<ShoppingCartBtnData>().price = sj.F_Price;
					x.GetComponent<ShoppingCartBtnData>().typeId = 0;
					x.GetComponent<ShoppingCartBtnData>().parentobj = gameObject;
					break;
				}
			}
			
			if(IsReused)
			{
				IsReused = false;
				return;
			}
			// No inactive entry was free, so a new prefab is loaded, parented under the cart list
			// and filled the same way.
			GameObject shoppingobj = Instantiate(Resources.Load<GameObject>("UIPrefab/ShoppingCartBtn"));
			shoppingobj.transform.SetParent(ShoppingCarts.Shoppingparent);
			shoppingobj.GetComponent<ShoppingCartBtnData>().songjson = sj;
			shoppingobj.GetComponent<ShoppingCartBtnData>().fid = sj.F_Id;
			shoppingobj.GetComponent<ShoppingCartBtnData>().name = sj.F_Name;
			shoppingobj.GetComponent<ShoppingCartBtnData>().price = sj.F_Price;
			shoppingobj.GetComponent<ShoppingCartBtnData>().typeId = 0;
			shoppingobj.GetComponent<ShoppingCartBtnData>().parentobj = gameObject;

			// The new entry joins the pool, so after it is removed from the cart it can be reused
			// by a later add.
			GrobalVariable.ObjShoppingCart.Add(shoppingobj);
		}
	}


	/// <summary>
	/// Fills the row for position idx of the current category's song list. Nothing happens unless
	/// the selected category has an entry in ObjSearchCategroyContent.
	/// </summary>
	void ScrollCellIndex(int idx)
	{
		if (GrobalVariable.ObjSearchCategroyContent.ContainsKey(GrobalVariable.Select_Category_Id))
		{
			// Rows are reused for different songs, so the highlight from an earlier fill is
			// cleared first.
			transform.Find("Button/Selected").gameObject.SetActive(false);
			if(idx >= GrobalVariable.ObjMyClassCurrentCategorySongs.Count)
			{
				// When idx is past the end of the list, the row keeps its earlier song data and
				// only the highlight is cleared.
				return;
			}
			sj = GrobalVariable.ObjMyClassCurrentCategorySongs[idx];
			fid = sj.F_Id;
			cid = GrobalVariable.Select_Category_Id;
			f_purchased = sj.F_purchased;
			transform.Find("Button/Name").GetComponent<Text>().text = sj.F_Name;
			// If the category already holds a download record for this song, that same record is
			// reused so its state shows up here. Otherwise a fresh record is made.
			if (GrobalVariable.ObjSearchCategroyContent[GrobalVariable.Select_Category_Id].DownloadDic.ContainsKey(fid))
			{
				_downloaddata = GrobalVariable.ObjSearchCategroyContent[GrobalVariable.Select_Category_Id].DownloadDic[fid];
			}
			else
			{
				_downloaddata = new DownLoadData();
			}

			// The icon is hidden only for an exact empty string. A null field does not equal
			// string.Empty, so it still shows the icon.
			if (sj.F_Audio_Example == string.Empty)
			{
				if(_ObjExample.gameObject.activeSelf)
				{
					_ObjExample.gameObject.SetActive(false);
				}
			}
			else
			{
				if (!_ObjExample.gameObject.activeSelf)
				{
					_ObjExample.gameObject.SetActive(true);
				}
			}
			if (sj.F_Audio_Accompany == string.Empty)
			{
				if (_ObjAccompany.gameObject.activeSelf)
				{
					_ObjAccompany.gameObject.SetActive(false);
				}
			}
			else
			{
				if(!_ObjAccompany.gameObject.activeSelf)
				{
					_ObjAccompany.gameObject.SetActive(true);
				}
			}
			// The price is shown with two decimals, so "5" becomes "5.00".
			transform.Find("Button/Price_Icn/Text").GetComponent<Text>().text = float.Parse(sj.F_Price).ToString("f2");

			// This runs after sj is set, because it reads sj.F_purchased to choose between the add
			// button and the download button.
			CheckIsMyClassSongs();
			Sprite LvSpoite = null;
			// Difficulty levels 1 through 10 load the sprite with the same number. Any other
			// integer, such as 0 or 11, falls back to level 1. Text that is not an integer throws
			// in int.Parse.
			switch(int.Parse(sj.F_Difficulty_Level))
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
			transform.Find("Button/Level").GetComponent<Image>().sprite = LvSpoite;
			
			// Listeners are cleared before adding. Because rows are reused, a single click would
			// otherwise run Onclick once for each earlier fill.
			transform.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
			transform.Find("Button").GetComponent<Button>().onClick.AddListener(()=>
			                                                                    {
				Onclick();
			});
			
			transform.Find("Button/Detail").GetComponent<Button>().onClick.RemoveAllListeners();
			// The lambda reads sj when the button is clicked, not when it is bound. It copies that
			// song's fields into Detail_UI and then opens the detail window.
			transform.Find("Button/Detail").GetComponent<Button>().onClick.AddListener(()=>
			                                                                           {
				Detail_UI.SongName =  sj.F_Name;
				Detail_UI.Lyrics = sj.F_Author_Lyric;
				Detail_UI.Composer = sj.F_Author_Compuser;
				Detail_UI.Category = GrobalVariable.Select_Category_Name;
				Detail_UI.ExperienceNum = sj.F_Useed_Count;
				Detail_UI.Price = sj.F_Price;
				Detail_UI.Accompany = sj.F_Audio_Accompany;
				Detail_UI.Example = sj.F_Audio_Example;
				
				Delegates.OnDetailWindowEvent(string.Empty);
			});
			
		}
	}

	/// <summary>
	/// The add button is shown only while the song id is not a cart key.
	/// </summary>
	void ChangeBtnState()
	{
		if (GrobalVariable.ObjShoppingCartData.ContainsKey(fid))
		{
			if(_addbtnobj.activeSelf)
			{
				_addbtnobj.SetActive(false);
			}
		}
		else
		{
			if(!_addbtnobj.activeSelf)
			{
				_addbtnobj.SetActive(true);
			}
		}
	}



	/// <summary>
	/// For "0" and "1", hides the add button and shows a download button that opens the song. Other
	/// values hide the download button and show the add button unless the song is in the cart.
	/// </summary>
	public void CheckIsMyClassSongs()
	{// 判断是否是购买过的歌曲
		// Cases "0" and "1" run the same code, so the download button calls Onclick just like a
		// row click. Listeners are reset here because this method runs on every fill.
		switch(sj.F_purchased)
		{
		case "0":
		{
			if(_addbtnobj.activeSelf)
				_addbtnobj.SetActive(false);
			if (!_downbtnobj.activeSelf)
				_downbtnobj.SetActive(true);
			 
			_downbtnobj.GetComponent<Button>().onClick.RemoveAllListeners();
			_downbtnobj.GetComponent<Button>().onClick.AddListener(()=>
			{
				Onclick();
			});
			break;
		}
		case "1":
		{
			if(_addbtnobj.activeSelf)
				_addbtnobj.SetActive(false);
			if (!_downbtnobj.activeSelf)
				_downbtnobj.SetActive(true);
			 
			_downbtnobj.GetComponent<Button>().onClick.RemoveAllListeners();
			_downbtnobj.GetComponent<Button>().onClick.AddListener(()=>
			{
				Onclick();
			});
			break;
		}
		default:
			ChangeBtnState();
			if (_downbtnobj.activeSelf)
				_downbtnobj.SetActive(false);
			break;
		}
	}


	// Update is called once per frame
	void Update () {

		// The download button is redrawn every frame from the current record's state, rather than
		// in response to an event.
		DownloadEventListener(_downloaddata);
	}
}
