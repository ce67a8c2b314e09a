/*
 * Shows a cooldown overlay on a button and blocks it for a given time. StartCD clones the hidden
 * mask template under the button and plays its fill tween over the duration. The clone is
 * destroyed after that time, and a coroutine on this controller re-enables the button after the
 * same delay.
 */
using UnityEngine;
using System.Collections;

public class ButtonCDController : MonoBehaviour 
{
    public UISprite mask;

    TweenFillAmount tween;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one Instance returns.
    /// </summary>
    private static ButtonCDController inst;
    public static ButtonCDController Instance
    {
        get {
            return inst;
        }
    }
    private void Awake()
    {
        inst = this;
    }

    void Start () {
        tween = mask.GetComponent<TweenFillAmount>();
        mask.gameObject.SetActive(false);
    }
	
    public void StartCD(UIButton targetBtn, float duration)
    {
        GameObject newMask = GameObject.Instantiate(mask.gameObject);
        newMask.SetActive(true);
        newMask.transform.parent = targetBtn.transform;
        newMask.transform.localScale = Vector3.one;
        newMask.transform.localPosition = Vector3.zero;
        newMask.transform.SetLocalPositionY(-45f);

        TweenFillAmount newTween = newMask.GetComponent<TweenFillAmount>();
        newTween.duration = duration;
        newTween.value = 1;
        newTween.ResetToBeginning();
        newTween.PlayForward();

        Destroy(newMask, duration);

        targetBtn.enabled = false;
        targetBtn.GetComponent<BoxCollider>().enabled = false;
        targetBtn.disabledColor = Color.white;
 
        // The coroutine runs on this controller; if the controller is disabled or destroyed first,
        // the button stays disabled.
        StartCoroutine(EnableButtonDelay(targetBtn, duration));
    }
    private IEnumerator EnableButtonDelay(UIButton btn, float delay)
    {
        yield return new WaitForSeconds(delay);
        btn.enabled = true;
        btn.GetComponent<BoxCollider>().enabled = true;
    }
}
