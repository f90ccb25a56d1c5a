/*
 * Tracks what currently blocks touch input, plus the crown objects, crown coroutines and four
 * indexed treasure animation slots that may need to be cut short. Touch is allowed only while no
 * GameObject is registered as locking, so each object that locks input must unlock itself with the
 * same GameObject. Coroutines are stored together with the MonoBehaviour that started them, so
 * that Clear can stop each one on its owner and then run the pending completion actions. The
 * single instance is looked up lazily under the object tagged "Manager" and cached in a static
 * field.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchableManager : MonoBehaviour
{
	private static TouchableManager manager;

    private System.Action crownCompleteAction;
    private bool isTouchable = true;

    /// <summary>
    /// GameObjects currently holding touch input locked; SetTouchable keeps each one in the list at
    /// most once.
    /// </summary>
    private List<GameObject> lockingObjects = new List<GameObject>();
    private List<GameObject> crownObjects = new List<GameObject>();
    private List<CoroutineSet> crownCoroutines = new List<CoroutineSet>();

    /// <summary>
    /// Four slots, indexed 0 to 3, paired by index with treasureAnimationCoroutines; an index
    /// outside that range throws from the List indexer.
    /// </summary>
    private List<System.Action> treasureAnimationCompleteActions = new List<System.Action>() { null, null, null, null };

    private List<CoroutineSet> treasureAnimationCoroutines = new List<CoroutineSet>() { null, null, null, null };

    public static TouchableManager Instance()
	{
		if (manager == null) {
			// Searches the first object tagged "Manager" and its children; the result is cached,
			// so later calls skip the search.
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<TouchableManager>();
		}
		return manager;
	}

    /// <summary>
    /// Stops every tracked crown and treasure coroutine and destroys the crown objects, then runs
    /// each completion action once and drops it so a later Clear cannot run it again.
    /// </summary>
    public void Clear()
    {
        // 掘り起こしを止める
        foreach (GameObject go in crownObjects)
        {
            Destroy(go);
        }

        foreach (CoroutineSet crownCoroutine in crownCoroutines) {
            // StopCoroutine has to be called on the MonoBehaviour that started the coroutine,
            // which is why each CoroutineSet keeps _mono.
            crownCoroutine._mono.StopCoroutine(crownCoroutine._coroutine);
        }

        crownObjects.Clear();
        crownCoroutines.Clear();

        if (crownCompleteAction != null)
        {
            // The lists are already empty at this point, so crown objects or coroutines registered
            // from inside this action are not wiped by this Clear.
            crownCompleteAction();
            crownCompleteAction = null;
        }

        //treasure
        for (int i = 0; i < treasureAnimationCoroutines.Count; i++)
        {
            CoroutineSet animationCoroutine = treasureAnimationCoroutines[i];
            if (animationCoroutine != null)
            {
                animationCoroutine._mono.StopCoroutine(animationCoroutine._coroutine);
                treasureAnimationCoroutines[i] = null;
            }
        }

        // Every stored treasure completion action is invoked once, in slot order, and dropped.
        for (int i = 0; i < treasureAnimationCompleteActions.Count; i++)
        {
            System.Action completeAction = treasureAnimationCompleteActions[i];
            if (completeAction != null)
            {
                completeAction();
                treasureAnimationCompleteActions[i] = null;
            }
        }
    }

    /// <summary>
    /// Replaces whatever action was in the slot; index must be 0 to 3.
    /// </summary>
    public void SetTreasureAnimationCompleteAction(System.Action action, int index)
    {
        treasureAnimationCompleteActions[index] = action;
    }

    public void ClearTreasureAnimationCompleteAction(int index)
    {
        treasureAnimationCompleteActions[index] = null;
    }

    public void SetCrownCompleteAction(System.Action action)
    {
        crownCompleteAction = action;
    }

    /// <summary>
    /// Drops the callback and forgets the tracked crown objects and coroutines without destroying
    /// or stopping them, unlike Clear.
    /// </summary>
    public void ClearCrownCompleteAction()
    {
        crownCompleteAction = null;

        crownObjects.Clear();
        crownCoroutines.Clear();
    }

    public bool IsTouchable()
    {
        // Touch is allowed exactly when no locking object remains; for example, two lockers need
        // two unlocks.
        if (lockingObjects.Count > 0)
        {
            return false;
        }
        else {
            return true;
        }
    }

    public void SetTouchable(bool isTouchable, GameObject go)
    {
        if (isTouchable)
        {
            // Removing an object that was never added has no effect.
            lockingObjects.Remove(go);
        }
        else {
            if (!lockingObjects.Contains(go))
            {
                lockingObjects.Add(go);
            }
        }
    }

    public void AddCrownObjects(GameObject go)
    {
        crownObjects.Add(go);
    }

    public void DeleteCrownObjects(GameObject go)
    {
        crownObjects.Remove(go);
    }

    public void AddTreasureCoroutine(MonoBehaviour mono ,Coroutine co ,int index)
    {
        treasureAnimationCoroutines[index] = new CoroutineSet(co, mono);
    }

    /// <summary>
    /// Only empties the slot; the coroutine itself is not stopped.
    /// </summary>
    public void ClearTreasureCoroutine(int index) {
        treasureAnimationCoroutines[index] = null;
    }

    public void AddCoroutine(MonoBehaviour mono, Coroutine co) {
        crownCoroutines.Add(new CoroutineSet(co, mono));
    }

    /// <summary>
    /// Matches by Coroutine reference and removes only the first matching entry; nothing happens if
    /// there is no match.
    /// </summary>
    public void DeleteCoroutine(Coroutine co)
    {
        for (int i = 0; i < crownCoroutines.Count; i++)
        {
            if (crownCoroutines[i]._coroutine == co)
            {
                crownCoroutines.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Pairs a Coroutine handle with the MonoBehaviour that owns it.
    /// </summary>
    public class CoroutineSet
    {
        public Coroutine _coroutine;
        public MonoBehaviour _mono;

        public CoroutineSet(Coroutine coroutine, MonoBehaviour mono)
        {
            this._coroutine = coroutine;
            this._mono = mono;
        }
    }
}
