// 独立页面通知类(游戏逻辑)
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Demo;
using Spine;
using Spine.Unity;
/// <summary>
/// Level-complete panel. InitPanel is its entry point: it finds the panel under the Canvas, picks
/// one of two layouts, credits the clear reward at once, then runs star, coin and heart animations.
/// The completion callbacks of those animations reveal the Next or Done button. A separate
/// watch-video flow can add a 50-coin bonus through a rewarded video or an interstitial.
/// </summary>
public class GameLogicPanel : SaDialog
{
    /// <summary>
    /// Stars earned, passed to InitPanel. It indexes the coin tables and sets how many stars, coins
    /// and hearts animate (1 to 3; 0 animates no stars).
    /// </summary>
    private int starsCount;

    /// <summary>
    /// Coins credited for the clear: a table value chosen by star count on the first clear, a flat
    /// 10 on a repeat clear.
    /// </summary>
    private int coinCount;

    /// <summary>
    /// Hearts credited for the clear: 5 on the first clear, 0 on a repeat clear.
    /// </summary>
    private int strethCount;

    /// <summary>
    /// Bonus coins from the ad box. boxOpenAniamton sets it to 50 or 0, and updateCoinsNum adds it
    /// to the saved coin total.
    /// </summary>
    private int audioGetCoinCount;

	/// <summary>
	/// Level number counted across stages, computed in InitPanel. It is used for the first-clear
	/// table split, the end-of-stage test and the ad tokens.
	/// </summary>
	private int currentLevel = 1;

	private int level = 1;

	private int stage = 1;

    /// <summary>
    /// The texts without a suffix belong to the BgPanel layout and are written when videoOnlyRead
    /// is true; the ones ending in 2 belong to the VideoDismissPanel layout.
    /// </summary>
    public ArtText coinCountArtT;

    public ArtText strethCountArtT;

    public ArtText currentLevelArtT;

    public ArtText currentStageArtT;

    public ArtText audioGetCoinsCountArtT;

    public ArtText coinCountArtT2;

    public ArtText strethCountArtT2;

    public ArtText currentLevelArtT2;

    public ArtText currentStageArtT2;

    private bool isFirstPassed;

    private float t = 0;

    public AudioClip uiClip;

    /// <summary>
    /// Callback run when the rewarded video succeeds or the interstitial confirm panel closes; it
    /// may be null.
    /// </summary>
    public Succeed succeed;

    /// <summary>
    /// Guards onWatchVideo so the box opens only once. showAdStatus sets it equal to videoOnlyRead,
    /// so it is false whenever the VideoDismissPanel layout is shown.
    /// </summary>
    private bool isVideoCanWatch = true;

    /// <summary>
    /// Selects the layout: true means BgPanel, false means VideoDismissPanel. showAdStatus sets it,
    /// and nearly every lookup branches on it, so showAdStatus must run before them.
    /// </summary>
    private bool videoOnlyRead = true;

    /// <summary>
    /// Seconds each flying coin or heart takes to move, and the delay before its 0.3-second scale
    /// tween starts, so each completion callback fires about 0.6 seconds after the flight begins.
    /// </summary>
    private float delaytime = 0.3f;

    /// <summary>
    /// Root of the instantiated panel. Every Find path in this class is relative to it, and it
    /// stays null until InitPanel runs.
    /// </summary>
    private GameObject canvas;

    /// <summary>
    /// True when the current bonus ad is a rewarded video; boxOpenAniamton shows getCoinsPanel only
    /// in that case. On the interstitial path, ConfirmPannelCloseDelegate shows it instead.
    /// </summary>
    private bool bCureentAdVideo = true;

    public SkeletonAnimation boxAniamton;
	// Use this for initialization
	protected void Start()
	{
        base.Start();
        // showAd reads currentLevel only after its wait, so the ad tokens use the value InitPanel
        // sets if InitPanel has run by then.
        if (SaGameConfig.IsFullAdWin())
        {
            StartCoroutine(showAd());
        }
	}

