/*
 * A dwarf spans several board seats, marked by the dwarfFrom transforms, and is registered in the
 * grid only at the first of them. CheckDwarfExpose frees it once none of its seats holds a meadow:
 * it leaves the dwarf list and the grid, plays its out animation and bumps the task flag.
 * CollectTooth then sends a collect icon to the task panel and destroys the dwarf object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GDwarf : GIElement
{
	public Transform[]	 dwarfFrom;
	public  bool isNeedRotate;

	[HideInInspector]private int collectPicIndex;
	/// <summary>
	/// This holds the row and column of each covered seat, stored as floats and cast back to int
	/// when read; it is filled in Start.
	/// </summary>
	[HideInInspector]private List<Vector2> posInfo = new List<Vector2>();

	public GDwarf() : base()
	{

    }

	void Awake () {
        base.Awake();
        vanished = false;
        transed = false;
		canDisBySpade = false;
		canChangeByMabic = false;
    }
	
	void Start () {
		InitDwarfInfo ();
	}

	void InitDwarfInfo(){
		// A dwarf over four seats collects with picture 1, any other with picture 2.
		if (dwarfFrom.Length == 4)
			collectPicIndex = 1;
		else
			collectPicIndex = 2;

		for(int i = 0; i < dwarfFrom.Length; i++){	
			Vector3 pos = dwarfFrom [i].position;
            int row, column;
			// CalcIndex gives the grid row and column for each marker's world position.
			GUtils.CalcIndex (ref pos, out row, out column);
			posInfo.Add (new Vector2 (row, column));
			if (i == 0) {
                this.row = row;
                this.column = column;
			 	MgrGame.Instance.AddGElement (row, column, this);
			}
		}
	}

	private void setDwarfNum() {
	}

    public bool IsInTutorialArea(int frow,int fcolumn)
	{
		// Until Start has filled posInfo, this returns false for every seat.
		for (int i = 0; i < posInfo.Count; i++) {
			Vector2 vet = posInfo[i];
			int row = (int)vet.x;
			int column = (int)vet.y;
			if (frow == row && fcolumn == column)
				return true;
		}
		return false;
	}

	public void CheckDwarfExpose(){
		bool canExpose = true;
		for (int i = 0; i < posInfo.Count; i++) {
			Vector2 vet = posInfo [i];
			int row = (int)vet.x;
			int column = (int)vet.y;
			List<GIElement> list = MgrGame.Instance.elements [row] [column];
			// Any GMeadow on any covered seat keeps the dwarf hidden, whatever its place in that
			// seat's list.
			if (list.Count > 0) {
				for (int j = 0; j < list.Count; j++) {
					if (list [j].transform.GetComponent<GMeadow> () != null) {
						canExpose = false;
					}
				}
			}
		}

		if (canExpose) {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[12], null, 1f);
            MgrGame.Instance.dwarfList.Remove (this);
			DeleteElement();
			DwarfOutProcess();
		}
	}

	public override int GetTaskId(){
		return 9;
	}

	public override int GetTaskUiIconId(){
		return 8;
	}
		
	void DwarfOutProcess(){
		gameObject.GetComponent<SpriteRenderer>().color = new Color (255,255,255,255);
		// Sorting order 116 draws the dwarf in front of renderers with lower orders in the same
		// sorting layer.
		gameObject.GetComponent<Renderer>().sortingOrder = 116;
		if(isNeedRotate)
			animatorCtrl.PlayAnimation("yachi1", "animation/yachi");
		else
			animatorCtrl.PlayAnimation("yachi2", "animation/yachi");
		
		//task
		int taskId = GetTaskId();
		int taskIndex = -1;
		// taskIndex picks whichever of the two level goals matches this task id; when neither
		// matches, the flag is left alone.
		if (taskId == SaUIMgr.Current.lBaseData.taskId1)
			taskIndex = 0;
		else if  (taskId == SaUIMgr.Current.lBaseData.taskId2)
			taskIndex = 1;
		if(taskIndex != -1)
			MrgGameTask.Instance.getTaskElementNumFlag[taskIndex] +=1;

		MgrGame.Instance.AddCollectAnimate ();

	}

	public void CollectTooth(){
		int taskId = GetTaskId();
		int taskIndex = -1, taskNeedNum = 0;
		if (taskId == SaUIMgr.Current.lBaseData.taskId1) {
			taskIndex = 0;
			taskNeedNum = SaUIMgr.Current.lBaseData.taskNeedNum1;
		} else if (taskId == SaUIMgr.Current.lBaseData.taskId2) {
			taskIndex = 1;
			taskNeedNum = SaUIMgr.Current.lBaseData.taskNeedNum2;
		}

		int anType = 0;

		Vector3 cPos = gameObject.transform.position;
		Vector2 uiPos = GUtils.GetUiPos(cPos);
		// The collect icon comes from the manager's pool and is parented beside the task
		// background, at the dwarf's position converted to UI coordinates.
		GameObject eleUi = MgrGame.Instance.collectPool.GetObject();
		RectTransform rectTrans = eleUi.GetComponent<RectTransform> ();
		rectTrans.SetParent(MrgGameTask.Instance.taskbg.rectTransform.parent, false);
		rectTrans.anchoredPosition = uiPos;
	
		eleUi.GetComponent<ElememtUi> ().InitUiToothElementPic (collectPicIndex, collectIndex);
		// The tick shows only for a goal of the level; taskIndex stays -1 for neither.
		if (taskIndex != -1 && MrgGameTask.Instance.getTaskElementNum[taskIndex] < taskNeedNum)
			anType = 1;
		else
			anType = 0;

		// For example, with a need of 3 and 2 already collected, anType is 1; with 3 collected it
		// is 0.
		eleUi.GetComponent<ElememtUi> ().UiElementDoAnimate (taskIndex, anType);

		Destroy (gameObject);
	}
}
