/*
 * Matchmaking panel. Init resets the visuals, then after half a second it plays the VS and gq
 * animations and posts the user's token to GetChallenged. A reply that names an opponent fills pk
 * and plays the start button's animation. Pressing start dispatches pk as an OnPK event and closes
 * PK_UI. LateUpdate rescales the panel whenever the screen size changes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;
using TinyTeam.UI;
using Object = UnityEngine.Object;

public class PKUI : MonoBehaviour {
    public GameObject VS;
    public GameObject gq;
    public GameObject hutou;
    public GameObject wenhao;
    public GameObject start;

    public Text Name;
    public Text ChallengeName;

    /// <summary>
    /// Last screen size LateUpdate saw. Starting at 0 forces a rescale on the first frame.
    /// </summary>
    private int _width = 0;

    private int _height = 0;

    private string songid=string.Empty;

    /// <summary>
    /// A single object that lives as long as this component. SendPost fills it when a match
    /// arrives, and the start button dispatches it.
    /// </summary>
    private PK pk=new PK();

    void Awake()
    {
        start.GetComponent<Button>().onClick.AddListener(()=>{

            EventDispatcher.global.Dispatch("OnPK",pk);

            TTUIPage.ClosePage<PK_UI>();

        });
    }

    // Use this for initialization
    void Start ()
    {
        Camera.main.orthographic=true;
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    void LateUpdate()
    {
        //检查是否需要变化缩放
        if (_width != Screen.width || _height != Screen.height)
        {
            //计算新的缩放比例值
            float _width_temp = GrobalVariable._Screen_Hight * Screen.width / Screen.height;

            //根据高度等比例的缩放
            this.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_width_temp, GrobalVariable._Screen_Hight);

            // Maps the design width back to pixels. For example, a design height of 720 on a
            // 1920x1080 screen gives a width of 720*1920/1080 = 1280 and a scale of 1920/1280 =
            // 1.5.
            float _scale = Screen.width / _width_temp;

            _width = Screen.width;
            _height = Screen.height;

            this.gameObject.GetComponent<RectTransform>().localScale = new Vector3(_scale, _scale, _scale);
        }
    }

    public void Init(string _songid)
    {
        // Restores the waiting state on every showing: wenhao is shown, the start button is
        // snapped back by OnLeap, and VS is scaled to zero so its animation starts from nothing.
        wenhao.SetActive(true);
        

        start.GetComponent<PKItem>().OnLeap();

        VS.SetActive(true);

        Name.text=GrobalVariable.masteruser.UserName;
        ChallengeName.text="挑战用户匹配中......";

        // Kept until a match arrives, when it is copied into pk.F_SongID.
        songid=_songid;
		
        VS.transform.localScale=new Vector3(0,0,0);
        
        Delay();
        
    }
    
    public void Delay()
    {
        StartCoroutine(DelayI());
    }
    
    IEnumerator DelayI()
    {
        
       
        // The animations start and the request is sent only after this wait.
        yield return new WaitForSeconds(0.5f);
        
         VS.GetComponent<PKItem>().OnLoad();
         gq.GetComponent<PKItem>().OnLoad();

        Challenged();
    }

    private void Challenged()
    {

        JsonData json = new JsonData();

        json["Token"] = GrobalVariable.masteruser.Token;

        GetChallenged(json.ToJson());
    }

    public void GetChallenged(string jsonstr)
    {
        WWWForm _wform=new WWWForm();

        // The whole JSON string goes into one form field with an empty name.
        _wform.AddField("",jsonstr);
        StartCoroutine(SendPost(InterfaceUrl.GetChallenged,_wform));

    }

    IEnumerator SendPost(string _url,WWWForm _wform)
    {
        WWW postData=new WWW(_url,_wform);
        yield return postData;

        // A network error or another code leaves the failure shown; only a match replaces it.
        ChallengeName.text="挑战用户匹配失败！！";
        if(postData.error==null)
        {
            JsonData huifu=JsonMapper.ToObject(postData.text);
            // Content is read only when the code is 200. It is either NoData or an id and a name
            // joined by '&'. For example, "7&abc" gives F_Challenged "7" and ChallengeName "abc".
            if(huifu["code"].ToString().Equals("200"))
            {

                string Info=huifu["content"].ToString();

                if(Info.Equals("NoData"))
                {
                    ChallengeName.text="挑战用户匹配失败！！";
                    
                }
		else
		{
                    // F_OK false marks the match as not yet played, which PKItem2 shows with
                    // sprite 3.
                    pk.Token=GrobalVariable.masteruser.Token;
                    pk.Name=GrobalVariable.masteruser.UserName;
                    pk.F_OK=false;
                    pk.F_Challenged=Info.Split('&')[0];
                    pk.ChallengeName=Info.Split('&')[1];
                    pk.F_SongID=songid;

                    ChallengeName.text=pk.ChallengeName;

                    wenhao.SetActive(false);

                    // The start button's animation plays only here, after a match. OnLeap in Init
                    // reset it.
                    start.GetComponent<PKItem>().OnLoad();

                    VS.SetActive(true);
                }
            }
        }

    }
}
