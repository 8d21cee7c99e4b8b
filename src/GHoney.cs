/*
 * Honey that scores 100 and is removed with a scale-out on its first hit, which also sets the
 * manager's isHoneyDis flag. It reports task 14 with icon 21.
 */
using UnityEngine;

public class GHoney : GIElement {
    [HideInInspector]
    public GameObject[] boundry;
    public GHoney() : base()
    {

    }

	void Awake () {
        base.Awake();
        vanished = true;
        transed = false;
        singleScore = 100;
    }

	void Start () {
        base.Start();
	}

    void DisHoney(GIElement element)
    {
        if (element != this)
            return;

        DeleteElement();
        GUtils.ElementDoScaleToDismiss(element);
        MgrGame.Instance.isHoneyDis = true;
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        DisHoney(element);
    }


	public override int GetTaskId(){
		return 14;
	}

	public override int GetTaskUiIconId(){
		return 21;
	}
}
