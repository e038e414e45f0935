using System.Collections.Generic;

/// <summary>
/// One course level ("level1".."level6") with its songs; page is the 1-based page shown.
/// </summary>
public class SongCategory
{
    public string F_Id { get; set; }
    public string F_Name { get; set; }
    public int page { get; set; } = 1;
    public List<DortedexSonginfo> F_Songlist { get; set; } = new List<DortedexSonginfo>();
}
