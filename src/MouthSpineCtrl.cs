/*
 * Runs the mouth's Spine rig: it positions the mouth for the screen shape and, for a teeth task,
 * turns the needed count into growth steps over up to four teeth. InitMouthSpine splits the count
 * and pauses the first tooth's growth animation. Each SetToothGrow resumes playback and moves the
 * target step. ToothEvent pauses again at an event named after that step. CompleteProcess moves to
 * the next tooth when a growth animation ends, and DoTeethShine later plays a shine that falls
 * back to the idle animation.
 */
using UnityEngine;
using Spine.Unity;

public class MouthSpineCtrl : MonoBehaviour {
	[HideInInspector]
	public SkeletonAnimation toothAnim;

	[HideInInspector]
	int nowToothIndex;

	[HideInInspector]
	int stepIndex;

	[HideInInspector]
	int nextStepIndex;

	[HideInInspector]
	int[] teethStep = new int[4];
	[HideInInspector]
	int[] teethEventValue = new int[4];
	[HideInInspector]
	string[] toothSlotName = new string[] {"ya2","ya3","ya1","ya4"};
	[HideInInspector]
	string[] toothAniName = new string[] {"shengzhang2","shengzhang3","shengzhang1","shengzhang4"};

    void SetMouthPostion()
    {
        float rangeScale = (float)Screen.height/Screen.width;
        
        float adjustYValue = 0;
        if(rangeScale > 1.5f)
        {
            // The offset grows linearly from 0 at a height/width ratio of 1.5 to 0.9 at 1.78; a
            // 16:9 portrait screen at about 1.778 gets about 0.89. The branch for ratios below 1.5
            // multiplies by 0 and adds nothing.
            adjustYValue = ((rangeScale - 1.5f) * 0.9f)/(1.78f - 1.5f);
        }
        else if(rangeScale < 1.5f)
        {
            adjustYValue = -(rangeScale - 1.33f) * 0.0f/(1.5f - 1.33f);
        }
        // The offset is added to the current position, so each call shifts the mouth again.
        this.transform.localPosition += new Vector3(0,adjustYValue,0);

        if (DDJni.IsIphoneX())
        {
            this.transform.localPosition += new Vector3(0, -0.7f, 0);
        }
    }

    public void InitMouthSpine()
	{
        SetMouthPostion();
        if (Utils.IsIpad())
        {
            transform.localScale = new Vector3(1.12f, 1f, 1f);
        }
        
		toothAnim = this.gameObject.GetComponent<SkeletonAnimation>();
        toothAnim.state.Event += ToothEvent;
        toothAnim.state.Complete += delegate (Spine.TrackEntry trackEntry) {
            CompleteProcess();
        };
        bool bNeedTeeth = false;
		// Teeth are set up only when one of the two tasks has id 9; when both do, the second
		// task's count wins.
		if(SaUIMgr.Current.lBaseData.taskId1 == 9 || SaUIMgr.Current.lBaseData.taskId2 == 9)
		{
			bNeedTeeth = true;
		}
		if(!bNeedTeeth)
		{
			return;
		}
        int needNum = 0;
        if (SaUIMgr.Current.lBaseData.taskId1 == 9)
            needNum = SaUIMgr.Current.lBaseData.taskNeedNum1;
        if (SaUIMgr.Current.lBaseData.taskId2 == 9)
            needNum = SaUIMgr.Current.lBaseData.taskNeedNum2;

        bool bNotOver = true;
		int valueIndex = 0;
		int maxValue = 4;
		int needLeft = needNum;
		// The count is split into chunks of at most 4, one per tooth: 10 gives 4, 4 and 2. Exactly
		// 4 stays a single tooth of 4, because tLeft must be above 0 to move on.
		while(bNotOver)
		{
			int tLeft = needLeft - maxValue;
			if(tLeft > 0)
			{
				teethStep[valueIndex] = maxValue;
				needLeft -= maxValue;
				teethEventValue[valueIndex] = 1;
				valueIndex += 1;
			}
			else
			{
				teethStep[valueIndex] = needLeft;
				teethEventValue[valueIndex] = 1;
				bNotOver = false;
			}
		}
		nowToothIndex = 0;
		// Every tooth after the first that is in use starts hidden with its slot alpha at 0;
		// CompleteProcess restores the alpha when that tooth's turn comes.
		for(int i = 0; i < 4; i++)
		{
			if(teethStep[i] > 0)
			{
				if(i != 0)
				{
					var slot = toothAnim.state.Data.SkeletonData.FindSlot(toothSlotName[i]);
					slot.a = 0;
				}
			}
		}
		toothAnim.skeleton.SetToSetupPose();
		toothAnim.state.SetAnimation(0, toothAniName[nowToothIndex], false);
		// Time scale 0 holds the first growth animation at its start until SetToothGrow.
		toothAnim.state.TimeScale = 0f;
	}