	public void InitPanel(int starNum)
	{
        SaUIMgr.Current.PlayPoPSound();
        // Must come first, because showAdStatus and every later lookup use canvas. The clone must
        // sit directly under Canvas with exactly this name; otherwise canvas is null and the next
        // lookup throws.
        canvas = GameObject.Find("Canvas/LevelCompleteCountPanel(Clone)");
        // Example: if GetStageNum returns 20, stage 2 level 3 gives 3 + 1 * 20 = 23.
        currentLevel = UIUserDatasMgr.GetInstance().Level + (UIUserDatasMgr.GetInstance().Stage - 1) * GetStageData.GetStageNum();
		level = UIUserDatasMgr.GetInstance().Level;
		stage = UIUserDatasMgr.GetInstance().Stage;
        showAdStatus();
        starsCount = starNum;
        // A value of 1 marks a level that has not yet paid its first-clear reward.
        // calculateCoinNumFun writes 0 after paying, so later clears take the repeat branch.
        if (UIUserDatasMgr.getIsFirstPlayLevel(stage, level) == 1)
        {
            isFirstPassed = true;
        }
        else
        {
            isFirstPassed = false;
        }
        updateLevelStatus();
        // True on the last level of a stage. With 20 levels per stage, stage 2 level 20 gives 40 %
        // 20 == 0, so stage 2 is saved as the maximum stage.
        if (currentLevel % GetStageData.GetStageNum() == 0)
        {
            UIUserDatasMgr.setMaxStage(stage);
        }
        // Credits coins and hearts to the saved totals right away, before any animation plays; the
        // animations only display the amounts.
        calculateCoinNumFun();
        if (videoOnlyRead)
        {
            coinCountArtT.text = coinCount.ToString();

            strethCountArtT.text = strethCount.ToString();

            currentLevelArtT.text = level.ToString();

            currentStageArtT.text = UIUserDatasMgr.GetInstance().Stage.ToString();
        }
        else
        {
            coinCountArtT2.text = coinCount.ToString();

            strethCountArtT2.text = strethCount.ToString();

            currentLevelArtT2.text = level.ToString();

            currentStageArtT2.text = UIUserDatasMgr.GetInstance().Stage.ToString();
        }
        // With zero stars no coin flight runs, so its completion callback never calls
        // setNextVisible; the heart flight's callback or, on a repeat clear, the else branch calls
        // it instead.
        if(starsCount > 0){
            // Invoke finds the method by its name string, so renaming flyCoinAnimation breaks the
            // coin flight and the button reveal its callbacks perform.
            Invoke("flyCoinAnimation", 1.5f);
        }
        if(isFirstPassed){
            Invoke("flyStrethAnimation", 1.5f);
        }else{
            if(starsCount == 0) {setNextVisible();}
            // A repeat clear awards no hearts, so the heart fly panel of the active layout is
            // hidden instead of animated.
            GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
            GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
            GameObject flyStrethPanel1;
            if (!videoOnlyRead)
            {
                flyStrethPanel1 = haveVideoPanel.transform.Find("bgImage/CoinsPanel/flyStrethPanel").gameObject;
                flyStrethPanel1.SetActive(false);
            }
            else
            {
                flyStrethPanel1 = bgPanel.transform.Find("CoinsPanel/flyStrethPanel").gameObject;
                flyStrethPanel1.SetActive(false);
            }
            
        }
        starPlayAnimation();
	}

