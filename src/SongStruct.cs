using UnityEngine;

/// <summary>
/// A song as the game pages get it: the chart and example audio (URL and local file name under
/// GrobalVariable.FileFolderPath), the note-speed factor and, for a challenge, its PK.
/// </summary>
public class SongStruct
{
    public string id;
    public string name;
    public string midpath;
    public string midfilename;
    public string Examplemp3path;
    public string Examplemp3filename;
    public Sprite image;
    public float factor;
    public PK pk;

    /// <summary>
    /// The song of a shop or homework download entry. DownLoadData carries no price, so factor
    /// stays 0 (GameUI then uses 0.5).
    /// </summary>
    public static SongStruct FromDownLoadData(DownLoadData _downloaddata)
    {
        SongStruct song = new SongStruct();
        song.id = _downloaddata.F_Id;
        song.name = _downloaddata.F_Name;
        song.image = null;
        song.midpath = _downloaddata.F_MidiPath;
        song.midfilename = GrobalVariable.filenamewithformat(song.midpath);
        song.Examplemp3path = _downloaddata.F_AudioExample;
        song.Examplemp3filename = GrobalVariable.filenamewithformat(song.Examplemp3path);
        return song;
    }
}
