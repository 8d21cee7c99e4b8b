/*
 * Drives one germ: it places the germ, dresses it in a coloured Spine skin, lets it wander in a
 * band above the mouth and drops filth over time. It also plays the explosion before the germ
 * returns to the pool. InitGermSpine runs SetPos, SkinIndexSet and SetCreateFilth in that order.
 * Two Invoke chains then run side by side: GermMove, ContineMove, GermMove for wandering, and
 * CreateFilthProcess re-arming itself every 8–9 seconds. GermBombProcess starts the explosion; the
 * Spine Complete handler removes the germ from germListInGame, cancels every pending Invoke and
 * hands it to germPool.
 */
using UnityEngine;
using Spine.Unity;

public class GermSpineControl : MonoBehaviour {
	public GameObject filthP;
	[HideInInspector]
	public int skinIndex;
	[HideInInspector]
	public SkeletonAnimation germAnim;
	[HideInInspector]
	public bool isHit;

	string ani;

	void Awake()
	{
        germAnim = this.GetComponent<SkeletonAnimation>();
        // Complete fires for every finished animation, including each loop of the idle animation,
        // so CompleteProcess filters by name.
        germAnim.state.Complete += delegate (Spine.TrackEntry trackEntry) {
            CompleteProcess();
        };
		isHit = false;
	}
	public void InitGermSpine(int index)
	{
		skinIndex = index;
		isHit = false;
        //	init position;
        SetPos();
		//	init skin;
		SkinIndexSet();
		//	filth create;
		SetCreateFilth();
	}

    void SetCreateFilth()
    {
        // Integer bounds give 8 or 9 seconds.
        float delayT = Random.Range(8, 10);
        Invoke("CreateFilthProcess", delayT);
    }

    void CreateFilthProcess()
    {
        // Outside LogicState.Game the chain is not re-armed, so this germ drops no more filth
        // until SetCreateFilth is called again.
        if (MgrGame.Instance.GameState != LogicState.Game)
        {
            return;
        }
        SetCreateFilth();
        // The timer is re-armed before this check, so hitting the cap of 10 only skips this one
        // drop.
        if (MgrGame.Instance.germFilthListInGame.Count >= 10)        
        {
            return;
        }
        GameObject filth = GameObject.Instantiate(filthP);
        // z is forced to 0 while x and y follow the germ's world position; the filth then joins
        // the germ's parent.
        filth.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
        filth.transform.parent = this.transform.parent;
        // GermFilthControl.CheckInList destroys any filth it cannot find in this list shortly
        // after the filth starts.
        MgrGame.Instance.germFilthListInGame.Add(filth.GetComponent<GermFilthControl>());

		//	move now, in place of the move chain's next pending move;
		CancelInvoke("GermMove");
		GermMove();
    }
    void SkinIndexSet()
	{
		ani = "daiji_Orange";

		if(skinIndex == 0)
		{
			germAnim.initialSkinName = "xijun_Orange";
			ani = "daiji_Orange";
		}
		else if(skinIndex == 1)
		{
			germAnim.initialSkinName = "xijun_green";
			ani = "daiji_green";
		}
		else if(skinIndex == 2)
		{
			germAnim.initialSkinName = "xijun_purple";
			ani = "daiji_purple";
		}
		else if(skinIndex == 3)
		{
			germAnim.initialSkinName = "xijun_red";
			ani = "daiji_red";
		}
		else if(skinIndex == 4)
		{
			germAnim.initialSkinName = "xijun_blue";
			ani = "daiji_blue";
		}
		else if(skinIndex == 5)
		{
			germAnim.initialSkinName = "xijun_yellow";
			ani = "daiji_yellow";
		}
		else if(skinIndex == 6)
		{
            // For the black skin, the variant comes from taskId1 unless taskId2 is above 14.
            // Values 15, 16 and 17 select black1, black2 and black3; any other value keeps the
            // previous initialSkinName.
            int germSkinIndex = SaUIMgr.Current.lBaseData.taskId1;
            if(SaUIMgr.Current.lBaseData.taskId2 > 14)
            {
                germSkinIndex = SaUIMgr.Current.lBaseData.taskId2;
            }
			if(germSkinIndex == 15)
			{
				germAnim.initialSkinName = "xijun_black1";
			}
			else if(germSkinIndex == 16)
			{
				germAnim.initialSkinName = "xijun_black2";
			}
			else if(germSkinIndex == 17)
			{
				germAnim.initialSkinName = "xijun_black3";
			}
			ani = "daiji_black";
			this.transform.localScale = new Vector3(1,1,1);
		}
		germAnim.skeleton.SetToSetupPose();
		germAnim.skeleton.SetSkin(germAnim.initialSkinName);
		germAnim.state.SetAnimation(0, ani, true);
		germAnim.state.TimeScale = 0.75f;
		germAnim.loop = true;
		// The integer range 30–99 over 100 gives 0.30 to 0.99 seconds, so germs begin to wander at
		// staggered times.
		float delayT = Random.Range(30,100)/100f;
		Invoke("SetSpineTimeScale", delayT);
	}

	void SetSpineTimeScale()
	{
		germAnim.state.TimeScale = 0.75f;
		
		//move;
		ContineMove();
	}