    /// <summary>
    /// Shows the bottom panel of the active layout, then shows Done on the last level of a stage
    /// and Next on any other level. It runs once for each finished coin flight, up to three times,
    /// and repeated calls leave the same state.
    /// </summary>
    private void setNextVisible(){
        bool isLevelMax = false;
        if (videoOnlyRead)
        {
            GameObject bottomPanel = canvas.transform.Find("BgPanel/BottomPanel").gameObject;
            if (bottomPanel)
            {
                bottomPanel.SetActive(true);
            }
        }
        else
        {
            GameObject bottomPanel1 = canvas.transform.Find("VideoDismissPanel/bgImage/BottomPanel").gameObject;
            if (bottomPanel1)
            {
                bottomPanel1.SetActive(true);
            }
        }

        if (currentLevel % GetStageData.GetStageNum() == 0)
        {
            isLevelMax = true;
        }
        if (isLevelMax)
        {         
            if (videoOnlyRead)
            {
                GameObject donebutton = canvas.transform.Find("BgPanel/BottomPanel/DoneButton").gameObject;
                if (donebutton)
                {
                    donebutton.SetActive(true);
                }
                GameObject nextbutton = canvas.transform.Find("BgPanel/BottomPanel/NextButton").gameObject;
                if (nextbutton)
                {
                    nextbutton.SetActive(false);
                }
            }
            else
            {
                GameObject donebutton = canvas.transform.Find("VideoDismissPanel/bgImage/BottomPanel/DoneButton").gameObject;
                if (donebutton)
                {
                    donebutton.SetActive(true);
                }
                GameObject nextbutton = canvas.transform.Find("VideoDismissPanel/bgImage/BottomPanel/NextButton").gameObject;
                if (nextbutton)
                {
                    nextbutton.SetActive(false);
                }
            }              
        }
        else
        {
            if (videoOnlyRead)
            {
                GameObject nextbutton = canvas.transform.Find("BgPanel/BottomPanel/NextButton").gameObject;
                if (nextbutton)
                {
                    nextbutton.SetActive(true);
                }
                GameObject donebutton = canvas.transform.Find("BgPanel/BottomPanel/DoneButton").gameObject;
                if (donebutton)
                {
                    donebutton.SetActive(false);
                }
            }
            else
            {
                GameObject nextbutton = canvas.transform.Find("VideoDismissPanel/bgImage/BottomPanel/NextButton").gameObject;
                if (nextbutton)
                {
                    nextbutton.SetActive(true);
                }
                GameObject donebutton = canvas.transform.Find("VideoDismissPanel/bgImage/BottomPanel/DoneButton").gameObject;
                if (donebutton)
                {
                    donebutton.SetActive(false);
                }
            }
        }
    }

	// Update is called once per frame
	void Update()
	{
	}

    private void showAdStatus(){
        // True only when config enables video coins and either a rewarded video or an interstitial
        // is ready. The result fixes the layout for the whole panel, and the matching "1" or "0"
        // flag is saved through UIUserDatasMgr.
        videoOnlyRead = SaGameConfig.IsVideoWinCoin() && (DDJni.IsVideoOnlyReady() || DDJni.IsInterstritialOnlyReady());
        isVideoCanWatch = videoOnlyRead;
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        if (!videoOnlyRead)
        {
            haveVideoPanel.SetActive(true);
            bgPanel.SetActive(false);
            UIUserDatasMgr.setIsNowAudioReadOnlyFalse("0");
        }
        else
        {
            haveVideoPanel.SetActive(false);
            bgPanel.SetActive(true);
            UIUserDatasMgr.setIsNowAudioReadOnlyFalse("1");
        }
    }

    /// <summary>
    /// Destroys the panel, saves level-panel type 0 and reloads LevelPanel. NextPanel saves type 1
    /// instead, and DonePanel loads the stage selection scene.
    /// </summary>
    public void ClosePanel()
	{
        SaUIMgr.Current.PlayCloseSound();
        SaUIMgr.Current.AudioChange(uiClip, null);
        GameObject.Destroy(gameObject);
        UIUserDatasMgr.SetLevelPanelType(0);
        SceneManager.LoadScene("LevelPanel");
	}

    public void NextPanel()
    {
        SaUIMgr.Current.PlayButtonSound();
        UIUserDatasMgr.SetLevelPanelType(1);
        SaUIMgr.Current.AudioChange(uiClip, null);
        SceneManager.LoadScene("LevelPanel");
    }

    public void DonePanel()
    {
        SaUIMgr.Current.PlayButtonSound();
        SceneManager.LoadScene("SelectStageScene");
    }

    public void updateLevelStatus()
    {
            // Stores the in-stage level plus one, not currentLevel plus one; for example, level 4
            // of any stage stores 5. Nothing is stored when currentLevel is the last level in the
            // total count.
            if(currentLevel + 1 <= GetStageData.GetTotalLevelNum()){
                int newLevel = level + 1;
                PlayerPrefs.SetInt("keyLevel", newLevel);
            }
    }

