// The parts of the scene for sign-in, profile and sound that the scene load cannot fill by itself:
// the music lists the sound manager indexes. Called from SceneBuilder's Setups table.
using System.Collections.Generic;
using UnityEngine;

public static class SignInScene
{
    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static void SetUpSoundManager(ZenneNixSoundManager manager)
    {
        manager.m_TopMusicList = new List<AudioClip> { Clip("TopMusic1"), Clip("TopMusic2") };
        manager.m_BattleMusicList = new List<AudioClip> { Clip("BattleMusic1"), Clip("BattleMusic2") };
    }
}
