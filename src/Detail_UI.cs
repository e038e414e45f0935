/*
 * Each Refresh copies the eight static strings into the Text children of the same names, so
 * callers set them before showing the page. The values stay between openings, so a field left
 * unset keeps the previous song's text. Closing only hides the page.
 */
using TinyTeam.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with the details of the song the list row last set in the static fields.
/// </summary>
public class Detail_UI : TTUIPage
{
    /// <summary>
    /// All start empty, so the popup shows blank text until a row sets them.
    /// </summary>
    public static string SongName = string.Empty;
    public static string Lyrics = string.Empty;
    public static string Composer = string.Empty;
    public static string Category = string.Empty;
    public static string ExperienceNum = string.Empty;
    public static string Price = string.Empty;
    public static string Accompany = string.Empty;
    public static string Example = string.Empty;

    public Detail_UI() : base(UIType.PopUp, UIMode.DoNothing, UICollider.None)
    {
        uiPath = "UIPrefab/Detail_UI";
    }

    public override void Awake(GameObject go)
    {
        transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() => { Hide(); });
    }

    public override void Refresh()
    {
        // Each child is looked up by name on every Refresh, so the prefab's child names must match
        // these.
        transform.Find("SongName").GetComponent<Text>().text = SongName;
        transform.Find("Lyrics").GetComponent<Text>().text = Lyrics;
        transform.Find("Composer").GetComponent<Text>().text = Composer;
        transform.Find("Category").GetComponent<Text>().text = Category;
        transform.Find("ExperienceNum").GetComponent<Text>().text = ExperienceNum;
        transform.Find("Price").GetComponent<Text>().text = Price;
        transform.Find("Accompany").GetComponent<Text>().text = Accompany;
        transform.Find("Example").GetComponent<Text>().text = Example;
    }
}
