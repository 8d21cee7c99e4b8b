/*
 * A swappable element with priority 5 and score 50 that is removed by a single hit. The hit sets
 * the manager's elementBreakTrans flag and plays its animation before the element vanishes. Its
 * drag handling matches GDrinkBottle's, with an extra BombLevelUp on the target when
 * moveBombProcess returns false.
 */
using UnityEngine;
using System.Collections.Generic;

public class GZhenzi : GIElement {


    public GZhenzi()
        : base()
    {

    }

	void Awake () {
        base.Awake();
        priority = 5;
        exchanged = true;
        transed = true;
        singleScore = 50;
	}

    void ZhenZiLifeUpdate(GIElement element)
    {
        if (element != this)
            return;

        MgrGame.Instance.elementBreakTrans = true;

        // The animation is added before DeleteElement and the vanish.
        AddLifeChangeAnimation("ActionPrefab/E_banli", this);
        DeleteElement();
        GUtils.ElementDestoryByVanish(this);
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        ZhenZiLifeUpdate(element);
    }

    public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
    {
        if (element == this)
        {
            GSeatProperty sp = MgrGame.Instance.GetSeatProperty(row, column);
            GSeatPass spass = sp.SeatPass;

            GSeatProperty csp = MgrGame.Instance.GetSeatProperty(cRow, cColumn);
            GSeatPass cSpass = csp.SeatPass;

            // The swap happens only when the seat passes of both seats allow movement in dir;
            // otherwise the drag does nothing.
            if (GUtils.canBlankThrough(spass, cSpass, dir))
            {
                GIElement moveToElement = null;
                List<GIElement> list = MgrGame.Instance.elements[cRow][cColumn];   //找到上层的一个可以移动元素
                if (list != null && list.Count > 0)
                {
                    moveToElement = list[0].GetMoveElement();
                }

                MgrGame.Instance.exchangeTouch = element;     //被移动的元素
                MgrGame.Instance.exchangeTo = moveToElement;  //与被移动的元素交换的停靠点

                bool moveBomb = moveBombProcess(moveToElement, element);
                // When moveBombProcess returns false, the target's bomb level is raised before
                // ChangeElemProcess.
                if (!moveBomb)
                    moveToElement.BombLevelUp();
                ChangeElemProcess(moveToElement, element, moveBomb, dir);
                MgrGame.Instance.BeginVanish();
            }
            else
                return;
        }
    }

	public override int GetTaskId(){
		return 7;
	}

	public override int GetTaskUiIconId(){
		return 6;
	}
}
