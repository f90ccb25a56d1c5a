/*
 * Collects GameObjects to be destroyed together: each is registered once, taken out when it was
 * already destroyed elsewhere, and DestroyAndClear destroys every remaining one and empties the
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleDestroyObjectManager : MonoBehaviour {
    //シングルトン
    private static BattleDestroyObjectManager manager;

    //破棄されるオブジェクト
    private List<GameObject> destroyObjects = new List<GameObject>();

    public static BattleDestroyObjectManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<BattleDestroyObjectManager>();
        }
        return manager;
    }

    public void AddDestroyObject(GameObject go)
    {
        if(destroyObjects.Contains(go))
        {
            return;
        }

        destroyObjects.Add(go);
    }

    public void AlreadyDestroyed(GameObject go)
    {
        // Call when other code destroys a registered object, so DestroyAndClear skips it; removing
        // an unlisted object does nothing.
        destroyObjects.Remove(go);
    }

    public void DestroyAndClear()
    {
        foreach(GameObject go in destroyObjects)
        {
            Destroy(go);
        }

        destroyObjects.Clear();
    }
}
