/*
 * Describes one song entry as strings under the names given here: id, name, price, use count,
 * difficulty, MIDI and audio paths, purchase flag, composer, lyricist and category id.
 */
using UnityEngine;

public class Songjason
{
    public Songjason()
    {

    }
    public string F_Id { get; set; }
    public string F_Name { get; set; }
    public string F_Price { get; set; }
    public string F_Useed_Count { get; set; }
    public string F_Difficulty_Level { get; set; }
    public string F_Midi_Path { get; set; }
    public string F_Audio_Accompany { get; set; }
    public string F_Audio_Example { get; set; }
    public string F_purchased { get; set; }
    public string F_Author_Compuser { get; set; }
    public string F_Author_Lyric { get; set; }
    public string F_CategoryId { get; set; }


}
