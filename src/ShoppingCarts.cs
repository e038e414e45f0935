/*
 * The cart panel. Awake publishes its list content as Shoppingparent, which is where song rows
 * place cart entries, and binds the pay button; Update shows the global total. Paying takes two
 * requests. The first is a balance check that posts the token and total. A BalanceLess reply opens
 * the pay window. A BalanceAdequate reply posts the song payment. After a successful payment the
 * cart keys are removed, the songs are marked purchased, the entries are hidden, and the id list
 * and total are reset.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using LitJson;
public class ShoppingCarts : MonoBehaviour {
	private int inx = 0;
	private float _totleprice = 0;
	public static Transform Shoppingparent;
	/// <summary>
	/// Comma-joined ids of the songs in the cart, built on each pay tap and sent with the payment.
	/// </summary>
	private string F_SongId = string.Empty;
	// Set by a pay tap until its balance check, and the payment that this sends, have their
	// replies; another tap meanwhile sends nothing.
	private bool IsPaying = false;
	// Use this for initialization
	void Awake()
	{
		Shoppingparent = transform.Find("ListScrollRect/Content");
		transform.Find("PayBtnBg/PayBtn").GetComponent<Button>().onClick.AddListener(()=>
		{
			OnClick();
		});
	}

	// Update is called once per frame
	void Update () {
	  
		
		transform.Find("GoldNum").GetComponent<Text>().text = GrobalVariable.TotlePrice.ToString("f2");
	}
	// Closing the cart stops its requests, and with them the payment under way.
	void OnDisable()
	{
		IsPaying = false;
	}
	void OnClick()
	{
		if (IsPaying)
			return;
		IsPaying = true;
		F_SongId = string.Empty;
		try
		{
			// Ids a and b give "a,b," and then "a,b". With an empty list, LastIndexOf returns -1
			// and Substring throws. The catch leaves F_SongId empty.
			for (int i = 0; i < GrobalVariable.F_idList.Count; i++)
			{
				F_SongId = F_SongId + GrobalVariable.F_idList[i] + ",";
			}
			F_SongId = F_SongId.Substring(0, F_SongId.LastIndexOf(","));

		}
        catch { }
		JsonData getData = new JsonData();
        getData["Token"] = GrobalVariable.masteruser.Token;
        getData["Money"] = GrobalVariable.TotlePrice.ToString();
        getData.ToJson();
		
		WWWForm form = new WWWForm();
		// The JSON text goes into a single form field whose name is empty.
		form.AddField("", getData.ToJson());
        StartCoroutine(SendBalancePost(InterfaceUrl.PostBalance, form));


	}


	IEnumerator SendBalancePost(string url, WWWForm www)
	{
		WWW postData = new WWW(url, www);
		yield return postData;
		// BalancePay sets it again while the payment is on its way.
		IsPaying = false;
		// On a network error the user gets a notice. A message other than the two checked leaves
		// the cart unchanged.
		if(postData.error != null)
		{
			Delegates.OnNoticeDelegate("Networkerror");
		}
		else
		{
            Debug.Log(postData.text);
            JsonData jd = JsonMapper.ToObject(postData.text);
            string strCode = jd["message"].ToString();
            if (strCode == "BalanceLess")
            {

                Delegates.OnPayWindowEvent(GrobalVariable.masteruser.Token, F_SongId, GrobalVariable.TotlePrice.ToString(), "1");

            }
            else if (strCode == "BalanceAdequate")
            {
                BalancePay();
            }
				
		}
	}

	void BalancePay()
	{
		
		// After the loop, typeid holds the type of the last active entry in the pool. Only type 0
		// posts a payment; with no active entries it stays -1 and nothing is sent.
		int typeid = -1;
		foreach(var x in GrobalVariable.ObjShoppingCart)
		{
			if(x.activeSelf)
			{
				typeid = x.GetComponent<ShoppingCartBtnData>().typeId;
			 
			}
		}
		switch (typeid)
		{
			case 0:
			{
                JsonData getData = new JsonData();
                getData["Token"] = GrobalVariable.masteruser.Token;
                getData["F_SongId"] = F_SongId;
                getData["Price"] = GrobalVariable.TotlePrice.ToString();
                getData["Type"] = "0";
                getData.ToJson();
			
				WWWForm form = new WWWForm();
				form.AddField("", getData.ToJson());
				// Set again so that taps made while the payment request is out send nothing.
				IsPaying = true;
                StartCoroutine(SendPaySongsPost(InterfaceUrl.PaySongs, form));
			
				break;
			}
			default:
				break;
		}
	}
	
	IEnumerator SendPaySongsPost(string _url, WWWForm _wform)
	{
		WWW postData = new WWW(_url, _wform);
		yield return postData;
		IsPaying = false;
		if(postData.error != null)
		{
            Debug.Log(postData.error);
			Delegates.OnNoticeDelegate("Networkerror");
		}
		else
		{
            JsonData jd = JsonMapper.ToObject(postData.text);

            string strCode = jd["message"].ToString();
            string strcontent = jd["content"].ToString();
            // The payment counts as done only when both message and content are "Success".
            if (strCode == "Success" && strcontent == "Success")
            {
                F_SongId = string.Empty;
                foreach (var x in GrobalVariable.ObjShoppingCart)
                {
					
                    // The active entries are the ones currently in the cart. Rows of type
                    // SongButtonCallBack also get their record marked purchased and their buttons
                    // refreshed.
                    if (x.activeSelf)
                    {
                        GrobalVariable.ObjShoppingCartData.Remove(x.GetComponent<ShoppingCartBtnData>().fid);
						x.GetComponent<ShoppingCartBtnData>().songjson.F_purchased = "1";
                		if (x.GetComponent<ShoppingCartBtnData>().parentobj.GetComponent<SongButtonCallBack>() != null)
                		{
                    		x.GetComponent<ShoppingCartBtnData>().parentobj.GetComponent<SongButtonCallBack>().sj.F_purchased = "1";
                		}

						if (x.GetComponent<ShoppingCartBtnData>().parentobj.GetComponent<SongButtonCallBack>() != null)
						{
							x.GetComponent<ShoppingCartBtnData>().parentobj.GetComponent<SongButtonCallBack>().CheckIsMyClassSongs();
						}
                        x.SetActive(false);
                        
					 
                    }

                }
                // The id list and total are reset only after every active entry has been handled.
                GrobalVariable.F_idList.Clear();
                GrobalVariable.TotlePrice = 0;

            }

		}
	}
}
