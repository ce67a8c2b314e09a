/*
 * Provides a default platform layer that the game reaches through one static instance, which the
 * static constructor creates as an AndroidPlatformInterface. Most methods here only log the
 * platform name with the call name and return a fixed answer. The pay, payOnce, inputRewardKey,
 * channelExit, advertisement, share, restorePurchase, kaipinglun and OfferWall methods also build
 * a LitJson message with action, className and methodName keys. They pass that message straight to
 * PlatformMessageHandle, which turns it into the matching notify callback before the method
 * returns. Any virtual method can be overridden; getOrderID is not virtual.
 */
using System;
using UnityEngine;
using LitJson;
using System.Collections.Generic;
public class PlatformInterface
{
	/// <summary>
	/// Set only by the static constructor, so getInstance always hands back the same object and
	/// never needs a setup call first.
	/// </summary>
	private static PlatformInterface instance = null;

	public PlatformInterface ()
	{
	}
	
	/// <summary>
	/// Runs before the type is first used, so the instance exists before any caller reaches
	/// getInstance.
	/// </summary>
	static PlatformInterface ()
	{
		instance = new AndroidPlatformInterface ();

	}
	
	public static PlatformInterface getInstance ()
	{
		return instance;
	}
	
	/// <summary>
	/// Prefixes the message with getPlatform so the log shows which override answered, and returns
	/// the input unchanged.
	/// </summary>
	public virtual string print (string str)
	{
		Debug.Log (getPlatform () + ":" + str);
		return str;
		
	}

	public virtual string getPlatform ()
	{
		return "PlatformInterface";
	}

	public virtual bool isPriceEnable (string price)
	{
		Debug.Log (getPlatform () + ":isPriceEnable");
		return true;
	}

	/// <summary>
	/// The default purchase reports an immediate success: the JSON carries b="true" and the id as
	/// iapType. handle() parses it back and calls paynotify(true, id, order, 0) before this method
	/// returns.
	/// </summary>
	public virtual void pay (int id, string order, int promotion)
	{
		Debug.Log (getPlatform () + ":pay");
		JsonData a = new JsonData();
		a["action"] = "pay";
		a["className"] = "PlatformListener";
		a["methodName"] = "payNotify";
		a["b"] = "true";
		a["iapType"] = id.ToString();
		a["order"] = order;
		string j = a.ToJson();

		PlatformMessageHandle.getInstance().handle(j);


	}

	/// <summary>
	/// Builds the same message as pay, but the order field is always the literal "orderID" rather
	/// than the caller's order, so paynotify receives that string.
	/// </summary>
	public virtual void payOnce (int id, string order, int promotion)
	{
		Debug.Log (getPlatform () + ":pay");
		JsonData a = new JsonData();
		a["action"] = "pay";
		a["className"] = "PlatformListener";
		a["methodName"] = "payNotify";
		a["b"] = "true";
		a["iapType"] = id.ToString();
		a["order"] = "orderID";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}
	public virtual void CheckOrder ()
	{
		Debug.Log (getPlatform () + ":CheckOrder");
		JsonData a = new JsonData();
		a["action"] = "checkOrder";
		a["className"] = "PlatformListener";
		a["methodName"] = "checkNotify";
		a["b"] = "true";
		a["iapType"] = "1";
		a["order"] = "xxxxx";
		string j = a.ToJson();
    }
	/// <summary>
	/// Guid.ToString() gives 36 characters containing four hyphens. The loop removes one hyphen per
	/// pass, which leaves 32 hex digits, the same length as orderIdLen's default. Because this
	/// method is not virtual, overrides keep this format.
	/// </summary>
	public string getOrderID ()
	{
		Debug.Log (getPlatform () + ":getOrderID");
		string uuid = Guid.NewGuid().ToString();
		while (uuid.Contains("-")) {
			uuid = uuid.Remove(uuid.IndexOf("-"),1);
		}

		return uuid;
	}

	public virtual bool isRewardEnable ()
	{
		Debug.Log (getPlatform () + ":isRewardEnable");
		return true;
	}
	
	public virtual void inputRewardKey ()
	{
		Debug.Log (getPlatform () + ":inputRewardKey");
		JsonData a = new JsonData();
		a["action"] = "inputRewardKey";
		a["className"] = "RewardListener";
		a["methodName"] = "inputRewardNotify";
		a["arg0"] = "true";
		// The reward payload is a fixed string that handle() delivers unchanged as
		// inputRewardNotify's second argument.
		a["arg1"] = "0*0*4600";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}
	
	public virtual void collectUserData (string eventName, params string[] params1)
	{
		Debug.Log (getPlatform () + ":collectUserData");
	}
	
	public virtual long getServerTime ()
	{
		Debug.Log (getPlatform () + ":getServerTime");
		// Returns milliseconds from 1970-01-01 08:00 to the local clock. Ticks are 100 ns, so
		// dividing by 10000 gives milliseconds; for example, 1 s after that moment is 10,000,000
		// ticks, which yields 1000.
		return Decimal.ToInt64(Decimal.Divide(DateTime.Now.Ticks - new DateTime(1970,1,1,8,0,0).Ticks,10000));
	}
	public virtual int isAndgameSound ()
	{
		return -1;
	}
	
	public virtual bool isMoreGame ()
	{
		Debug.Log (getPlatform () + ":isMoreGame");
		return true;
	}
	
	public virtual void clickMoreGame ()
	{
		Debug.Log (getPlatform () + ":clickMoreGame");
	}

    public virtual int channelId()
    {
        Debug.Log(getPlatform()+":channelId");
		return 49;
    }
	
	public virtual bool isChannelExit ()
	{
		Debug.Log (getPlatform () + ":isChannelExit");
		return false;
	}
	
