/*
 * Homework popup page: each Refresh posts the user's token through the MyHomeWork component on the
 * same object, and PostRecordType sends one request per homework song, passing the song's index.
 * CallScrollRectUpdateData resizes the looping list to the song count, and song-type events pass
 * only "HomeWork" messages on to CheckFileIsBeing.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public partial class MyHomeWork_UI : TTUIPage {
    public MyHomeWork_UI():base(UIType.PopUp, UIMode.DoNothing, UICollider.None){
        uiPath = "UIPrefab/MyHomeWork_UI";
    }

    public override void Awake(GameObject go) {
        // Every SongTypeEvent raised after Awake reaches SongTypeListener.
        Delegates.SongTypeEvent += SongTypeListener;

        transform.Find("LastBtn").GetComponent<Button>().onClick.AddListener(()=> {
            
        });

        transform.Find("NextBtn").GetComponent<Button>().onClick.AddListener(() => {
            
        });

        transform.Find("ChoseBtn").GetComponent<Button>().onClick.AddListener(() => {
            // Choosing closes the popup without sending anything.
            Hide();
        });
    }
    //POST一遍家庭作业
    private void PostRecord() {
        string msg = Messages.RequestMsg2("Token", GrobalVariable.masteruser.Token);
        gameObject.GetComponent<MyHomeWork>().SendMessages(msg, this);
    }
    public void PostRecordType() {
        // Nothing is sent while the collection is empty.
        if (GrobalVariable.ObjHomeWorkSongs.Count>0) {
            for (int i = 0; i < GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs.Count; i++)
            {
                string msg = Messages.RequestMsg3("Token", GrobalVariable.masteruser.Token, "HomeWorkId", GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs[i].F_Id);
                // The index i goes with each request so its reply can be tied to HomeWorkSongs[i].
                gameObject.GetComponent<MyHomeWork>().SendTypeMessages(msg, this, i);
            }
        }
        
    }

    private void SongTypeListener(string message, DownLoadData _downloaddata)
    {
        if (message == "HomeWork")
        {
            CheckFileIsBeing(message,_downloaddata);
        }
    }

    public void CallScrollRectUpdateData()
    {
        // Clearing, then setting totalCount, then refreshing rebuilds the cells for the new song
        // count.
        transform.Find("MyHomeWork/HomeWorkListScrollRect").GetComponent<LoopVerticalScrollRect>().ClearCells();
        transform.Find("MyHomeWork/HomeWorkListScrollRect").GetComponent<LoopVerticalScrollRect>().totalCount = GrobalVariable.ObjHomeWorkSongs[string.Empty].HomeWorkSongs.Count;
        transform.Find("MyHomeWork/HomeWorkListScrollRect").GetComponent<LoopVerticalScrollRect>().RefreshCells();

    }
    public override void Refresh() {
        // The homework record is posted again on every refresh.
        PostRecord();
    }
}
