/// <summary>
/// One level of LevelDatas.json: up to two goals, the moves or seconds, and the scores for 1 to 3 stars.
/// </summary>
public class LevelBaseData
{
    public int taskId1;
    public int taskNeedNum1;
    public int taskId2;
    public int taskNeedNum2;
    public int needStep;
    public int needSecond;
    public int[] stars = new int[0];
}
