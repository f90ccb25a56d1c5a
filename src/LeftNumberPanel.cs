using UnityEngine;

/// <summary>
/// The badge with the number of uses left on a skill box; it swells when the number changes,
/// larger when the number went up than when it went down.
/// </summary>
public class LeftNumberPanel : MonoBehaviour
{
    public const float AnimationTime = 0.3f;

    public void Animation(bool isIncrease)
    {
        float scale = isIncrease ? 1.5f : 1.25f;
        transform.localScale = Vector3.one * scale;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", AnimationTime, "easeType", "easeOutBack"));
    }
}
