// The parts of the navigation and tutorial screens that the scene load cannot fill by itself: the
// footer's five buttons, the give-up button that the game screen and the back key share, and the
// history list's row template.
// Called from SceneBuilder's Setups table.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneBuilder;
using UnityEngine.UI;

public static class NavigationScene
{
    private static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.AddComponent<Image>();
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    // Deck, Mission, Battle, Friend, Shop, in the order FooterPanel.SetMode indexes them.
    public static void SetUpFooterPanel(FooterPanel footer)
    {
        List<Button> buttons = new List<Button>();
        foreach (string name in new[] { "DeckButton", "MissionButton", "BattleButton", "FriendButton", "ShopButton" })
        {
            buttons.Add(Child<Button>(footer.transform, name));
        }
        Set(footer, "buttons", buttons);
    }

    // The back key reads the same give-up button the game screen enables.
    public static void SetUpGamePanel(GamePanel gamePanel)
    {
        Button giveUp = Child<Button>(gamePanel.transform, "GiveUpButton");
        Set(gamePanel, "giveUpButton", giveUp);
        AndroidSegueManager segue = SceneBuilder.Manager.GetComponentInChildren<AndroidSegueManager>(true);
        if (segue != null)
        {
            Set(segue, "giveupButton", giveUp);
        }
    }

    // The history list copies a hidden row template, one row per saved match.
    public static void SetUpMyPagePanel(MyPagePanel myPage)
    {
        GameObject row = new GameObject("RecordCellTemplate");
        row.transform.SetParent(myPage.transform, false);
        Set(myPage, "recordCellTemplate", row.AddComponent<RecordCell>());
        row.SetActive(false);
    }

    // The tutorial arrows copy a dotted-arrow template whose pieces lie a step apart, as the art does.
    public static void SetUpTutorialArrow(Component owner)
    {
        GameObject template = new GameObject("ArrowTemplate");
        template.transform.SetParent(owner.transform, false);
        template.SetActive(false);
        Arrow arrow = template.AddComponent<Arrow>();
        string[] pieces = { "baseArrow", "rect1", "rect2" };
        for (int i = 0; i < pieces.Length; i++)
        {
            GameObject piece = new GameObject(pieces[i]);
            piece.transform.SetParent(template.transform, false);
            piece.transform.localPosition = new Vector3(0f, 20f * i, 0f);
            Set(arrow, pieces[i], (RectTransform)piece.transform);
        }
        Set(owner, "arrowTemplate", arrow);
    }
}
