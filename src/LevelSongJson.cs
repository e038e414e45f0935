/*
 * Holds one level song record as string properties named like the server's F_ fields, with the
 * same shape as CourseSongjson.
 */
using UnityEngine;

public class LevelSongJson
{
    public LevelSongJson()
    {

    }

    public string F_Id { get; set; }
    public string F_SongId { get; set; }
    public string F_FullName { get; set; }
    public string F_Price { get; set; }
    public string F_Used_Count { get; set; }
    public string F_Midi_Path { get; set; }
    public string F_Audio_Accompany { get; set; }
    public string F_Audio_Example { get; set; }
    public string F_Audition { get; set; }
}