	public void SetToothGrow()
	{
		toothAnim.state.TimeScale = 1f;
		ConfirmStepIndex();
	}

	void ToothEvent (Spine.TrackEntry entry, Spine.Event e) 
	{
			// Pausing here holds the tooth at the step just reached until the next SetToothGrow.
			if(e.Data.Name == stepIndex.ToString())
			{
				toothAnim.state.TimeScale = 0f;
			}
	}

	/// <summary>
	/// Maps a tooth's step count onto event numbers 1–4, so each call stops at the next event. 4
	/// steps stop at 1, 2, 3, 4; 3 steps at 2, 3, 4; 2 steps at 2, 4; 1 step at 4. Once stepIndex
	/// has reached 4 the current tooth is used up, so further growth is stored in nextStepIndex for
	/// the next tooth using the same mapping.
	/// </summary>
	void ConfirmStepIndex()
	{
		if(stepIndex >= 4)
		{
			int nextIndex = nowToothIndex + 1;
			if(nextIndex < 4)
			{
				int toothSteps = teethStep[nextIndex];
				if(toothSteps == 4)
				{
					nextStepIndex += 1;
				}
				else if(toothSteps == 3)
				{
					if(nextStepIndex == 0)
					{
						nextStepIndex = 2;
					}
					else
					{
						nextStepIndex += 1;
					}
				}
				else if(toothSteps == 2)
				{
					nextStepIndex += 2;
				}
				else if(toothSteps == 1)
				{
					nextStepIndex = 4;
				}
			}
		}
		else
		{
			int toothSteps = teethStep[nowToothIndex];
			if(toothSteps == 4)
			{
				stepIndex += 1;
			}
			else if(toothSteps == 3)
			{
				if(stepIndex == 0)
				{
					stepIndex = 2;
				}
				else
				{
					stepIndex += 1;
				}
			}
			else if(toothSteps == 2)
			{
				stepIndex += 2;
			}
			else if(toothSteps == 1)
			{
				stepIndex = 4;
			}
		}
	}

    public void DoTeethShine()
    {
        Invoke("ShineProcess", 1.0f);
    }

    void ShineProcess()
    {
        // The last growth step leaves the time scale at 0; the shine plays at normal speed.
        toothAnim.state.TimeScale = 1f;
        toothAnim.state.ClearTracks();
        toothAnim.skeleton.SetToSetupPose();
        toothAnim.state.SetAnimation(0, "faguang", false);
        toothAnim.loop = false;
    }

	void CompleteProcess()
	{
        string tAniName = toothAnim.state.GetCurrent(0).Animation.Name;
        // The idle animation ends the sequence; nothing follows it.
        if (tAniName == "daiji")
        {
            return;
        }
        else if (tAniName == "faguang")
        {
            toothAnim.state.ClearTracks();
            toothAnim.skeleton.SetToSetupPose();
            toothAnim.state.SetAnimation(0, "daiji", false);
            toothAnim.loop = false;
            return;
        }

		nowToothIndex += 1;
		if(nowToothIndex < teethStep.Length && teethStep[nowToothIndex] > 0)
		{
			var slot = toothAnim.state.Data.SkeletonData.FindSlot(toothSlotName[nowToothIndex]);
			slot.a = 1;
			toothAnim.skeleton.SetToSetupPose();
			toothAnim.state.SetAnimation(0, toothAniName[nowToothIndex], false);

			// Growth stored while the previous tooth was finishing plays on at once up to the
			// stored step; otherwise the new tooth waits, paused at step 0.
			if(nextStepIndex > 0)
			{
				toothAnim.state.TimeScale = 1f;
				stepIndex = nextStepIndex;
				nextStepIndex = 0;
			}
			else
			{
				toothAnim.state.TimeScale = 0f;
				stepIndex = 0;
			}

		}
		else
		{
            // No further tooth is in use, so the idle animation takes over.
            toothAnim.state.SetAnimation(0, "daiji", false);
		}
	}

}
