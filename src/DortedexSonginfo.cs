/// <summary>
/// One song of a course level as GetSongsList sends it; F_Price is used as the note-speed factor.
/// </summary>
public class DortedexSonginfo
{
    public string F_Id { get; set; }
    public string F_Name { get; set; }
    public string F_Midi_Path { get; set; }
    public string F_Audio_Example { get; set; }
    public double F_Price { get; set; }
}
