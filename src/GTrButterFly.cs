/*
 * Raises butterflies once elements have vanished, then readies newly flown ones for the next pass.
 * Transfer keeps asking CanLadyBirdRise whether any butterfly in MgrGame.Instance.butterflyList is
 * neither new nor risen. While one is, GetHighestLaydBird picks the eligible one with the smallest
 * row and Transfer calls RiseUp on it. Afterwards every isNewFly flag is cleared, so a butterfly
 * added this turn is skipped now and becomes eligible on the next Transfer. The result is true
 * when at least one butterfly was raised.
 */
using UnityEngine;

public class GTrButterFly : GITransfer
{
    private bool CanLadyBirdRise()
    {
        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; i++)
        {
            GButterfly tempButterfly = MgrGame.Instance.butterflyList[i];
            if (tempButterfly && !tempButterfly.isNewFly && !tempButterfly.isRise)
            {
                return true;
            }

        }

        return false;
    }

    private GButterfly GetHighestLaydBird()
    {
        // Starting at GUtils.Rows means only a row below it can be chosen; the strict comparison
        // keeps the earliest list entry when rows tie.
        int tempRow = GUtils.Rows;
        int tempIndex = -1;
        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; i++)
        {
            GButterfly tempButterfly = MgrGame.Instance.butterflyList[i];
            if (tempButterfly && !tempButterfly.isNewFly && !tempButterfly.isRise)
            {
                int row = tempButterfly.gameObject.GetComponent<GIElement>().row;
                if (tempRow > row)
                {
                    tempIndex = i;
                    tempRow = row;
                }
            }
        }

        if(tempIndex != -1)
        {
            return MgrGame.Instance.butterflyList[tempIndex];
        }

        return null;
    }

    public override bool Transfer()
    {
        bool isMove = false;
        //raiseUp element firstly
        if (MgrGame.Instance.isElementVanished && MgrGame.Instance.butterflyList.Count > 0)
        {

            // The loop ends only once no butterfly is left that is both not new and not risen.
            for (bool tempResult = CanLadyBirdRise(); tempResult; tempResult = CanLadyBirdRise())
            {
                GButterfly tempButterfly = GetHighestLaydBird(); 
                if (tempButterfly)
                {
                    tempButterfly.RiseUp();
                    isMove = true;
                }
            }
        }

        for (int i = 0; i < MgrGame.Instance.butterflyList.Count; i++)
        {
            GButterfly tempButterfly = MgrGame.Instance.butterflyList[i];
            if (tempButterfly && tempButterfly.isNewFly)
            {
                tempButterfly.isNewFly = false;
            }

        }

        return isMove;
    }
}
