/*
 * Cycles a leaderboard through pages every three seconds, showing one of three global ranking
 * lists in a fixed set of row objects. Start finds the row container and shows the first page.
 * Update counts time and calls UpdateRanking, which hides every row, fills one row for each entry
 * of the current page and then advances RankIndex, wrapping to the first page after the last. The
 * page size is the container's child count, and an entry's row is its list position modulo that
 * count. RankTypeIndex picks the list, and RankIndex carries the page from one call to the next.
 */
using UnityEngine;
using UnityEngine.UI;
public class Ranking : MonoBehaviour {
    /// <summary>
    /// Parent of the row objects; its childCount is the page size n used in every calculation in
    /// UpdateRanking.
    /// </summary>
    Transform Rankingtransform;
    /// <summary>
    /// Row cache with five slots, refilled from the container's children at the start of every
    /// UpdateRanking so that slot i is child i.
    /// </summary>
    GameObject[] RankingObj = new GameObject[5];

    /// <summary>
    /// List chooser that Update passes on each tick: 1 reads integraList, 2 SongRankList, 3
    /// TimeRankList, and any other value falls back to integraList.
    /// </summary>
    public int RankTypeIndex = 1;
    /// <summary>
    /// Zero-based page for the next UpdateRanking call. It is shared by all three lists, so
    /// changing RankTypeIndex keeps the current page number, and that page may lie past the end of
    /// the new list.
    /// </summary>
    public int RankIndex = 0;
    /// <summary>
    /// Seconds since the last page change, compared against 3 in Update.
    /// </summary>
    public float Ranktime = 0;
    // Use this for initialization
    void Start()
    {
        // A child named RankingObj must exist here, because the call below reads its childCount
        // straight away.
        Rankingtransform = transform.Find("RankingObj");
        // Drawing at once shows page 0 without waiting for the first three-second tick, and it
        // already moves RankIndex on to the second page.
        UpdateRanking(RankTypeIndex);
    }

    // Update is called once per frame
    void Update()
    {
        Ranktime += Time.deltaTime;
        if (Ranktime > 3)
        {
            // Resetting to 0 rather than subtracting 3 drops the leftover fraction, so each page
            // stays on screen slightly longer than three seconds.
            Ranktime = 0;
            // Update always passes RankTypeIndex. A direct call with another index shows one page
            // of that list, but the next tick returns to RankTypeIndex unless that field is
            // changed as well.
            UpdateRanking(RankTypeIndex);
        }
    }

