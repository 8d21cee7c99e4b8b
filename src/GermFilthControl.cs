/*
 * Shows a filth sprite that grows in, lingers and later shrinks away, keeping
 * MgrGame.Instance.germFilthListInGame in step with what is on screen. Start picks a sprite and
 * scales it up from 0.25. When that tween completes, an 18–19 second timer starts, after which
 * FilthFadeOut either re-arms the timer or removes the filth. ClearFilth is a separate delayed
 * exit that swells and fades it. Each exit leaves the list first and destroys the GameObject when
 * its tween ends.
 */
using UnityEngine;

public class GermFilthControl : MonoBehaviour
{
	public Sprite[] filthSprite;
	private float time = 1;
	// Use this for initialization
	void Start()
	{
		// Integer Random.Range excludes its upper bound, so index is 0 to 11 and filthSprite needs
		// at least 12 sprites.
		int index = Random.Range(0, 12);
		if (index > 11)
		{
			index = 11;
		}
		this.gameObject.GetComponent<SpriteRenderer>().sprite = filthSprite[index];
		this.transform.localScale = new Vector3(0.25f,0.25f,0.5f);
		FilthFadeIn();

		// GermSpineControl adds the filth to the list right after instantiating it; a filth still
		// missing from the list after 0.05 seconds is logged and destroyed.
		Invoke("CheckInList", 0.05f);
	}

    void CheckInList()
    {
        bool bInList = false;
        for(int i = 0; i < MgrGame.Instance.germFilthListInGame.Count; i++)
        {
            if(MgrGame.Instance.germFilthListInGame[i] == this)
            {
                bInList = true;
                break;
            }
        }
        if(!bInList)
        {
            Debug.LogError("is not In");
            DestoryFilth();
        }
    }

	void FilthFadeIn()
	{
		// The integer range 55–74 divided by 100 gives a final size between 0.55 and 0.74.
		float sizeScale = Random.Range(55,75)/100f;
		Vector3 newScale = new Vector3(sizeScale,sizeScale,sizeScale);
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", newScale, "time", time, "easeType", "easeOutCubic", "loopType", "none", "oncomplete", "StartCounter", "oncompletetarget", this.gameObject));
	}

	void StartCounter()
	{
		// Both bounds are integers, so the delay is 18 or 19 seconds.
		float delayT = Random.Range(18,20);
		Invoke("FilthFadeOut",delayT);
	}

	void FilthFadeOut()
	{
		// While seven or fewer filths are listed, this one waits another round, so this path never
		// takes the list below seven.
		if(MgrGame.Instance.germFilthListInGame.Count <= 7)
		{
			StartCounter();
			return;
		}
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.zero, "time", time, "easeType", "easeOutCubic", "loopType", "none","oncomplete","DestoryFilth",
            "oncompletetarget",this.gameObject));
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha", 0, "time", time, "easeType", "easeOutCubic", "loopType", "none"));
		// Removal happens as the fade starts, so the count seen by other filths and by the germs'
		// cap of 10 drops before the object is destroyed.
		RemoveFromList();
	}

	public void ClearFilth(float cTime)
	{	
		Invoke("FilthClearProcess",cTime);
	}

	void FilthClearProcess()
	{
        float ctime = 0.5f;
		// The filth grows to 2.5 times its size while fading to 0.2 alpha over half a second, then
		// DestoryFilth runs.
		Vector3 newScale = new Vector3(2.5f,2.5f,1.5f);
		iTween.ScaleTo(this.gameObject, iTween.Hash("scale", newScale, "time", ctime, "easeType", "easeOutCubic", "loopType", "none","oncomplete","DestoryFilth",
			"oncompletetarget",this.gameObject));
        iTween.FadeTo(this.gameObject, iTween.Hash("alpha",0.2f , "time",ctime, "easeType", "easeOutCubic", "loopType", "none"));
		RemoveFromList();
	}

	void RemoveFromList()
	{
		for(int i = 0; i < MgrGame.Instance.germFilthListInGame.Count; i++)
		{
			if(MgrGame.Instance.germFilthListInGame[i] == this)
			{
				MgrGame.Instance.germFilthListInGame.RemoveAt(i);
				break;
			}
		}
	}

	void DestoryFilth()
	{
		Destroy(this.gameObject);
    }
}
