/*
 * Tests whether a world position lies inside the board's placement rectangle, which is read from
 * marker transforms placed in the scene.
 */
using UnityEngine;

public class BoardRangeManager : MonoBehaviour {

    // 盤面の範囲を決めるための座標指標
    [SerializeField]
    private Transform leftUpper;
    [SerializeField]
    private Transform rightUpper;
    [SerializeField]
    private Transform leftBottom;
    [SerializeField]
    private Transform rightBottom;
    private static BoardRangeManager manager;

    public static BoardRangeManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Board").GetComponentInChildren<BoardRangeManager>();
        }
        return manager;
    }


    /// <summary>
    /// 配置範囲に入っているかどうかを判別する
    /// ワールドの座標を引数にとる
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public bool IsInRange(Vector3 pos)
    {
        // Bounds are inclusive: x must lie between the left-upper and right-upper markers, and y
        // between the left-bottom and left-upper markers, so a point exactly on an edge counts as
        // inside.
        if (pos.x < leftUpper.position.x || rightUpper.position.x < pos.x)
        {
            return false;
        }

        if (pos.y < leftBottom.position.y || leftUpper.position.y < pos.y)
        {
            return false;
        }
        return true;
    }
}
