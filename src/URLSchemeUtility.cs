using System;
using System.Linq;

/// <summary>
/// The link the app was opened with (an invite link such as scheme://invite?id=XXXX) and the id it
/// carries.
/// </summary>
public static class URLSchemeUtility
{
    private const string IdParameter = "id";

    /// <summary>The launch link: the first start argument that is a URL; empty when there is none.</summary>
    public static string getURLScheme()
    {
        string url = Environment.GetCommandLineArgs().Skip(1).FirstOrDefault(arg => arg.Contains("://"));
        return url ?? string.Empty;
    }

    public static string GetID(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return string.Empty;
        }
        int query = url.IndexOf('?');
        if (query < 0)
        {
            return string.Empty;
        }
        foreach (string pair in url.Substring(query + 1).Split('&'))
        {
            string[] parts = pair.Split(new[] { '=' }, 2);
            if (parts.Length == 2 && parts[0] == IdParameter)
            {
                return Uri.UnescapeDataString(parts[1]);
            }
        }
        return string.Empty;
    }
}
