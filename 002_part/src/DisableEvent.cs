/*
 * Calls every DisableEvt subscriber when this component is disabled, and does nothing when there
 * are none.
 */
using UnityEngine;

public class DisableEvent : MonoBehaviour 
{
    public delegate void DisableHandler();

    public event DisableHandler DisableEvt = null;

    void OnDisable()
    {
        if (DisableEvt != null)
        {
            DisableEvt();
        }
    }
}
