/*
 * A flower basket that gains one life per hit, up to 3, and replaces its sprite with a fresh
 * flowerBasket spine after each hit. The first time it reaches 3, it releases five flower spines
 * that refer back to it and sets the manager's flowerBreakTrans flag. The next hit while full
 * resets it to 0. Its clear animation name follows the current life.
 */
using UnityEngine;
using Spine.Unity;

public class GFlower : GIElement
{

    public int life;
    public Sprite[] eleSprite;
    [HideInInspector] public bool createdFlower;
    [HideInInspector] public GameObject fBObj;

    public GFlower() : base()
    {

    }

    void Awake()
    {
        base.Awake();
        vanished = false;
        transed = false;
        canDisBySpade = false;

    }

    void Start()
    {
        base.Start();
        setElePic();
    }

    void setElePic()
    {
        // Sprites exist for lives 0 to 2; at life 3 the current sprite stays.
        if (life > 2) return;
        int index = life;

        SpriteRenderer spr = gameObject.GetComponent<SpriteRenderer>();
        spr.sprite = eleSprite[index];
    }

    public void CreateFlower()
    {
        int num = 5;

		// Flowers are parented under the object found by the name elementLayer and start at the
		// basket's seat.
		GameObject eT = GameObject.Find("elementLayer");
		Vector3 pos = MgrGame.Instance.seats [row] [column].position;
        for (int i = 0; i < num; i++)
        {
            Object loadOb = Resources.Load("BaseElementSpine/cFlower", typeof(GameObject));
            GameObject flyObj = (GameObject)Instantiate(loadOb);
			flyObj.transform.position = pos;
			flyObj.transform.parent = eT.transform;
            SkeletonAnimation skeletonAnimation = flyObj.GetComponent<SkeletonAnimation>();
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.skeleton.SetToSetupPose();
            // Each flower plays basket_hua_1 once, starting from the setup pose.
            skeletonAnimation.state.SetAnimation(0, "basket_hua_1", false);
            flyObj.GetComponent<CreateFlowerControl>().flowerScript = this;
        }
        MgrGame.Instance.flowerBreakTrans = true;
    }

    void FlowerBasketUpdate()
    {
        // The spine of the last hit is replaced by a new one for the basket's new life.
        if (fBObj)
        {
            Destroy(fBObj, 0.0f);
            fBObj = null;
        }
        fBObj = (GameObject)Instantiate(Resources.Load(GetSpineName(true), typeof(GameObject)), transform);
        fBObj.GetComponent<FlowerBasketControl>().element = this;
        // The spine stands in for the basket, so the basket's own sprite renderer is switched off.
        gameObject.GetComponent<SpriteRenderer>().enabled = false;

    }

    public void FlowerLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        // For example, life 2 becomes 3 and, on the first fill, releases the flowers; the next hit
        // makes it 4, which is capped to 3 and then reset to 0.
        life++;
        // Life caps at 3; a basket that fills sends out its flowers once, and once a flower has
        // been created a full basket goes back to 0.
        if (life > 3)
            life = 3;
        FlowerBasketUpdate();
        if (createdFlower && life == 3)
        {
            life = 0;
        }
        else if (life == 3)
        {
            createdFlower = true;
            CreateFlower();
        }
        setElePic();
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        FlowerLifeUpdate(element);
    }

    public override string GetSpineName(bool isTop)
    {
        return "OtherElement/flowerBasket";
    }

    public override string GetClearAnimateName(bool isTop)
    {
        if (life == 1)
            return "element_basket_1";
        else if (life == 2)
            return "element_basket_2";
        else if (life == 3)
            return "element_basket_3";
        return "element_basket_1";
    }
    
}
