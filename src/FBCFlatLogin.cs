/*
 * Declares an extern login function bound to natively linked code through "__Internal".
 */
using System.Runtime.InteropServices;

public class FBCFlatLogin
{

	[DllImport ("__Internal")]
	private static extern void systemAccountLogin();

	public static void ReadyLogin ()
    {
    }

}
