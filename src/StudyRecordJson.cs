/*
 * Holds one study record: score, two names and creation time, as strings.
 */
using UnityEngine;

public class StudyRecordJson
{
    public StudyRecordJson() { }
    public string Score { get; set; }
    public string CName { get; set; }
    public string Name { get; set; }
    public string F_CreatorTime { get; set; }
}
