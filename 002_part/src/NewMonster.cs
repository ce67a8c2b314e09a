using UnityEngine;

/// <summary>
/// The new-monster notice of the main scene.
/// </summary>
public class NewMonster : MonoBehaviour {
}
