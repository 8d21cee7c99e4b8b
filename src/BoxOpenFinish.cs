/*
 * Runs the reward sequence after a treasure box opens on the task panel: it picks a potion, shows
 * its icon and a glow, flies the icon to that potion's slot and then credits the potion. Control
 * passes through iTween completion callbacks, which iTween sends by method name to this object.
 * The move ends in moveToTargetCallback, and its scale-and-fade ends in onAnimationComplete; the
 * delayed glow rotation ends separately in disapearCallback. openfinishCall must run first,
 * because it sets the taskPanel and pot1 fields that every callback reads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class BoxOpenFinish : MonoBehaviour
{
	/// <summary>
	/// Indexed by potion id minus one, so a potion with id 1 uses element 0.
	/// </summary>
	public Sprite[] iconSprite;
	GameObject taskPanel;
	/// <summary>
	/// Gates openfinishCall: while this is false, the call returns before touching the panel.
	/// </summary>
	public bool bTaskGetToolPanel = false;
	PotionModel pot1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

		public void openfinishCall()
		{
		if (!bTaskGetToolPanel) {
			return;
		}
		taskPanel = GameObject.Find ("Canvas/GameTaskPanel(Clone)");
		GameTaskPanel gameTaskPanel = taskPanel.transform.GetComponent<GameTaskPanel> ();
		gameTaskPanel.bBoxOpening = true;
		Debug.Log ("@@@BoxOpenFinish openfinishCall");

		// The open count is read here to choose the potion but is only incremented in
		// onAnimationComplete, so it advances once the credit has happened.
		int openBoxToolTimes = PlayerPrefs.GetInt ("keyOpenBoxGetToolTimes", 0);
		int toolIndex = getOpenBoxToolIndex (openBoxToolTimes);
		pot1 = UIDatasMgr.GetInstance ().GetPotionById (toolIndex);

		taskPanel.transform.Find("guangSp").gameObject.SetActive(true);

		GameObject toolIconObj = taskPanel.transform.Find ("ToolIcon").gameObject;
		toolIconObj.SetActive (true);
		toolIconObj.GetComponent<SpriteRenderer> ().sprite = iconSprite [pot1.id - 1];

		Debug.Log ("@@@BoxOpenFinish openfinishCall toolIconFly");
		toolIconFly (toolIconObj, pot1);

		GameObject toolIconZheZhao = taskPanel.transform.Find ("baoXiangZheZhao/ToolIcon").gameObject;
		toolIconZheZhao.GetComponent<Image> ().sprite = iconSprite [pot1.id - 1];
		}

		private void toolIconFly(GameObject toolIconObj, PotionModel pot)
		{
		Debug.Log ("@@@BoxOpenFinish toolIconFly enter");


		Hashtable ht = new Hashtable ();
		ht.Add ("delay", 1.2f);
		ht.Add ("rotation", new Vector3 (0,0,270));
		ht.Add ("islocal", true);
		ht.Add("time", 0.3f);
		ht.Add("easeType", iTween.EaseType.linear);
		ht.Add("loopType", iTween.LoopType.none);
		ht.Add("oncomplete", "disapearCallback");
		ht.Add("oncompletetarget", this.gameObject);

		// The glow spins and shrinks to zero together, both after a 1.2 s delay and over 0.3 s.
		// Only the rotation carries the completion callback, so disapearCallback fires once, about
		// 1.5 s in.
		iTween.RotateTo(taskPanel.transform.Find ("guangSp").gameObject, ht);

		iTween.ScaleTo(taskPanel.transform.Find ("guangSp").gameObject, iTween.Hash("delay", 1.2f, "scale", new Vector3(0,0,1), "time", 0.3, "easeType", iTween.EaseType.linear, "loopType", "none"));

		Debug.Log ("@@@BoxOpenFinish toolIconFly enter 111 ");

		//工具位置更新
		Debug.Log ("@@@ BoxOpenFinish openfinishCall pot1.name=" + pot1.name + ";pot.id=" + pot.id);

		GameObject bgItem = taskPanel.transform.Find ("Bg/ItemBack").gameObject;

		// The target is found by position, then by name: child number id - 1 of Bg/ItemBack, then
		// its Panel, then the child named after the potion.
		Vector3 toolTargetPos = bgItem.transform.GetChild (pot.id - 1).Find ("Panel").Find (pot.name).transform.position;
		iTween.MoveTo (toolIconObj, iTween.Hash ("position", toolTargetPos, "islocal", false, "time", 0.5f, 
			"easeType", iTween.EaseType.linear, 
			"loopType", "none",
			"oncomplete", "moveToTargetCallback", "oncompletetarget", this.gameObject));
		}

	void disapearCallback ()
	{
		Debug.Log ("baoXiangGuangAnimation disapearCallback");

		GameObject gameTaskPanel = GameObject.Find ("Canvas/GameTaskPanel(Clone)");
		GameObject zhezha = gameTaskPanel.transform.Find ("baoXiangZheZhao").gameObject;
		zhezha.SetActive (true);
		zhezha.transform.Find ("guangSp").gameObject.SetActive (false);
		zhezha.transform.Find ("ToolIcon").gameObject.SetActive (false);

		GameObject baoXiangObj = gameTaskPanel.transform.Find ("baoxiang").gameObject;
		baoXiangObj.SetActive (false);

		GameObject baoXiangEff = gameTaskPanel.transform.Find ("baoxiang/B_1").gameObject;
		baoXiangEff.SetActive (false);

		taskPanel.transform.Find("guangSp").gameObject.SetActive(false);
	}

		void moveToTargetCallback()
		{
		Debug.Log ("@@@BoxOpenFinish moveToTargetCallback enter");
			GameObject toolIconObj = taskPanel.transform.Find ("ToolIcon").gameObject;

			Vector3 localScale = toolIconObj.transform.localScale;
			// Doubles x and y while keeping z at 1; the 0.3 s fade to alpha 0 runs alongside it,
			// and only the scale tween reports completion.
			Vector3 newScale = new Vector3 (localScale.x * 2, localScale.y * 2, 1);
			iTween.ScaleTo(toolIconObj, iTween.Hash("scale", newScale, "time", 0.3, "easeType", iTween.EaseType.linear, "loopType", "none", "oncomplete", "onAnimationComplete", "oncompletetarget", this.gameObject));
			iTween.FadeTo(toolIconObj, iTween.Hash("alpha", 0, "time", 0.3, "easeType", iTween.EaseType.linear, "loopType", "none"));
		}
	void onAnimationComplete()
	{
		Debug.Log ("@@@BoxOpenFinish onAnimationComplete enter");

		int openBoxToolTimes = PlayerPrefs.GetInt ("keyOpenBoxGetToolTimes", 0);
		UIUserDatasMgr.SetPotionCountByName (pot1.name, UIUserDatasMgr.GetPotionCountByName (pot1.name) + 1);


		GameTaskPanel gameTaskPanel = taskPanel.transform.GetComponent<GameTaskPanel> ();
		gameTaskPanel.bBoxOpening = false;

		PlayerPrefs.SetInt ("keyOpenBoxGetToolTimes", openBoxToolTimes + 1);

		// Runs after the count and flag updates so the refreshed tool info includes the new
		// potion.
		gameTaskPanel.initToolInfo ();
	}

	/// <summary>
	/// The first two counted opens are fixed: a stored count of 1 gives index 1, and 2 gives index
	/// 2. Any other count, including 0, draws an integer from 1 to 99: 1–80 give 1, 81–95 give 2
	/// and 96–99 give 3, so a draw of 90 gives index 2.
	/// </summary>
	int getOpenBoxToolIndex(int openTimes )
	{
		int toolIndex = 1;
		if (openTimes == 1) {
			toolIndex = 1;
		} else if( openTimes == 2) {
			toolIndex = 2;
		} else {
			int randomSeed = UnityEngine.Random.Range (1, 100);
			if (randomSeed <= 80) {
				toolIndex = 1;
			} else if (randomSeed > 80 && randomSeed <= 95) {
				toolIndex = 2;
			} else {
				toolIndex = 3;
			}
		}
		return toolIndex;
	}



}
