/*
 * Rotates the new-song hint. Every five seconds it hides all children of WindowBg and shows the
 * next page of GrobalVariable.newsongList, one song per child, each with an icon chosen by list
 * position and the song's name. newindex counts pages and wraps to zero after the last one.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏界面右下角提示新歌
/// </summary>
public class NewSongs : MonoBehaviour {

    private int newindex = 0;
    private Transform newsongtransform;
    private GameObject[] NewSongobjs = new GameObject[5];
    private float _time=0;
	
	// Update is called once per frame
	void Update () {
        _time += Time.deltaTime;
        if (_time >= 5)
        {
            NewSongFunction();
            _time = 0;
        }
	}
    public void NewSongFunction()
    {
        newsongtransform = this.transform.Find("WindowBg");
        for (int i = 0; i < newsongtransform.childCount; i++)
        {
            NewSongobjs[i] = newsongtransform.GetChild(i).gameObject;
            if (NewSongobjs[i].activeSelf)
            {
                NewSongobjs[i].SetActive(false);
            }
        }
        // A full page is shown when the list reaches the end of this page; otherwise only the
        // remaining songs are shown and the other children stay hidden. For example, with 7 songs
        // and 5 children, page 0 shows songs 0 to 4 and page 1 shows songs 5 and 6 in the first
        // two slots.
        if (GrobalVariable.newsongList.Count >= (newindex * newsongtransform.childCount) )
        {
            if (GrobalVariable.newsongList.Count >= ((newindex+1) * newsongtransform.childCount))
            {
                for (int i = (newindex * newsongtransform.childCount); i < ((newindex + 1) * newsongtransform.childCount); i++)
                {
                    // i % childCount maps a song index to its slot on the page. Sprite i+1 is
                    // loaded and the icon is sized to that sprite's pixel rect, so icons follow
                    // list position.
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.newsongList[i].name;
                    NewSongobjs[i % newsongtransform.childCount].SetActive(true);
                }
            }
            else {
                for (int i = newindex * newsongtransform.childCount; i <  GrobalVariable.newsongList.Count; i++)
                {
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, NewSongobjs[i % newsongtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);
                    NewSongobjs[i % newsongtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.newsongList[i].name;
                    NewSongobjs[i % newsongtransform.childCount].SetActive(true);
                }
            }
        }
        newindex++;
        // Wraps once newindex reaches the page count, taken as a fraction: 7/5 = 1.4, so after
        // page 1 newindex becomes 2 and resets to 0. With an empty list it resets immediately.
        if (newindex >= GrobalVariable.newsongList.Count*1.0f / newsongtransform.childCount)
        {
            newindex = 0;
        }
    }
}
