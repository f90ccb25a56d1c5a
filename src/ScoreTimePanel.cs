using UnityEngine;

/// <summary>
/// The panel behind a player's score and clock; it swells briefly when the score rises.
/// </summary>
public class ScoreTimePanel : MonoBehaviour
{
    public const float AnimationTime = 0.25f;
    public const float AnimationScale = 1.15f;

    public void StartAnimation()
    {
        transform.localScale = Vector3.one * AnimationScale;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", AnimationTime, "easeType", "easeOutExpo"));
    }
}