	public virtual void channelExit ()
	{
		Debug.Log (getPlatform () + ":channelExit");
		// Both flags are "true", so handle() ends in channelExitNotify(true, true).
		JsonData a = new JsonData();
		a["action"] = "channelExit";
		a["className"] = "PlatformListener";
		a["methodName"] = "channelExitNotify";
		a["arg0"] = "true";
		a["arg1"] = "true";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}

	public virtual void advertise(int id){
		Debug.Log (getPlatform () + ":advertise");
	}

	public virtual void advertisement(int ADType){
		Debug.Log (getPlatform () + ":advertisement");
		JsonData a = new JsonData();
		a["action"] = "advertisement";
		a["className"] = "PlatformListener";
		a["methodName"] = "inputADNotify";
		a["arg0"] = "true";
		// handle() passes ADType back as text, so for ADType 2 ADNotify receives "2".
		a["arg1"] = ADType.ToString();
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}
	
	public virtual bool useWavRepaceOgg(){
	
		Debug.Log (getPlatform () + ":useWavRepaceOgg");
		return false;
	}
	
	public virtual bool useExitButton(){
		return true;
		
	}
	
	public virtual bool isRankEnable(){
		Debug.Log (getPlatform () + ":isRankEnable");
		return false;
	}
	
	public virtual void updateRank(int id,int score){
		Debug.Log (getPlatform () + ":updateRank");
		
	}
	
	public virtual void showRank(){
		Debug.Log (getPlatform () + ":showRank");
	}
	
	public virtual void share(string msg, string imgURL){
		
		Debug.Log (getPlatform () + ":share");
		JsonData a = new JsonData();
		a["action"] = "share";
		a["className"] = "PlatformListener";
		// handle() chooses the share outcome from methodName, so "confirm" becomes
		// DialogNotify(true, "msg", "imgURL").
		a["methodName"] = "confirm";
		a["msg"] = "msg";
		a["imgURL"] = "imgURL";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}
	
	public virtual void fbFansLike()
	{
		
		Debug.Log (getPlatform () + ":fbFansLike");
	}
	
	public virtual void fbIniteFriends()
	{
		Debug.Log (getPlatform () + ":fbIniteFriends");
	}
	
	public virtual void restorePurchase()
	{
		Debug.Log (getPlatform () + ":restorePurchase");
		JsonData a = new JsonData();
		a["action"] = "restorePurchase";
		a["className"] = "PlatformListener";
		a["methodName"] = "restorePurchaseNotify";
		a["arg0"] = "true";
		// arg1 reaches restorePurchaseNotify as the string "1", not as a number.
		a["arg1"] = "1";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}
	
	public virtual bool isShareEnable()
	{
		Debug.Log (getPlatform () + ":isShareEnable");
		return false;
	}


	public virtual void login(){
		Debug.Log (getPlatform () + ":login");
	}
	public virtual void gameexit()
	{
		
		Debug.Log (getPlatform () + ":gameexit");
	}
	
	public virtual void activeTalkingDataAppcpa(){
		
		Debug.Log (getPlatform () + ":activeTalkingDataAppcpa");
	}

	public virtual void kaiwangye(string url)
	{


		Debug.Log (getPlatform () + ":kaiwangye");
		
	}

	public virtual bool isKaiwangyeEnable(){
	
		Debug.Log (getPlatform () + ":isKaiwangyeEnable");
		return false;
	}

	public virtual int[][] getPrizeList(string index){
		
		Debug.Log (getPlatform () + ":getPrizeList");
		// Returns an empty array rather than null, so callers can read Length (0) without a null
		// check.
		int[][] prize = new int[0][];
		return prize;
	}
	
	

	public virtual void kaipinglun()
	{
		Debug.Log (getPlatform () + ":kaipinglun");
		JsonData a = new JsonData();
		a["action"] = "kaipinglun";
		a["className"] = "PlatformListener";
		a["methodName"] = "inputPinglun";
		a["arg0"] = "true";
		// arg1 must parse as an int, because handle() calls int.Parse on it before calling
		// pinglunNotify.
		a["arg1"] = "0";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}

	public virtual void buy360()
	{
		Debug.Log (getPlatform () + ":buy360");
	}

	public virtual void uploadChengjiu(int type,int index)
	{

		Debug.Log (getPlatform () + ":uploadChengjiu");
	}

	public virtual int getFunctionCode(int id,string[] param)
	{

		Debug.Log (getPlatform () + ":getFunctionCode");
		// Returns 0 for every id and param, and reads neither of them.
		return 0;
	}
	// 新增本地通知处理接口
	public virtual void setNotification()
	{
		Debug.Log (getPlatform () + "setNotification");
	}
	public virtual void PushMessage(string key, string msg){
	}
	public virtual int isDiamondShow()
	{

		Debug.Log (getPlatform () + ":isDiamondShow");
		return -1;
	}
	public virtual int isWxPaying()
	{
		return 0;
	}
	public virtual int orderIdLen()
	{

		// Matches the length of the ids that getOrderID produces.
		return 32;
	}
	public virtual void ILike()
	{
        Debug.Log(getPlatform () + "ILike");
	}
	public virtual void OfferWall()
	{
		Debug.Log (getPlatform () + ":OfferWall");
		JsonData a = new JsonData();
		a["action"] = "OfferWall";
		a["className"] = "PlatformListener";
		a["methodName"] = "OfferWallNotify";
		a["arg0"] = "true";
		// count is sent as a string, but handle() parses it with int.Parse, so OfferWallNotify
		// receives 50.
		a["count"] = "50";
		string j = a.ToJson();
		
		PlatformMessageHandle.getInstance().handle(j);
	}

}
