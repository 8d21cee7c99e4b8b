/*
 * Energy refill dialog: shows current and maximum hearts, the coin cost and a countdown, refreshed
 * once a second and whenever the UI manager's refreshUI event fires. Hearts can be refilled by
 * paying coins or by watching an ad. Both routes end in starAnimationFly, which records the route
 * in toolIndex and flies a star to the energy icon. Its callback grants full hearts, charges coins
 * on the coin route, then closes the dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;


public class BuyEnergyPanel: SaDialog
{
	public static MonoBehaviour videoSender = null;
	public ArtText needCoinText;
	public ArtText currentenergyText;
	public ArtText currentTimeText;
	public GameObject watchButton;
	public GameObject fullEnergyButton;
	GameObject canvas;
	float timer = 0.0f;
	public GameObject starAnimationPre;
	public CloseCallFun closeCall;
	int toolIndex;
	/// <summary>
	/// Recomputed by RefresEnergy and read at landing time in moveToTargetCallback as the amount to
	/// deduct.
	/// </summary>
	int fullEnergyNeedCoins;
	public GameObject fullEnergyTip;
	public GameObject infoPannel;  
	protected void Start()
	{
		base.Start ();
		canvas = GameObject.Find ("Canvas");
		SaUIMgr.Current.PlayPoPSound();
		RefresEnergy(RefreshUIType.Hearts);
		RefreshEnergyTime (false);
		RefreshButtons ();
		if (SaGameData.ShareInstance.Hearts == SaGameData.MaxHearts) {
			fullEnergyTip.SetActive(true);
			infoPannel.SetActive(false);
			transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(false);
		}
	}
	protected void OnEnable()
	{
		base.OnEnable();
		if (null != SaUIMgr.Current)
		{
			// Paired with the removal in OnDisable so the event does not keep calling a disabled
			// or destroyed panel.
			SaUIMgr.Current.refreshUI += RefresEnergy;
		}
	}
	protected void OnDisable()
	{
		base.OnDisable();
		if (null != SaUIMgr.Current)
		{
			SaUIMgr.Current.refreshUI -= RefresEnergy;
		}
	}

	void Update () {
		
		timer += Time.deltaTime;
		
		if (timer >= 1) {
			timer = 0;
			RefresEnergy(RefreshUIType.Hearts);
			RefreshEnergyTime(true);
		}
	}

	void RefreshButtons(){
		if (SaGameData.ShareInstance.Hearts == SaGameData.MaxHearts) {
			return;
		}
        // Shown only when the config allows video refills and either a rewarded video or an
        // interstitial is ready.
        watchButton.SetActive(SaGameConfig.IsVideoFullEnergy() && (DDJni.IsVideoOnlyReady() || DDJni.IsInterstritialOnlyReady()));
	}


	public void ClosePanel()
	{
		SaUIMgr.Current.PlayCloseSound ();
		if (closeCall != null) {
			closeCall.Invoke();
		}
		Destroy (gameObject);
	}

	private void RefresEnergy(RefreshUIType uiType, int add = 0)
	{
		if (uiType == RefreshUIType.Hearts) {
			currentenergyText.text = SaGameData.ShareInstance.Hearts.ToString () + "/" + SaGameData.MaxHearts.ToString();
			// Ten coins per missing heart: with a maximum of 5 and 2 hearts, the cost is 30.
			fullEnergyNeedCoins = 10 * (SaGameData.MaxHearts - SaGameData.ShareInstance.Hearts);
			needCoinText.text = fullEnergyNeedCoins.ToString ();
			if (SaGameData.ShareInstance.Hearts == SaGameData.MaxHearts) {
				fullEnergyTip.SetActive(true);
				infoPannel.SetActive(false);
				transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(false);
			}else{
				fullEnergyTip.SetActive(false);
				infoPannel.SetActive(true);
				transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(true);
			}

		}
	}

	private void RefreshEnergyTime(bool bupdate)
	{
		int hearts = SaGameData.ShareInstance.Hearts;
		if (hearts >= SaGameData.MaxHearts) {
			// Zero x and y scale hides the countdown without deactivating it.
			currentTimeText.transform.localScale = new Vector3(0.0f, 0.0f, 0.25f);
		} else {
			currentTimeText.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
			int secondNum = SaRecovery.Current.GetCountDown ();
			int minutes = Mathf.FloorToInt (secondNum) / 60;  
			int seconds = Mathf.FloorToInt (secondNum) % 60;  



			int timeSecs;
			// Each missing heart beyond the first adds 5 to the minutes shown. With a maximum of
			// 5, 2 hearts and 150 s left: minutes is 2, seconds is 30 and 3 hearts are missing, so
			// (3 - 1) * 5 + 2 = 12 and the text is 12:30. With only one heart missing, it would be
			// 02:30.
			if(SaGameData.MaxHearts - hearts>1)
			{
				timeSecs = (SaGameData.MaxHearts - hearts-1) * 5+minutes;
			}else if(SaGameData.MaxHearts - hearts==1)
			{
				timeSecs = minutes;
			}else
			{
				timeSecs=0;
				seconds=0;
			}
			string tempStr = string.Format ("{0:D2}", seconds); 
			if (timeSecs < 10) {
				string tempStr1 = string.Format ("{0:D2}", timeSecs);
				currentTimeText.text = tempStr1 + ":" + tempStr;
			}else{
				currentTimeText.text = timeSecs + ":" + tempStr;
			}

		}
	}

	public void OnWatchVideo(){
		
		SaUIMgr.Current.PlayButtonSound ();
		if (canvas != null&& canvas.GetComponent<AudioSource>() != null) {
			canvas.GetComponent<AudioSource>().Stop();
		}
		float videoRate = SaGameConfig.GetVideoFullEnergyRate();
        float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);        
       
        // With a rate of 0.3, a draw of 0.1 prefers the video. The video is also tried whenever no
        // interstitial is ready; if the video is not ready either, control falls to the
        // interstitial check below.
        bool bShowFullAD = randomValue < videoRate;
        if (bShowFullAD || !DDJni.IsInterstritialOnlyReady())
        {
            if (DDJni.IsVideoOnlyReady())
            {
                videoSender = this;
                // Subscribed just before showing; videoDismiss removes itself, so each show
                // handles one result.
                Platform.UnityMessenger.eventRewardedVideoResult += videoDismiss;



                int iGetRewardAdId = 14;
                string token = DGSta.GetToken(iGetRewardAdId);
                SaUIMgr.ShowVideoOnly(token);
                return;
            }
        }
        if (DDJni.IsInterstritialOnlyReady())
        {
            // On this route the reward comes from the confirm panel's close delegate, not from the
            // interstitial's dismissal.
            SaUIMgr.Current.SetConfirmPanel(1, 0, 0, buyConfirmPannelCloseDelegate);
            Debug.Log("@@@OnWatchVideo ShowInterstritialOnly");
            StartCoroutine(showInterAd());

        }
        else
        {

            // Nothing is ready, so only the ad presentation is reported, with id 14 or 18
            // depending on which ad was preferred, and no reward is given.
            if (bShowFullAD)
            {
                DGSta.OnAdPresent(14, DGStaAdType.Rewardedvideo, false);
            }else{
                DGSta.OnAdPresent(18, DGStaAdType.Interstitial, false);
            }

        }
		
    }

	IEnumerator showInterAd()
	{
		yield return new WaitForSeconds (SaS3.GetDelayFullAdFullEnergy ());
		Platform.UnityMessenger.eventInterstitialDismissed += InterstitialDismiss;
		int adid = 18;
		string token = DGSta.GetToken (adid);

		DDJni.ShowInterstritialOnly (token);
	}

	void videoDismiss(bool result)
	{
				Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;
		if (canvas != null && canvas.GetComponent<AudioSource> () != null && !canvas.GetComponent<AudioSource> ().isPlaying) {
			canvas.GetComponent<AudioSource> ().Play ();
		}

		if (result) {
			starAnimationFly (0);
		}
    }

    void InterstitialDismiss(string type)
    {
        Debug.Log("@@@InterstitialDismiss ShowInterstritialOnly");
		Platform.UnityMessenger.eventInterstitialDismissed -= InterstitialDismiss;
		if (canvas != null && canvas.GetComponent<AudioSource> () != null && !canvas.GetComponent<AudioSource> ().isPlaying) {
			canvas.GetComponent<AudioSource> ().Play ();
		}
		Debug.Log("@@@videoDismiss starAnimationFly");
    }

    private void buyConfirmPannelCloseDelegate()
    {
				starAnimationFly (0);
    }
	public void onFullEnergyWithCoins()
	{
		SaUIMgr.Current.PlayButtonSound ();
		int curCoins = PlayerPrefs.GetInt ("keyCoins");
		if (curCoins >= fullEnergyNeedCoins) {
			starAnimationFly(1);
			// Hiding the buttons, and stopping the one-second refresh that would show them again,
			// stops a second tap from starting another charge while the animation is running.
			this.transform.Find("BuyItemBg/buttonLayoutPanel").gameObject.SetActive(false);
			enabled = false;
		} else {
			SaUIMgr.Current.SetBuyCoinsScenePanel();
		}

	}

	public void starAnimationFly(int iconIndex){
	
		toolIndex = iconIndex;
		
		
		GameObject  canvasObj = GameObject.Find ("Canvas");
		GameObject obj = Instantiate (starAnimationPre);
		obj.transform.SetParent (canvasObj.transform, false);
		
		Vector3 targetPos = this.transform.Find("commonTopUiPanel/commonBgLaout/energyBgSp/energyIcon").position;
		if (iconIndex == 0) {
			obj.transform.position = watchButton.transform.position;
		} else if (iconIndex == 1) {
			obj.transform.position = fullEnergyButton.transform.position;
		}
		
		iTween.MoveTo(obj, iTween.Hash("position",targetPos, "islocal",false, "time", 0.5f, 
		                                          "easeType", iTween.EaseType.linear, 
		                                          "loopType", "none",
		                                          "oncomplete", "moveToTargetCallback", "oncompleteparams", obj, "oncompletetarget", this.gameObject));
	}
	
	void moveToTargetCallback(GameObject sender)
	{
		if (toolIndex == 0) {
			UIUserDatasMgr.SetHeart(SaGameData.MaxHearts, true);
		}else if (toolIndex == 1) {
			int curCoins = PlayerPrefs.GetInt ("keyCoins");
			// Disabling the component in onFullEnergyWithCoins also ran OnDisable, which removed
			// the refreshUI handler, so fullEnergyNeedCoins still holds the cost shown at the tap.
			UIUserDatasMgr.SetCoin(curCoins - fullEnergyNeedCoins, true);
			UIUserDatasMgr.SetHeart(SaGameData.MaxHearts, true);
		}
		Destroy (sender);

		// Invoked before destruction, in the same order as ClosePanel.
		if (closeCall != null) {
			closeCall.Invoke();
		}
		Destroy (gameObject);
	}
}