    /// <summary>
    /// Adds the ad bonus to the coin count read back from PlayerPrefs, so it stacks on the clear
    /// reward that calculateCoinNumFun already saved.
    /// </summary>
    private void updateCoinsNum()
    {
        int currentCoins = PlayerPrefs.GetInt("keyCoins");
        UIUserDatasMgr.SetCoin(currentCoins + audioGetCoinCount, true);
    }

    private void calculateCoinNumFun()
    {
        if (isFirstPassed)
        {
            // Levels 1 to 10 overall use their own table. Both tables are indexed by starsCount,
            // so starsCount must lie within their bounds.
            if (currentLevel <= 10)
            {
                coinCount = SaConst.starsToCoinsLevelSMTenCount[starsCount];
            }
            else
            {
                coinCount = SaConst.starsToCoinsLevelBGTenCount[starsCount];
            }
            strethCount = 5;
            UIUserDatasMgr.setIsFirstPlayLevel(stage, level, 0);
        }
        else
        {
            coinCount = 10;
            strethCount = 0;
        }
        // Hearts are added to the in-memory total from SaGameData, while coins are added to the
        // value stored in PlayerPrefs.
        UIUserDatasMgr.SetHeart(SaGameData.ShareInstance.Hearts + strethCount, true);
        int currentCoins = PlayerPrefs.GetInt("keyCoins");
        UIUserDatasMgr.SetCoin(currentCoins + coinCount, true);
    }

