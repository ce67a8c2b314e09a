/*
 * Keeps a countdown label over its target item by projecting the item's position through the main
 * camera to screen space, then through the UI camera back to world space with z zeroed. Its
 * optional sound is enabled only while SoundManager reports effects on, checked in Awake and every
 * frame that has a target.
 */
using UnityEngine;

public class TimeBoard : MonoBehaviour
{
    public ItemUnit _target;
    public Camera _uiCamera;
    public Camera _mainCamera;
    public UISprite _BG;

    public Transform _Bomb;
    public AudioSource _sound;

    UILabel _text;

	void Awake()
	{
		_text = GetComponent<UILabel>();
		_mainCamera = Camera.main;
		
		if(_sound){
			_sound.enabled = SoundManager.Instance.blnFX();
		}
	}
    void Update()
    {
        if (_target)
        {
            transform.position = WorldToUI(_target.transform.position);
            if (_target.coinType == EItemType.Key)
            {
                // Key items get the label raised a further 0.07 units in UI world space.
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.07f, transform.position.z);
            }
			
			if(_sound){
				_sound.enabled = SoundManager.Instance.blnFX();
			}   
        }
    }

    public void SetColor(bool isDam, int type)
    {
        if (_BG.gameObject.activeSelf == false)
        {
            _BG.gameObject.SetActive(true);
            _Bomb.gameObject.SetActive(true);
        }
        // isDam picks the R sprite set and otherwise B. Type 0 uses the plain name and any other
        // type the bg prefix, so isDam true with type 2 gives bgtimelimitR.
        if (isDam)
        {
            if (type == 0)
            {
                _BG.spriteName = "timelimitR";
            }
            else
            {
                _BG.spriteName = "bgtimelimitR";
            }
        }
        else
        {
            if (type == 0)
            {
                _BG.spriteName = "timelimitB";
            }
            else
            {
                _BG.spriteName = "bgtimelimitB";
            }
        }
    }

    Vector3 WorldToUI(Vector3 point)
    {
        Vector3 screenPoint = _mainCamera.WorldToScreenPoint(point);
        Vector3 UIPoint = _uiCamera.ScreenToWorldPoint(screenPoint);
        UIPoint.z = 0;
        return UIPoint;
    }

    public void UpdateTimer(float time)
    {
        _text.text = time.ToString();
    }
}
