/*
 * Second study level screen: like Study_Level1 it fetches course fid's content on Start and labels
 * five step buttons by sort codes 1 to 5, but it attaches no click or download handling.
 */
using System.Collections.Generic;
using UnityEngine;
using TinyTeam;
using LitJson;
using UnityEngine.UI;
public class Study_Level2 : StudyLevelBase
{
    public Button step1;
    public Button step2;
    public Button step3;
    public Button step4;
    public Button step5;
 

    public string fid = string.Empty;
    public List<StudyContentinfo> Content_List = new List<StudyContentinfo>();
    public Study_Level2() { }

    private void Start()
    {
        GetContent(fid, Content);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Content(string content)
    {
        Content_List = JsonMapper.ToObject<List<StudyContentinfo>>(content);
        // Logs the first step's name only when the parsed list has entries.
        if (Content_List != null && Content_List.Count > 0)
        {
            Debug.Log(Content_List[0].F_FullName);
        }
        step1.transform.Find("Text").GetComponent<Text>().text = getvalue(1);
        step2.transform.Find("Text").GetComponent<Text>().text = getvalue(2);
        step3.transform.Find("Text").GetComponent<Text>().text = getvalue(3);
        step4.transform.Find("Text").GetComponent<Text>().text = getvalue(4);
        step5.transform.Find("Text").GetComponent<Text>().text = getvalue(5);

    }
    /// <summary>
    /// Returns the full name of the first step with this sort code, or an empty string if none
    /// matches.
    /// </summary>
    private string getvalue(int sort = 0)
    {
        StudyContentinfo StudyData = Content_List.Find(t => t.F_SortCode == sort);
        if (StudyData == null)
        {
            return string.Empty;
        }
        else
        {
            return StudyData.F_FullName;
        }
    }
}
