/*
 * One study step as sent by the server; Study_Level1 and Study_Level2 fill lists of it through
 * LitJson, which matches keys to these property names, and locate a step by F_SortCode.
 */
using LitJson;
public class StudyContentinfo
{

    public StudyContentinfo()
    {

    }
    public string F_Id { get; set; }
    public string F_SongId { get; set; }
    public string F_FullName { get; set; }
    public string F_Price { get; set; }
    public string F_Useed_Count { get; set; }
    public string F_Midi_Path { get; set; }
    public string F_Audio_Accompany { get; set; }
    public string F_Audio_Example { get; set; }
    public string F_Audition { get; set; }
    public int F_SortCode { get; set; }
    public string F_Description { get; set; }


    /// <summary>
    /// Builds a LitJson object whose keys match the property names, so the result maps back onto
    /// this type; F_SortCode goes in as a number and the rest as strings.
    /// </summary>
    public JsonData ToJason()
    {
        JsonData studyContentdata = new JsonData();
        studyContentdata["F_Id"] = F_Id;
        studyContentdata["F_SongId"] = F_SongId;
        studyContentdata["F_FullName"] = F_FullName;
        studyContentdata["F_Price"] = F_Price;
        studyContentdata["F_Useed_Count"] = F_Useed_Count;
        studyContentdata["F_Midi_Path"] = F_Midi_Path;
        studyContentdata["F_Audio_Accompany"] = F_Audio_Accompany;
        studyContentdata["F_Audio_Example"] = F_Audio_Example;
        studyContentdata["F_Audition"] = F_Audition;
        studyContentdata["F_SortCode"] = F_SortCode;
        studyContentdata["F_Description"] = F_Description;

        return studyContentdata;
    }
}
