using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// Mutable reference type. == and != compare coordinates, not identity.
/// </summary>
public class IntVector2
{
    public int x;
    public int y;

    public IntVector2(int xPos, int yPos)
    {
        x = xPos;
        y = yPos;
    }

    public static bool operator ==(IntVector2 a, IntVector2 b)
    {
        // Null checks use ReferenceEquals, because a == null check here would recurse into this
        // operator.
        if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
        {
            return true;
        }

        if (!System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
        {
            return false;
        }

        if (System.Object.ReferenceEquals(a, null) && !System.Object.ReferenceEquals(b, null))
        {
            return false;
        }


        // Both are non-null here, so values are compared.
        return (a.x == b.x) && (a.y == b.y);
    }

    public static bool operator !=(IntVector2 a, IntVector2 b)
    {
        if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
        {
            return false;
        }

        if (!System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
        {
            return true;
        }

        if (System.Object.ReferenceEquals(a, null) && !System.Object.ReferenceEquals(b, null))
        {
            return true;
        }

        if (a.x == b.x && a.y == b.y)
        {
            return false;
        }

        return true;
    }
}
