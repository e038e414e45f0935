/*
 * Shows a PK result panel with both players' names, scores and an outcome tip, and keeps it sized
 * to the screen. Callers pass match data to Init, and the close button hands control back to the
 * page system and restarts music if enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyTeam.UI;

public class GameEndPKUI : MonoBehaviour
{
    /// <summary>
    /// These hold the last screen size Update saw; both start at zero, so the first frame always
    /// resizes.
    /// </summary>
    private int _width;
    private int _height;
    void Awake()
    {
        gameObject.transform.Find("CloseBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            GrobalVariable.PreTTUIPage(2);
            if (GrobalVariable.BGM_Play)
            {
                AudioManager.Instance.Playbgm("JooleerDrums", true, GrobalVariable.BGM_VOLUNE, true);
            }
        });
    }
    void Start()
    {
        Camera.main.orthographic = true;
    }

    public Text name1; public Text name2; public Text fenshu1; public Text fenshu2;
    public Text tip;
    public GameObject jiangbei;
    void Update()
    {
        if (_width != Screen.width || _height != Screen.height)
        {
            // Keeps the reference height and matches the screen's aspect; with a reference of 1080
            // on a 2160x1080 screen, width is 2160 and scale is 1.
            float width = GrobalVariable._Screen_Hight * Screen.width / Screen.height;
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(width, GrobalVariable._Screen_Hight);
            float scale = Screen.width / width;
            _width = Screen.width;
            _height = Screen.height;
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }
    }

    private Coroutine _coroutine;
    public void Init(PK param)
    {
        name1.text = param.Name;
        name2.text = param.ChallengeName;
        fenshu1.text = param.F_Score.ToString();
        fenshu2.text = param.F_ChallengedScore.ToString();
        // When type is false only the in-progress tip appears; otherwise the tip depends on which
        // score is higher, with its own text for a tie.
        if (param.type)
        {
            if (param.F_Score > param.F_ChallengedScore)
            {
                tip.text = "挑战失败";
            }
            else if (param.F_Score < param.F_ChallengedScore)
            {
                tip.text = "挑战成功";
            }
            else
            {
                tip.text = "实力相当";
            }
        }
        else
        {
            tip.text = "挑战进行中";
        }
    }
}
