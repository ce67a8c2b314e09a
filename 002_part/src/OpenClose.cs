using UnityEngine;

/// <summary>
/// A button that closes some objects and opens others when clicked. While Enable is false, or the
/// component is disabled, a click does nothing.
/// </summary>
public class OpenClose : MonoBehaviour {

	public GameObject[] close;
	public GameObject[] open;
	public bool Enable = true;

	void OnClick(){
		if(!Enable || !enabled)
			return;
		foreach(GameObject go in close){
			go.SetActive(false);
		}
		foreach(GameObject go in open){
			go.SetActive(true);
		}
	}
}
