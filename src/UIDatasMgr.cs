/*
 * Lazily creates one shared instance holding a fixed list of three potions, ids 1 to 3, and
 * returns the first potion whose id matches.
 */
using System.Collections.Generic;

public class UIDatasMgr
{
    static UIDatasMgr instance;

    List<PotionModel> potions = new List<PotionModel>
    {
        new PotionModel(1, "Potion1"),
        new PotionModel(2, "Potion2"),
        new PotionModel(3, "Potion3")
    };

    public static UIDatasMgr GetInstance()
    {
        if (instance == null)
            instance = new UIDatasMgr();
        return instance;
    }

    public PotionModel GetPotionById(int id)
    {
        return potions.Find(p => p.id == id);
    }
}
