/*
 * The plain coloured board element. InitElement resets it for a given colour, TouchMoveProcess
 * swaps it with the movable element on a target seat, and BrokeEffectProcess removes it when it is
 * hit. On removal it either flies into a grass cutter returned by the manager or vanishes with a
 * sound. Its task id is its colour index plus one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GElement : GIElement
{
    public Sprite[] eleSprite;
    public int typeIndex;

    [HideInInspector] public bool isTouched;
    [HideInInspector] public GIElement bombElem;
    [HideInInspector] public int cBombIndex;

    [HideInInspector] public bool isShowClearParticle = true;
    [HideInInspector] public int normalScore;

    public GameObject candy;

    SpriteRenderer spr;
    [HideInInspector]public List<GIElement> selfList;

    public GElement()
        : base()
    {

    }

    void Start()
    {

    }

    void Awake()
    {
        base.Awake();

        exchanged = true;
        singleScore = 10;
        canChangeByMabic = true;
        // GetComponentInChildren searches this object and its children; InitElement falls back to
        // this object's own renderer when the one found has no sprite.
        spr = gameObject.GetComponentInChildren<SpriteRenderer>();
        // selfList holds just this element from Awake onward.
        selfList = new List<GIElement>();
        selfList.Add(this);
    }

    public void InitElement(int index)
    {
        typeIndex = index;

        transform.localScale = Vector3.one;

        transform.localEulerAngles = Vector3.zero;

        animatorCtrl.PlayAnimation("Idle", "animation/Idle");

        // Only a renderer that already has a sprite is given eleSprite[typeIndex]; otherwise the
        // renderer is fetched again and its sprite is left as it is.
        if (spr != null && spr.sprite != null)
        {
            spr.sprite = eleSprite[typeIndex];
        }
        else
        {
            spr = gameObject.GetComponent<SpriteRenderer>();
        }
        ResetObjPos();
		cBombIndex = 0;
		bombElem = null;
		isTouched = false;
        spr.enabled = true;
        normalScore = 0;
    }

	public void GrassBrokeProcess(GTrGrassCutter gCElem, int type){
		SpriteRenderer spr2 = gameObject.GetComponent<SpriteRenderer> ();
		spr2.sortingOrder = 100;

		// The element moves for 0.3 seconds and is removed at 0.36 seconds (0.3 × 1.2), after the
		// move has ended.
		float time = 0.3f;
		Vector3 cPos = gCElem.transform.position;
		GAniMoveToPos act1 = new GAniMoveToPos (cPos, transform.gameObject, time, "easeInCubic");
		MgrGame.Instance.AddAnimate (act1);
		gCElem.SetProgress (time);

		RemoveEleDelayTime (time * 1.2f);
	}

	private void BrokeProcess(GIElement element){
		if (element != this)
			return;

		List<GIElement> sortList = MgrGame.Instance.elements [row][column];
		// IndexOf gives 0 for the first entry of the seat's list and -1 when this element is
		// absent; both cases take the cutter branch.
		int index = sortList.IndexOf (this);
		if (index <= 0) {
			GTrGrassCutter cutter = MgrGame.Instance.GrassCutterProcess (this);			
			DeleteElement ();
			if (cutter != null)
				GrassBrokeProcess (cutter, 0);
			else{
				GUtils.ElementDestoryByVanish (this);
                SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[1], null, 1f);
            }
		} else {
			bool blocked = false;
			bool canThroug = false;
			// Only the entries before this one in the seat's list are checked for a GWall.
			for (int i = 0; i < index; i++) {
				if (sortList [i].transform.GetComponent<GWall>() != null) {
					blocked = true;
					break;
				}
			}
			// cutter is always null here, so both lower branches take the vanish path.
			GTrGrassCutter cutter = null;
			if (blocked) {				
				DeleteElement ();
				if (cutter != null) {
					GrassBrokeProcess (cutter, 1);
				}
				else{
					GUtils.ElementDestoryByVanish (this);
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[1], null, 1f);
                }
			}
			else{
				if (canThroug)
					return;
				DeleteElement ();
				if (cutter != null)
					GrassBrokeProcess (cutter, 2);
				else{
					GUtils.ElementDestoryByVanish (this);
                    SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[1], null, 1f);
                }
			}
		}
	}

    public override void TouchMoveProcess(GIElement element, GSeatPass dir, int cRow, int cColumn)
    {
        if (element == this)
        {
            GIElement moveToElement = null;
            List<GIElement> list = MgrGame.Instance.elements[cRow][cColumn];
            if (list != null && list.Count > 0)
            {
                moveToElement = list[0].GetMoveElement();
            }
			MgrGame.Instance.exchangeTouch = element;
			MgrGame.Instance.exchangeTo = moveToElement;

			// A milk attached to the target element is marked changed before the swap.
			if (moveToElement != null && moveToElement.milk != null) {
				moveToElement.milk.isChange = true;
			}

            bool moveBomb = moveBombProcess(moveToElement, element);
            // When moveBombProcess returns false, the target element's bomb level is raised before
            // the swap.
            if (!moveBomb)
                moveToElement.BombLevelUp();
            ChangeElemProcess(moveToElement, element, moveBomb, dir);
            MgrGame.Instance.BeginVanish();
        }
    }

    public override void BrokeEffectProcess(GIElement element)
    {
		BrokeProcess(element);
    }

	public override int GetTaskId(){
		// For example, typeIndex 0 gives task 1 and icon 0.
		return typeIndex+1;
	}

	public override int GetTaskUiIconId(){
		return typeIndex;
	}
}
