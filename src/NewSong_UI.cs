/*
 * Pop-up page listing new songs. Opening it redraws the NewSongs component from the shared
 * GrobalVariable.newsongList, then fetches the newest list from the server and redraws again once
 * it arrives.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TinyTeam.UI;
public class NewSong_UI : TTUIPage
{
    public NewSong_UI()
        : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/NewSong_UI";
    }

    public override void Awake(UnityEngine.GameObject go)
    {
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
        // Draws the list already held first, so the page has content while the request runs; the
        // coroutine is hosted by the NewSongs component.
        gameObject.GetComponent<NewSongs>().NewSongFunction();
        gameObject.GetComponent<NewSongs>().StartCoroutine(LoadNewSongs());
    }

    /// <summary>
    /// Reads the server's newest songs into newsongList and shows them.
    /// </summary>
    private IEnumerator LoadNewSongs()
    {
        WWW getData = new WWW(InterfaceUrl.NewSongsPath);
        yield return getData;
        if (getData.error == null)
        {
            // Only the response's "content" array is mapped; on a request error the old list stays
            // and no second redraw happens.
            GrobalVariable.newsongList = JsonMapper.ToObject<List<NewSongItem>>(JsonMapper.ToObject(getData.text)["content"].ToJson());
            gameObject.GetComponent<NewSongs>().NewSongFunction();
        }
    }
}
