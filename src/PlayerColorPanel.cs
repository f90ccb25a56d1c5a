using UnityEngine;

/// <summary>
/// The colour mark of a player's boxes. isChangingColor is true while the mark is being recoloured,
/// and the boxes wait for it.
/// </summary>
public class PlayerColorPanel : MonoBehaviour
{
    public bool isChangingColor { get; private set; }
}
