/*
 * Plain record for one PK match between a creator and a challenged user, holding both scores and a
 * finished flag, which ToJason turns into a LitJson object.
 */
using UnityEngine;
using LitJson;

public class PK
{
    public string Token {get;set;}
    public string F_Id { get; set; }
    public string F_CreatorUserId { get; set; }
    public string Name { get; set; }
    public string F_SongID { get; set; }
    public string F_Challenged { get; set; }
    public string ChallengeName { get; set; }
    public int F_Score { get; set; }
    public int F_ChallengedScore { get; set; }
    public bool F_OK { get; set; }
    public System.DateTime F_CreatorTime { get; set; }
    public JsonData ToJason()
    {
        // F_CreatorTime and the two public bool fields are left out, so the JSON carries only the
        // other ten properties.
        JsonData dta = new JsonData() { 
            ["Token"] = Token,
            ["F_Id"] = F_Id,
            ["Name"] = Name,
			["F_SongID"] = F_SongID,
            ["F_CreatorUserId"] = F_CreatorUserId,
            ["F_Challenged"] = F_Challenged,
            ["ChallengeName"] = ChallengeName,
            ["F_Score"] = F_Score,
            ["F_ChallengedScore"] = F_ChallengedScore,
            ["F_OK"] = F_OK,
        };

        return dta;
    }

    public bool type;

    /// <summary>
    /// Defaults to true. PKItem2.Init reads it to decide whether F_Score or F_ChallengedScore is
    /// this side's score when it picks the result sprite.
    /// </summary>
    public bool type2=true;
}