    /// <summary>
    /// Adds a StarMoveAnimation to the first starsCount star images of the active layout; any other
    /// count animates nothing.
    /// </summary>
    public void starPlayAnimation(){
        GameObject starImage1;
        GameObject starImage2;
        GameObject starImage3;
        if (videoOnlyRead)
        {
            starImage1 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage1").gameObject;
            starImage2 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage2").gameObject;
            starImage3 = canvas.transform.Find("BgPanel/StartsBgPanel/StarImage3").gameObject;
        }
        else
        {
            starImage1 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage1").gameObject;
            starImage2 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage2").gameObject;
            starImage3 = canvas.transform.Find("VideoDismissPanel/bgImage/StartsBgPanel/StarImage3").gameObject;
        }
        if (starsCount == 1)
        {
            starImage1.AddComponent<StarMoveAnimation>();
        }
        else if (starsCount == 2)
        {
            starImage1.AddComponent<StarMoveAnimation>();
            starImage2.AddComponent<StarMoveAnimation>();
        }
        else if (starsCount == 3)
        {
            starImage1.AddComponent<StarMoveAnimation>();
            starImage2.AddComponent<StarMoveAnimation>();
            starImage3.AddComponent<StarMoveAnimation>();
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Invoked only when starsCount is above 0. It shows one xx_jieshu object per star and hides
    /// unused flying coins. Each used coin moves onto the coin icon, then scales, with
    /// onAnimationComplete as the completion callback.
    /// </summary>
    public void flyCoinAnimation(){
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        GameObject flyCoinsPanel;
        if (!videoOnlyRead)
        {
            flyCoinsPanel = haveVideoPanel.transform.Find("bgImage/CoinsPanel/flyCoinsPanel").gameObject;
            flyCoinsPanel.SetActive(true);
        }
        else
        {
            flyCoinsPanel = bgPanel.transform.Find("CoinsPanel/flyCoinsPanel").gameObject;
            flyCoinsPanel.SetActive(true);
        }

        GameObject coinsImage;
        GameObject coins;       
        GameObject coins1;
        GameObject coins2;
        GameObject starsCoin;
        GameObject starsCoin2;
        GameObject starsCoin3;
        if (!videoOnlyRead)
        {
            coins = flyCoinsPanel.transform.Find("flyCoin1").gameObject;
            coins1 = flyCoinsPanel.transform.Find("flyCoin2").gameObject;
            coins2 = flyCoinsPanel.transform.Find("flyCoin3").gameObject;
            coinsImage = haveVideoPanel.transform.Find("bgImage/CoinsPanel/CoinImage").gameObject;
            starsCoin = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu1").gameObject;
            starsCoin2 = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu2").gameObject;
            starsCoin3 = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu3").gameObject;
        }
        else
        {
            coins = flyCoinsPanel.transform.Find("flyCoin1").gameObject;
            coins1 = flyCoinsPanel.transform.Find("flyCoin2").gameObject;
            coins2 = flyCoinsPanel.transform.Find("flyCoin3").gameObject;
            coinsImage = bgPanel.transform.Find("CoinsPanel/CoinImage").gameObject;
            starsCoin = bgPanel.transform.Find("StartsBgPanel/xx_jieshu1").gameObject;
            starsCoin2 = bgPanel.transform.Find("StartsBgPanel/xx_jieshu2").gameObject;
            starsCoin3 = bgPanel.transform.Find("StartsBgPanel/xx_jieshu3").gameObject;
        }     
        // World position of the coin icon, the shared target of every flying coin.
        Vector3 target = coinsImage.transform.position;
        if (starsCount == 1)
        {
            starsCoin.SetActive(true);
            coins1.SetActive(false);
            coins2.SetActive(false);
            iTween.MoveTo(coins, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));           
            iTween.ScaleTo(coins, iTween.Hash("scale", new Vector3(1f, 1f,1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins));    
        }
        else if (starsCount == 2)
        {
            starsCoin.SetActive(true);
            starsCoin2.SetActive(true);
            coins2.SetActive(false);
            iTween.MoveTo(coins, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(coins1, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.ScaleTo(coins, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins));
            iTween.ScaleTo(coins1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins1));
        }
        else if (starsCount == 3)
        {
            starsCoin.SetActive(true);
            starsCoin2.SetActive(true);
            starsCoin3.SetActive(true);
            iTween.MoveTo(coins, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(coins1, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(coins2, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.ScaleTo(coins, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins));
            iTween.ScaleTo(coins1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins1));
            iTween.ScaleTo(coins2, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", coins2));
        }
    }

    /// <summary>
    /// Heart counterpart of flyCoinAnimation, invoked only on a first clear. Zero stars falls into
    /// the three-heart branch, because a first clear pays 5 hearts even without stars.
    /// </summary>
    public void flyStrethAnimation()
    {
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        GameObject flyCoinsPanel;
        if (!videoOnlyRead)
        {
            flyCoinsPanel = haveVideoPanel.transform.Find("bgImage/CoinsPanel/flyStrethPanel").gameObject;
            flyCoinsPanel.SetActive(true);
        }
        else
        {
            flyCoinsPanel = bgPanel.transform.Find("CoinsPanel/flyStrethPanel").gameObject;
            flyCoinsPanel.SetActive(true);
        }

        GameObject strechImage;
        GameObject strech;
        GameObject strech1;
        GameObject strech2;
        if (!videoOnlyRead)
        {
            strech = flyCoinsPanel.transform.Find("flyStrech1").gameObject;
            strech1 = flyCoinsPanel.transform.Find("flyStrech2").gameObject;
            strech2 = flyCoinsPanel.transform.Find("flyStrech3").gameObject;
            strechImage = haveVideoPanel.transform.Find("bgImage/CoinsPanel/StrethImage").gameObject;
        }
        else
        {
            strech = flyCoinsPanel.transform.Find("flyStrech1").gameObject;
            strech1 = flyCoinsPanel.transform.Find("flyStrech2").gameObject;
            strech2 = flyCoinsPanel.transform.Find("flyStrech3").gameObject;
            strechImage = bgPanel.transform.Find("CoinsPanel/StrethImage").gameObject;
        }
        Vector3 target = strechImage.transform.position;
        if (starsCount == 1)
        {
            strech1.SetActive(false);
            strech2.SetActive(false);
            iTween.MoveTo(strech, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            // Completion goes to onStrethAnimationComplete, which reveals the buttons only when no
            // coin flight runs.
            iTween.ScaleTo(strech, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech));
        }
        else if (starsCount == 2)
        {
            strech2.SetActive(false);
            iTween.MoveTo(strech, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(strech1, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.ScaleTo(strech, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech));
            iTween.ScaleTo(strech1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech1));
        }
        else if (starsCount == 3 || starsCount == 0)
        {
            iTween.MoveTo(strech, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(strech1, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.MoveTo(strech2, iTween.Hash("position", target, "easetype", iTween.EaseType.easeInQuad, "time", delaytime));
            iTween.ScaleTo(strech, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech));
            iTween.ScaleTo(strech1, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech1));
            iTween.ScaleTo(strech2, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3, "delay",delaytime, "oncomplete", "onStrethAnimationComplete", "oncompletetarget", gameObject, "oncompleteparams", strech2));
        }
    }

    /// <summary>
    /// iTween callback for one coin. It hides that coin and calls setNextVisible, so with 3 stars
    /// the buttons are set three times.
    /// </summary>
    void onAnimationComplete(GameObject tempObj)
    {
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        GameObject flyCoinsPanel;
        if (!videoOnlyRead)
        {
            flyCoinsPanel = haveVideoPanel.transform.Find("bgImage/CoinsPanel/flyCoinsPanel").gameObject;
        }
        else
        {
            flyCoinsPanel = bgPanel.transform.Find("CoinsPanel/flyCoinsPanel").gameObject;
        }
        GameObject coins = flyCoinsPanel.transform.Find("flyCoin1").gameObject;
        GameObject coins1 = flyCoinsPanel.transform.Find("flyCoin2").gameObject;
        GameObject coins2 = flyCoinsPanel.transform.Find("flyCoin3").gameObject;
        // tempObj is the coin passed as oncompleteparams; only the coin that matches it is hidden.
        if (tempObj == coins)
        {
            coins.SetActive(false);
        }
        if (tempObj == coins1)
        {
            coins1.SetActive(false);
        }
        if (tempObj == coins2)
        {
            coins2.SetActive(false);
        }
        setNextVisible();
    }

    void onStrethAnimationComplete(GameObject tempObj)
    {
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        GameObject flyCoinsPanel;
        if (!videoOnlyRead)
        {
            flyCoinsPanel = haveVideoPanel.transform.Find("bgImage/CoinsPanel/flyStrethPanel").gameObject;
        }
        else
        {
            flyCoinsPanel = bgPanel.transform.Find("CoinsPanel/flyStrethPanel").gameObject;
        }
        GameObject strech = flyCoinsPanel.transform.Find("flyStrech1").gameObject;
        GameObject strech1 = flyCoinsPanel.transform.Find("flyStrech2").gameObject;
        GameObject strech2 = flyCoinsPanel.transform.Find("flyStrech3").gameObject;
        if (tempObj == strech)
        {
            strech.SetActive(false);
        }
        if (tempObj == strech1)
        {
            strech1.SetActive(false);
        }
        if (tempObj == strech2)
        {
            strech2.SetActive(false);
        }
        // When there are stars, the coin callbacks already reveal the buttons; with zero stars
        // this is the only path that does.
        if (starsCount == 0) {setNextVisible();}
    }

    /// <summary>
    /// Reachable only through onWatchVideo, which requires the BgPanel layout, so the BgPanel path
    /// always exists here. Resetting the pose and clearing the tracks makes animation "2" play once
    /// on track 0 from a clean state.
    /// </summary>
    void updateBoxOpenStatus()
	{
		Spine.AnimationState state = boxAniamton.state;
        boxAniamton.skeleton.SetToSetupPose();
		state.ClearTracks();
		state.SetAnimation(0, "2", false);

        GameObject box2 = canvas.transform.Find("BgPanel/MiddlePanel/box2").gameObject;
        box2.SetActive(true);
	}

    public void onWatchVideo(){
        // One-shot: the flag is cleared before the ad starts, so repeated taps do nothing.
        if(isVideoCanWatch){
            SaUIMgr.Current.PlayButtonSound();
            isVideoCanWatch = false;
            updateBoxOpenStatus();
            wathVideo();
        }
    }

    public void wathVideo(){
        // Background music on the Canvas AudioSource is stopped here; videoDismiss or
        // interstitialDismiss restarts it.
        GameObject mainObject = GameObject.Find("Canvas");
        if (mainObject != null && mainObject.GetComponent<AudioSource>() != null)
        {
            mainObject.GetComponent<AudioSource>().Stop();
        }
        if (SaGameConfig.IsVideoWinCoin())
        {
            float winCoinRate = SaGameConfig.GetVideoWinCoinRate();
            // Example: with a rate of 0.3, a roll of 0.5 loses. The video still plays if a video
            // is ready and no interstitial is; otherwise the interstitial branch is tried.
            float curRate = UnityEngine.Random.Range(0f, 1f);
            bool isVideoWin = curRate < winCoinRate;
            if ((isVideoWin || !DDJni.IsInterstritialOnlyReady()) && DDJni.IsVideoOnlyReady())
            {
                bCureentAdVideo = true;
                // videoDismiss removes itself from this event when it runs, so the handler fires
                // once per ad.
                Platform.UnityMessenger.eventRewardedVideoResult += videoDismiss;
                String newAdPos = DGSta.GetToken(12, currentLevel);
                SaUIMgr.ShowVideoOnly(newAdPos);
            }
            else if (DDJni.IsInterstritialOnlyReady())
            {
                bCureentAdVideo = false;
                // The interstitial path hides the box, the coin images and the xx_jieshu objects,
                // then shows a confirm panel; ConfirmPannelCloseDelegate restores them when that
                // panel closes.
                GameObject boxTransitionPanel = canvas.transform.Find("BgPanel/MiddlePanel/BoxTransitionPanel").gameObject;
			    boxTransitionPanel.SetActive(false);
                GameObject box2 = canvas.transform.Find("BgPanel/MiddlePanel/box2").gameObject;
                box2.SetActive(false);
                GameObject freeCoinImage = canvas.transform.Find("BgPanel/MiddlePanel/FreeCoinImage").gameObject;
                freeCoinImage.SetActive(false);
                GameObject getCoinsPanel = canvas.transform.Find("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
                getCoinsPanel.SetActive(false);
                setStarLiziVisble(false);
                SaUIMgr.Current.SetConfirmPanel(4,0, 50, ConfirmPannelCloseDelegate);

                // The interstitial appears after a configured delay, and its dismissal pays 50
                // coins through interstitialDismiss.
                StartCoroutine(showInterAd());
            }else if(isVideoWin){
                 // Neither ad type was usable, so only the failed presentation is reported and no
                 // bonus is paid.
                 DGSta.OnAdPresent(12, DGStaAdType.Rewardedvideo, false);
            }else{
                 DGSta.OnAdPresent(9, DGStaAdType.Interstitial, false);
            }
        }
        else
        {
            // With video coins disabled, the bonus is granted directly, as if a video had
            // succeeded.
            videoDismiss(true);
        }
    }

    /// <summary>
    /// Toggles the xx_jieshu objects for the first starsCount stars in the active layout; with 0
    /// stars nothing changes.
    /// </summary>
    private void setStarLiziVisble(bool visble){
        GameObject bgPanel = canvas.transform.Find("BgPanel").gameObject;
        GameObject haveVideoPanel = canvas.transform.Find("VideoDismissPanel").gameObject;
        GameObject starsCoin;
        GameObject starsCoin2;
        GameObject starsCoin3;
        if (!videoOnlyRead)
        {
            starsCoin = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu1").gameObject;
            starsCoin2 = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu2").gameObject;
            starsCoin3 = haveVideoPanel.transform.Find("bgImage/StartsBgPanel/xx_jieshu3").gameObject;
        }
        else
        {
            starsCoin = bgPanel.transform.Find("StartsBgPanel/xx_jieshu1").gameObject;
            starsCoin2 = bgPanel.transform.Find("StartsBgPanel/xx_jieshu2").gameObject;
            starsCoin3 = bgPanel.transform.Find("StartsBgPanel/xx_jieshu3").gameObject;
        }
        if(starsCount == 1){
            starsCoin.SetActive(visble);
        }else if(starsCount == 2){
            starsCoin.SetActive(visble);
            starsCoin2.SetActive(visble);
        }else if(starsCount == 3){
            starsCoin.SetActive(visble);
            starsCoin2.SetActive(visble);
            starsCoin3.SetActive(visble);
        }
    }

    /// <summary>
    /// Runs succeed, then undoes the hiding done in the interstitial branch of wathVideo. These
    /// paths are under BgPanel only, the layout in which the box can be used.
    /// </summary>
    private void ConfirmPannelCloseDelegate()
    {
        if (succeed != null)
        {
            succeed();
        }
        GameObject boxTransitionPanel = canvas.transform.Find("BgPanel/MiddlePanel/BoxTransitionPanel").gameObject;
        boxTransitionPanel.SetActive(true);
        GameObject box2 = canvas.transform.Find("BgPanel/MiddlePanel/box2").gameObject;
        box2.SetActive(true);
        GameObject getCoinsPanel = canvas.transform.Find("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
        getCoinsPanel.SetActive(true);
        setStarLiziVisble(true);
    }

    IEnumerator showInterAd(){
        yield return new WaitForSeconds(SaS3.GetDelayFullAdWinOpenBox());
        // Subscribes only after the wait, right before showing the ad; interstitialDismiss
        // unsubscribes itself.
        Platform.UnityMessenger.eventInterstitialDismissed += interstitialDismiss;
        String newAdPos2 = DGSta.GetToken(9, currentLevel);
        DDJni.ShowInterstritialOnly(newAdPos2);
    }

    public void videoDismiss(bool result)
    {
        // Unsubscribing first keeps a later ad result from reaching this panel. When the method is
        // called directly with no subscription, removing the handler does nothing.
        Platform.UnityMessenger.eventRewardedVideoResult -= videoDismiss;
        //播放背景音乐
        GameObject mainObject = GameObject.Find("Canvas");
        // Music restarts only if the AudioSource exists and is not already playing.
        if (mainObject != null && mainObject.GetComponent<AudioSource>() != null && !mainObject.GetComponent<AudioSource>().isPlaying)
        {
            mainObject.GetComponent<AudioSource>().Play();
        }
        if (result)
        {
            // A successful video pays 50 bonus coins and runs succeed; a failed one still opens
            // the box but pays 0.
            boxOpenAniamton(true);
            if(succeed!=null){
                succeed();
            };
        }else{
            //关闭广告时候的打开箱子的动画
            boxOpenAniamton(false);
        }
    }

    private void interstitialDismiss(string result)
    {
        Platform.UnityMessenger.eventInterstitialDismissed -= interstitialDismiss;
        //播放背景音乐
        GameObject mainObject = GameObject.Find("Canvas");
        if (mainObject != null && mainObject.GetComponent<AudioSource>() != null && !mainObject.GetComponent<AudioSource>().isPlaying)
        {
            mainObject.GetComponent<AudioSource>().Play();
        }
        // An interstitial always pays the full 50, whatever its result string holds.
        boxOpenAniamton(true);
    }

    /// <summary>
    /// Sets the bonus to 50 or 0, updates its label, hides the free-coin image and adds the bonus
    /// to the saved coins. getCoinsPanel is shown here only on the video path.
    /// </summary>
    public void boxOpenAniamton(bool isTrueOrFalse)
	{
        if(isTrueOrFalse)
        {
            audioGetCoinsCountArtT.text = 50.ToString();
            audioGetCoinCount = 50;
        }
        else
        {
            audioGetCoinsCountArtT.text = 0.ToString();
            audioGetCoinCount = 0;
        }
        if(bCureentAdVideo){
            GameObject getCoinsPanel = canvas.transform.Find("BgPanel/MiddlePanel/getCoinsPanel").gameObject;
		    getCoinsPanel.SetActive(true);
        }
		GameObject FreeCoinImage = canvas.transform.Find("BgPanel/MiddlePanel/FreeCoinImage").gameObject;
		FreeCoinImage.SetActive(false);
        updateCoinsNum();
	}

    IEnumerator showAd(){
        // Waits the configured delay, then shows an interstitial with a token and an ad position
        // id, both built from currentLevel.
        yield return new WaitForSeconds(SaS3.GetDelayFullAdWin());
        String newToken = DGSta.GetToken(6, currentLevel);
        String adPosId = DGSta.GetToken(8, currentLevel);
        DDJni.ShowInterstritial(newToken, adPosId);
    }

    public static MonoBehaviour videoSender = null;
}
