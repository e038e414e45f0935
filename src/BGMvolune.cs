/*
 * Toggles background music when this button is clicked, and each frame shows the sprite that
 * matches the shared music flag.
 */
using UnityEngine;
using UnityEngine.UI;
public class BGMvolune : MonoBehaviour {
    public Sprite[] sprites;
    // Use this for initialization
    void Awake ()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            // The shared flag takes whatever Pausebgm returns, so the sprite chosen in Update
            // follows that result.
            GrobalVariable.BGM_Play = AudioManager.Instance.Pausebgm();
        });
    }
    void Start ()
    {
    }

    // Update is called once per frame
    void Update () {
        if (!GrobalVariable.BGM_Play)//false
        {
            // Index 1 is the music-off sprite, so the array needs at least two entries.
            this.gameObject.GetComponent<Image>().sprite = sprites[1];
        }
        else
        {
            this.gameObject.GetComponent<Image>().sprite = sprites[0];
        }
    }
}
