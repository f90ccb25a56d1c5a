// Stand-in for the UniClipboard plugin (global namespace): the device clipboard is a string kept in memory.
public static class UniClipboard
{
    private static string text = "";

    public static void SetText(string str)
    {
        text = str ?? "";
    }

    public static string GetText()
    {
        return text;
    }
}
