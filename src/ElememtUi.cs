/*
 * A collected piece's icon is aimed at its goal image and queued on MrgGameTask.uiObjMoveList;
 * when it arrives, Arrive may count it. Arrive then returns the icon to MgrGame.collectPool.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A collected piece's icon: it flies to its goal, where the goal's count rises.
/// </summary>
public class ElememtUi : MonoBehaviour
{
    public Sprite[] toothSprites;

    int taskIndex;
    int anType;

    public void InitUiToothElementPic(int picIndex, int collectIndex)
    {
        // An out-of-range index keeps the current sprite.
        if (collectIndex >= 0 && collectIndex < toothSprites.Length)
            GetComponent<Image>().sprite = toothSprites[collectIndex];
    }

    /// <summary>
    /// anType 1 counts the piece when it arrives; 0 only flies.
    /// </summary>
    public void UiElementDoAnimate(int taskIndex, int anType)
    {
        this.taskIndex = taskIndex;
        this.anType = anType;
        MrgGameTask task = MrgGameTask.Instance;
        UiGameObjectMoveCtrl move = GetComponent<UiGameObjectMoveCtrl>();
        // Goal index 1 aims at taskImage2, and any other index at taskImage1.
        move.target = (taskIndex == 1 ? task.taskImage2 : task.taskImage1).transform;
        move.arrive = Arrive;
        task.uiObjMoveList.Add(move);
    }

    void Arrive()
    {
        MrgGameTask task = MrgGameTask.Instance;
        if (anType == 1)
        {
            task.getTaskElementNum[taskIndex] += 1;
            task.SetTaskCount();
            task.collectShakeCtrl[taskIndex].PlayShakeAnimation();
            int taskId = taskIndex == 0 ? SaUIMgr.Current.lBaseData.taskId1 : SaUIMgr.Current.lBaseData.taskId2;
            // Goal id 9 also makes the mouth grow a tooth.
            if (taskId == 9)
                MgrGame.Instance.mouthSpine.SetToothGrow();
            // The finish mark appears once the count reaches the need; with a need of 10, that is
            // the tenth arrival.
            if (task.getTaskElementNum[taskIndex] >= task.needNum[taskIndex])
                (taskIndex == 1 ? task.taskFinish2 : task.taskFinish1).gameObject.SetActive(true);
        }
        MgrGame.Instance.collectPool.PutObject(gameObject);
    }
}
