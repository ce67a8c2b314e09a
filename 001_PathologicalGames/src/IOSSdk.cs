/*
 * Declares P/Invoke entry points into native code linked into the iOS app, named through Unity's
 * "__Internal" library. Each method is a bare extern with no managed body, so arguments pass
 * straight to the native side and results come straight back. The class keeps no state and needs
 * no setup call. Payment, order checks, rewards, ranking, sharing, ads and data collection sit
 * side by side as independent functions.
 */
using System.Runtime.InteropServices;

public class IOSSdk
{
	/// <summary>
	/// "__Internal" makes Unity resolve the symbol from the app binary itself. A native function
	/// with this exact name and C signature must therefore exist, or the call fails at runtime.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern string print (string str);

	[DllImport ("__Internal")]
	public static extern bool isPriceEnable (string price);

	[DllImport ("__Internal")]
	public static extern void pay ( int id, string order, int promotion );

	[DllImport ("__Internal")]
	public static extern void payOnce ( int id, string order, int promotion );

	[DllImport ("__Internal")]
	public static extern void CheckOrder ();

	/// <summary>
	/// This lower-case checkOrder takes an order identifier and is a separate native symbol from
	/// the parameterless CheckOrder above.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern void checkOrder (string UUID);

	[DllImport ("__Internal")]
	public static extern bool isRewardEnable ();

	[DllImport ("__Internal")]
	public static extern void inputRewardKey ();

	/// <summary>
	/// The count travels with the array because the native side gets only a pointer to string
	/// pointers and cannot learn the length otherwise. For example, three event parameters pass
	/// count 3.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern void collectUserData (string eventName, int count, string[] params1);

	[DllImport ("__Internal")]
	public static extern long getServerTime ();

	[DllImport ("__Internal")]
	public static extern int isAndgameSound ();

	[DllImport ("__Internal")]
	public static extern bool isMoreGame ();

	[DllImport ("__Internal")]
	public static extern bool clickMoreGame ();

	[DllImport ("__Internal")]
	public static extern int channelId ();

	[DllImport ("__Internal")]
	public static extern bool isChannelExit ();	

	[DllImport ("__Internal")]
	public static extern void channelExit ();	

	[DllImport ("__Internal")]
	public static extern void advertise (int id);

	[DllImport ("__Internal")]
	public static extern void advertisement (int ADType);

	[DllImport ("__Internal")]
	public static extern bool useWavRepaceOgg ();

	[DllImport ("__Internal")]
	public static extern bool useExitButton ();

	[DllImport ("__Internal")]
	public static extern bool isRankEnable ();

	[DllImport ("__Internal")]
	public static extern void updateRank (int id, int score);

	[DllImport ("__Internal")]
	public static extern void showRank ();

	[DllImport ("__Internal")]
	public static extern void share (string msg, string imgURL);

	[DllImport ("__Internal")]
	public static extern bool isShareEnable ();

	[DllImport ("__Internal")]
	public static extern void fbFansLike ();

	[DllImport ("__Internal")]
	public static extern void fbIniteFriends ();

	[DllImport ("__Internal")]
	public static extern void restorePurchase ();

	[DllImport ("__Internal")]
	public static extern void login ();

	[DllImport ("__Internal")]
	public static extern void gameexit ();

	[DllImport ("__Internal")]
	public static extern void activeTalkingDataAppcpa ();

	[DllImport ("__Internal")]
	public static extern void kaiwangye (string url);

	[DllImport ("__Internal")]
	public static extern bool isKaiwangyeEnable ();

	[DllImport ("__Internal")]
	public static extern int[][] getPrizeList (string index);

	[DllImport ("__Internal")]
	public static extern void kaipinglun ();

	[DllImport ("__Internal")]
	public static extern void buy360 ();

	[DllImport ("__Internal")]
	public static extern void uploadChengjiu (int type, int index);

	/// <summary>
	/// As with collectUserData, count carries the length of param.
	/// </summary>
	[DllImport ("__Internal")]
	public static extern int getFunctionCode (int id, int count, string[] param);

	[DllImport ("__Internal")]
	public static extern void setNotification ();

	[DllImport ("__Internal")]
	public static extern void PushMessage(string key, string msg);
	///<summary>
	/// 猜你喜欢接口
	///</summary>
	[DllImport("__Internal")]
	public static extern void ILike();	
	///<summary>
    /// 积分墙接口
    ///</summary>
    [DllImport("__Internal")] 
	public static extern void OfferWall();	
}
