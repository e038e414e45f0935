/*
 * List entry for one PK record. Init fills its texts, the red score bar, the score marker and the
 * result badge from the record, and a click reports the record's F_SongID to the callback. Every
 * frame, Update compares the record's F_Id with the static chanlengid, so only entries whose F_Id
 * matches show the Selected marker. OnLeap and OnLoad work as they do in PKItem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PKItem2:AnimatorBase
{
    public GameObject Selected;
    public GameObject Name;
    public GameObject Redtxt;
    public GameObject Bluetxt;
    public Image red_obj;
    public Text red_score;
    public Text blue_score;
    public GameObject Score_obj;
    public GameObject resultobj;
    public Text timeobj;

    private Action<string> _action;

    /// <summary>
    /// Shared by every instance, so one value selects entries across the whole list. The empty
    /// default selects only an entry whose F_Id is the empty string.
    /// </summary>
    public static string chanlengid=string.Empty;

    /// <summary>
    /// Needs at least four sprites. Index 0 is used when this side's score is higher, 1 when it is
    /// lower, 2 for a tie, and 3 when F_OK is false.
    /// </summary>
    public Sprite[] SuccessoRfailSprite;

    private PK _pk=new PK();

    public override void OnLeap(string param="",Action<string> action=null)
    {
        StopCoroutine();

                if(this.MoveType.Equals("Scale"))
        {
            this.transform.localScale= VecList[0];
        }
        else if(this.MoveType=="Alpha")
        {
            var temp=this.gameObject.GetComponent<Image>().color;
            temp.a=0;

            this.gameObject.GetComponent<Image>().color=temp;
        }
        else if(this.MoveType=="Sprite")
        {
            this.gameObject.GetComponent<Image>().sprite=SpriteList[0];
        }
        else
        {
            this.transform.localPosition= VecList[0];
        }
    }

    public override void OnLoad(string param="",Action<string> action=null)
    {
        PlayAnimator(action);
    }

	void Awake() {

        // The click sends the F_SongID of the record from the latest Init. Before any Init the
        // callback is null, so clicks do nothing.
        this.gameObject.GetComponent<Button>().onClick.AddListener(()=>{

            if(_action!=null)
            {
            _action(_pk.F_SongID);
            }

         });
    }

    void Start()
    {
    }

    void Update()
    {
        if(_pk.F_Id!=chanlengid)
        {
            Selected.SetActive(false);
        }
        else
        {
            Selected.SetActive(true);
        }
    }

    public void Init(PK pk,Action<string> action=null)
    {
        _action=action;
        _pk=pk;
        Name.GetComponent<Text>().text=pk.Name;
        Redtxt.GetComponent<Text>().text=pk.F_CreatorUserId;
        Bluetxt.GetComponent<Text>().text=pk.ChallengeName;
        red_score.text=pk.F_Score.ToString();
        blue_score.text=pk.F_ChallengedScore.ToString();

        // fill is the creator's share of the total score. For example, 30 and 10 give 30/40 =
        // 0.75. A total of 0 falls back to 0.5, an even split.
        var sum=pk.F_ChallengedScore+pk.F_Score;
        float fill=pk.F_Score*1.0f/sum;

        timeobj.text=pk.F_CreatorTime.ToString("yyyy年MM月dd日 HH:mm:ss");

        if(sum==0)
        {
            fill=0.5f;
        }
        else
        {
            fill=pk.F_Score*1.0f/sum;
        }

        // When type2 is true, the comparison is made from F_Score's side; when it is false, from
        // F_ChallengedScore's side. An unfinished match always shows sprite 3.
        if(pk.F_OK)
        {
            if(pk.type2)
            {
                if(pk.F_Score>pk.F_ChallengedScore)
                {
                    resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[0];
                }
                else if(pk.F_Score==pk.F_ChallengedScore)
                {
                   resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[2];
                }
                else
                {
                    resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[1];
                }
            }
            else
            {
                if(pk.F_ChallengedScore>pk.F_Score)
                {
                    resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[0];
                }
                else if(pk.F_ChallengedScore==pk.F_Score)
                {
                   resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[2];
                }
                else
                {
                    resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[1];
                }
            }
        }
        else
        {
            resultobj.GetComponent<Image>().sprite=SuccessoRfailSprite[3];
        }


        red_obj.GetComponent<Image>().fillAmount=fill;

        // Moves the score marker to the fill point along the bar's width while keeping its y. For
        // example, 0.75 on a bar 400 wide puts it at x = 300.
        Score_obj.transform.localPosition=new Vector3(fill*red_obj.GetComponent<RectTransform>().rect.width,
                                                      Score_obj.transform.localPosition.y,
                                                      0);

    }
}
