/*
 * Shows experience progress by sliding the mesh texture's horizontal offset and printing the
 * floored percentage, centred, under numProcess.
 */
using UnityEngine;

public class ExpBunnerMananger : MonoBehaviour {

	public Transform numProcess;

	float expmin = 0.5f;
	float expmax = 1f;

	public ExpBunnerMananger(){
	}

	public void UpdateExp(int exp,int totalExp){
		// Maps exp/totalExp onto 0.5 to 1, so 30 of 60 gives 0.75; anything above 1 is clamped on
		// the next line.
		float expValue = expmin + (float)exp / (float)totalExp * 0.5f;

		GetComponent<MeshRenderer> ().material.mainTextureOffset = new Vector2 (expValue>expmax? expmax:expValue , 0);

		float percent = Mathf.Floor (exp * 100f / totalExp);
		CommonMethods.DspNumNGUI (percent, numProcess,false,NumAlignType.Center,14f);
	}
}
