/*
 * A box with lives loses one each time it is hit and is removed at zero. With cType 0 it first
 * spawns a normal element of colour cIndex in its own seat. Until it is removed, its sprite
 * follows the remaining life. With cType 1 it reports its own task and icon ids.
 */
using UnityEngine;

public class GColorBox : GIElement {

    public int life;
	public Sprite[] eleSprite;

	public int	cIndex;
	public int cType;

	public GColorBox() : base() {
    }
	
	void Awake () {
        base.Awake();
        transed = cType == 0;
    }
	
	void Start () {
        base.Start();
	}

	void setElePic() {
		SpriteRenderer spr = gameObject.GetComponent<SpriteRenderer>();
		// eleSprite holds one sprite per remaining life: life 2 shows eleSprite[1] and life 1
		// shows eleSprite[0].
		spr.sprite = eleSprite [life-1];
    }

    void ColorBoxLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        life-=1;
        if (life == 0)
        {
			if(cType == 0){
				Vector3 p = MgrGame.Instance.seats[row][column].position;
				GameObject eProfab = GameObject.Instantiate(MgrGame.Instance.elementP[cIndex]);
				eProfab.transform.position = p;
				eProfab.transform.parent = transform.parent;
				GElement gE = eProfab.GetComponent<GElement> ();
				gE.InitElement (cIndex);
				// The new element is parented beside the box and registered at the box's row and
				// column before the box is deleted.
				MgrGame.Instance.AddGElement (row, column, eProfab.GetComponent<GIElement>());
			}

            DeleteElement();
            GUtils.ElementDoScaleToDismiss(this);
        }
        else
        {
            setElePic();
        }
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        ColorBoxLifeUpdate(element);
    }

	public override int GetTaskId(){
		if (cType == 1)
			return 12;
		return base.GetTaskId ();
	}

	public override int GetTaskUiIconId(){
		// For example, cIndex 2 gives icon 13.
		if (cType == 1)
			return 11 + cIndex;
		return base.GetTaskUiIconId ();
	}
}
