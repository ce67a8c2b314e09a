/*
 * Sends ad requests to the platform layer and handles their results. advertisement keeps one
 * callback per ADType, asks the platform to play that type and records tracking points;
 * advertisementResult raises onPalyADSucess and then runs the stored callback on success, or logs
 * a warning on failure. Callbacks stay in the map after they run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ADManager
{
    private static ADManager me;
    public ADManager() { }
    Dictionary<ADType, Action> callbackMap = new Dictionary<ADType, Action>();
    public delegate void OnPalyADSucess(ADType type);
    public enum ADType
    {
        None = 0,
        FromShopCoinPage = 1,
        FromShopGemPage = 2,
        FromSkillButton = 3,
        FromNoCoin = 4,
        Max,
    }
    public OnPalyADSucess onPalyADSucess;
    public static ADManager Instance
    {
        get
        {
            if (me == null)
            {
                me = new ADManager();
            }
            return me;
        }
    }


    public const float maxTimer_showAdvertise = 15.0f;

    public void advertise()
    {
        PlatformInterface.getInstance().advertise(0);
    }

    public void advertisement(ADType type, Action callback)
    {
        // A second request for the same type before its result arrives replaces the first
        // callback.
        callbackMap[type] = callback;
        PlatformInterface.getInstance().advertisement((int)type);
        // Shifts the enum down by one, so FromShopCoinPage (1) is reported as 0 and FromNoCoin (4)
        // as 3.
        BuriedPoint.CollectWatchVideoPoint((int)(type - 1));
        BuriedPoint.CollectUniqueVideoPlayerPoint();

    }


    public void advertisementResult(bool bResult, int type)
    {
        if (bResult)
        {

            if (onPalyADSucess != null)
            {
                onPalyADSucess((ADType)type);
            }

            // A type with no stored callback still raises the event above.
            if (callbackMap.ContainsKey((ADType)type)) {

                Action a = callbackMap[(ADType)type];
                if (a != null) {
                    a();
                }
            }

        }
        else
        {

            Debug.LogWarning("Play AD  failed!   type=" + ((ADType)type).ToString());
        }
    }
}
