/*
 * Drives one song row of a scrolling list, along with its cart and download buttons.
 * ScrollCellIndex fills the row from GrobalVariable.ObjMyClassCurrentCategorySongs at an index and
 * takes the song's DownLoadData from the cache for the current sort type and category. It also
 * sets the name, price, level and audio markers and rebinds the row and detail buttons. Update
 * then redraws the download button every frame from that shared record. A click on the row, or on
 * a purchased song's download button, goes through Onclick, which highlights the row, fills
 * RequestRecord and raises OnSongTypeEvent. AddBtnClick puts an unpurchased song into the global
 * shopping cart.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class SongButtonCallBack : MonoBehaviour
{
    public GameObject _ObjExample;
    public GameObject _ObjAccompany;

    public GameObject _addbtnobj;

    public GameObject _downbtnobj;
   
    /// <summary>
    /// Song id of the row; it is empty until ScrollCellIndex runs and is the key for the cart and
    /// selection checks.
    /// </summary>
    private string fid=string.Empty;
    private string cid=string.Empty;

    /// <summary>
    /// The song currently shown; it is replaced on each ScrollCellIndex and read by the button
    /// lambdas when they fire, not when they are bound.
    /// </summary>
    public Songjason sj=new Songjason();

    /// <summary>
    /// Shared with the category's DownloadDic when an entry exists, so progress written into that
    /// object shows on this row; DownloadEventListener matches it by reference.
    /// </summary>
    private DownLoadData _downloaddata = new DownLoadData();
  
    private string f_purchased;

    /// <summary>
    /// Set by AddBtnClick when an inactive cart entry is reused and cleared before it returns, so
    /// no new entry is created.
    /// </summary>
    private bool IsReused;

    private void Awake()
    {
        IsReused = false;
    }
    /// <summary>
    /// Shows the Selected marker only when message equals this row's id; Onclick passes fid itself,
    /// so the clicked row always turns it on.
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

    //下载状态回调
    void DownloadEventListener(DownLoadData downloaddata)
    {
        // Acts only on this row's own DownLoadData object, which Update always passes, so the
        // check holds there; any state other than the three below leaves the button unchanged.
        if (this._downloaddata == downloaddata)
        {
            if (downloaddata.DownloadState == DownloadStateEnum.NotAddDownload.ToString())
            {
                _downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/DL");
                _downbtnobj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                if (_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
                {
                    _downbtnobj.transform.Find("Downloading").gameObject.SetActive(false);
                }
            }
            else if (downloaddata.DownloadState == DownloadStateEnum.Downloading.ToString() || downloaddata.DownloadState == DownloadStateEnum.PauseDownload.ToString())
            {
                _downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/downloading");
                // Downloading and paused look the same: the button image turns transparent and the
                // Downloading child shows in its place.
                _downbtnobj.GetComponent<Image>().color = new Color(1, 1, 1, 0);

                if (!_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
                {
                    _downbtnobj.transform.Find("Downloading").gameObject.SetActive(true);
                }
            }
            else if (downloaddata.DownloadState == DownloadStateEnum.Downloaded.ToString())
            {
                _downbtnobj.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/DownLoad_UI/DLFinish");
                _downbtnobj.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                if (_downbtnobj.transform.Find("Downloading").gameObject.activeSelf)
                {
                    _downbtnobj.transform.Find("Downloading").gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// The row is marked selected and study mode is set to songs rather than homework. Token, song
    /// id and category are written to RequestRecord before OnSongTypeEvent receives the purchase
    /// flag and this row's download record.
    /// </summary>
    void Onclick()
    {
        Listener(fid);
        GrobalVariable.IsHomeWork = false;
        GrobalVariable.Study_Type = StudyType.Songs;
        RequestRecord.Token = GrobalVariable.masteruser.Token;
        RequestRecord.F_SongID = fid;
        RequestRecord.F_CategoryID = GrobalVariable.Select_Category_Id;
        Delegates.OnSongTypeEvent(sj.F_purchased, _downloaddata);
    }
    void AddBtnClick()
    {
        // A song already in the cart is ignored, so repeated clicks add it only once.
        if (!GrobalVariable.ObjShoppingCartData.ContainsKey(fid))
        {
            GrobalVariable.ObjShoppingCartData.Add(fid, sj);
            // The price is rounded to two decimals before it is added to the total; for example
            // "9.999" adds 10.
            GrobalVariable.TotlePrice += float.Parse(float.Parse(sj.F_Price).ToString("f2"));
            GrobalVariable.F_idList.Add(sj.F_Id);
            if (_addbtnobj.activeSelf)
            {
                _addbtnobj.SetActive(false);
            }
            //创建商品栏
            foreach (var item in GrobalVariable.ObjShoppingCart)
            {
                if (!item.activeSelf)
                {
                    IsReused = true;
                    item.SetActive(true);
                    item.transform.SetParent(ShoppingCarts.Shoppingparent);
                    item.GetComponent<ShoppingCartBtnData>().songjson = sj;
                    item.GetComponent<ShoppingCartBtnData>().fid = sj.F_Id;
                    item.GetComponent<ShoppingCartBtnData>().name = sj.F_Name;
                    item.GetComponent<ShoppingCartBtnData>().price = sj.F_Price;
                    item.GetComponent<ShoppingCartBtnData>().typeId = 0;
                    item.GetComponent<ShoppingCartBtnData>().parentobj = this.gameObject;
                    break;
                }
            }
            // After a reuse the method ends here; otherwise a new ShoppingCartBtn prefab is
            // created below and appended to ObjShoppingCart.
            if (IsReused)
            {
                IsReused = false;
                return;
            }
            GameObject shoppingobj = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>("UIPrefab/ShoppingCartBtn"));

            shoppingobj.transform.SetParent(ShoppingCarts.Shoppingparent);
            shoppingobj.GetComponent<ShoppingCartBtnData>().songjson = sj;
            shoppingobj.GetComponent<ShoppingCartBtnData>().fid = sj.F_Id;
            shoppingobj.GetComponent<ShoppingCartBtnData>().name = sj.F_Name;
            shoppingobj.GetComponent<ShoppingCartBtnData>().price = sj.F_Price;
            shoppingobj.GetComponent<ShoppingCartBtnData>().typeId = 0;
            shoppingobj.GetComponent<ShoppingCartBtnData>().parentobj = this.gameObject;
            GrobalVariable.ObjShoppingCart.Add(shoppingobj);
        }
    }
    /// <summary>
    /// Returns before touching the row when the current sort type has no cache for the selected
    /// category, so the row keeps its old content. An index past the end of the song list returns
    /// after Selected is hidden but before any data changes.
    /// </summary>
    private void ScrollCellIndex(int idx)
    {
        if (!GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType].ContainsKey(GrobalVariable.Select_Category_Id))
        {
            return;
        }
        transform.Find("Button/Selected").gameObject.SetActive(false);
        if (idx >= GrobalVariable.ObjMyClassCurrentCategorySongs.Count)
        {
            return;
        }
        sj = GrobalVariable.ObjMyClassCurrentCategorySongs[idx];
        fid = sj.F_Id;
        cid = GrobalVariable.Select_Category_Id;
        f_purchased = sj.F_purchased;
        transform.Find("Button/Name").GetComponent<Text>().text = sj.F_Name;
        // Without a download entry for this id, the row holds a blank one, not the previous song's.
        if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].DownloadDic.ContainsKey(fid))
        {
            _downloaddata = GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].DownloadDic[fid];
        }
        else
        {
            _downloaddata = new DownLoadData();
        }
        //检测是否有试听曲和伴奏曲
        if (sj.F_Audio_Example == string.Empty)
        {
            if (_ObjExample.gameObject.activeSelf)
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
            if (!_ObjAccompany.gameObject.activeSelf)
            {
                _ObjAccompany.gameObject.SetActive(true);
            }
        }

        // Shows the price with two decimals, so "12.5" becomes "12.50"; a non-numeric price throws
        // here, after the name and audio buttons are already set.
        transform.Find("Button/Price_Icn/Text").GetComponent<Text>().text = float.Parse(sj.F_Price).ToString("f2");

        //初始化是否是MyClass曲目
        CheckIsMyClassSongs();
        Sprite levelsprite = null;
        // Difficulty 1 to 10 picks the sprite of the same name, and any other number, such as 0 or
        // 11, uses level 1; a non-integer string throws.
        switch (int.Parse(sj.F_Difficulty_Level))
        {
            case 1:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/1");
                break;
            case 2:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/2");
                break;
            case 3:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/3");
                break;
            case 4:
                levelsprite =Resources.Load<Sprite>("Image/ZLSongUI/4");
                break;
            case 5:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/5");
                break;
            case 6:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/6");
                break;
            case 7:
                levelsprite =Resources.Load<Sprite>("Image/ZLSongUI/7");
                break;
            case 8:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/8");
                break;
            case 9:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/9");
                break;
            case 10:
                levelsprite = Resources.Load<Sprite>("Image/ZLSongUI/10");
                break;
            default:
                levelsprite=Resources.Load<Sprite>("Image/ZLSongUI/1");
                break;
        }
        transform.Find("Button/Level").GetComponent<Image>().sprite = levelsprite;

        // Listeners are cleared before binding because the same row can be refilled; without this,
        // one click would run Onclick once per past fill.
        transform.Find("Button").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            Onclick();
        });
        
        //详情
        transform.Find("Button/Detail").GetComponent<Button>().onClick.RemoveAllListeners();
        // Copies the current song's fields into Detail_UI's static fields, then raises the detail
        // event with an empty string.
        transform.Find("Button/Detail").GetComponent<Button>().onClick.AddListener(() =>
        {
            Detail_UI.SongName = sj.F_Name;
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
    /// <summary>
    /// For unpurchased songs the add button shows only while the song is not in the cart.
    /// </summary>
    void ChangeBtnState()
    {
        if (GrobalVariable.ObjShoppingCartData.ContainsKey(fid))
        {
            if (_addbtnobj.activeSelf)
            {
                _addbtnobj.SetActive(false);
            }
        }
        else
        {
            if (!_addbtnobj.activeSelf)
            {
                _addbtnobj.SetActive(true);
            }
        }
    }
    /// <summary>
    /// 检测是不是MyClass曲目
    /// </summary>
    public void CheckIsMyClassSongs()
    {
        // Flags "0" and "1" both hide the add button and show the download button. Any other value
        // (not bought) hides the download button and shows the add button unless the song is in the cart.
        switch (sj.F_purchased)
        {
            case "0":
                if (_addbtnobj.activeSelf)
                {
                    _addbtnobj.SetActive(false);
                }
                if (!_downbtnobj.activeSelf)
                {
                    _downbtnobj.SetActive(true);
                }
                // A purchased song's download button runs the same Onclick as the row.
                _downbtnobj.GetComponent<Button>().onClick.RemoveAllListeners();
                _downbtnobj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Onclick();
                });

                break;
            case "1":
                if (_addbtnobj.activeSelf)
                {
                    _addbtnobj.SetActive(false);
                }
                if (!_downbtnobj.activeSelf)
                {
                    _downbtnobj.SetActive(true);
                }
                _downbtnobj.GetComponent<Button>().onClick.RemoveAllListeners();
                _downbtnobj.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Onclick();
                });
                break;
            default:
                ChangeBtnState();
                if (_downbtnobj.activeSelf)
                {
                    _downbtnobj.SetActive(false);
                }
                break;
        }
    }
    /// <summary>
    /// Polls the row's record every frame, so a state change made to the shared DownLoadData shows
    /// on the next frame without any event.
    /// </summary>
    private void Update()
    {
        //下载进度更新
        DownloadEventListener(_downloaddata);
    }
}
