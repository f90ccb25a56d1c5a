using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rarity stars of a card: the first n star objects are shown, the rest hidden.
/// </summary>
public class StarPanel : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> stars = new List<GameObject>();

    public const float StarIntervalTime = 0.15f;

    public void ShowStar(int number)
    {
        StopAllCoroutines();
        for (int i = 0; i < stars.Count; i++)
        {
            stars[i].transform.localScale = Vector3.one;
            stars[i].SetActive(i < number);
        }
    }

    /// <summary>
    /// The stars pop in one after another, as a chest opening shows them.
    /// </summary>
    public void ShowStartAnimation(int number)
    {
        ShowStar(0);
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ShowStartAnimationImpl(number));
        }
        else
        {
            ShowStar(number);
        }
    }

    private IEnumerator ShowStartAnimationImpl(int number)
    {
        for (int i = 0; i < stars.Count && i < number; i++)
        {
            yield return new WaitForSeconds(StarIntervalTime);
            stars[i].transform.localScale = Vector3.zero;
            stars[i].SetActive(true);
            iTween.ScaleTo(stars[i], iTween.Hash("x", 1f, "y", 1f, "time", StarIntervalTime, "easeType", "easeOutBack"));
        }
    }
}
