using UnityEngine;

/// <summary>
/// Fits the board to the screen at the start of a match: on screens narrower than the design
/// aspect the board is scaled down so all 16 columns stay visible.
/// </summary>
public class BoardAdjuster : MonoBehaviour
{
    /// <summary>
    /// Width / height of the screen the board was laid out for.
    /// </summary>
    public const float ReferenceAspect = 9f / 16f;

    [SerializeField]
    private Transform board;

    public void Init()
    {
        float aspect = (float)Screen.width / Screen.height;
        float scale = aspect < ReferenceAspect ? aspect / ReferenceAspect : 1f;
        board.localScale = Vector3.one * scale;
    }
}
