using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One song box of the course-level page: its name, and the play, challenge and favourite buttons
/// that report the song id. The "Selected" marker shows while the box's song is the selected one.
/// OnLeap hides the box until the next Init.
/// </summary>
public class ContentItem : PKItem
{
    private Action<bool, string> _play;
    private Action<string> _pk;
    private Action<string> _fav;
    private string _songid = string.Empty;

    void Awake()
    {
        transform.Find("PlayBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (_play != null)
            {
                _play(true, _songid);
            }
        });
        transform.Find("PKBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (_pk != null)
            {
                _pk(_songid);
            }
        });
        transform.Find("SCBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (_fav != null)
            {
                _fav(_songid);
            }
        });
    }

    public void Init(Action<bool, string> play, Action<string> pk, Action<string> fav, SongStruct song, string songid)
    {
        _play = play;
        _pk = pk;
        _fav = fav;
        _songid = songid;
        transform.Find("Name").GetComponent<Text>().text = song.name;
    }

    public void IsSelectItem(string id)
    {
        transform.Find("Selected").gameObject.SetActive(id == _songid);
    }

    public override void OnLeap(string param = "", Action<string> action = null)
    {
        base.OnLeap(param, action);
        gameObject.SetActive(false);
    }
}
