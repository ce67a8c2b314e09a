/*
 * Assigns render texture t to this mesh's material every frame.
 */
using UnityEngine;

public class RTT : MonoBehaviour {

    public RenderTexture t;

	void Update () 
    {
        this.GetComponent<MeshRenderer>().material.mainTexture = t;
	}
}
