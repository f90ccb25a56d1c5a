using System;
using UnityEngine;

/// <summary>
/// Opens the mail app with a new message to support.
/// </summary>
public static class OpenMailer
{
    private const string Address = "support@company.example";

    private const string Subject = "Contact";

    public static void OpenMail()
    {
        Application.OpenURL("mailto:" + Address + "?subject=" + Uri.EscapeDataString(Subject));
    }
}
