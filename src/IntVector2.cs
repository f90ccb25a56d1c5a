/// <summary>
/// int型で2次元空間のベクトルを表すクラス
/// </summary>
public class IntVector2
{
	/// <summary>
	/// Plain mutable value holder; two instances with equal x and y are not equal by reference.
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
}
