/*
 * Receives platform messages as JSON strings and turns each one into a call on a virtual notify
 * hook; the hooks do nothing in this class. A subclass overrides the hooks and is installed with
 * setInstance so that getInstance returns it. handle() first checks that the text mentions action,
 * className and methodName, then parses it with LitJson. It picks the branch by action and
 * converts the string flag "true" into a bool. PlatformInterface's default methods feed their JSON
 * into it directly.
 */
using UnityEngine;
using LitJson;
using System;

public class PlatformMessageHandle
{
	
	private static PlatformMessageHandle instance;

	/// <summary>
	/// Holds the last message passed to handle(). It is stored before any check, so it also keeps
	/// text that was then ignored.
	/// </summary>
	public static string ls = string.Empty;

	
	/// <summary>
	/// Must be called before messages arrive; until then the hooks of a plain instance discard
	/// every notification.
	/// </summary>
	public static void setInstance (PlatformMessageHandle handle)
	{
		instance = handle;
	}
	
	/// <summary>
	/// Creates a base instance on first use if none was set; setInstance can still replace it
	/// later.
	/// </summary>
	public static PlatformMessageHandle getInstance ()
	{
		if (instance == null) {
			instance = new PlatformMessageHandle ();
		}
		return instance;
	}
	
	public void handle (string msg)
	{
		ls = msg;
		// This is a substring test, not a key check. A message lacking any of the three words is
		// dropped silently, while one that merely mentions them inside a value is still parsed.
		if (msg.IndexOf ("action") != -1 && msg.IndexOf ("className") != -1 && msg.IndexOf ("methodName") != -1) {
			JsonData a = JsonMapper.ToObject (msg);
			string action = a ["action"].ToString ();
			Debug.Log ("action:" + action);
			string className = a ["className"].ToString ();
			Debug.Log ("className:" + className);
			string methodName = a ["methodName"].ToString ();
			Debug.Log ("methodName:" + methodName);
			// Every key a branch reads must exist in the message. Number fields go through
			// int.Parse, so text like "abc" throws instead of reaching a hook.
			if (action.Equals ("pay")) {
				string b = a ["iapType"].ToString ();
				if (a ["b"].ToString ().Equals ("true")) {
					Debug.Log ("iapType =" + b);
					Debug.Log (" order =  "+a["order"].ToString()); 
					// payType is always 0 here, whatever the message holds.
					int payType=0;
					paynotify (true, int.Parse (b), a["order"].ToString(),payType);
				} else {
					int payType=0;
					paynotify (false, int.Parse (b), a["order"].ToString(),payType);
				}
			} else if (action.Equals ("inputRewardKey")) {
				if (a ["arg0"].ToString ().Equals ("true")) {
					inputRewardNotify (true, a["arg1"].ToString());
				} else {
					inputRewardNotify (false,  a["arg1"].ToString());
				}
			} else if (action.Equals ("share")) {				
				// Any methodName other than confirm or cancel calls no hook.
				if (methodName.Equals("confirm")) {
					DialogNotify (true, a["msg"].ToString(), a["imgURL"].ToString());
					
				} else if (methodName.Equals("cancel")) {
					DialogNotify (false, a["msg"].ToString(), a["imgURL"].ToString());
				}
			} else if (action.Equals ("checkOrder")) {
				string atype = a ["iapType"].ToString ();
				string order = a ["order"].ToString ();
				// The pay type is fixed at "0", so checkNotify's third argument is always 0.
				string atypeid = "0";

				if (a ["b"].ToString ().Equals ("true")) {
					
					 
					checkNotify (true, int.Parse (atype), int.Parse (atypeid), order);
				} else {
					 
					checkNotify (false, int.Parse (atype), int.Parse (atypeid), order);
				}
				
			} else if (action.Equals ("advertisement")) {
				if (a ["arg0"].ToString ().Equals ("true")) {
					ADNotify (true, a["arg1"].ToString());
				} else {
					ADNotify (false, a["arg1"].ToString());
				}
				
			} else if (action.Equals ("kaipinglun")) {
				string id = a ["arg1"].ToString ();
				if (a ["arg0"].ToString ().Equals ("true")) {
					pinglunNotify (true, int.Parse (id));
				} else {
					pinglunNotify (false, int.Parse (id));
				}
				
			} else if (action.Equals ("channelExit")) {
				// Anything but the exact text "true" counts as false; "True", for example, gives
				// false.
				bool b = a ["arg1"].ToString ().Equals ("true");
				if (a ["arg0"].ToString ().Equals ("true")) {
					channelExitNotify (true, b);
				} else {
					channelExitNotify (false, b);
				}
				
			} else if (action.Equals ("restorePurchase")) {
				string b = a ["arg1"].ToString ();
				if (a ["arg0"].ToString ().Equals ("true")) {
					restorePurchaseNotify (true, b);
				} else {
					restorePurchaseNotify (false, b);
				}

			}
			// 用于接收offerwall假砖石
			else if (action.Equals ("OfferWall")) {
				int count = int.Parse (a["count"].ToString());
				if (a ["arg0"].ToString ().Equals ("true")) {
					OfferWallNotify (true, count);
				} else {
					OfferWallNotify (false, count);
				}
				
			}
		}
	}
	
	
	public virtual void paynotify (bool b, int IapType, string PayId,int payType)
	{
	}

	public virtual void inputRewardNotify (bool arg0, string arg1)
	{
	}

	public virtual void DialogNotify (bool arg0, string arg1, string arg2)
	{
	}
	
	public virtual void checkNotify (bool b,  int iapType, int payType, string order)
	{
	}

	public virtual void ADNotify (bool arg0, string arg1)
	{
	}
	
	public virtual void pinglunNotify (bool arg0, int resultID)
	{
	}
	
	public virtual void channelExitNotify (bool arg0, bool arg1)
	{
	}

	public virtual void restorePurchaseNotify (bool arg0, string arg1)
	{
	}

	// 用于接收offerwall假砖石
	public virtual void OfferWallNotify (bool arg0, int count)
	{
	}
}
