// The parts of the scene for sign-in, profile, settings, sound and sharing that the scene load cannot
// fill by itself: the music lists the sound manager indexes; the header's profile card and settings
// button; the name field's end-of-edit event; the result screen's share bar. Called from
// SceneBuilder's Setups table.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using static SceneBuilder;
using UnityEngine.UI;

public static class SignInScene
{
    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    private static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    public static void SetUpSoundManager(ZenneNixSoundManager manager)
    {
        manager.m_TopMusicList = new List<AudioClip> { Clip("TopMusic1"), Clip("TopMusic2") };
        manager.m_BattleMusicList = new List<AudioClip> { Clip("BattleMusic1"), Clip("BattleMusic2") };
    }

    // Done after the scene load, so that the buttons made here are not handed to other scripts'
    // empty button fields. The header carries the profile card and the settings button. The name
    // field saves the name when its editing ends. The result screen carries the share bar, which
    // the back key closes too.
    public static void SetUpAfterLoad()
    {
        HeaderPanel header = SceneBuilder.Canvas.GetComponentInChildren<HeaderPanel>(true);
        ProfilePanel profilePanel = SceneBuilder.Canvas.GetComponentInChildren<ProfilePanel>(true);
        SettingPanel settingPanel = SceneBuilder.Canvas.GetComponentInChildren<SettingPanel>(true);
        profilePanel.transform.SetParent(header.transform, false);
        Button settingButton = Child(header.transform, "SettingButton").AddComponent<Button>();
        settingButton.onClick.AddListener(header.SettingButtonClicked);
        ((InputField)Get(settingPanel, "profileInputField")).onEndEdit.AddListener(text => settingPanel.ProfileNameChanged());

        ResultPanel resultPanel = SceneBuilder.Canvas.GetComponentInChildren<ResultPanel>(true);
        GameObject subResultPanel = Child(resultPanel.transform, "SubResultPanel");
        subResultPanel.SetActive(false);
        SubResultPanel shareBar = subResultPanel.AddComponent<SubResultPanel>();
        foreach (string button in new[] { "facebookButton", "twitterButton", "lineButton", "shareButton" })
        {
            Set(shareBar, button, Child(subResultPanel.transform, button).AddComponent<Button>());
        }
        Set(resultPanel, "subResultPanel", subResultPanel);
        Set(SceneBuilder.Manager.GetComponentInChildren<AndroidSegueManager>(true), "subResultPanel", subResultPanel);
    }

    // press Name: what tapping the active button of that name does (a button the scene binds
    // without a script method, such as the header's settings button).
    public static string Press(string[] args)
    {
        if (args.Length < 1)
        {
            return "usage: press ButtonName";
        }
        foreach (Button button in SceneBuilder.Canvas.GetComponentsInChildren<Button>())
        {
            if (button.gameObject.name == args[0])
            {
                PlayerLoop.RunScript(() => button.onClick.Invoke());
                return "";
            }
        }
        return "no active button " + args[0];
    }
}
