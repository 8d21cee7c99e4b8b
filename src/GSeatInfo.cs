/*
 * Inspector data for a tutorial level: step ids, finger flags, move directions and a deposit flag.
 */
using UnityEngine;

public class GSeatInfo : MonoBehaviour
{
	//教学关卡设置
	public bool isTutorial = false;
	public int[] tutorialId;
	public bool[] isFinger;
	public GSeatPass[] moveDir;
	public bool initDeposit = true;
}
