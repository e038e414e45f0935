/*
 * Fills one scroll cell from entry idx of the global study records, writing its time, song name,
 * category and score texts. An index at or past the list's end leaves the cell unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class RecordButton : MonoBehaviour {

  private	 void ScrollCellIndex(int idx)
    {
        if (idx >= GrobalVariable.studyRecordJson.Count)
        {
            return;
        }
        transform.Find("Time").GetComponent<Text>().text = GrobalVariable.studyRecordJson[idx].F_CreatorTime;
        transform.Find("SongName").GetComponent<Text>().text =GrobalVariable.studyRecordJson[idx].Name;
      
        transform.Find("Category").GetComponent<Text>().text = GrobalVariable.studyRecordJson[idx].CName;
        transform.Find("Scores").GetComponent<Text>().text =GrobalVariable.studyRecordJson[idx].Score;
     
    }
}
