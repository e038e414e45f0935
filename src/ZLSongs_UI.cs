/*
 * Drives the song library page: a category panel with genre buttons and a keyword search, plus a
 * separate paged song list for the chosen genre. Both lists are drawn by a LoopVerticalScrollRect
 * sized from GrobalVariable.ObjMyClassCurrentCategorySongs. Genre taps, sort changes and the genre
 * arrows go through PostData, which either serves a page from ObjCategoryContent (one cache per
 * sort type, keyed by category id) or asks the attached ZLSongs component to fetch the next server
 * page. Searches take the same path through RequestKeyWordSongInfo and ObjSearchCategroyContent.
 * AddCurrentSongs or AddCurrentSerchSongs must fill the shared list before the matching
 * scroll-rect update runs. SongPageIndex and IsLock are shared by both lists, and the arrow images
 * act as end-of-list markers that the arrow handlers read back.
 */
using UnityEngine;
using TinyTeam.UI;
using TinyTeam;
using LitJson;
using UnityEngine.UI;
/// <summary>
/// 曲库页面脚本
/// </summary>
public partial class ZLSongs_UI : TTUIPage
{
    /// <summary>
    /// Category panel: holds the genre button grid, the search box and the search result list; the
    /// back button moves between these.
    /// </summary>
    private GameObject QumuClass;
    /// <summary>
    /// Panel for one genre's paged, sortable song list, brought up by SwitchContent.
    /// </summary>
    private GameObject SongList;
    /// <summary>
    /// Zero-based page shown in whichever list is active. A new genre, sort or search resets it to
    /// 0, and AddCurrentSongs and AddCurrentSerchSongs pull it back to the last page when it runs
    /// past the end.
    /// </summary>
    public int SongPageIndex = 0;
    private Transform Wifitran;
    private Transform Wifimessagetran;
    private Transform Batterytran;
    private Transform Batterymessagetran;
    private InputField SerchInputfield;

    /// <summary>
    /// Id of the last genre button tapped; each handler also copies it to
    /// GrobalVariable.Select_Category_Id, which is what PostData and AddCurrentSongs read.
    /// </summary>
    private string cateid = string.Empty;
    
    /// <summary>
    /// Paging lock for the genre list and the search list. The arrow handlers clear it before they
    /// change the page. CallScrollRectUpdateData, SerchCallScrollRectUpdateData, a failed request
    /// and Refresh set it back, so further arrow taps are ignored until the list has been redrawn.
    /// </summary>
    public bool IsLock = true;
    public ZLSongs_UI() : base(UIType.Normal, UIMode.DoNothing, UICollider.None) {
        // Path under Resources of the prefab built for this page.
        uiPath = "UIPrefab/ZLSongs_UI";
    }
    public override void Awake(GameObject go)
    {
        Wifitran = this.transform.Find("Wifi/Wifibg/WifiIcn");
        Wifimessagetran = this.transform.Find("Wifi/message");
        Batterytran = this.transform.Find("Wifi/Battery/fill");
        Batterymessagetran = this.transform.Find("Wifi/Battery/Text");

        // Network and battery updates arrive through this event; only the wifi value changes the
        // display in OnWifiBatteryListener.
        Delegates.WifiBatteryEvent += OnWifiBatteryListener;

        // This page's list requests are sent by the ZLSongs component, which gets a reference back
        // to this page; PostData and RequestKeyWordSongInfo find it again with GetComponent.
        this.gameObject.AddComponent<ZLSongs>();
        this.gameObject.GetComponent<ZLSongs>().ObjZLSongs = this;
        TTUIPage.ShowPage<ShoppingCarts_UI>();
        TTUIPage.ClosePage<ShoppingCarts_UI>();

        QumuClass = transform.Find("Category").gameObject;
        SongList = transform.Find("SongList").gameObject;
        SerchInputfield = transform.Find("Category/Searchbox/txtcontent").GetComponent<InputField>();
        // User name, diamonds and gold are written only here in this page, from masteruser as it
        // stands when Awake runs.
        transform.Find("MyMessage/UserName").GetComponent<Text>().text = GrobalVariable.masteruser.UserName;
        transform.Find("MyMessage/DiamondCount").GetComponent<Text>().text = GrobalVariable.masteruser.gamecurrency.ToString();
        transform.Find("MyMessage/GoldCount").GetComponent<Text>().text = GrobalVariable.masteruser.money.ToString();

        // Detail, song-type and pay events raised elsewhere are handled by the listeners further
        // down.
        Delegates.DetailWindowEvent += ZLSongsDetailListener;
        Delegates.SongTypeEvent += SongTypeListener;
        Delegates.PayWindowEvent += PayWindowListener;

        transform.Find("RankingBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each top button plays the shared button animation first, then opens its page.
            Delegates.OnButtonAnimationEvent(transform.Find("RankingBtn"));
            TTUIPage.ShowPage<Ranking_UI>();
        });

