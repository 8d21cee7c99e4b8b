/*
 * A swappable board element that plays an idle animation unless tutorialStatus is 1, and switches
 * between its own renderer and a separate idle spine object. When the player drags it, it swaps
 * with the movable element on the target seat if the seat passes of both seats allow that
 * direction. It then starts the vanish pass and marks itself changed. It reports task id 8 and
 * icon 7.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class GDrinkBottle : GIElement
{
    [HideInInspector]public bool isChange;

    public GameObject idleSpine;

	[HideInInspector]public bool isHitByBomb;

    public GDrinkBottle() : base()
    {

    }

	void Awake () {
        base.Awake();
        exchanged = true;
        isCrossGrass = true;
        canDisBySpade = false;
    }
	
	void Start () {
        if(MgrGame.Instance.tutorialStatus != 1)
            animatorCtrl.PlayAnimation("injectorIdle", "animation/InjectorIdle");
    }

    public void CreateMissleSet()
    {
        // The renderer is shown and the idle spine hidden 0.02 seconds later, not during this
        // call.
        Invoke("CreateMissleSetProcess", 0.02f);
    }

    void CreateMissleSetProcess()
    {
        gameObject.GetComponent<Renderer>().enabled = true;
        GUtils.SetActiveSafe(idleSpine, false);

    }

    public void SetIdle(bool isIdle)
    {
        // This hides this object's renderer and shows idleSpine, the reverse of
        // CreateMissleSetProcess.
        gameObject.GetComponent<Renderer>().enabled = false;
        GUtils.SetActiveSafe(idleSpine, true);
        return;
    }

    public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
    {
        if (element == this)
        {
            GSeatProperty sp = MgrGame.Instance.GetSeatProperty(row, column);
            GSeatPass spass = sp.SeatPass;

            GSeatProperty csp = MgrGame.Instance.GetSeatProperty(cRow, cColumn);
            GSeatPass cSpass = csp.SeatPass;

            if (GUtils.canBlankThrough(spass, cSpass, dir))
            {
                GIElement moveToElement = null;
                List<GIElement> list = MgrGame.Instance.elements[cRow][cColumn];
                if (list != null && list.Count > 0)
                {
                    moveToElement = list[0].GetMoveElement();
                }
				// The moved element and its swap target are stored on the manager before the swap
				// and the vanish pass run.
				MgrGame.Instance.exchangeTouch = element;
				MgrGame.Instance.exchangeTo = moveToElement;

                bool moveBomb = moveBombProcess(moveToElement, element);
                ChangeElemProcess(moveToElement, element, moveBomb, dir);
                MgrGame.Instance.BeginVanish();
                isChange = true;
                
            }
            else
                return;
        }
    }

	public override int GetTaskId(){
		return 8;
	}

	public override int GetTaskUiIconId(){
		return 7;
	}
}
