/*
 * Holds global feature switches and keeps only the first instance across scene loads. Any later
 * copy destroys its GameObject, and Instance is null until the first Awake.
 */
using UnityEngine;

/// <summary>
/// 开关控制
/// </summary>
public class SwitchControl : MonoBehaviour {
	
	private static SwitchControl me;
	public static SwitchControl Instance {
		get {
			return me;
		}
	}
	
	//是否使用第三方支付
	public bool bUse3rdPay = true;
	
	//购买次数限制开关
	public bool bBuyKeyLimit = true;
	
	//------------------------Function-------------------------
	
	// Use this for initialization
	void Awake () {
		
		if(SwitchControl.me == null)
        {			
			DontDestroyOnLoad(gameObject);
			me = this;
		}

        else if (SwitchControl.me != this)
        {
			Destroy(this.gameObject);
		}
	}
}
