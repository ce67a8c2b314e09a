/*
 * Shows a non-negative integer with a row of digit sprites. Each digit goes into its own slot from
 * the left, and unused slots are hidden.
 */
using UnityEngine;

public class number : MonoBehaviour {
	public GameObject[] num;
	
	//给定数字显示的sprite是连续的，按0123456677889顺序排列的，为了区分每个数字位对应的sprite rid
	//使用prefab里的第一位开始的
	public void setNumber(int _num){
		string prefNum= num[0].GetComponent<UISprite>().spriteName;
		// The sprite name of the first slot, minus its last character, is the base for every
		// digit; for example, if it is "x5", digit 7 becomes "x7".
		string numNoLast = prefNum.Remove (prefNum.Length-1,1); //移除最后一位
		int series = _num.ToString().Length;
		
		char[] digits = _num.ToString().ToCharArray();
		
		// For 42 with three slots, slots 0 and 1 show 4 and 2 and slot 2 is hidden; digits beyond
		// the number of slots are not shown.
		for (int i=0; i<num.Length; i++) {
			if(i < series){
				num[i].SetActive(true);
				int digit = int.Parse(digits[i].ToString());
				num[i].GetComponent<UISprite>().spriteName = numNoLast+digit.ToString();
			}
			else
				num[i].SetActive(false);
		}
	}
}