    /// <summary>
    /// Renders page RankIndex of the chosen list, then advances RankIndex. With page size n, a full
    /// page shows positions RankIndex*n to RankIndex*n+n-1, and a short last page shows positions
    /// up to Count-1. If the page would start past the end of the list, nothing is drawn and
    /// RankIndex wraps to 0.
    /// </summary>
    public void UpdateRanking(int index)
    {
        // Every row is hidden first so that rows a short page does not reach do not keep the
        // previous page's data on screen.
        for (int i = 0; i < Rankingtransform.childCount; i++)
        {
            // Re-read on every call, so slot order follows the container's current child order.
            RankingObj[i] = Rankingtransform.GetChild(i).gameObject;
            if (RankingObj[i].activeSelf)
            {
                RankingObj[i].SetActive(false);
            }
        }
        switch (index)
        {
            // Each list is drawn in three steps: the page start must lie within Count; a full page
            // is drawn if Count reaches the next page's start; otherwise only the remainder is
            // drawn.
            case 1://导学达人
               
                // Fails only when RankIndex points beyond the list, for example after the list
                // shrank or RankTypeIndex changed. In that case every row stays hidden for this
                // tick.
                if (GrobalVariable.integraList.Count >= RankIndex * Rankingtransform.childCount)
                {
                    // With n = 5 and Count = 12, pages 0 and 1 pass this check, and page 2 (12 <
                    // 15) goes to the short-page loop below.
                    if (GrobalVariable.integraList.Count >= (RankIndex + 1) * Rankingtransform.childCount)
                    {
                      
                        // i is the position in the whole list, and the row slot is i % n, so
                        // positions 5 to 9 on page 1 land in slots 0 to 4.
                        for (int i = RankIndex * Rankingtransform.childCount; i < (RankIndex+1)*Rankingtransform.childCount; i++)
                        {
                           
                            // The test uses the list position, not the slot. The badge background
                            // appears only for positions 0 to 2, so only the first page shows it.
                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            // The rank sprite is chosen by the one-based rank, so position 7 loads
                            // the sprite named 8. The folder needs a sprite for every rank that
                            // can be shown, and all three lists use the same folder.
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            // Sizes the Image to the sprite's pixel rect so that each rank sprite
                            // draws at its own native size.
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.integraList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.integraList[i].songcount.ToString();
                            // f2 formats with two decimals, so 3.456 is shown as 3.46.
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.integraList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.integraList[i].score.ToString();
                            // The row is made visible only after all of its fields have been
                            // written.
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);
                            

                        }

                    }
                    else {
                        // Short last page: with Count 12 and n 5, page 2 fills positions 10 and 11
                        // into slots 0 and 1, while slots 2 to 4 stay hidden from the loop at the
                        // top.
                        for (int i = RankIndex * Rankingtransform.childCount; i < GrobalVariable.integraList.Count ; i++)
                        {

                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.integraList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.integraList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.integraList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.integraList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }
                    }
                }
                // Advancing after drawing means RankIndex always names the page for the next call.
                RankIndex++;
                // Float division counts a partial last page. Count 12 with n 5 gives 2.4, so
                // RankIndex values 1 and 2 are kept and 3 wraps to 0. Count 10 gives 2, so index 2
                // wraps and no empty page appears. An empty list gives 0, so RankIndex goes back
                // to 0 straight away.
                if (RankIndex >= GrobalVariable.integraList.Count*1f / Rankingtransform.childCount)
                {
                    RankIndex = 0;
                }
                break;
            // Same paging as case 1, but rows read SongRankList, including the same rank sprite
            // folder and the same top-three badge rule.
            case 2://听歌达人
                if (GrobalVariable.SongRankList.Count >= RankIndex * Rankingtransform.childCount)
                {
                    if (GrobalVariable.SongRankList.Count >= (RankIndex + 1) * Rankingtransform.childCount)
                    {


                        for (int i = RankIndex * Rankingtransform.childCount; i < (RankIndex + 1) * Rankingtransform.childCount; i++)
                        {
                          
                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.SongRankList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.SongRankList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.SongRankList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.SongRankList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }

                    }
                    else
                    {
                        // Remainder of the last SongRankList page. Rows past Count - 1 stay hidden
                        // from the first loop.
                        for (int i = RankIndex * Rankingtransform.childCount; i < GrobalVariable.SongRankList.Count; i++)
                        {

                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.SongRankList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.SongRankList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.SongRankList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.SongRankList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }
                    }
                }
                RankIndex++;
                // Wraps on SongRankList's own length, although the page counter is shared with the
                // other lists.
                if (RankIndex >= GrobalVariable.SongRankList.Count * 1f / Rankingtransform.childCount)
                {
                    RankIndex = 0;
                }
                break;
            // Same paging again, this time over TimeRankList.
            case 3://在线达人
                if (GrobalVariable.TimeRankList.Count >= RankIndex * Rankingtransform.childCount)
                {
                    if (GrobalVariable.TimeRankList.Count >= (RankIndex + 1) * Rankingtransform.childCount)
                    {


                        for (int i = RankIndex * Rankingtransform.childCount; i < (RankIndex + 1) * Rankingtransform.childCount; i++)
                        {

                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }

                    }
                    else
                    {
                        // Remainder of the last TimeRankList page, filled into the lowest slots.
                        for (int i = RankIndex * Rankingtransform.childCount; i < GrobalVariable.TimeRankList.Count; i++)
                        {

                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.TimeRankList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }
                    }
                }
                RankIndex++;
                // Wraps on TimeRankList's length. Count 3 with n 5 gives 0.6, so the board always
                // stays on page 0.
                if (RankIndex >= GrobalVariable.TimeRankList.Count * 1f / Rankingtransform.childCount)
                {
                    RankIndex = 0;
                }
                break;
            // Any other index reads integraList with exactly the paging of case 1.
            default:
                if (GrobalVariable.integraList.Count >= RankIndex * Rankingtransform.childCount)
                {
                    if (GrobalVariable.integraList.Count >= (RankIndex + 1) * Rankingtransform.childCount)
                    {

                        for (int i = RankIndex * Rankingtransform.childCount; i < (RankIndex + 1) * Rankingtransform.childCount; i++)
                        {
                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                         }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.integraList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.integraList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.integraList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.integraList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }

                    }
                    else
                    {
                        for (int i = RankIndex * Rankingtransform.childCount; i < GrobalVariable.integraList.Count; i++)
                        {
                            if (i > 2)
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(false);
                            }
                            else
                            {
                                RankingObj[i % Rankingtransform.childCount].transform.Find("Icnbg").gameObject.SetActive(true);
                            }
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/FontImg/1/" + (i + 1).ToString());
                            RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().rectTransform.sizeDelta = new Vector2(RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.width, RankingObj[i % Rankingtransform.childCount].transform.Find("Icn").GetComponent<Image>().sprite.rect.height);

                            RankingObj[i % Rankingtransform.childCount].transform.Find("name").GetComponent<Text>().text = GrobalVariable.integraList[i].realname;
                            RankingObj[i % Rankingtransform.childCount].transform.Find("songcount").GetComponent<Text>().text = GrobalVariable.integraList[i].songcount.ToString();
                            RankingObj[i % Rankingtransform.childCount].transform.Find("timelengh").GetComponent<Text>().text = GrobalVariable.integraList[i].totleonlinetime.ToString("f2");
                            RankingObj[i % Rankingtransform.childCount].transform.Find("score").GetComponent<Text>().text = GrobalVariable.integraList[i].score.ToString();
                            RankingObj[i % Rankingtransform.childCount].SetActive(true);


                        }
                    }
                }
                RankIndex++;
                // Same float wrap as case 1, computed on integraList.
                if (RankIndex >= GrobalVariable.integraList.Count * 1f / Rankingtransform.childCount)
                {
                    RankIndex = 0;
                }
                break;
        }
    }

}
