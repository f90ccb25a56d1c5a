using UnityEngine;

/// <summary>
/// Moves pieces (a CPU's or a replayed block, a skill icon) onto a board cell over a given time,
/// then calls the named method on the given object. A multi move sends several icons that all
/// arrive together at the end of the batch.
/// </summary>
public class BlockAutoMoveManager : MonoBehaviour
{
    private static BlockAutoMoveManager manager;

    private float multiEndTime;

    public static BlockAutoMoveManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BlockAutoMoveManager>();
        }
        return manager;
    }

    public void StartMove(GameObject target, Cell cell, float time)
    {
        iTween.MoveTo(target, iTween.Hash("position", cell.transform.position, "time", time, "easeType", iTween.EaseType.easeInOutQuad));
    }

    public void StartMove(Transform target, Cell cell, float time, string onComplete, GameObject onCompleteTarget)
    {
        iTween.MoveTo(target.gameObject, iTween.Hash(
            "position", cell.transform.position,
            "time", time,
            "easeType", iTween.EaseType.easeInOutQuad,
            "oncomplete", onComplete,
            "oncompletetarget", onCompleteTarget));
    }

    public void StartMoveMulti(float time)
    {
        multiEndTime = Time.time + time;
    }

    public void AddMoveMulti(Transform target, Cell cell, float time, string onComplete, GameObject onCompleteTarget)
    {
        float left = Mathf.Max(0f, multiEndTime - Time.time);
        StartMove(target, cell, Mathf.Min(time, left), onComplete, onCompleteTarget);
    }
}
