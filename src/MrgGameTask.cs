/*
 * Runs the in-game task panel: remaining moves or seconds, the remaining count for one or two
 * tasks, task pictures, an optional boss, and the stepping of moving UI objects. Start reads the
 * level's needs from GetStageData and SaUIMgr.Current.lBaseData and fills the panel. Afterwards
 * CountUpdate lowers the counter and IsTaskComplete reports the task state. It also tells germ
 * spawning which skin each task wants and how many germs to keep. The static Instance is null
 * until a Start has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using LitJson;
public class MrgGameTask : MonoBehaviour
{
    static MrgGameTask instance;

    public static MrgGameTask Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject timeBg;
    [HideInInspector]
    public TimeAndCollectShakeCtrl timeShakeCtrl;
    public GameObject timeText;
    public GameObject taskTextBg1;
    public GameObject taskTextBg2;
    public GameObject taskText1;
    public GameObject taskText2;

    public Image taskbg;
    public Image countImage;
    public Image taskImage1;
    public Image taskImage2;

    public Image taskFinish1;
    public Image taskFinish2;
    public Image taskImage1_1;

    public Sprite[] countSprite;
    public GameObject[] PropObj;
    public GameObject[] CollectEffectObj;

    /// <summary>
    /// Seconds left in time mode, moves left otherwise; CountUpdate lowers it and SetSlideCount
    /// shows it.
    /// </summary>
    [HideInInspector]
    public int totleCount;
    [HideInInspector]
    public bool isTimeCounter = false;

    public GameObject scoreTextObj;
    [HideInInspector]
    public ScoreProcess scoreProcess;

    [HideInInspector]
    private float timeCount = 0;

    public GameObject[] bossPs;
    [HideInInspector]
    public GameObject BossObj;

    //test
    public Text testText;
	[HideInInspector]
	public TimeAndCollectShakeCtrl[] collectShakeCtrl = new TimeAndCollectShakeCtrl[2];
	[HideInInspector]
	public bool[] collectActive = new bool[2];
	/// <summary>
	/// getTaskElementNum feeds the displayed remaining count and GetCreateGermNum, while
	/// getTaskElementNumFlag feeds IsTaskComplete and CanAddGerm; indexes 0 and 1 follow the two
	/// tasks.
	/// </summary>
	[HideInInspector]
	public int[] getTaskElementNum = new int[2];
	[HideInInspector]
	public int[] getTaskElementNumFlag = new int[2];
	[HideInInspector]
	public Vector3 TaskPos1 = Vector3.zero;
	[HideInInspector]
	public Vector3 TaskPos2 = Vector3.zero;

	/// <summary>
	/// One entry per task from GetStageData; the second task's texts and images are used only when
	/// there are two entries.
	/// </summary>
	[HideInInspector]
	public List<int> needNum = new List<int>();

	[HideInInspector]
	public List<UiGameObjectMoveCtrl> uiObjMoveList = new List<UiGameObjectMoveCtrl>();
	
    public void SetTestText()
    {
    }
    public void SetSlideCount()
    {
        if(isTimeCounter)
        {
            // Start shrinks the text to 0.8 when the time exceeds 99, so reaching 98 or 99
            // restores full size for two digits.
            if(totleCount <= 99 && totleCount >= 98)
            {
                timeText.transform.localScale = new Vector3(1,1,1);
            }

            // Time mode turns red, with shake and warning sound, from 10 seconds down; move mode
            // does so from 5 moves down. The effects play only in LogicState.Game.
            if(totleCount <= 10)
            {
                timeText.GetComponent<Text>().color = Color.red;
                if(MgrGame.Instance.GameState == LogicState.Game)
                {
                     timeShakeCtrl.PlayShakeAnimation();
                     SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameSountEnum.RED_TIP]);
                }

            }
            else
            {
                timeText.GetComponent<Text>().color = Color.white;
            }
        }
        else
        {
			if(totleCount <= 5)
			{
				timeText.GetComponent<Text>().color = Color.red;
				if(MgrGame.Instance.GameState == LogicState.Game)
				{
					 timeShakeCtrl.PlayShakeAnimation();
                     SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameSountEnum.RED_STEP]);
                }

			}
			else
			{
				timeText.GetComponent<Text>().color = Color.white;
			}
		}
        timeText.GetComponent<Text>().text = totleCount.ToString();
    }

	public void SetTaskCount()
	{
		GameObject textObj = taskText1;
		if(needNum.Count == 1)
		{
			// With one task, the second counter is moved off screen to 1000, 1000 rather than
			// hidden.
			taskText2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000f,1000f);
		}
		for(int i = 0; i < needNum.Count; i++)
		{
			if(i == 1)
			{
				textObj = taskText2;
			}
			SetTaskText(textObj,i);
		}
	}

	/// <summary>
	/// Returns true when this skin is one a task wants and fewer such germs exist than the task
	/// still lacks. Needing 10 with 7 counted and 2 germs of that skin, 3 is above 2, so another
	/// may be added. Tasks with ids 7–14 never ask for germs.
	/// </summary>
	public bool CanAddGerm(int index)
	{
        int germElNum = 0;
		for(int i = 0; i < MgrGame.Instance.germListInGame.Count; i++)
		{
			if(MgrGame.Instance.germListInGame[i].skinIndex == index)
			{
                germElNum++;
			}
		}
        
		for(int j = 0; j < needNum.Count; j++)
		{
            int taskId = SaUIMgr.Current.lBaseData.taskId1;
            if (j == 1)
                taskId = SaUIMgr.Current.lBaseData.taskId2;
            if (taskId >= 7 && taskId <= 14)
            {
                continue;
            }
            int maxWantElNum = needNum[j] - getTaskElementNumFlag[j];
            if(maxWantElNum > germElNum)
			{
				//	need;
				if(index == MgrGame.Instance.germIndex[j])
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Gives one entry per task. A germ task gets its remaining count divided by 3 plus 1, capped
	/// at 4: 7 remaining gives 3, while 12 gives 5, which becomes 4. Other tasks get 0.
	/// Random.Range(4, 5) with integers always returns 4.
	/// </summary>
	public List<int> GetCreateGermNum()
	{
        List<int> gNums = new List<int>();
        for(int j = 0; j < needNum.Count; j++)
        {
            bool tgoal = false;
            if((j == 0 && SaUIMgr.Current.lBaseData.taskNeedNum1 > 0 && (SaUIMgr.Current.lBaseData.taskId1 < 7 || SaUIMgr.Current.lBaseData.taskId1 > 14))  
            || (j == 1 && SaUIMgr.Current.lBaseData.taskNeedNum2 > 0 && (SaUIMgr.Current.lBaseData.taskId2 < 7 || SaUIMgr.Current.lBaseData.taskId2 > 14)))
            {
                tgoal = true;
            }
            if(tgoal)
            {
                int maxWantElNum = needNum[j] - getTaskElementNum[j];
                int maxElNum;
                maxElNum = maxWantElNum / 3 + 1;
                if (maxElNum > 4)
                {
                    maxElNum = UnityEngine.Random.Range(4, 5);
                }
                gNums.Add(maxElNum);
            }
            else
            {
                gNums.Add(0);
            }
            
        }
        return gNums;
    }

    /// <summary>
    /// Always returns two entries: task ids 1–6 map to skins 0–5 and ids above 14 to skin 6, which
    /// SkinIndexSet narrows by that id. A task with no count or with id 7–14 gives -1.
    /// </summary>
    public List<int> GetCreateGermIndex()
    {
        List<int> indexList = new List<int>();
		if(SaUIMgr.Current.lBaseData.taskNeedNum1 > 0 )
		{
            if (SaUIMgr.Current.lBaseData.taskId1 < 7 || SaUIMgr.Current.lBaseData.taskId1 > 14)
            {
                int index = SaUIMgr.Current.lBaseData.taskId1 - 1;
                if (SaUIMgr.Current.lBaseData.taskId1 > 14)
                {
                    index = 6;
                }
                indexList.Add(index);
            }
            else
            {
                indexList.Add(-1);
            }
        }
        else
        {
            indexList.Add(-1);
        }

        if (SaUIMgr.Current.lBaseData.taskNeedNum2 > 0)
		{
            if (SaUIMgr.Current.lBaseData.taskId2 < 7 || SaUIMgr.Current.lBaseData.taskId2 > 14)
            {
                int index = SaUIMgr.Current.lBaseData.taskId2 - 1;
                if (SaUIMgr.Current.lBaseData.taskId2 > 14)
                {
                    index = 6;
                }
                indexList.Add(index);
            }
            else
            {
                indexList.Add(-1);
            }
        }
        else
        {
            indexList.Add(-1);
        }
        return indexList;
    }
    public void SetTaskText(GameObject taskText,int index)
    {
        int needLeft = needNum[index] - getTaskElementNum[index];
        taskText.GetComponent<Text>().text = needLeft.ToString();
    }

    /// <summary>
    /// Uses the flagged counts; with no tasks it reports complete.
    /// </summary>
    public bool IsTaskComplete()
    {
		for(int i = 0; i < needNum.Count; i++)
		{
			if(getTaskElementNumFlag[i] < needNum[i])
			{
				return false;
			}
		}
        return true;
    }

	public void CountUpdate()
	{
        // At zero in time mode, the add-time offer opens only when the game is paused but time is
        // not separately paused and the task is still open; isCounterOver keeps it from opening
        // twice.
        if (totleCount == 0)
        {
            if (isTimeCounter)
            {
                bool tCond = (MgrGame.Instance.bPaused == true 
                && MgrGame.Instance.timePause == false);
                if(MgrGame.Instance.isCounterOver == false 
                    && IsTaskComplete() == false
                    && tCond)
                {
                    MgrGame.Instance.isCounterOver = true;
                    MgrGame.Instance.PopAddCounter();
                }
            }
            return;
        }

        if (IsTaskComplete() == false)
        {
			// The one-second chain continues only when a second was counted; a call made while
			// paused, at zero or with the task complete ends it.
			if(isTimeCounter)
			{
				if(MgrGame.Instance.isGamePause == false && MgrGame.Instance.timePause == false)
				{
					totleCount--;
					SetSlideCount();
					Invoke("CountUpdate",1);
				}
			}
			else
			{
                // In move mode each call counts one move, and nothing re-invokes it.
                totleCount--;
                SetSlideCount();
			}
        }
    }
    
	void SetCountImage()
	{
        int index = 0;
        if(isTimeCounter)
		{
		    index = 1;
		}
        countImage.sprite = countSprite[index];
        
	}
    
	void SetTaskImage()
	{
        if(needNum.Count == 1)
        {
            // With a single task, its background takes the second slot's x while keeping its own
            // y, and the second background goes off screen.
            taskTextBg1.GetComponent<RectTransform>().anchoredPosition = 
            new Vector2(taskTextBg2.GetComponent<RectTransform>().anchoredPosition.x, taskTextBg1.GetComponent<RectTransform>().anchoredPosition.y);
            taskTextBg2.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000f, 1000f);
        }

		taskFinish1.gameObject.SetActive(false);
		taskFinish2.gameObject.SetActive(false);
        Image nextImg = taskImage1;
        List<Sprite> spList = GetStageData.GetTaskPics(GGlobeVarible.Instance.levelIndex,true);

        for (int i = 0; i < needNum.Count; i++)
        {
            if(i == 1)
            {
                nextImg = taskImage2;
            }
            nextImg.sprite = spList[i];
        }
    }

    void SetBossInfo()
    {
        bool isBoss = SaUIMgr.Current.lBaseData.taskId1 == 8 || SaUIMgr.Current.lBaseData.taskId2 == 8;
        if(isBoss)
        {
            // Integer Random.Range excludes 6, so one of bossPs[0..5] is used and at least six
            // prefabs are needed.
            int bossIndex = UnityEngine.Random.Range(0, 6);
            BossObj = GameObject.Instantiate(bossPs[bossIndex]);
            // worldPositionStays false keeps the prefab's local layout under taskbg.
            BossObj.transform.SetParent(taskbg.transform,false);
            BossObj.GetComponent<BossSpineControl>().InitBoss();
        }
    }

    // Use this for initialization
    void Start ()
    {
        
		instance = this;
        needNum = GetStageData.GetTaskNeedNums(GGlobeVarible.Instance.levelIndex, true);
        isTimeCounter = SaUIMgr.Current.lBaseData.needSecond > 0 ;

        totleCount = SaUIMgr.Current.lBaseData.needStep;
        // A time limit takes precedence: totleCount holds seconds when needSecond is above 0 and
        // moves otherwise.
        if (SaUIMgr.Current.lBaseData.needSecond > 0)
            totleCount = SaUIMgr.Current.lBaseData.needSecond;

        SetCountImage();
        if(isTimeCounter == true && totleCount > 99)
        {
            timeText.transform.localScale = new Vector3(0.8f,0.8f,1);
        }

		// The shake controller is fetched before SetSlideCount, which may play it when the count
		// starts low.
		timeShakeCtrl = timeBg.GetComponent<TimeAndCollectShakeCtrl>();
		collectShakeCtrl[0] = taskImage1.gameObject.GetComponent<TimeAndCollectShakeCtrl>();
		collectShakeCtrl[1] = taskImage2.gameObject.GetComponent<TimeAndCollectShakeCtrl>();
		
        SetSlideCount();
		SetTaskCount();
        SetTaskImage();
        SetBossInfo();
        scoreProcess = scoreTextObj.GetComponent<ScoreProcess>();
        scoreProcess.InitScoreProcess();

    }

	// Update is called once per frame
	void Update ()
	{
        if(uiObjMoveList.Count <= 0)
        {
            return;
        }
        timeCount += Time.deltaTime;
        // The UI objects move one step every 0.07 seconds.
        if(timeCount > 0.07f)
        {
            // Resetting to 0 drops any time past 0.07, so long frames do not produce catch-up
            // steps.
            timeCount = 0;
            // Backward iteration lets an entry be removed from the list during its own step
            // without another entry being skipped.
            for(int i = uiObjMoveList.Count - 1; i >= 0;i--)
            {
                uiObjMoveList[i].MoveUiGameObjProcess();
            }
        }
	}
	
	/// <summary>
	/// Compares by reference and removes the matches it meets while walking the list forward.
	/// </summary>
	public void RemoveUiObjFromList(UiGameObjectMoveCtrl ctrlScript)
	{
		for(int i = 0; i < uiObjMoveList.Count;i++)
		{
			if(uiObjMoveList[i] == ctrlScript)
			{
				uiObjMoveList.RemoveAt(i);
			}
		}
	}
}
