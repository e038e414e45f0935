using UnityEngine;
using TinyTeam.UI;

public class EditInfoBtn : MonoBehaviour {

    // Use this for initialization
    void Awake ( ) {

        // The listener is attached once in Awake, so each click opens EditInfo_UI.
        this.gameObject.GetComponent<UnityEngine.UI.Button>( ).onClick.AddListener( ( ) => {
            TinyTeam.UI.TTUIPage.ShowPage<EditInfo_UI>( );
        } );
    }

    void Start ( ) {



    }

    // Update is called once per frame
    void Update ( ) {

    }


}
