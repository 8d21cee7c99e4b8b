/// <summary>
/// Fixed tables: coins per star count (0 to 3) for levels 1 to 10 and above, and the four coin packs.
/// </summary>
public static class SaConst
{
    public static int[] starsToCoinsLevelSMTenCount = { 10, 20, 30, 40 };
    public static int[] starsToCoinsLevelBGTenCount = { 20, 40, 60, 80 };

    public static int[] buyCoins = { 100, 550, 1200, 2500 };
    public static float[] money = { 0.99f, 4.99f, 9.99f, 19.99f };
    public static string[] skus = { "coins_100", "coins_550", "coins_1200", "coins_2500" };
}
