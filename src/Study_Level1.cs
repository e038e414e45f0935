/*
 * Study level screen with five step buttons. Start asks the server for the content of course fid,
 * and the Content callback stores the steps and labels the buttons by sort codes 1 to 5. A click
 * plays a sound and has the button's SingleDownLoad fetch that step's files, reporting to the
 * matching bar_step method, which fills the button's Bar image and opens Movie_UI with the step's
 * data on 9999.
 */
using System.Collections.Generic;
using UnityEngine;
using TinyTeam.UI;
using LitJson;
using UnityEngine.UI;
public class Study_Level1 : StudyLevelBase {
    /// <summary>
    /// Each step button needs a child "Text" for its label, a child "Bar" Image for progress and a
    /// SingleDownLoad component on the same object.
    /// </summary>
    public Button step1;
    public Button step2;
    public Button step3;
    public Button step4;
    public Button step5;
    


    /// <summary>
    /// Course id sent as Cid; it must be set before Start runs.
    /// </summary>
    public string fid = string.Empty;
    /// <summary>
    /// Empty until the server replies, so a click before then finds no step and passes an empty
    /// path string.
    /// </summary>
    public List<StudyContentinfo> Content_List = new List<StudyContentinfo>();
    public Study_Level1() { }

    void Awake()
    {

        step1.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            step1.GetComponent<SingleDownLoad>().StarttoDownLoad( getfilepath(1), bar_step1);
        });
        step2.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            step2.GetComponent<SingleDownLoad>().StarttoDownLoad( getfilepath(2), bar_step2);

        });
        step3.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            step3.GetComponent<SingleDownLoad>().StarttoDownLoad(getfilepath(3), bar_step3);

        });
        step4.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            step4.GetComponent<SingleDownLoad>().StarttoDownLoad(getfilepath(4), bar_step4);

        });
        step5.GetComponent<Button>().onClick.AddListener(delegate ()
        {

            AudioManager.Instance.Play("click2", string.Empty, false, string.Empty, null, null);
            step5.GetComponent<SingleDownLoad>().StarttoDownLoad(getfilepath(5), bar_step5);

        });
    }
    private void Start()
    {
        GetContent(fid, Content);
    }
    /// <summary>
    /// Shows step 1's download progress as a fill amount from 0 to 1, clearing the bar once it
    /// reaches 1. A value of 9999 also passes that check, so the bar is cleared before Movie_UI
    /// opens with step 1's data, which is null if no step has sort code 1.
    /// </summary>
    private void bar_step1(float param=0)
    {
        step1.transform.Find("Bar").GetComponent<Image>().fillAmount = param;
        if(param>=1f)
        {
            step1.transform.Find("Bar").GetComponent<Image>().fillAmount = 0f;
        }
        if(param==9999f)
        {
            TTUIPage.ShowPage<Movie_UI>(GetStep(1));
        }

    }
    /// <summary>
    /// Same handling as bar_step1 for step 2's button and data.
    /// </summary>
    private void bar_step2(float param = 0)
    {
        step2.transform.Find("Bar").GetComponent<Image>().fillAmount = param;
        if (param >= 1f)
        {
            step2.transform.Find("Bar").GetComponent<Image>().fillAmount = 0f;
        }
        if (param == 9999f)
        {
            TTUIPage.ShowPage<Movie_UI>(GetStep(2));

        }

    }
    private void bar_step3(float param = 0)
    {
        step3.transform.Find("Bar").GetComponent<Image>().fillAmount = param;
        if (param >= 1f)
        {
            step3.transform.Find("Bar").GetComponent<Image>().fillAmount = 0f;
        }
        if (param == 9999f)
        {
            TTUIPage.ShowPage<Movie_UI>(GetStep(3));

        }

    }
    private void bar_step4(float param = 0)
    {
        step4.transform.Find("Bar").GetComponent<Image>().fillAmount = param;
        if (param >= 1f)
        {
            step4.transform.Find("Bar").GetComponent<Image>().fillAmount = 0f;
        }
        if (param == 9999f)
        {
            TTUIPage.ShowPage<Movie_UI>(GetStep(4));

        }

    }
    private void bar_step5(float param = 0)
    {
        step5.transform.Find("Bar").GetComponent<Image>().fillAmount = param;
        if (param >= 1f)
        {
            step5.transform.Find("Bar").GetComponent<Image>().fillAmount = 0f;
        }
        if (param == 9999f)
        {
            TTUIPage.ShowPage<Movie_UI>(GetStep(5));
        }
    }
    void Update()
    {
        
    }
    /// <summary>
    /// Replaces Content_List with the parsed reply, then sets each button label to the full name of
    /// the step with the matching sort code, or empty text if there is none.
    /// </summary>
    private void Content(string content)
    {
        Content_List = JsonMapper.ToObject<List<StudyContentinfo>>(content);
        step1.transform.Find("Text").GetComponent<Text>().text = getvalue(1);
        step2.transform.Find("Text").GetComponent<Text>().text = getvalue(2);
        step3.transform.Find("Text").GetComponent<Text>().text = getvalue(3);
        step4.transform.Find("Text").GetComponent<Text>().text = getvalue(4);
        step5.transform.Find("Text").GetComponent<Text>().text = getvalue(5);


    }
    private string getvalue(int sort=0)
    {
        // List.Find returns the first match, so with duplicate sort codes the earlier entry wins.
        StudyContentinfo StudyData = Content_List.Find(t => t.F_SortCode == sort);
        if(StudyData==null)
        {
            return string.Empty;
        }
        else
        {
            return StudyData.F_FullName;
        }
    }
    private string getfilepath(int sort = 0)
    {
        StudyContentinfo StudyData = Content_List.Find(t => t.F_SortCode == sort);
        if (StudyData == null)
        {
            return string.Empty;
        }
        else
        {
            // Joins MIDI path, example audio and description with '|'; "a.mid", "b.mp3" and
            // "intro" give "a.mid|b.mp3|intro", and a null field adds nothing between its
            // separators.
            return StudyData.F_Midi_Path+"|"+ StudyData.F_Audio_Example+"|"+ StudyData.F_Description;
        }
    }
    /// <summary>
    /// Returns the step with this sort code, or null when none matches.
    /// </summary>
    private StudyContentinfo GetStep(int sort = 0)
    {
        StudyContentinfo StudyData = Content_List.Find(t => t.F_SortCode == sort);
        if (StudyData == null)
        {
            return null;
        }
        else
        {
            return StudyData;
        }
    }
}