    void GermMove()
	{
		// Once isHit is true the wander chain ends here, because neither a tween nor ContineMove
		// is started.
		if(isHit)
		{
			return;
		}
		int moveRange = 10;
		float tBase = MgrGame.Instance.mouthSpine.transform.localPosition.y + 0.9f;

		// Each step is -0.10 to 0.09 on each axis, and the tween lasts 1.0 to 2.9 seconds; tBase
		// ties the band to the mouth's local height plus 0.9.
		float xMove = Random.Range(-moveRange,moveRange)/100f;
		float yMove = Random.Range(-moveRange,moveRange)/100f;
		float moveTime = Random.Range(10,30)/10f;
		
		//	check pos;
		float targetY = this.transform.localPosition.y + yMove;
		// The band runs from 4 to 5.2 above tBase, and yMove is replaced so the germ stops exactly
		// on the edge. With tBase 0, y 3.95 and yMove -0.05, targetY 3.9 is below 4, so yMove
		// becomes 0.05 and the germ ends at 4.
		float minY = 4 + tBase;
		if(targetY < minY)
		{
			yMove = minY - this.transform.localPosition.y;
		}
		
		float maxY = 5.2f + tBase;
		if(targetY > maxY)
		{
			yMove = maxY - this.transform.localPosition.y;
		}


        iTween.MoveBy(this.gameObject, iTween.Hash("x", xMove, "y", yMove, "time", moveTime, "easeType", "easeOutCubic",
         "loopType", "none", "oncomplete", "ContineMove", "oncompletetarget", this.gameObject));
     }

	void ContineMove()
	{
		// The integer range 20–49 over 10 gives a pause of 2.0 to 4.9 seconds before the next
		// step.
		float delayT = Random.Range(20,50)/10f;
		Invoke("GermMove",delayT);	
	}

	bool CheckGermOverlay(float xPos,float yPos)
	{
		// Two germs overlap when both their x gap and their y gap are under 0.4, a square test
		// rather than a distance.
		float maxLen = 0.4f;
		for(int i = 0; i < MgrGame.Instance.germListInGame.Count; i++)
		{
			GermSpineControl tControl = MgrGame.Instance.germListInGame[i];
			float xDistance = tControl.transform.localPosition.x - xPos;
			float yDistance = tControl.transform.localPosition.y - yPos;
			xDistance = xDistance>=0?xDistance:-xDistance;
			yDistance = yDistance>=0?yDistance:-yDistance;
			if(xDistance < maxLen && yDistance < maxLen)
			{
				return true;
			}
		}
		return false;
	}

	void SetPos()
	{
		bool bShuff = true;
		float xPos = 0;
		float yPos = 0;
        float tBase = MgrGame.Instance.mouthSpine.transform.localPosition.y + 0.9f;
		// Draws repeat until a spot clears every listed germ by the overlap test.
		while(bShuff)
		{
			// Values 76–99 pick area 1, 51–75 area 2, 26–50 area 3 and 0–25 area 0. Each area has
			// a centre in GData.germAreaPos and half-sizes in GData.germArea.
			int blockIndex = Random.Range(0,100);
			int typeIndex = 0;
			if(blockIndex > 75)
			{
				typeIndex = 1;
			}
			else if(blockIndex > 50)
			{
				typeIndex = 2;
			}
			else if(blockIndex > 25)
			{
				typeIndex = 3;
			}

			float xBase = GData.germAreaPos[typeIndex,0];
			float yBase = GData.germAreaPos[typeIndex,1];
			float xChange = GData.germArea[typeIndex, 0];
			float yChange = GData.germArea[typeIndex, 1];
			xPos = xBase + Random.Range(-xChange, xChange);
            yPos = yBase + Random.Range(-yChange, yChange) + tBase;

            bool bOverlay = CheckGermOverlay(xPos,yPos);
			if(bOverlay == false)
			{
				bShuff = false;
			}
		}
		this.transform.localPosition = new Vector3(xPos,yPos,-1);
        // worldPositionStays false keeps the local coordinates just set, now relative to
        // elementLayer.
        this.transform.SetParent(MgrGame.Instance.elementLayer.transform, false);

    }

	public void GermBombProcess()
	{
		string bombAni = "baozha_Orange";

		if(skinIndex == 0)
		{
			bombAni = "baozha_Orange";
		}
		else if(skinIndex == 1)
		{
			bombAni = "baozha_green";
		}
		else if(skinIndex == 2)
		{
			bombAni = "baozha_purple";
		}
		else if(skinIndex == 3)
		{
			bombAni = "baozha_red";
		}
		else if(skinIndex == 4)
		{
			bombAni = "baozha_blue";
		}
		else if(skinIndex == 5)
		{
			bombAni = "baozha_yellow";
		}

		else if(skinIndex == 6)
		{
			bombAni = "baozha_black";
        }
        // The explosion plays once without looping; its Complete event triggers the cleanup in
        // CompleteProcess.
        germAnim.state.SetAnimation(0, bombAni, false);

        SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[(int)GameSountEnum.GEM_BOOM]);
	}

	void CompleteProcess()
	{
        //	destory
		string anName = germAnim.state.GetCurrent(0).Animation.Name;
		// Only names starting with "baozha" count as explosions; Substring(0, 6) needs the current
		// animation name to be at least six characters long.
		string baozhaStr = anName.Substring(0,6);
        if (baozhaStr == "baozha")
        {
            for (int i = 0; i < MgrGame.Instance.germListInGame.Count; i++)
            {
                if (MgrGame.Instance.germListInGame[i] == this)
                {
                    MgrGame.Instance.germListInGame.RemoveAt(i);
                    break;
                }
            }

            // CancelInvoke stops the pending filth and wander calls, so a pooled germ stays idle
            // until it is initialised again.
            CancelInvoke();
            MgrGame.Instance.germPool.PutObject(this.gameObject);
            MgrGame.Instance.RefreshGermProcess(skinIndex);
        }
	}

}
