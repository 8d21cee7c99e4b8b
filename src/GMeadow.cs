/*
 * A meadow with several lives that loses one per hit, plays a life-change animation each time, and
 * is cleared with a spine at zero. While a GMeadow sits on any seat of a dwarf, GDwarf keeps that
 * dwarf hidden.
 */
using UnityEngine;
using System;

public class GMeadow : GIElement
{
    public int life;
    public Sprite[] eleSprite;

    SpriteRenderer spr;

    public GMeadow()
        : base()
    {

    }

    void Awake()
    {
        base.Awake();
        vanished = true;
        transed = false;
        singleScore = 100;
        spr = gameObject.GetComponent<SpriteRenderer>();

    }

    void Start()
    {
        base.Start();
        setElePic();
    }

    void setElePic()
    {
        // The sprite changes only at life 1, to one of the first three entries of eleSprite chosen
        // at random.
        if (life == 1)
        {
            int index = UnityEngine.Random.Range(0, 3);
            spr.sprite = eleSprite[index];
        }
    }

    void MedowLifeUpdate(GIElement element)
    {
        if (element != this)
            return;
        life -= 1;

        String name = "ActionPrefab/E_nailao2";
        // The animation is chosen from the life after the hit, so E_nailao plays only when one
        // life remains.
        if (life == 1)
            name = "ActionPrefab/E_nailao";
        AddLifeChangeAnimation(name, this);

        if (life == 0)
        {   
            DeleteElement();
            GUtils.AddClearSpine(this);
        }
        else
        {
            setElePic();
        }
    }

    public override void BrokeEffectProcess(GIElement element)
    {
        MedowLifeUpdate(element);
    }
}
