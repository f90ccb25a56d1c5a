/*
 * Builds a dotted arrow from cloned copies of rect2 and animates it by activating a growing run of
 * segments on a loop. Create puts the three built-in pieces into segments and then inserts each
 * new clone at the front. Animation then tweens a value that SetValue turns into a count of active
 * segments.
 */
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
    [SerializeField]
    private RectTransform baseArrow;
    
    [SerializeField]
    private RectTransform rect1;
    [SerializeField]
    private RectTransform rect2;

    private List<GameObject> segments = new List<GameObject>();

    public float Diff()
    {
        // Twice the distance from baseArrow to rect1; the tutorial arrows pull their target back
        // by this amount.
        return ((rect1.transform.position - baseArrow.transform.position).magnitude) * 2;
    }

    public void Create(float length)
    {
        segments.Clear();
        segments.Insert(0, baseArrow.gameObject);
        segments.Insert(0, rect1.gameObject);
        segments.Insert(0, rect2.gameObject);

        var diff = rect2.transform.position - rect1.transform.position;
        // Steps are the length divided by the rect1-to-rect2 spacing, truncated. The three
        // built-in pieces take three steps, so a length of 100 with a spacing of 10 gives 10 steps
        // and 7 clones.
        var exactStepCount = length / (diff).magnitude;
        var stepCount = (int)exactStepCount;

        for(int i=0; i<stepCount-3; ++i)
        {
            var segment = Instantiate(rect2, rect2.transform.parent);
            // Clone i sits i+1 spacings beyond rect2 and goes to index 0, so the farthest clone
            // ends up first in the list.
            segment.transform.position = rect2.transform.position + ((i + 1) * diff);
            segments.Insert(0, segment.gameObject);
        }

        Animation();
    }

    public void Animation()
    {
        int count = segments.Count;
        float interval = 0.12f;
        float time = interval * (count + 2);
        // For a non-zero count, (1f / count * count) is 1, so addValue is about 3. SetValue shows
        // count*value segments, so the reveal takes the first third of each loop and every segment
        // stays visible for the rest.
        float addValue = (1f / (count) * count) + 2f;
        iTween.ValueTo(this.gameObject, iTween.Hash("from", 0f, "to", addValue, "time", time,
              "onupdate", "SetValue", "loopType", iTween.LoopType.loop));
    }

    private void SetValue(float value)
    {
        // Truncates, so the farthest clone at index 0 appears first and baseArrow appears last.
        var shownCount = (int)(segments.Count * value);
        for (int i=0; i<segments.Count; ++i)
        {
            var segment = segments[i];
            segment.gameObject.SetActive(i < shownCount);
        }
    }
}
