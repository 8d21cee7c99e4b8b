/*
 * Plain component holding per-level values set in the Inspector; arrays default to empty, winCoin
 * to 50, bossId to 4.
 */
using UnityEngine;

public class LevelData : MonoBehaviour
{
	public float freshBombP;
	public int tutorialCount;  //新手引导
	public int[] drinkJiageNum = new int[0];
	public int[] createElementId = new int[0];
	public float[] cEleProbability = new float[0];
	public int[] freshElementId = new int[0];
	public float[] fEleProbability = new float[0];
    public int winCoin = 50;
    public int bossId = 4;
}
