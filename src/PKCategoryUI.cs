/*
 * Shows a paged list of challenge entries fetched from the server, split into two tabs: entries
 * whose creator matches the signed-in user's name, and all others. Init shows a waiting page,
 * makes sure the course category list is loaded and starts the POST request. When the response
 * arrives, SendPost_C refills both PKType lists, resets them to page 1 and redraws. The tab
 * buttons and the previous/next buttons switch isshowpk or move the current tab's page, and each
 * change redraws through Show_Content_By_Page. Update resizes the canvas on screen changes and
 * keeps the "page/total" label in step with the active tab.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

public class PKCategoryUI : MonoBehaviour
{
    private int _width;

    private int _height;

    public List<GameObject> Chapterbox;

    public List<GameObject> Contentbox;

    public GameObject pre_btn;

    public GameObject next_btn;

    public GameObject page;

    private int _page;

    private static UnityEngine.Events.UnityAction gg;

    private static string SelectCategoryid = string.Empty;

    private static string Seclect_Content_id = string.Empty;

    private static int Category_id;

    /// <summary>
    /// Entries created by the signed-in user; shown while isshowpk is true.
    /// </summary>
    private PKType pklist1 = new PKType();

    /// <summary>
    /// Entries created by other users; shown while isshowpk is false.
    /// </summary>
    private PKType pklist2 = new PKType();

    /// <summary>
    /// Chooses the active tab, and with it which PKType list paging, redraws, clicks and the page
    /// label use.
    /// </summary>
    private bool isshowpk = true;

    private void Awake()
    {
        base.gameObject.transform.Find("Wifi/BackBtn").GetComponent<Button>().onClick.AddListener(delegate()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            GrobalVariable.PreTTUIPage(1);
        });
        // The first tab lights its own chapter box after resetting both, then redraws the user's
        // own list at the page it was last left on.
        base.gameObject.transform.Find("Category/1").GetComponent<Button>().onClick.AddListener(delegate()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            this.resetCategoryPos();
            this.Chapterbox[0].GetComponent<CategoryItem>().OnLoad(string.Empty, null);
            this.isshowpk = true;
            this.Show_Content_By_Page(this.pklist1.page);
        });
        base.gameObject.transform.Find("Category/2").GetComponent<Button>().onClick.AddListener(delegate()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            this.resetCategoryPos();
            this.Chapterbox[1].GetComponent<CategoryItem>().OnLoad(string.Empty, null);
            this.isshowpk = false;
            this.Show_Content_By_Page(this.pklist2.page);
        });
        this.next_btn.GetComponent<Button>().onClick.AddListener(delegate()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            if (this.isshowpk)
            {
                // Stops on the last page. With 7 entries and 3 boxes the count is 3, so moving
                // from page 3 to 4 is refused.
                if (this.pklist1.page + 1 > this.GetPageCount(this.pklist1.list.Count, this.Contentbox.Count))
                {
                    return;
                }
                this.pklist1.page++;
                this.Show_Content_By_Page(this.pklist1.page);
            }
            else
            {
                if (this.pklist2.page + 1 > this.GetPageCount(this.pklist2.list.Count, this.Contentbox.Count))
                {
                    return;
                }
                this.pklist2.page++;
                this.Show_Content_By_Page(this.pklist2.page);
            }
        });
        this.pre_btn.GetComponent<Button>().onClick.AddListener(delegate()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            if (this.isshowpk)
            {
                // Page 1 is the lowest, so going back from page 1 is refused.
                if (this.pklist1.page - 1 <= 0)
                {
                    return;
                }
                this.pklist1.page--;
                this.Show_Content_By_Page(this.pklist1.page);
            }
            else
            {
                if (this.pklist2.page - 1 <= 0)
                {
                    return;
                }
                this.pklist2.page--;
                this.Show_Content_By_Page(this.pklist2.page);
            }
        });
    }

    /// <summary>
    /// Rounds up to whole pages: 7 items at 3 per page gives 7/3 = 2 full pages plus a remainder of
    /// 1, so 3. Zero items gives 0.
    /// </summary>
    private int GetPageCount(int num, int perpagenum)
    {
        int remainder = num % perpagenum;
        int fullPages = num / perpagenum;
        if (remainder != 0)
        {
            return fullPages + 1;
        }
        return fullPages;
    }

    private void resetCategoryPos()
    {
        foreach (GameObject current in this.Chapterbox)
        {
            current.GetComponent<CategoryItem>().OnLeap(string.Empty, null);
        }
    }

    private void Start()
    {
        Camera.main.orthographic = true;
    }

    /// <summary>
    /// Each tab keeps its own page number, and the first tab is the one selected on entry.
    /// </summary>
    public void Init()
    {
        TTUIPage.ShowPage<Waitting_UI>(null);
        // An accepted challenge's song is looked up in the course levels: load them as the course page does.
        if (CategoryUI.CategoryList.Count == 0)
        {
            // Loads the category list in the background so that later clicks can find song details
            // in it.
            base.StartCoroutine(CategoryUI.GetCategoryList(this));
        }
        this.GetSongs(string.Empty);
        this.resetCategoryPos();
        this.Chapterbox[0].GetComponent<CategoryItem>().OnLoad(string.Empty, null);
        this.isshowpk = true;
        // Draws from whatever the lists hold right now; SendPost_C redraws once the server
        // replies.
        this.Show_Content_By_Page(1);
    }

    /// <summary>
    /// Works out the slice of the active list for a 1-based page and binds it to the content boxes
    /// in order. Boxes beyond the slice stay in the state OnLeap puts them in. Pages below 1 draw
    /// nothing.
    /// </summary>
    private void Show_Content_By_Page(int pageid)
    {
        if (pageid <= 0)
        {
            return;
        }
        // First entry of the page: with 3 boxes, page 3 starts at index 6.
        int index = this.Contentbox.Count * (pageid - 1);
        int num = 0;
        List<PK> list = new List<PK>();
        if (this.isshowpk)
        {
            num = this.pklist1.list.Count - this.Contentbox.Count * (pageid - 1);
            // Holds a full page of boxes unless fewer entries remain. With 7 entries and 3 boxes,
            // page 3 leaves 7 - 6 = 1, so GetRange(6, 1).
            num = ((num - this.Contentbox.Count >= 0) ? this.Contentbox.Count : num);
            list = this.pklist1.list.GetRange(index, num);
        }
        else
        {
            num = this.pklist2.list.Count - this.Contentbox.Count * (pageid - 1);
            num = ((num - this.Contentbox.Count >= 0) ? this.Contentbox.Count : num);
            list = this.pklist2.list.GetRange(index, num);
        }
        foreach (GameObject current in this.Contentbox)
        {
            // Resets every box first, so boxes left over from a fuller earlier page do not keep
            // old entries.
            current.GetComponent<PKItem2>().OnLeap(string.Empty, null);
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Each box calls back into Content_Btn_Click with its song id when pressed.
            this.Contentbox[i].GetComponent<PKItem2>().Init(list[i], new Action<string>(this.Content_Btn_Click));
            this.Contentbox[i].SetActive(true);
        }
        for (int i = 0; i < list.Count; i++)
        {
            this.Contentbox[i].GetComponent<PKItem2>().OnLoad(string.Empty, null);
        }
    }

    /// <summary>
    /// Looks up the clicked entry by song id in the active tab's list and stores its id in
    /// PKItem2.chanlengid. Only on the second tab does it go on to open a song. An unknown id stops
    /// it before anything is stored.
    /// </summary>
    public void Content_Btn_Click(string param = "")
    {
        PK pK = this.pklist2.list.Find((PK t) => t.F_SongID.Equals(param));
        if (this.isshowpk)
        {
            pK = this.pklist1.list.Find((PK t) => t.F_SongID.Equals(param));
        }
        if (pK == null)
        {
            return;
        }
        PKItem2.chanlengid = pK.F_Id;
        if (!this.isshowpk && !string.IsNullOrEmpty(param))
        {
            pK = this.pklist2.list.Find((PK t) => t.F_SongID.Equals(param));
            if (pK == null)
            {
                return;
            }
            // Entries already marked F_OK are not opened again.
            if (pK.F_OK)
            {
                return;
            }
            DortedexSonginfo dortedexSonginfo = null;
            // Searches every course category for a song whose id equals the challenge's song id
            // and keeps the first match. Without a match the click does nothing.
            foreach (SongCategory current in CategoryUI.CategoryList)
            {
                DortedexSonginfo dortedexSonginfo2 = current.F_Songlist.Find((DortedexSonginfo t) => t.F_Id.Equals(param));
                if (dortedexSonginfo2 != null)
                {
                    dortedexSonginfo = dortedexSonginfo2;
                    break;
                }
            }
            if (dortedexSonginfo == null)
            {
                return;
            }
            SongStruct songStruct = new SongStruct();
            songStruct.id = dortedexSonginfo.F_Id;
            songStruct.name = dortedexSonginfo.F_Name;
            songStruct.factor = (float)dortedexSonginfo.F_Price;
            songStruct.image = null;
            songStruct.midpath = dortedexSonginfo.F_Midi_Path;
            // The MIDI and example audio are stored locally under the last path segment of their
            // URLs.
            songStruct.midfilename = this.anasyfilename(songStruct.midpath);
            songStruct.Examplemp3path = dortedexSonginfo.F_Audio_Example;
            songStruct.Examplemp3filename = this.anasyfilename(songStruct.Examplemp3path);
            songStruct.pk = this.pklist2.list.Find((PK t) => t.F_SongID.Equals(param));
            // Marks the attached challenge so the following pages can tell it apart from a plain
            // song.
            songStruct.pk.type = true;
            // Goes straight to type selection only when both files are already in the local
            // folder. Otherwise the download page is opened first.
            if (File.Exists(GrobalVariable.FileFolderPath + "//" + songStruct.midfilename) && File.Exists(GrobalVariable.FileFolderPath + "//" + songStruct.Examplemp3filename))
            {
                TTUIPage.ShowPage<TypeSelect_UI>(songStruct);
            }
            else
            {
                TTUIPage.ShowPage<DownLoad_UI>(new Downloadinfo(songStruct, true));
            }
        }
    }

    /// <summary>
    /// Returns the text after the last '/': "a/b/c.mid" gives "c.mid". A path with no slash comes
    /// back whole, because -1 + 1 is 0, and null or empty gives an empty string.
    /// </summary>
    private string anasyfilename(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }
        return path.Substring(path.LastIndexOf("/") + 1);
    }

    /// <summary>
    /// Sends the user's token as the only JSON field of the request.
    /// </summary>
    private void GetSongs(string cid = "")
    {
        JsonData jsonData = new JsonData();
        jsonData["Token"] = GrobalVariable.masteruser.Token;
        this.GetSong(jsonData.ToJson(), cid);
    }

    public void GetSong(string jsonstr, string cid)
    {
        WWWForm wWWForm = new WWWForm();
        // The whole JSON text goes into a single form field with an empty name.
        wWWForm.AddField(string.Empty, jsonstr);
        base.StartCoroutine(this.SendPost_C(InterfaceUrl.GetChallengedList, wWWForm, cid));
    }

    /// <summary>
    /// Waits for the POST and, on a successful reply, replaces both lists. Whether or not it
    /// succeeds, it resets both pages to 1, redraws and closes the waiting page that Init opened.
    /// </summary>
    private IEnumerator SendPost_C(string _url, WWWForm _wform, string cid)
    {
        WWW postData = new WWW(_url, _wform);
        yield return postData;
        if (postData.error == null)
        {
            this.pklist1.list.Clear();
            this.pklist1.page = 0;
            this.pklist2.list.Clear();
            this.pklist2.page = 0;
            List<PK> list = new List<PK>();
            JsonData jsonData = JsonMapper.ToObject(postData.text);
            // Entries are parsed only when code is "200" and message is "Success". Any other reply
            // leaves both lists empty.
            if (jsonData["code"].ToString().Equals("200") && jsonData["message"].ToString().Equals("Success"))
            {
                string json = jsonData["content"].ToJson();
                list = JsonMapper.ToObject<List<PK>>(json);
                if (list != null)
                {
                    foreach (PK current in list)
                    {
                        // Compares the creator's user id with the signed-in user's name to decide
                        // which tab an entry belongs to. type2 records the same choice on the
                        // entry.
                        if (current.F_CreatorUserId.Equals(GrobalVariable.masteruser.UserName))
                        {
                            current.type2 = true;
                            this.pklist1.list.Add(current);
                        }
                        else
                        {
                            current.type2 = false;
                            this.pklist2.list.Add(current);
                        }
                    }
                }
            }
        }
        this.pklist1.page = this.pklist2.page = 1;
        this.Show_Content_By_Page(1);
        TTUIPage.ClosePage<Waitting_UI>();
    }

    private void Update()
    {
        if (this._width != Screen.width || this._height != Screen.height)
        {
            // Keeps the reference height fixed and widens the canvas to the screen's aspect ratio.
            // The scale then maps that width onto the real pixel width, so a screen twice the
            // reference height gets a scale of 2.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            base.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);
            float scale = Screen.width / width;
            this._width = Screen.width;
            this._height = Screen.height;
            base.gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
        // The label shows "0/0" for an empty tab, otherwise the tab's current page over its page
        // count, for example "2/3".
        if (this.isshowpk)
        {
            if (this.pklist1.list.Count == 0)
            {
                this._page = 0;
            }
            else
            {
                this._page = this.pklist1.page;
            }
            this.page.GetComponent<Text>().text = string.Format("{0}/{1}", this._page, this.GetPageCount(this.pklist1.list.Count, this.Contentbox.Count));
        }
        else
        {
            if (this.pklist2.list.Count == 0)
            {
                this._page = 0;
            }
            else
            {
                this._page = this.pklist2.page;
            }
            this.page.GetComponent<Text>().text = string.Format("{0}/{1}", this._page, this.GetPageCount(this.pklist2.list.Count, this.Contentbox.Count));
        }
    }
}
