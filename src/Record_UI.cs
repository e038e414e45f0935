/*
 * Builds a popup page that asks for study records each time it opens and can reload its record
 * list. Refresh calls PostRecord, which passes a token request and this page to a Record component
 * on the same object. CallScrollRectUpdateData sizes the loop scroll list from the global record
 * collection.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Record_UI: TTUIPage
{
    #region 函数
    static UnityAction lx;
    static UnityAction ly;

    public Record_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Record_UI";    // prefab相对于resources的路径
    }

    // 在这里找脚本组件 ( UI初始化的时候调用 只会调用一次)
    public override void Awake(GameObject go)
    {
        transform.Find("LastBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
        });
        transform.Find("NextBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
        });
        transform.Find("ChoseBtn").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            // The ChoseBtn button closes the popup.
            this.Hide(); 
        });
    }

    void PostRecord()
    {
        // The request carries only the master user's token, under the "Token" key.
        string json = Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token);
        gameObject.GetComponent<Record>().SendMessages(json, this);
    }

    public void CallScrollRectUpdateData()
    {
        transform.Find("Practice/RecordListScrollRect").GetComponent<LoopVerticalScrollRect>().ClearCells();
        // The list length is taken from GrobalVariable.studyRecordJson, so that collection must be
        // filled before this runs.
        transform.Find("Practice/RecordListScrollRect").GetComponent<LoopVerticalScrollRect>().totalCount = GrobalVariable.studyRecordJson.Count;
        transform.Find("Practice/RecordListScrollRect").GetComponent<LoopVerticalScrollRect>().RefreshCells();
    }


    #endregion

    /// <summary>
    /// 界面每次打开时刷新
    /// </summary>
    public override void Refresh()
    {
        // A new request goes out on every open.
        PostRecord();
    }
}
