/*
 * Loads the level list from the embedded LevelDatas.json on first use, caches it, and answers
 * lookups by 1-based level number. GetTaskNeedNums and GetTaskPics both put the first goal first
 * and add the second only when its need count is positive, so their lists line up index by index.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using LitJson;

/// <summary>
/// The level data, read once from LevelDatas.json (shipped in the assembly). Levels are numbered
/// globally from 1, 40 to a stage.
/// </summary>
public static class GetStageData
{
    static List<LevelBaseData> levels;

    static List<LevelBaseData> Levels
    {
        get
        {
            // The resource is parsed only on the first access; every later call reuses the cached
            // list.
            if (levels == null)
            {
                using (Stream stream = typeof(GetStageData).Assembly.GetManifestResourceStream("LevelDatas.json"))
                using (StreamReader reader = new StreamReader(stream))
                {
                    levels = JsonMapper.ToObject<List<LevelBaseData>>(reader.ReadToEnd());
                }
            }
            return levels;
        }
    }

    public static int GetStageNum()
    {
        return 40;
    }

    public static int GetTotalLevelNum()
    {
        return Levels.Count;
    }

    public static LevelBaseData GetLevelData(int levelIndex)
    {
        // Level 1 maps to list index 0, so level 0, or a level above GetTotalLevelNum, throws
        // ArgumentOutOfRangeException.
        return Levels[levelIndex - 1];
    }

    public static List<int> GetTaskNeedNums(int levelIndex, bool inGame)
    {
        LevelBaseData data = GetLevelData(levelIndex);
        List<int> needNums = new List<int> { data.taskNeedNum1 };
        // A level with taskNeedNum2 = 0 yields a one-element list such as [taskNeedNum1].
        if (data.taskNeedNum2 > 0)
            needNums.Add(data.taskNeedNum2);
        return needNums;
    }

    /// <summary>
    /// The goal icons, in the order of GetTaskNeedNums, from Resources/TaskIcon/taskN.
    /// </summary>
    public static List<Sprite> GetTaskPics(int levelIndex, bool inGame)
    {
        LevelBaseData data = GetLevelData(levelIndex);
        List<Sprite> pics = new List<Sprite> { Resources.Load<Sprite>("TaskIcon/task" + data.taskId1) };
        if (data.taskNeedNum2 > 0)
            pics.Add(Resources.Load<Sprite>("TaskIcon/task" + data.taskId2));
        return pics;
    }
}
