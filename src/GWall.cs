/*
 * A wall whose side pieces are drawn at its priority and removed on the sides that the seat's
 * property flags.
 */
using UnityEngine;

public class GWall : GIElement
{
    public GameObject[] wallObj;
    public GWall() : base()
    {

    }

	void Start () {
	
	}

	void Awake () {
        base.Awake();
        vanished = false;
        transed = false;
        canDisBySpade = false;
        // Pieces 0 to 3 match top, bottom, left and right; a piece is destroyed when its side's
        // flag on seat.propSeat is true.
        for (int i = 0; i < wallObj.Length; i++)
        {
            GameObject wallOb = wallObj[i];
            SpriteRenderer spriteObj = wallOb.GetComponent<SpriteRenderer>();
            spriteObj.sortingOrder = priority;
            bool destroy = seat.propSeat.top;
            if (i == 1)
                destroy = seat.propSeat.bottom;
            else if (i == 2)
                destroy = seat.propSeat.left;
            else if (i == 3)
                destroy = seat.propSeat.right;

            if (destroy)
                Destroy(wallOb);
        }
     }
}
