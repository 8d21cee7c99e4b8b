/*
 * Coin shop dialog: Start fills four packs' coin and price labels from SaConst arrays by index
 * 0–3. Each OnBuy handler starts a store purchase for the matching sku, or shows an alert when
 * in-app purchases are unsupported. Once a second it re-evaluates whether the free-coins button
 * should show, based on mission, video and chest offers or their cooldowns. starAnimationFly and
 * its move callback fly a star from a pack to the coin icon and add that pack's coins when it
 * lands; the pack index is kept in the toolIndex field between the two.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinScenePanel : SaDialog {
	
	public GameObject freeCoinsButton;
	public GameObject watchButton;
	
	public ArtText button0CoinsText;
	public ArtText button0NeedMonyText;
	public ArtText button1CoinsText;
	public ArtText button1NeedMonyText;
	public ArtText button2CoinsText;
	public ArtText button2NeedMonyText;
	public ArtText button3CoinsText;
	public ArtText button3NeedMonyText;

	/// <summary>
	/// RefreshButtons only acts while this is true; Start and OnEnable set it, and OnDisable clears
	/// it.
	/// </summary>
	private bool bEnable = true;

	public GameObject starAnimationPre;
	int toolIndex;
	public CloseCallFun closeCall;

	// Use this for initialization
	protected void Start () {

		base.Start ();
	
		button0CoinsText.text = SaConst.buyCoins [0].ToString ();
		button0NeedMonyText.text = SaConst.money [0].ToString () + "$";

		button1CoinsText.text = SaConst.buyCoins [1].ToString ();
		button1NeedMonyText.text = SaConst.money [1].ToString () + "$";

		button2CoinsText.text = SaConst.buyCoins [2].ToString ();
		button2NeedMonyText.text = SaConst.money [2].ToString () + "$";

		button3CoinsText.text = SaConst.buyCoins [3].ToString ();
		button3NeedMonyText.text = SaConst.money [3].ToString () + "$";

		bEnable = true;
		RefreshButtons ();
	}

	public void OnClose() {

		SaUIMgr.Current.PlayButtonSound ();
		if (closeCall != null) {
            closeCall.Invoke();
		}
		Destroy(this.gameObject);
	}
	public void OnBuy0() {
		
		SaUIMgr.Current.PlayButtonSound ();
		if ( DDJni.IsIAPSupported() ) {
			DDJni.Startpurchase( SaConst.skus[0] );
		}else{
			DDJni.ShowSystemAlert( "Sorry", "This device is not supported!", "OK" );	
		}
	}
	public void OnBuy1() {
		
		SaUIMgr.Current.PlayButtonSound ();
		if ( DDJni.IsIAPSupported() ) {
			DDJni.Startpurchase( SaConst.skus[1] );
		}else{
			DDJni.ShowSystemAlert( "Sorry", "This device is not supported!", "OK" );	
		}
	}
	public void OnBuy2() {
		
		SaUIMgr.Current.PlayButtonSound ();
		if ( DDJni.IsIAPSupported() ) {
			DDJni.Startpurchase( SaConst.skus[2] );
		}else{
			DDJni.ShowSystemAlert( "Sorry", "This device is not supported!", "OK" );	
		}
	}
	public void OnBuy3() {
		
		SaUIMgr.Current.PlayButtonSound ();
		if ( DDJni.IsIAPSupported() ) {
			DDJni.Startpurchase( SaConst.skus[3] );
		}else{
			DDJni.ShowSystemAlert( "Sorry", "This device is not supported!", "OK" );	
		}
	}

	float timer = 0.0f;
	void Update () {

		timer += Time.deltaTime;
		
		if (timer >= 1) {
			// Resetting to 0 rather than subtracting 1 means that after a long frame the next
			// refresh is still a full second away.
			timer = 0;
			RefreshButtons();
		}
	}

	void RefreshButtons(){
		
		if (bEnable) {
			freeCoinsButton.SetActive( IsFreeCoinsVisble() );
		}
    }
    /// <summary>
    /// True only while the video free-coin option is configured on and a stored watch time's
    /// cooldown has not yet passed. With a 300 s cooldown and a stored time of 10:00:00, it returns
    /// true until 10:05:00; with no stored time it returns false.
    /// </summary>
    public bool IsWaitTimeForVideoOn()
    {
        bool b = false;
        if (!SaGameConfig.IsVideoFreeCoin())
        {
            b = false;
            return b;
        }
        int WaitTime = SaS3.GetCdFullAdBox();
        string last = PlayerPrefs.GetString("keyCoinWatchTime");
        if (last == string.Empty)
        {
            b = false;
        }
        else
        {

            DateTime lastTime = DateTime.Parse(last).AddSeconds(WaitTime);
            if (DateTime.Compare(DateTime.Now, lastTime) >= 0)
            {
                b = false;
            }
            else
            {
                b = true;
            }
        }
        return b;
    }

    /// <summary>
    /// Same cooldown test and length as the video check, applied to the chest's stored time, but
    /// without the config check.
    /// </summary>
    public bool IsWaitTimeForChestOn()
    {
        bool b = false;
        int WaitTime = SaS3.GetCdFullAdBox();
        string last = PlayerPrefs.GetString("keyCoinChestTime");
        if (last == string.Empty)
        {
            b = false;
        }
        else
        {
            DateTime lastTime = DateTime.Parse(last).AddSeconds(WaitTime);
            if (DateTime.Compare(DateTime.Now, lastTime) >= 0)
            {
                b = false;
            }
            else
            {
                b = true;
            }
        }
        return b;
    }

    public bool IsFreeCoinsVisble(){
		
		// Shows the button if any offer is live or still cooling down.
		return (SaUIMgr.Current.IsMissionOn() || (SaUIMgr.Current.IsVideoOn() || IsWaitTimeForVideoOn()) || (SaUIMgr.Current.IsChestOn() || IsWaitTimeForChestOn()));
	}
	protected void OnEnable()
	{
		base.OnEnable ();
		bEnable = true;
		RefreshButtons ();
	}
	protected void OnDisable()
	{	
		base.OnDisable ();
		bEnable = false;
	}
	public void OnFreeCoinsCall(){
		
		SaUIMgr.Current.PlayButtonSound ();
		SaUIMgr.Current.SetFreeCoinsPanel ();
	}

	public void OnWatchVideo(){
		SaUIMgr.Current.PlayButtonSound ();
	}

	private void videoDismiss(bool result){
	}


	public void starAnimationFly(int index){

		// Stored in a field because the move callback receives only the star object and reads this
		// to choose the payout. A later call before the first star lands changes that payout.
		toolIndex = index;


		GameObject  canvasObj = GameObject.Find ("Canvas");
		GameObject obj = Instantiate (starAnimationPre);
		// Parented with worldPositionStays false; an index outside 0–3 leaves the star where this
		// parenting places it.
		obj.transform.SetParent (canvasObj.transform, false);

		Vector3 targetPos = this.transform.Find("popBox/coinBgSp/coinIconSp").position;
		if (toolIndex == 0) {
			obj.transform.position = this.transform.Find("popBox/panel/contents/buy0/image").position;
		} else if (toolIndex == 1) {
			obj.transform.position = this.transform.Find("popBox/panel/contents/buy1/image").position;
		} else if (toolIndex == 2) {
			obj.transform.position = this.transform.Find("popBox/panel/contents/buy2/image").position;
		} else if (toolIndex == 3) {
			obj.transform.position = this.transform.Find("popBox/panel/contents/buy3/image").position;
		}

		iTween.MoveTo(obj, iTween.Hash("position",targetPos, "islocal",false, "time", 0.5f, 
			"easeType", iTween.EaseType.linear, 
			"loopType", "none",
			"oncomplete", "moveToTargetCallback", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
	}

	void moveToTargetCallback(GameObject sender)
	{
		// Adds the pack's coins to the balance stored at landing time. Indices outside 0–3 credit
		// nothing, but the star is still destroyed.
		if (toolIndex >= 0 && toolIndex <= 3) {
			int curCoins = PlayerPrefs.GetInt ("keyCoins");
			UIUserDatasMgr.SetCoin(curCoins+SaConst.buyCoins[toolIndex], false);
		}
		Destroy (sender);
	}
}
