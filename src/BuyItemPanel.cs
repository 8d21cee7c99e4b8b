/*
 * Confirms a potion purchase: the price is parsed from the Buy/Text label, and the potion is named
 * by the item image's sprite name. With enough coins it adds one potion, deducts the price and
 * closes; otherwise it opens the coin panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyItemPanel : SaDialog {

	public GameObject buyCoinPanel;
	// Use this for initialization
	protected void Start () {
	
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClosePanel()
	{
		Destroy (this.gameObject);
	}

	public void SureBuy()
	{
		int coins = UIUserDatasMgr.GetInstance ().Coins;
		int needCoins = int.Parse (transform.Find ("BuyItemBg").Find ("Buy").Find ("Text").GetComponent<Text> ().text);
		if (coins >= needCoins) {
			string potionName = transform.Find("BuyItemBg").Find("Item").Find("Panel").Find("Image").GetComponent<Image>().sprite.name;

			UIUserDatasMgr.SetPotionCountByName(potionName, UIUserDatasMgr.GetPotionCountByName(potionName)+1);
			UIUserDatasMgr.SetCoin(coins-needCoins, true);
			
			Destroy(this.gameObject);
		} else {
			SaUIMgr.Current.SetCoinPanel();
		}
	}

}
