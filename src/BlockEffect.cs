/*
 * Spawns a burst effect: it loads a prefab from Resources by block type, places it under a parent,
 * then moves every child Image outward on a ring while spinning and shrinking it. Each image's
 * tween sequence ends by destroying the whole effect object. A single shared instance is found
 * through a tagged scene object and cached in a static field, so callers go through Instance() and
 * then call Create().
 */
using UnityEngine;
using System;
using UnityEngine.UI;

/// <summary>
/// ブロック設置時のエフェクト発生管理
/// </summary>
public class BlockEffect : MonoBehaviour
{
	/// <summary>
	/// Cached instance. It stays null until Instance() finds a component, and a lookup that finds
	/// none leaves it null so the next call searches again.
	/// </summary>
	private static BlockEffect manager;

	/// <summary>
	/// ブロック種インスタンス生成パス
	/// </summary>
	private string[] typeStr = {
		"prefab/whiteA",
		"prefab/whiteB",
		"prefab/whiteC",
		"prefab/whiteD"
	};

	/// <summary>
	/// ブロック種
	/// </summary>
	public BlockType type = BlockType.TypeA;

	/// <summary>
	/// インスタンス生成
	/// </summary>
	/// <returns>インスタンス保持クラスのポインタ</returns>
	public static BlockEffect Instance()
	{
		if (manager == null)
		{// インスタンスがなければ代入

			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BlockEffect>();//ヒエラルキーから名前でブロックマネージャーの探す
		}
		return manager;//　このクラスのインスタンスを返却(1度しか生成しない)
	}

	/// <summary>
	/// ブロックエフェクト発生
	/// </summary>
	/// <param name="parent">親トランスフォーム</param>
	/// <param name="pos">設定配置位置座標</param>
	/// <param name="bType">ブロック種</param>
	/// <param name="color">エフェクト色</param>
	/// <param name="aliveTime">エフェクト出現時間</param>
	/// <param name="maxRange">エフェクトの最大発生範囲</param>
	/// <param name="delay">エフェクト遅延</param>
	public void Create(Transform parent, Vector3 pos, BlockType bType, Color color, float aliveTime, float maxRange, float delay = 0f)
	{
		// The enum value indexes typeStr directly, so TypeA to TypeD map to entries 0 to 3 in
		// order. A new enum member needs a matching path.
		GameObject blockPrefab = (GameObject)Resources.Load(typeStr[(int)bType]); //インスタンス生成用読み込みデータ

		//配置に従ってPrefabを読み込む
		GameObject block = Instantiate(blockPrefab, Vector3.zero, Quaternion.identity);

		block.transform.SetParent(parent);
		block.transform.localPosition = pos;

		// ブロック配下の全てのブロックのイメージ要素を取得
		Image[] blocks = block.gameObject.GetComponentsInChildren<Image>();

		for (int i = 0; i < blocks.Length; ++i)
		{
			if (blocks[i] == null)
			{// 要素が存在しなければスキップ
				continue;
			}

			// パラメータ取得
			float range = maxRange;
			float time = aliveTime;
			// Image i is sent at i tenths of a full turn, e.g. i = 3 gives an angle of 0.6π. With
			// more than ten images the directions repeat.
			float angle = (2 * Mathf.PI / 10f) * i;
			float mx = Mathf.Cos(angle) * range;
			float my = Mathf.Sin(angle) * range;
			float dTime = delay;
			float numZ = UnityEngine.Random.Range(0.3f, 1f);

			// 色設定
			blocks[i].color = color;

			//移動アニメーション作成
			LTSeq seq = LeanTween.sequence();        // Creates a LTSeq object
			// This zero-length move snaps the image to the effect's origin once the delay ends, so
			// the outward tween starts from the centre.
			LeanTween.moveLocal(blocks[i].transform.gameObject, new Vector3(0f, 0f, 0f), 0f).setDelay(delay);
			LeanTween.moveLocal(blocks[i].transform.gameObject, new Vector3(mx, my, 0f), time).setEaseOutQuint().setDelay(dTime); // 移動する
																																  // 削除以外は並列に移動アニメーション
																																  // 削除アニメーション
			LeanTween.rotateLocal(blocks[i].transform.gameObject, new Vector3(0f, 0f, 900f), time).setEaseOutQuint().setDelay(dTime);
			// The sequence waits out the same delay, so the shrink runs alongside the move and the
			// rotation.
			seq.append(delay);
			seq.append(LeanTween.scale(blocks[i].transform.gameObject, new Vector3(0f, 0f, 0f), time).setEaseOutQuint()); // 縮小
			// The last step of each image's sequence schedules destruction of the whole effect
			// object one second later.
			seq.append(() => { DestroyObject(block, 1f); });   // コールバック関数
			}
		}

	/// <summary>
	/// These values double as indices into typeStr.
	/// </summary>
	public enum BlockType
	{
		TypeA = 0,
		TypeB = 1,
		TypeC = 2,
		TypeD = 3,
	}
	}
