/*
 * Game-over panel. On start it shows the native-ad middle panel when config enables it and a
 * native ad is available, and the plain panel otherwise. Both buttons destroy this panel, save a
 * level-panel type, switch the music to the game manager's UI clip and reload the LevelPanel
 * scene.
 */
using UnityEngine;
using Demo;
public class GameOverScene : MonoBehaviour {

    public Transform middlePanel;

    public Transform NativeMiddlePanel;

    private bool NativeOverRead = true;

    void Start(){
        NativeOverRead = SaGameConfig.IsNativeOver() && SaNativeDlg.HasNativeAd(true);
        if(NativeOverRead){
            NativeMiddlePanel.gameObject.SetActive(true);
            middlePanel.gameObject.SetActive(false);
        }else{
            NativeMiddlePanel.gameObject.SetActive(false);
            middlePanel.gameObject.SetActive(true);
        }
    }

	void Update () {
	}

	public void ClosePanel()
	{
        SaUIMgr.Current.PlayCloseSound();
        closeCurrentPanel();
        UIUserDatasMgr.SetLevelPanelType(0);
        SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip, null);
		UnityEngine.SceneManagement.SceneManager.LoadScene("LevelPanel");
	}

    public void TryAgainPanel()
    {
        SaUIMgr.Current.PlayButtonSound();
        closeCurrentPanel();
        // Apart from the sound, saving type 2 instead of ClosePanel's 0 is the only difference
        // between the two buttons.
        UIUserDatasMgr.SetLevelPanelType(2);
        SaUIMgr.Current.AudioChange(MgrGame.Instance.uiClip, null);
        UnityEngine.SceneManagement.SceneManager.LoadScene("LevelPanel");
    }

    private void closeCurrentPanel(){
        Destroy(gameObject);
    }
}
