/*
 * Drives a song-selection page: a static list of levels, each holding its songs, is filled by web
 * requests, and the selected level's songs are shown one page at a time, one song per Contentbox
 * slot. GetCategoryList fetches the levels, then GetSongs, GetSong and SendPost_C request each
 * level's songs one after another, with the static counter Category_id as the index of the next
 * level, and close the waiting page when the last answer arrives. The selected level and song ids
 * sit in static fields, so they outlive the page and are shared by the button handlers, Update and
 * OnGameType. Choosing a song builds a SongStruct and opens the type-select page if both of its
 * files are already on disk, or the download page if not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CategoryUI : MonoBehaviour
{
    static int Category_id = 0;//保存已经下载的专题的下标
    /// <summary>
    /// Id of the level whose songs are shown; an empty value tells Init that no level has been
    /// chosen yet.
    /// </summary>
    public static string SelectCategoryid = string.Empty;
    /// <summary>
    /// Id of the chosen song; Update highlights the visible slot that matches it, and OnGameType
    /// looks the song up by it.
    /// </summary>
    public static string Seclect_Content_id = string.Empty;
    private int _width;
    private int _height;

    public List<GameObject> Chapterbox;
    public List<GameObject> Contentbox;
    public GameObject pre_btn;
    public GameObject next_btn;
    public GameObject page;

    /// <summary>
    /// Static, so the levels and songs fetched once are kept for every later opening of the page
    /// and for any other host of the requests.
    /// </summary>
    public static List<SongCategory> CategoryList = new List<SongCategory>();


    public CategoryUI()
    {
        
    }

    void Awake()
    {
        //回退按钮
        gameObject.transform.Find("Wifi/BackBtn").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            GrobalVariable.PreTTUIPage(1);
        });
        // Each of the six level buttons follows the same steps: button Category/N drives
        // Chapterbox[N-1] and the entry named levelN, and it shows the page that level was last
        // on. The CategoryList must hold an entry with that name, as Find returns null otherwise
        // and F_Id is then read from null.
        gameObject.transform.Find("Category/1").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[0].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level1"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level1"))).page);
        });
        gameObject.transform.Find("Category/2").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[1].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level2"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level2"))).page);
        });

        gameObject.transform.Find("Category/3").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[2].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level3"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level3"))).page);
        });
        gameObject.transform.Find("Category/4").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[3].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level4"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level4"))).page);
        });
        gameObject.transform.Find("Category/5").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[4].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level5"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level5"))).page);
        });
        gameObject.transform.Find("Category/6").GetComponent<Button>().onClick.AddListener(delegate
        {
            AudioManager.Instance.Play("click2");
            resetCategoryPos();
            Chapterbox[5].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList.Find(t => (t.F_Name.Equals("level6"))).F_Id;
            Show_Content_By_Page(CategoryList.Find(t => (t.F_Name.Equals("level6"))).page);
        });

        next_btn.GetComponent<Button>().onClick.AddListener(delegate {
            AudioManager.Instance.Play("click2");
            var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
            if (cd == null) return;
            // Stops at the last page. With 13 songs and 6 slots there are 3 pages, so from page 3
            // the check 4 > 3 returns. With no songs the count is 0 and even page 1 cannot
            // advance.
            if (cd.page+1 > GetPageCount(cd.F_Songlist.Count,Contentbox.Count))
            {
                return;
            }
            cd.page++;
            
            Show_Content_By_Page(cd.page);
        });
        pre_btn.GetComponent<Button>().onClick.AddListener(delegate {
            AudioManager.Instance.Play("click2");
            var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
            if (cd == null) return;
            // Pages count from 1, so page 1 is the floor and the stored page never drops below it.
            if (cd.page - 1 <= 0)
            {
                return;
            }
            cd.page--;
            
            Show_Content_By_Page(cd.page);
        });

        // Lets a PK challenge open a song on this page through StartPK.
        EventDispatcher.global.AddListener<PK>("OnPK", StartPK);
    }

    /// <summary>
    /// Ceiling division of num by perpagenum: 13 songs over 6 slots gives 2 full pages plus a
    /// remainder of 1, so 3. A perpagenum of zero throws DivideByZeroException, so Contentbox must
    /// not be empty.
    /// </summary>
    private int GetPageCount(int num,int perpagenum)
    {
        var remainder = num % perpagenum;
        var fullPages = num / perpagenum;
        if (remainder != 0)
            return fullPages + 1;
        else
            return fullPages;
    }

    private void resetCategoryPos()
    {
        foreach (var item in Chapterbox)
        {
            item.GetComponent<CategoryItem>().OnLeap();
        }
    }


    void Start()
    {
        Camera.main.orthographic = true;
    }
    /// <summary>
    /// Picks the first level only while nothing is selected; later openings keep the previous level
    /// and page. CategoryList must already be filled, or CategoryList[0] throws.
    /// </summary>
    public void Init()
    {
        if (string.IsNullOrEmpty(SelectCategoryid))
        {
            resetCategoryPos();
            Chapterbox[0].GetComponent<CategoryItem>().OnLoad();
            SelectCategoryid = CategoryList[0].F_Id;
            Show_Content_By_Page(CategoryList[0].page);
        }
            
    }

    private void Show_Content_By_Page(int pageid)
    {
        var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
        if (cd == null) return;
        // startid is the index of the first song on the page, and takenum is capped at the slot
        // count. With 6 slots and 13 songs, page 1 gives start 0 and 13 capped to 6, while page 3
        // gives start 12 and 1 song.
        int startid = Contentbox.Count * (pageid - 1);
        int takenum = cd.F_Songlist.Count - Contentbox.Count * (pageid - 1);
        takenum = takenum - Contentbox.Count < 0 ? takenum : Contentbox.Count;
        var songs = cd.F_Songlist.GetRange(startid, takenum);
        // Every slot is reset first, so slots past the last song of a short page keep the reset
        // state.
        foreach (var item in Contentbox)
        {
            item.GetComponent<ContentItem>().OnLeap();
        }
        for (int i = 0; i < songs.Count; i++)
        {
            SongStruct newsong = new SongStruct();
            newsong.id = songs[i].F_Id;
            newsong.name = songs[i].F_Name;
            newsong.image = null;
            newsong.midpath = songs[i].F_Midi_Path;
            newsong.midfilename = anasyfilename(newsong.midpath);
            newsong.Examplemp3path = songs[i].F_Audio_Example;
            newsong.Examplemp3filename = anasyfilename(newsong.Examplemp3path);
            // The three handlers are passed to each slot, so the slot's buttons call back into
            // this page with the song id.
            Contentbox[i].GetComponent<ContentItem>().Init(Content_Btn_Click, PK_Btn_Click, SC_Btn_Click, newsong, songs[i].F_Id);
            Contentbox[i].SetActive(true);
        }
        // OnLoad runs in a separate loop, only after every shown slot has been initialized and
        // activated.
        for (int i = 0; i < songs.Count; i++)
        {
            Contentbox[i].GetComponent<ContentItem>().OnLoad();
        }
    }
    public void Content_Btn_Click(bool isgame=true,string param = "")
    {
        Seclect_Content_id = param;
        OnGameType();
    }
    public void PK_Btn_Click(string param = "")
    {
        TTUIPage.ShowPage<Notice_UI>(new NoticeFormat()
        {
            Type = NoticeFormat.Xiaoxi,
            Content = string.Format("该功能内测中...")
        });
    }
    /// <summary>
    /// Looks the song up only in the selected level and does nothing if it is missing.
    /// </summary>
    public void SC_Btn_Click(string param = "")
    {
        var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
        if (cd == null) return;
        var song = cd.F_Songlist.Find(t => (t.F_Id.Equals(param)));
        if (song == null) return;
        TTUIPage.ShowPage<ShouCang_UI>(new AfShouCang { F_SongID = song.F_Id, F_Name = song.F_Name });
    }

    public void StartPK(PK param)
    {
        Seclect_Content_id = param.F_SongID;
        OnGameType(param);
    }

    /// <summary>
    /// pk is null for a plain song click and holds the challenge when called from StartPK; it is
    /// stored in the SongStruct for the next page.
    /// </summary>
    private void OnGameType(PK pk = null)
    {
        var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
        if (cd == null) return;
        // The song is searched in the selected category first, then in the others: a song that
        // arrives through OnPK may lie in any category.
        var song = cd.F_Songlist.Find(t => (t.F_Id.Equals(Seclect_Content_id)));
        for (int i = 0; song == null && i < CategoryList.Count; i++)
        {
            song = CategoryList[i].F_Songlist.Find(t => (t.F_Id.Equals(Seclect_Content_id)));
        }
        if (song == null) return;
        SongStruct newsong = new SongStruct();
        newsong.id = song.F_Id;
        newsong.name = song.F_Name;
        newsong.factor = (float)song.F_Price;
        newsong.image = null;
        newsong.midpath = song.F_Midi_Path;
        newsong.midfilename = anasyfilename(newsong.midpath);
        newsong.Examplemp3path = song.F_Audio_Example;
        newsong.Examplemp3filename = anasyfilename(newsong.Examplemp3path);
        newsong.pk = pk;
        // Both the MIDI file and the example audio file must exist under FileFolderPath, named by
        // the last part of their paths; if either is missing, the download page gets the song
        // instead.
        if (File.Exists(GrobalVariable.FileFolderPath + "//" + newsong.midfilename) && File.Exists(GrobalVariable.FileFolderPath + "//" + newsong.Examplemp3filename))
            TTUIPage.ShowPage<TypeSelect_UI>(newsong);
        else
            TTUIPage.ShowPage<DownLoad_UI>(new Downloadinfo(newsong, true));
    }

    /// <summary>
    /// Keeps the text after the last slash: "a/b/c.mid" gives "c.mid". With no slash LastIndexOf is
    /// -1, so the whole string is kept; null or empty gives an empty string.
    /// </summary>
    private string anasyfilename(string path)
    {
        if (string.IsNullOrEmpty(path)) return string.Empty;
        return path.Substring(path.LastIndexOf("/") + 1);
    }

    /// <summary>
    /// Fills CategoryList with the levels and starts the song requests, which go on level by
    /// level on host: the course page, or the PK page, whose challenges' songs are looked up here.
    /// </summary>
    public static IEnumerator GetCategoryList(MonoBehaviour host)
    {
        WWWForm wform = new WWWForm();
        wform.AddField(string.Empty, Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token));
        WWW postData = new WWW(InterfaceUrl.MySongpath, wform);
        yield return postData;
        // A transport error and a message other than "Success" are both treated as failure: the
        // waiting page closes and no songs are requested.
        LitJson.JsonData jd = postData.error == null ? LitJson.JsonMapper.ToObject(postData.text) : null;
        if (jd == null || !jd["message"].ToString().Equals("Success"))
        {
            TTUIPage.ClosePage<Waitting_UI>();
            yield break;
        }
        // Appends to the static list, then requests the first level's songs; the rest follow in
        // SendPost_C. An empty content array makes CategoryList[0] throw.
        CategoryList.AddRange(LitJson.JsonMapper.ToObject<List<SongCategory>>(jd["content"].ToJson()));
        GetSongs(host, CategoryList[0].F_Id);
    }

    /// <summary>
    /// 获取曲目列表
    /// </summary>
    static void GetSongs(MonoBehaviour host, string cid = "")
    {
        LitJson.JsonData userJson = new LitJson.JsonData();
        userJson["Token"] = GrobalVariable.masteruser.Token;
        userJson["CategoryId"] = cid;
        GetSong(host, userJson.ToJson(), cid);
    }
    /// <summary>
    /// The JSON text is sent as a form field with an empty name, and the response is handled by the
    /// coroutine started on host.
    /// </summary>
    public static void GetSong(MonoBehaviour host, string jsonstr, string cid)
    {
        WWWForm wform = new WWWForm();													//wwwform 申明
        wform.AddField("", jsonstr);	//这行的第一个参数我不填写，也许会对服务器端的正确解析jsoninfo造成影响。
        host.StartCoroutine(SendPost_C(host, InterfaceUrl.GetSongsList, wform, cid));		//开始协程内的post模拟。

    }

    //其实并不是通过协程来发送post的，而是建立一个webform，把信息提交到相应地址。
    static IEnumerator SendPost_C(MonoBehaviour host, string _url, WWWForm _wform, string cid)
    {
        WWW postData = new WWW(_url, _wform);											//这里以www来回传回相应结果

        yield return postData;

        // Songs are added only when the code is 200 and the message is "Success"; on any other
        // answer or an error the level keeps its list unchanged.
        if (postData.error == null)
        {
            List<DortedexSonginfo> songs = new List<DortedexSonginfo>();
            LitJson.JsonData JsonObject = LitJson.JsonMapper.ToObject(postData.text);
            if (JsonObject["code"].ToString().Equals("200") && JsonObject["message"].ToString().Equals("Success"))
            {
                string contentstr = JsonObject["content"].ToJson();
                songs = LitJson.JsonMapper.ToObject<List<DortedexSonginfo>>(contentstr);
            }
            if (songs.Count > 0)
            {
                foreach (var item in songs)
                {
                    CategoryList.Find(t => t.F_Id.Equals(cid)).F_Songlist.Add(item);
                }
            }            
        }
        postData.Dispose();
        // The counter advances whether or not the request succeeded, so one failed level does not
        // stall the chain.
        Category_id++;
        if (Category_id >= CategoryList.Count)
        {
            TTUIPage.ClosePage<Waitting_UI>();
            // Only the course page shows a level; it selects one itself when opened later.
            CategoryUI course = host as CategoryUI;
            if (course != null)
            {
                SelectCategoryid = "08505ac1-f4d4-4275-9776-61cc338e0f18";
                course.Show_Content_By_Page(1);
                course.Chapterbox[0].GetComponent<CategoryItem>().OnLoad();
            }
        }
        else
        {
            // Progress is the share of levels done: after 3 of 6 it reads 50.00%.
            var percen = 100f * Category_id / CategoryList.Count;
            EventDispatcher.global.Dispatch("WaitingStatus", "曲目加载中......."+percen.ToString("#0.00")+"%");
            // Starts the next level's request only after this one's answer, so requests run one at
            // a time in list order.
            GetSongs(host, CategoryList[Category_id].F_Id);
        }
    }

    void Update()
    {
        // Scales the page to fit the screen height. With a reference height of 1080 on a 1920x1200
        // screen, the width comes to 1080*1920/1200 = 1728 and the scale to 1920/1728, about 1.11.
        // The last size is stored, so this runs only when the screen changes.
        if (_width != Screen.width || _height != Screen.height)
        {
            //按高自适应
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);
            float scale = Screen.width / width;
            _width = Screen.width;
            _height = Screen.height;
            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
        var cd = CategoryList.Find(t => (t.F_Id.Equals(SelectCategoryid)));
        if (cd != null)
        {
            // The page label is rebuilt every frame as current/total, for example 2/3.
            page.GetComponent<Text>().text = string.Format("{0}/{1}", cd.page, GetPageCount(cd.F_Songlist.Count, Contentbox.Count));
        }
        foreach (var item in Contentbox)
        {
            if (item.activeSelf)
            {
                item.GetComponent<ContentItem>().IsSelectItem(Seclect_Content_id);
            }
            
        }
    }
}
