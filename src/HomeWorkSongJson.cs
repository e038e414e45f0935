/// <summary>
/// One homework song as GetStuHomeWorkList sends it; F_Score and F_Finish ("true"/"false") are
/// filled from the homework record afterwards.
/// </summary>
public class HomeWorkSongJson
{
    public string F_Id { get; set; }
    public string F_SongId { get; set; }
    public string F_Name { get; set; }
    public string F_Midi_Path { get; set; }
    public string F_Audio_Example { get; set; }
    public string F_Audio_Accompany { get; set; }
    public string F_Score { get; set; }
    public string F_Finish { get; set; }
}
