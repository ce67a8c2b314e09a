using UnityEngine;

/// <summary>
/// 开始界面收藏单品展示区域
/// </summary>
public class startCollectionItems : MonoBehaviour
{
}
