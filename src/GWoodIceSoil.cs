/*
 * One element class covers several blockers chosen by type, with comments naming type 1 ice and
 * type 3 peanut. Each hit plays a type-specific animation and lowers life. It then shows the
 * sprite for the new life, or removes the element at zero, followed by a type-specific sound. type
 * also sets the swap and transfer flags, the score, the element moved on a swap, and whether
 * entering uses ElementMoveCtrl.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class GWoodIceSoil : GIElement {

    public int life;
    public Sprite[] eleSprite;
    public int type;
    [HideInInspector]public bool isSoilMove = false;
    public GWoodIceSoil() : base()
    {

    }

	void Awake () {
        base.Awake();
        vanished = true;

        // transed holds for types 1, 2, 3 and 5; exchanged holds only for type 5.
        transed = (type > 0 && type != 4);
        exchanged = (type == 5);

        // Types 0 and 2 score 100; types 1, 3, 4 and 5 score 200.
        if (type == 0 || type == 2)
            singleScore = 100;
        else if (type == 1 || type > 2)
            singleScore = 200;
    }

	void Start () {
        if (type != 5)
            base.Start();
        setElePic();
  
	}

    void setElePic()
    {   
        // eleSprite[0] is the sprite for life 1, so life must be at least 1 here.
        int index = life - 1;
        SpriteRenderer spr = gameObject.GetComponent<SpriteRenderer>();
        spr.sprite = eleSprite[index];
        if(type == 3)
            AddIdleSpine();

    }

    public void AddIdleSpine()
    {
        // The idle spine is a new child of this object, using the s_1 idle at life 2 and the s_2
        // idle at life 1.
        if (life < 3 && !isLock)
        {
            string flyName = GetSpineName(true);
            string idle = "element_peanut_s_1_idle";

            if ( life == 1)
                idle = "element_peanut_s_2_idle";

            Object loadOb = Resources.Load(flyName, typeof(GameObject));
            GameObject flyObj = (GameObject)Instantiate(loadOb);
            flyObj.transform.position = gameObject.transform.position;
            flyObj.transform.parent = gameObject.transform;
            SkeletonAnimation skeletonAnimation = flyObj.GetComponent<SkeletonAnimation>();
            skeletonAnimation.state.ClearTracks();
            skeletonAnimation.skeleton.SetToSetupPose();
            skeletonAnimation.state.SetAnimation(0, idle, false);
        }
    }

    void IceBrokenSpine()
    {
        AddLifeChangeAnimation("ActionPrefab/E_bingkuai", this);
    }

    void AddTwoLayerSpine()
    {
    }

    void PeaNutLifeChange()
    {
        // A life-4 peanut therefore takes three hits (4 to 2, 2 to 1, 1 to 0), and a life-3 peanut
        // takes two.
        if (life == 4)
            life = 2;
        else if (life == 3 || life == 2)
            life = 1;
        else if (life == 1)
            life = 0;
    }

    void PlaySoundProcess()
    {
        if (type == 0)
        {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[10], null, 1f);
        }
        else if (type == 1) //冰
        {
            SaUIMgr.Current.PlaySound(SaUIMgr.Current.gameSound[8], null, 1f);

        }
    }

    void AddWoodAnimation()
    {   
        // The name uses the life before the hit: a type-0 element at life 3 plays
        // ActionPrefab/E_hezi3.
        AddLifeChangeAnimation("ActionPrefab/E_hezi" + life, this);
    }

    void WISLifeUpdate(GIElement element)
    {
        if (element != this)
            return;

        if (type == 0)
        {
            AddWoodAnimation();
        }
        else if (type == 1)
        {
            IceBrokenSpine();
        }
        else
        {
            AddTwoLayerSpine();
        }

        if (type == 3)
            PeaNutLifeChange();
        else 
            life-=1;
        if (life == 0)
        {
            DeleteElement();
            // Ice and peanut are hidden rather than given a clear spine, then counted and removed.
            if (type == 1 || type == 3) //Ice    peanut 
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
                GUtils.ElementDestoryByVanish(element);
            }
            else
            {
                GUtils.AddClearSpine(element);
            }
            
        }
        else
        {
            setElePic();
        }
        // The sound plays after the sprite update or the removal, so it also plays when the
        // element has just been removed.
        PlaySoundProcess();
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        WISLifeUpdate(element);
    }

    public override GIElement GetMoveElement()
    {
        // Type 0 defers to GetVanishElement, type 1 returns the first vanishing entry in its seat
        // that has a gElement, or null if there is none, and other types use the base choice.
        if (type == 0)
        {
            return GetVanishElement();
        }
        else if (type == 1)
        {
            List<GIElement> list = MgrGame.Instance.elements[row][column];
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].vanished && list[i].gElement != null)
                {
                    return list[i];
                }
            }
            return null;
        }
        return base.GetMoveElement();
    }

	public override int GetTaskId(){
		if(type == 3)
			return 10;
		return base.GetTaskId();
	}

	public override int GetTaskUiIconId(){
		if(type == 3)
			return 9;
		return base.GetTaskUiIconId();
	}

	public override void AddEnterSpine(GIElement elem, float time, List<Vector2> posInfo, bool isDoorTrans)
    {
		ElementMoveCtrl elemCtrl;
        // Only types 1 to 3 start ElementMoveCtrl along posInfo; other types do nothing on
        // entering.
        if (type > 0 && type < 4)
        {
			elemCtrl = gameObject.GetComponent<ElementMoveCtrl>();
			elemCtrl.InitMove (posInfo, isDoorTrans);
        }
    }
}
