/// <summary>
/// int型で2次元空間のベクトルを表すクラス
/// </summary>
public class IntVector2
{
	/// <summary>
	/// Plain mutable value holder. == and != compare coordinates, not identity.
	/// </summary>
	public int x;
	public int y;

	public IntVector2()
	{
		x = 0;
		y = 0;
	}

	public IntVector2(int a, int b)
	{
		x = a;
		y = b;
	}

	public override string ToString()
	{
		return "(" + x + "," + y + ")";
	}

    /// <summary>
    /// Two nulls are equal and exactly one null is unequal. Otherwise coordinates are compared, so
    /// two separate (2,3) objects are equal. Equals and GetHashCode keep reference behaviour, so
    /// Contains and dictionary keys still match by identity.
    /// </summary>
    public static bool operator ==(IntVector2 a, IntVector2 b)
    {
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


        return (a.x == b.x) && (a.y == b.y);
    }

    /// <summary>
    /// The exact negation of == over the same three null cases and the coordinate comparison.
    /// </summary>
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
