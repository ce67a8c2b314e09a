using UnityEngine;

public class AndroidPlatformInterface : PlatformInterface
{
	private static AndroidJavaObject _plugin;
	public AndroidPlatformInterface()
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		using( var plugin = new AndroidJavaClass( "com.socogame.platform.Platform" ) )
			_plugin = plugin.CallStatic<AndroidJavaObject>( "getInstance" );

		#endif
	}

	override public string print(string str)
	{
		#if !UNITY_EDITOR && UNITY_ANDROID
		str = _plugin.Call<string>("print", str);
		#endif
		Debug.Log(getPlatform() + ":" + str);
		return str;
	}

	override public string getPlatform()
	{
		return "AndroidPlatformInterface";
	}

	override public bool isPriceEnable( string price )
	{
		return _plugin.Call<bool>("isPriceEnable",price);
	}

	override public void pay(int id, string order, int promotion)
	{
		_plugin.Call("pay", id, order, promotion);
	}

	override public void payOnce(int id, string order, int promotion)
	{
		_plugin.Call("payOnce", id, order, promotion);
	}

	override public void CheckOrder()
	{
		Debug.Log(getPlatform() + ":checkOrder");
		_plugin.Call("CheckOrder"); 
	}

	override public bool isRewardEnable()
	{
		return _plugin.Call<bool>("isRewardEnable");
	}

	override public void inputRewardKey()
	{
		_plugin.Call("inputRewardKey");
	}

	override public void collectUserData( string eventName, params string[] params1 )
	{
		_plugin.Call("collectUserData", eventName, params1);
	}

	override public long getServerTime()
	{
		return _plugin.Call<long>("getServerTime");
	}

	override public int isAndgameSound()
	{
		return _plugin.Call<int>("isAndgameSound");
	}

	override public bool isMoreGame()
	{
		return _plugin.Call<bool>("isMoreGame");
	}

	override public void clickMoreGame()
	{
		_plugin.Call("clickMoreGame");
	}

	override public int channelId()
	{
		return _plugin.Call<int>("channelId");
	}

	override public bool isChannelExit()
	{
		return _plugin.Call<bool>("isChannelExit");
	}

	override public void channelExit()
	{
		_plugin.Call("channelExit");
	}

	override public void advertise( int id )
	{
		_plugin.Call("advertise", id);
	}

	override public void advertisement(int ADType)
	{
		_plugin.Call("advertisement", ADType);
	}

	override public bool useWavRepaceOgg()
	{
		return _plugin.Call<bool>("useWavRepaceOgg");
	}

	override public bool useExitButton()
	{
		return _plugin.Call<bool>("useExitButton");
	}

	override public bool isRankEnable()
	{
		return _plugin.Call<bool>("isRankEnable");
	}

	override public void updateRank(int id,int score)
	{
		_plugin.Call("updateRank", id, score);
	}

	override public void showRank()
	{
		_plugin.Call("showRank");
	}

	override public void share(string msg, string imgURL)
	{
		_plugin.Call("share",msg,imgURL);
	}

	override public void fbFansLike()
	{
	}

	override public void fbIniteFriends()
	{
	}

	override public bool isShareEnable()
	{ 
		return _plugin.Call<bool>("isShareEnable");
	}

	override public void login()
	{
		_plugin.Call("login");
	}

	override public void gameexit()
	{
		_plugin.Call("gameexit");
	}

	override public void activeTalkingDataAppcpa()
	{
		_plugin.Call("activeTalkingDataAppcpa");
	}

	override public void kaiwangye(string url)
	{
		_plugin.Call("kaiwangye",url);
	}

	override public bool isKaiwangyeEnable()
	{
		return _plugin.Call<bool>("isKaiwangyeEnable");
	}

	override public int[][] getPrizeList(string index)
	{
		return _plugin.Call<int[][]>("getPrizeList", index);
	}

	override public void kaipinglun()
	{
		_plugin.Call("kaipinglun");
	}

	override public void buy360()
	{
		_plugin.Call("buy360");
	}

	override public void uploadChengjiu(int type, int index)
	{
		_plugin.Call("uploadChengjiu", type, index);
	}
	
	override public int getFunctionCode( int id ,string[] param )
	{
		return _plugin.Call<int>("getFunctionCode",id,param);
	}

	override public void setNotification()
	{
		_plugin.Call<int>("setNotification");
	}

	override public void PushMessage(string key, string msg)
	{
	}

	override public int isDiamondShow ()
	{
		return _plugin.Call<int>("isDiamondShow");
	}

	public virtual int isWxPaying()
	{
		return _plugin.Call<int>("isWxPaying");
	}

	override public void ILike()
	{
		_plugin.Call("ILike");
	}

	override public void OfferWall()
	{
		_plugin.Call("OfferWall");
	}

}