        transform.Find("NewSongBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("NewSongBtn"));
            TTUIPage.ShowPage<NewSong_UI>();
        });

        transform.Find("Notice").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Notice"));
            // The notice page is opened as a Tongzhi notice carrying the stored notice text.
            TTUIPage.ShowPage<Notice_UI>(new NoticeFormat() { Type = NoticeFormat.Tongzhi, Content = GrobalVariable.NoticeStr });
        });

        transform.Find("DownloadBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("DownloadBtn"));
            TTUIPage.ShowPage<DownLoad_UI>();
        });

        transform.Find("ShoppingCartsBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("ShoppingCartsBtn"));
            TTUIPage.ShowPage<ShoppingCarts_UI>();
        });

        transform.Find("Wifi/BackBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Wifi/BackBtn"));
           
            // Back goes up one level: from the genre song list to the category panel, from search
            // results to the button grid, and from the button grid out to Main_UI.
            if (QumuClass.activeSelf)
            {
                if (QumuClass.transform.Find("CategoryBtnList").gameObject.activeSelf)
                {
                    Hide();
                    TTUIPage.ShowPage<Main_UI>();
                }
                else
                {
                    // Search results are showing, so swap back to the genre button grid and stay
                    // on this page.
                    QumuClass.transform.Find("CategoryBtnList").gameObject.SetActive(true);
                    QumuClass.transform.Find("SongList").gameObject.SetActive(false);
                }
            }
            else
            {
                // The genre song list is showing; return to the category panel, which keeps
                // whichever inner view (grid or search results) it had.
                HideChildUI(SongList);
                ShowChildUI(QumuClass);
            }
        });

        transform.Find("Category/CategoryBtnList/EasyBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/EasyBtn"));
            // Every genre button runs the same steps: show the waiting page, empty the list cells,
            // store the button's category id, restart at page 0 and call PostData. The id has to
            // be stored before PostData, which reads Select_Category_Id; the display name is
            // stored after it.
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            // Fixed server id for this genre; the other genre buttons differ only in this id, the
            // button path and the stored name.
            cateid = "07c05321-723b-4237-b5a4-2552ae119568";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "其他";
        });

        transform.Find("Category/CategoryBtnList/Rock&PunkBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/Rock&PunkBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "738c61ad-a933-4edd-a830-a15c8905a542";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "摇滚与朋克";
        });

        transform.Find("Category/CategoryBtnList/PopBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/PopBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "70160938-bacb-4db9-9daa-a80efe6b795f";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "流行";
        });

        transform.Find("Category/CategoryBtnList/HipHopBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/HipHopBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "4577b7d7-4457-4ec8-8091-4c8cece6680f";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "嘻哈";
        });

        transform.Find("Category/CategoryBtnList/LatinBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/LatinBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "b260999e-9498-44d6-b26e-33b762bbce26";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "拉丁";
        });

        transform.Find("Category/CategoryBtnList/JassBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/JassBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "6e440f5b-1e1a-4013-94bc-aa4cc66e6c80";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "爵士";
        });

        transform.Find("Category/CategoryBtnList/R&B&FunkBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/R&B&FunkBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "725b9e78-4ce0-447d-a9b9-d4c17f77e6e4";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "节奏布鲁斯与方克";
        });

        transform.Find("Category/CategoryBtnList/MetalBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/MetalBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "3209417c-e3dd-41de-890b-b8f873eaaff2";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "金属";
        });

        transform.Find("Category/CategoryBtnList/NurseyBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/NurseyBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "1c8bbf1e-d0df-4ef7-a084-68157a0c6b14";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "儿歌";
        });

        transform.Find("Category/CategoryBtnList/ReggaeBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/ReggaeBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "53adf758-ecc0-4026-9230-242122857276";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "雷鬼";
        });

        transform.Find("Category/CategoryBtnList/BasicSkillBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("Category/CategoryBtnList/BasicSkillBtn"));
            TTUIPage.ShowPage<WaittingUI>();
            this.ClearSonglist();
            cateid = "6ad46da2-9b44-4162-875a-9830bfe83e12";
            GrobalVariable.Select_Category_Id = cateid;
            SongPageIndex = 0;
            PostData();
            GrobalVariable.Select_Category_Name = "基本与节奏型";
        });

        transform.Find("Category/Searchbox/Searchbt").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Starts a keyword search from the text in the search box.
            SearchBtnFunction();
        });

        transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The search arrows act only while the search result list is visible.
            if (transform.Find("Category/SongList").gameObject.activeSelf)
            {
                // AddCurrentSerchSongs gives this arrow the LeftArrow_H image on the first page,
                // so a tap there does nothing; the check loads the same resource path that was
                // assigned.
                if (transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Image>().sprite == Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H"))
                {
                }
                else
                {
                    // Going back rebuilds the page from the search cache and redraws it, with no
                    // server request.
                    SongPageIndex--;
                    AddCurrentSerchSongs();
                    SerchCallScrollRectUpdateData();
                }
            }
        });

        transform.Find("Category/SongList/SongRightArrowBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (transform.Find("Category/SongList").gameObject.activeSelf)
            {
                // RightArrow_H is assigned by AddCurrentSerchSongs on the last page, so a tap
                // there does nothing.
                if (transform.Find("Category/SongList/SongRightArrowBtn").GetComponent<Image>().sprite == Resources.Load<Sprite>("Image/ZLSongUI/RightArrow_H"))
                {
                   
                }
                else
                {
                    // Going forward may need songs that have not been fetched yet, so this goes
                    // through RequestKeyWordSongInfo. That method serves the page from cache when
                    // it can. As on the genre arrows, a tap waits until the last one has redrawn
                    // the list.
                    if (IsLock)
                    {
                        IsLock = false;
                        SongPageIndex++;
                        RequestKeyWordSongInfo();
                    }
                }
            }
        });


        transform.Find("SongList/SongLeftArrowBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("SongList/SongLeftArrowBtn"));
            // AddCurrentSongs gives this arrow the LeftArrow_H image on page 0, so a tap there is
            // ignored.
            if (transform.Find("SongList/SongLeftArrowBtn").GetComponent<Image>().sprite == Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H"))
            {
                
            }else
            {
                if (IsLock)
                {
                    IsLock = false;
                    SongPageIndex--;
                    // Going back reads only the cache: AddCurrentSongs copies the page, and
                    // CallScrollRectUpdateData redraws it and sets IsLock again.
                    AddCurrentSongs();
                    CallScrollRectUpdateData();
                }
            }
        });

        transform.Find("SongList/SongRightArrowBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Delegates.OnButtonAnimationEvent(transform.Find("SongList/SongRightArrowBtn"));
            // RightArrow_H marks the last page, set by AddCurrentSongs.
            if (transform.Find("SongList/SongRightArrowBtn").GetComponent<Image>().sprite == Resources.Load<Sprite>("Image/ZLSongUI/RightArrow_H"))
            {
            }
            else
            {
                if (IsLock)
                {
                    IsLock = false;
                    SongPageIndex++;
                    // PostData either serves the next page from cache, which redraws and unlocks
                    // at once, or sends a request, which leaves IsLock false here.
                    PostData();
                }
            }
        });

        transform.Find("SongList/SongRankingTypeBtn/DefaultBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each sort button sets GrobalVariable.ShopSortType, redraws the sort images and
            // reloads from page 0. ObjCategoryContent keeps a separate cache per sort type, so
            // every sort order pages on its own.
            GrobalVariable.ShopSortType = SortType.Default;
            ChangeSortTypeTex();
            SongPageIndex = 0;
            PostData();
        });

        transform.Find("SongList/SongRankingTypeBtn/DifficultyBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // A second tap flips high to low and back; coming from any other sort starts at
            // Difficult_H.
            if (GrobalVariable.ShopSortType == SortType.Difficult_H)
            {
                GrobalVariable.ShopSortType = SortType.Difficult_L;
            }
            else
            {
                GrobalVariable.ShopSortType = SortType.Difficult_H;
            }
            ChangeSortTypeTex();
            SongPageIndex = 0;
            PostData();
        });

        transform.Find("SongList/SongRankingTypeBtn/HotBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Same toggle as Difficulty: Hot_H from any other sort, then alternating with Hot_L.
            if (GrobalVariable.ShopSortType == SortType.Hot_H)
            {
                GrobalVariable.ShopSortType = SortType.Hot_L;
            }
            else
            {
                GrobalVariable.ShopSortType = SortType.Hot_H;
            }
            ChangeSortTypeTex();
            SongPageIndex = 0;
            PostData();
        });

        transform.Find("SongList/SongRankingTypeBtn/PriceBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Same toggle for price: Price_H first, then alternating with Price_L.
            if (GrobalVariable.ShopSortType == SortType.Price_H)
            {
                GrobalVariable.ShopSortType = SortType.Price_L;
            }
            else
            {
                GrobalVariable.ShopSortType = SortType.Price_H;

            }
            ChangeSortTypeTex();
            SongPageIndex = 0;
            PostData();
        });
    }

    private void SearchBtnFunction()
    {
        // Only non-empty text starts a search; an empty box leaves the panel as it is.
        if (SerchInputfield.text != string.Empty && SerchInputfield.text != null && SerchInputfield.text != string.Empty)
        {
            // Switch the category panel from the button grid to the search result list.
            if (transform.Find("Category/CategoryBtnList").gameObject.activeSelf)
            {
                transform.Find("Category/CategoryBtnList").gameObject.SetActive(false);
            }
            if (!transform.Find("Category/SongList").gameObject.activeSelf)
            {
                transform.Find("Category/SongList").gameObject.SetActive(true);
            }
            SongPageIndex = 0;
            // Clearing the whole search cache makes a new keyword start from the server's first
            // page instead of reusing the previous query's results.
            GrobalVariable.ObjSearchCategroyContent.Clear();
            RequestKeyWordSongInfo();
        }
    }

    /// <summary>
    /// 关键词查找
    /// </summary>
    public void RequestKeyWordSongInfo()
    {
        // Search results are cached under this one key, and AddCurrentSerchSongs reads the same
        // key, so the two must stay in step.
        string tmp_key = string.Empty;
        int tmp_page = 0;
        // Resume from the cached entry's PageIndex, or create an entry on the first request after
        // SearchBtnFunction has cleared the cache.
        if (GrobalVariable.ObjSearchCategroyContent.ContainsKey(tmp_key))
        {
            tmp_page = GrobalVariable.ObjSearchCategroyContent[tmp_key].PageIndex;
        }
        else
        {
            GrobalVariable.ObjSearchCategroyContent.Add(tmp_key, new CategoryContent());
        }
        GrobalVariable.Select_Category_Id = tmp_key;
        // If the known total is below PageIndex * PageSize, the server has nothing more: draw from
        // cache and close the waiting page. Example: total 23, PageSize 10, PageIndex 3 gives 23 <
        // 30.
        if (GrobalVariable.ObjSearchCategroyContent[tmp_key].PageCount < GrobalVariable.ObjSearchCategroyContent[tmp_key].PageIndex * GrobalVariable.PageSize)
        {
            AddCurrentSerchSongs();
            SerchCallScrollRectUpdateData();
            Delegates.OnWaittingEvent(string.Empty);
            return;
        }

        // Also skip the request when the cache already holds PageIndex + 1 full pages, e.g. 30
        // songs cached with PageIndex 2 and PageSize 10 (30 >= 30).
        if (GrobalVariable.ObjSearchCategroyContent[tmp_key].Songs.Count >= (GrobalVariable.ObjSearchCategroyContent[tmp_key].PageIndex + 1) * GrobalVariable.PageSize)
        {
            AddCurrentSerchSongs();
            SerchCallScrollRectUpdateData();
            Delegates.OnWaittingEvent(string.Empty);
            return;
        }

        JsonData listdata = new JsonData();
        listdata["Token"] = GrobalVariable.masteruser.Token;
        listdata["PageSize"] = GrobalVariable.PageSize;
        // The server page number is the cached PageIndex plus one.
        listdata["pageIndex"] = tmp_page + 1;
        listdata["CategoryId"] = tmp_key;
        listdata["Keywords"] = SerchInputfield.text.Trim();

        // ZLSongs sends the request and receives this page and the cache key.
        this.gameObject.GetComponent<ZLSongs>().SerchSongMessages(listdata.ToJson(), this, tmp_key);
    }
    /// <summary>
    /// WIFI信号改变监听
    /// </summary>
    private void OnWifiBatteryListener(int wifi,int battery)
    {
        // -1 is mobile data and 0 is no network; 1 to 3 pick weaker to good signal icons, and any
        // other value shows the strongest icon.
        switch (wifi)
        {
            case -1:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/4");
                this.Wifimessagetran.GetComponent<Text>().text = "手机流量数据！";
                break;
            case 0:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/WifiBg");
                this.Wifimessagetran.GetComponent<Text>().text = "没有网络！";
                break;
            case 1:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/1");
                this.Wifimessagetran.GetComponent<Text>().text = "WIFI信号弱！";
                break;
            case 2:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/2");
                this.Wifimessagetran.GetComponent<Text>().text = "WIFI信号较弱！";
                break;
            case 3:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/3");
                this.Wifimessagetran.GetComponent<Text>().text = "WIFI信号良好！";
                break;
            default:
                this.Wifitran.GetComponent<Image>().sprite = Resources.Load<Sprite>("WIFI/4");
                this.Wifimessagetran.GetComponent<Text>().text = "WIFI信号强！";
                break;
        }
    }
    /// <summary>
    /// 转至歌曲详情界面
    /// </summary>
    private void ZLSongsDetailListener(string message)
    {
        // Any detail event opens Detail_UI, whatever the message text.
        TTUIPage.ShowPage<Detail_UI>();
    }
    /// <summary>
    /// Stand-in for the payment service's window, which is not rebuilt here: it tells the user that
    /// the balance is too little for the price and buys nothing.
    /// </summary>
    private void PayWindowListener(string Token, string Id, string Price, string Type)
    {
        TTUIPage.ShowPage<Notice_UI>(new NoticeFormat() { Type = NoticeFormat.Xiaoxi, Content = string.Format("余额不足，无法支付：{0}", Price) });
    }
    /// <summary>
    /// 进行下一步的处理
    /// </summary>
    private void SongTypeListener(string message, DownLoadData _downloaddata)
    {
        // HomeWork messages are ignored by this page; every other song type goes to
        // CheckFileIsBeing along with its download data.
        if (message != "HomeWork")
        {
            CheckFileIsBeing(message, _downloaddata);
        }
    }
    /// <summary>
    /// 更改排序方式显示文字
    /// </summary>
    private void ChangeSortTypeTex()
    {
        // Reset all four sort images to their plain state first, so only the active sort ends up
        // highlighted.
        transform.Find("SongList/SongRankingTypeBtn/DifficultyBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Difficulty");
        transform.Find("SongList/SongRankingTypeBtn/HotBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Hot");
        transform.Find("SongList/SongRankingTypeBtn/PriceBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Price");
        transform.Find("SongList/SongRankingTypeBtn/DefaultBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Default");
        // Difficulty, hot and price each have a high and a low image; Default has a single
        // highlighted image.
        switch (GrobalVariable.ShopSortType)
        {
            case SortType.Difficult_H:
                transform.Find("SongList/SongRankingTypeBtn/DifficultyBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Difficulty_H");
                break;
            case SortType.Difficult_L:
                transform.Find("SongList/SongRankingTypeBtn/DifficultyBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Difficulty_L");
                break;
            case SortType.Hot_H:
                transform.Find("SongList/SongRankingTypeBtn/HotBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Hot_H");
                break;
            case SortType.Hot_L:
                transform.Find("SongList/SongRankingTypeBtn/HotBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Hot_L");
                break;
            case SortType.Price_H:
                transform.Find("SongList/SongRankingTypeBtn/PriceBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Price_H");
                break;
            case SortType.Price_L:
                transform.Find("SongList/SongRankingTypeBtn/PriceBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Price_L");
                break;
            case SortType.Default:
                transform.Find("SongList/SongRankingTypeBtn/DefaultBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/Default_H");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 关键词搜索获取当前页面歌曲
    /// </summary>
    public void AddCurrentSerchSongs()
    {
        // The shared current-page list is rebuilt from scratch; SerchCallScrollRectUpdateData
        // sizes the cells from it afterwards.
        GrobalVariable.ObjMyClassCurrentCategorySongs.Clear();
        string tmp_cateid = string.Empty;
        
        // PageCount is used here as a song total: pages = ceiling(PageCount / PageSize). Example:
        // 23 songs with PageSize 10 gives 23 / 10 = 2, remainder 3, so 3 pages.
        int tmppagecount = GrobalVariable.ObjSearchCategroyContent[tmp_cateid].PageCount / GrobalVariable.PageSize;
        if (GrobalVariable.ObjSearchCategroyContent[tmp_cateid].PageCount % GrobalVariable.PageSize != 0)
        {
            tmppagecount++;
        }
        // With results, a SongPageIndex past the end is pulled back to the last page; with none,
        // the label still reads 1/1.
        if (tmppagecount != 0)
        {
            if (SongPageIndex >= tmppagecount - 1)
            {
                SongPageIndex = tmppagecount - 1;
            }
        }
        else
        {
            tmppagecount = 1;
        }

        transform.Find("Category/SongList/SongYemaBg/Text").GetComponent<Text>().text = (SongPageIndex + 1).ToString() + "/" + tmppagecount.ToString();
        // Last page: copy the remaining cached songs and mark the right arrow as the end. Example:
        // page index 2 with 23 songs gives 30 >= 23, so Songs[20] to Songs[22] are copied.
        if ((SongPageIndex + 1) * GrobalVariable.PageSize >= GrobalVariable.ObjSearchCategroyContent[tmp_cateid].PageCount)
        {
            for (int i = SongPageIndex * GrobalVariable.PageSize; i < GrobalVariable.ObjSearchCategroyContent[tmp_cateid].Songs.Count; i++)
            {
                GrobalVariable.ObjMyClassCurrentCategorySongs.Add(GrobalVariable.ObjSearchCategroyContent[tmp_cateid].Songs[i]);
            }
            transform.Find("Category/SongList/SongRightArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/RightArrow_H");
            if (SongPageIndex == 0)
            {
                transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H");
            }
            else
            {
                transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow");
            }
        }
        else
        {
            // Full page: copy exactly PageSize songs, e.g. indices 10 to 19 for page index 1, and
            // show the active right arrow.
            for (int i = SongPageIndex * GrobalVariable.PageSize; i < (SongPageIndex + 1) * GrobalVariable.PageSize; i++)
            {
                GrobalVariable.ObjMyClassCurrentCategorySongs.Add(GrobalVariable.ObjSearchCategroyContent[tmp_cateid].Songs[i]);
            }
            transform.Find("Category/SongList/SongRightArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/RightArrow");
            // True only on the first page, where the left arrow is marked as the end.
            if (SongPageIndex + 1 <= 1)
            {
                transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H");
            }
            else
            {
                transform.Find("Category/SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow");
            }
        }
    }

    /// <summary>
    /// 获取当前页面下需要显示的信息
    /// </summary>
    public void AddCurrentSongs()
    {
        // Same paging as AddCurrentSerchSongs, but read from the cache entry for the current sort
        // type and selected genre, which PostData creates before calling here.
        GrobalVariable.ObjMyClassCurrentCategorySongs.Clear();

        // Ceiling division again: 45 songs with PageSize 10 gives 4 remainder 5, so 5 pages.
        int tmppagecount = GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].PageCount / GrobalVariable.PageSize;
        if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].PageCount % GrobalVariable.PageSize != 0)
        {
            tmppagecount++;
        }
        if (tmppagecount != 0)
        {
            if (SongPageIndex >= tmppagecount - 1)
            {
                SongPageIndex = tmppagecount - 1;
            }
        }
        else
        {
            tmppagecount = 1;
        }

        transform.Find("SongList/SongYemaBg/Text").GetComponent<Text>().text = (SongPageIndex + 1).ToString() + "/" + tmppagecount.ToString();
        // Last page: the left arrow is active except on page 0, the remaining songs are copied and
        // the right arrow is marked as the end.
        if ((SongPageIndex + 1) * GrobalVariable.PageSize >= GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].PageCount)
        {
            if (SongPageIndex == 0)
            {
                transform.Find("SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H");
            }
            else
            {
                transform.Find("SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow");
            }

            for (int i = SongPageIndex * GrobalVariable.PageSize; i < GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].Songs.Count; i++)
            {
                GrobalVariable.ObjMyClassCurrentCategorySongs.Add(GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].Songs[i]);
            }

            transform.Find("SongList/SongRightArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/RightArrow_H");
        }
        else
        {
            transform.Find("SongList/SongRightArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/RightArrow");
            if (SongPageIndex + 1 <= 1)
            {
                transform.Find("SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow_H");
            }
            else
            {
                transform.Find("SongList/SongLeftArrowBtn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/ZLSongUI/LeftArrow");
            }
            // Each index is checked against Songs.Count, so a page whose songs are only partly
            // cached copies just the ones held.
            for (int i = SongPageIndex * GrobalVariable.PageSize; i < (SongPageIndex + 1) * GrobalVariable.PageSize; i++)
            {
                if (i < GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].Songs.Count)
                {
                    GrobalVariable.ObjMyClassCurrentCategorySongs.Add(GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][GrobalVariable.Select_Category_Id].Songs[i]);
                }
            }
        }
    }

    /// <summary>
    /// 清除歌曲列表的预制
    /// </summary>
    private void ClearSonglist()
    {
        // Removes the genre list's cells before a new genre loads, so old rows are not shown while
        // waiting.
        transform.Find("SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().ClearCells();
    }

    /// <summary>
    /// 提交数据
    /// </summary>
    public void PostData()
    {
        // Show the genre list panel first, whichever path below runs.
        SwitchContent();
        string tmp_cateid = GrobalVariable.Select_Category_Id;
        int tmp_index = 0;
        // Resume from the cached PageIndex for this sort and category, or create an entry on first
        // use.
        if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType].ContainsKey(tmp_cateid))
        {
            tmp_index = GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].PageIndex;
        }
        else
        {
            GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType].Add(tmp_cateid, new CategoryContent());
        }
        // The server has nothing beyond the cache: draw from it, set the hint text, and close the
        // waiting page.
        if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].PageCount < GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].PageIndex * GrobalVariable.PageSize)
        {
            if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].Songs.Count == 0)
            {
                // Empties the shown page, which may still hold the genre seen before.
                AddCurrentSongs();
                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "暂未开放该类别下的曲目！";
            }
            else
            {
                AddCurrentSongs();
                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = string.Empty;
            }
            CallScrollRectUpdateData();
            Delegates.OnWaittingEvent(string.Empty);
            return;
        }

        // The cache already covers the next page, so no request is sent.
        if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].Songs.Count >= (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].PageIndex + 1) * GrobalVariable.PageSize)
        {
            AddCurrentSongs();
            CallScrollRectUpdateData();
            Delegates.OnWaittingEvent(string.Empty);
            if (GrobalVariable.ObjCategoryContent[(int)GrobalVariable.ShopSortType][tmp_cateid].Songs.Count == 0)
            {
                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = "您没有购买或上传该类别下的曲目！";
            }
            else
            {
                transform.Find("SongList/SongListScrollRect/Text").GetComponent<Text>().text = string.Empty;
            }
            return;
        }

        // Ask for the next server page for this category; the sort order is sent as the name of
        // the sort enum value.
        string message = Messages.RequestSongList(GrobalVariable.masteruser.Token, GrobalVariable.PageSize, tmp_index + 1, tmp_cateid, GrobalVariable.ShopSortType.ToString());
        // ZLSongs sends the message and receives this page and the category key.
        this.gameObject.GetComponent<ZLSongs>().SendMessages(message, this, tmp_cateid);
    }

    /// <summary>
    /// 切换至歌曲列表
    /// </summary>
    public void SwitchContent(string cid="")
    {
        // Swaps the category panel for the genre song list panel.
        HideChildUI(QumuClass);
        ShowChildUI(SongList);
    }

    public void CallScrollRectUpdateData()
    {
        // Clear, then set totalCount from the current-page list, then refresh; the count is only
        // right once AddCurrentSongs has filled that list.
        gameObject.transform.Find("SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().ClearCells();
        gameObject.transform.Find("SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().totalCount = GrobalVariable.ObjMyClassCurrentCategorySongs.Count;
        gameObject.transform.Find("SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().RefreshCells();
        IsLock = true;
    }

    /// <summary>
    /// 关键词搜索更新数据
    /// </summary>
    public void SerchCallScrollRectUpdateData()
    {
        // Same redraw as CallScrollRectUpdateData, applied to the search list inside the category
        // panel.
        transform.Find("Category/SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().ClearCells();
        transform.Find("Category/SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().totalCount = GrobalVariable.ObjMyClassCurrentCategorySongs.Count;
        transform.Find("Category/SongList/SongListScrollRect").GetComponent<LoopVerticalScrollRect>().RefreshCells();
        // The list has been redrawn, so the search arrows work again.
        IsLock = true;
    }

    /// <summary>
    /// 进入界面后需要执行的命令
    /// </summary>
    public override void Refresh()
    {
        // Mark this page as the current one in the globals that other code reads.
        GrobalVariable._screenType = ScrennType.Other;
        GrobalVariable.UI_Current_Page_Name = "ZLSongs";
        IsLock = true;
    }
}
