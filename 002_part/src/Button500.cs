/*
 * Hides this object when the player's coins fall below coinLimitToStage[1].
 */
using UnityEngine;

public class Button500 : MonoBehaviour 
{
    public void EndLeave()
    {
        if (gameManager.Instance._dataManager.coins < gameManager.Instance._dataManager.coinLimitToStage[1])
        {
            gameObject.SetActive(false);
        }
    }
}
