/*
 * Each frame, keeps a UI board floating just above a world item by projecting the item's position
 * through the main camera to the screen and back through the UI camera.
 */
using UnityEngine;

public class FreeSlotBoard : MonoBehaviour {

	public ItemUnit _target;

	public Camera _uiCamera;
	public Camera _mainCamera;

  public UISprite _bg;


	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void Update () {
		// Camera.main is looked up lazily, so the board stays put until a main camera exists.
		if (_mainCamera == null) {
			_mainCamera = Camera.main;
		}

		if (_target && _mainCamera != null) {
			transform.position = WorldToUI (_target.transform.position);
			transform.position = new Vector3(transform.position.x,transform.position.y
				+0.1f,transform.position.z);//板子放到道具上面一点
		}
	}

	private Vector3 WorldToUI(Vector3 point){
		Vector3 screenPoint = _mainCamera.WorldToScreenPoint (point);
		Vector3 outPoint = _uiCamera.ScreenToWorldPoint (screenPoint);
		// Depth is flattened to 0 so the board stays on the UI plane.
		outPoint.z = 0;

		return outPoint;
	}

  public void SetBG()
  {
    if (!this._bg.gameObject.activeSelf)
    {
      this._bg.gameObject.SetActive(true);
    }
  }
}
