/*
 * Carries the state of one download: item id and name, a tip text, the MIDI and audio paths, the
 * list of URLs to fetch, a state string, and integer speed and size counters.
 */
using System.Collections.Generic;


public class DownLoadData
{
    public DownLoadData() { }
    public string F_Id { get; set; }
    public string F_Name { get; set; }

    public string F_DownloadTip { get; set; }
    public int DownloadSpeed { get; set; }
    public string F_MidiPath { get; set; }
    public string F_AudioAccompany { get; set; }
    public string F_AudioExample { get; set; }
    public List<string> DownloadUrllist { get; set; }
    public string DownloadState { get; set; }
    public int TotleSize { get; set; }
    public int DownLoadedsize { get; set; }

}
