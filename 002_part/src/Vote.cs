using UnityEngine;

/// <summary>
/// The rating prompt of the main scene; UIManagerForMainScene removes it once rated, refused or done
/// for the day.
/// </summary>
public class Vote : MonoBehaviour {
}
