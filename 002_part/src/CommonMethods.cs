/*
 * Shared helpers. One draws a number as a row of NGUI digit sprites. One registers a prefab with a
 * SpawnPool under its own parent node. One freezes or unfreezes a panel's colliders, remembering
 * per panel which colliders it switched off so that only those come back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using DG.Tweening;
using PathologicalGames;

/// <summary>
/// 各场景共用的方法：数字精灵显示、对象池创建、界面冻结
/// </summary>
public static class CommonMethods
{
	/// <summary>
	/// 在root下用数字精灵显示num，每位一个子精灵，相隔space。
	/// 精灵名 = 第一个子精灵名去掉最后一位 + 该位字符（同number.cs），没有子精灵时用"num_"。
	/// </summary>
	public static void DspNumNGUI(float num, Transform root, bool bShake, NumAlignType align = NumAlignType.Left, float space = 18f)
	{
		// With the invariant culture the decimal point is always '.', so 12.5 becomes four
		// characters and needs a sprite named prefix plus '.'.
		string digits = num.ToString(CultureInfo.InvariantCulture);

		string prefix = "num_";
		if (root.childCount > 0)
		{
			string first = root.GetChild(0).GetComponent<UISprite>().spriteName;
			if (first.Length > 0)
			{
				// The last character is dropped, so a first sprite named num_7 gives the prefix
				// num_.
				prefix = first.Remove(first.Length - 1, 1);
			}
		}

		// Children are only ever added; extra ones are hidden below, not destroyed.
		for (int i = root.childCount; i < digits.Length; i++)
		{
			GameObject go = new GameObject("num" + i);
			go.transform.parent = root;
			go.AddComponent<UISprite>();
		}

		float width = (digits.Length - 1) * space;
		// For 3 digits with space 18 the width is 36: Left places them at 0, 18, 36; Center at
		// -18, 0, 18; Right at -36, -18, 0.
		float startX = align == NumAlignType.Left ? 0 : (align == NumAlignType.Center ? -width / 2f : -width);

		for (int i = 0; i < root.childCount; i++)
		{
			Transform t = root.GetChild(i);
			if (i < digits.Length)
			{
				t.gameObject.SetActive(true);
				t.GetComponent<UISprite>().spriteName = prefix + digits[i];
				t.localPosition = new Vector3(startX + i * space, 0, 0);
			}
			else
			{
				t.gameObject.SetActive(false);
			}
		}

		if (bShake)
		{
			// Running tweens on the root are killed first so two shakes do not overlap; the root
			// jumps to 1.3 times its size and eases back over 0.2 seconds.
			root.DOKill();
			root.localScale = Vector3.one * 1.3f;
			root.DOScale(Vector3.one, 0.2f);
		}
	}

	/// <summary>
	/// 在pool中为prefab建一个预设池，返回该类型对象的父节点（本对象池不预创建、不裁剪，preloadAmount 与 cullAbove 不用）
	/// </summary>
	public static Transform CreatePoolByType(SpawnPool pool, GameObject prefab, int type, int preloadAmount, int cullAbove)
	{
		// The node is named prefab name, underscore, type, and is placed under the pool's own
		// transform.
		Transform parent = new GameObject(prefab.name + "_" + type).transform;
		parent.parent = pool.transform;

		PrefabPool prefabPool = new PrefabPool(prefab.transform);
		prefabPool.parent = parent;
		// Without this entry GetPrefabPool returns null for the prefab, and Spawn cannot use it.
		pool._perPrefabPoolOptions.Add(prefabPool);

		return parent;
	}

	private static Dictionary<UIPanel, List<Collider>> frozenColliders = new Dictionary<UIPanel, List<Collider>>();

	/// <summary>
	/// 冻结时关掉面板下所有开着的碰撞体（按钮不响应），解冻时只恢复这些
	/// </summary>
	public static void SetUIPanelFrozen(UIPanel panel, bool bFrozen)
	{
		List<Collider> list;
		// Any earlier freeze is undone first, so freezing twice keeps the colliders from the first
		// freeze; unfreezing a panel never frozen does nothing.
		if (frozenColliders.TryGetValue(panel, out list))
		{
			foreach (Collider c in list)
			{
				c.enabled = true;
			}
			frozenColliders.Remove(panel);
		}
		if (bFrozen)
		{
			list = new List<Collider>();
			foreach (Collider c in panel.GetComponentsInChildren<Collider>())
			{
				// Colliders that were already off are not recorded, so they stay off after
				// unfreezing.
				if (c.enabled)
				{
					c.enabled = false;
					list.Add(c);
				}
			}
			frozenColliders[panel] = list;
		}
	}
}
