/*
 * Runs an intro camera turn. On Start it hides the game screen and rotates this object linearly to
 * (20, 180, 0) over four seconds. On completion it hands over to touch input and the main camera,
 * then shows the game screen or the first-enter tutorial.
 */
using UnityEngine;
using DG.Tweening;

public class StartCamera : MonoBehaviour {
    public EasyTouch et;
    public GameObject _mainCamera;
	TweenRotation tween;
	
	void Start () 
    {
        transform.DORotate(new Vector3(20, 180, 0), 4f).SetEase(Ease.Linear).OnComplete(StartMainCamera); ;
        UIManagerForMainScene.Instance.gameScreen.gameObject.SetActive(false);
	}
    public void StartMainCamera()
    {
        et.enabled = true;
        _mainCamera.SetActive(true);
        // Destroy takes effect at the end of the frame, so the code below still runs.
        Destroy(this.gameObject);
        if (TeachManager.Instance.IsViewTeachFinished(TeachType_View.FirstEnter))
        {
            UIManagerForMainScene.Instance.gameScreen.gameObject.SetActive(true);
        }
        else
        {
            TeachManager.Instance.ShowTeachViewDelay(TeachType_View.FirstEnter, 0.5f);

        }
        if (gameManager.Instance._dataManager.ADCanceled == 0)
        {
            logicManager.Instance.CancelAvertiseDelay();
        }
    }
}
