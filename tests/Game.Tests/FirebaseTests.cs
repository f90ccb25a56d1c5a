/*
 * Drives the game as a player would, through command strings given to Run and calls queued with
 * OnLoop. It then checks the outcome in two places: the game's own state, and the server's JSON
 * file, which Server() rereads in full each time. Every wait has a bound, mostly 5 s, so a
 * callback that never arrives fails a WaitUntil. Conditions change between steps through
 * environment variables and a static setting: GAME_DATA_DIR for a second device, FIREBASE_DB for
 * an unreachable server, and the dependency status for a failed start. Restart rebuilds the scene
 * so that saved values are read back as on a new launch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Sign-in, friends, ranking, pictures and the server data behind them, through the game's Firebase code
// over the stand-ins; a second player is a second GAME_DATA_DIR sharing the same FIREBASE_DB.
public class FirebaseTests : GameTest
{
    /// <summary>
    /// Read from the environment on every use, so once a test points FIREBASE_DB elsewhere,
    /// Server() reads that file instead.
    /// </summary>
    private static string ServerPath
    {
        get { return Environment.GetEnvironmentVariable("FIREBASE_DB"); }
    }

    /// <summary>
    /// Parses the whole file on each call, so a WaitUntil that polls it sees every write as soon as
    /// the file changes.
    /// </summary>
    private JObject Server()
    {
        return JObject.Parse(File.ReadAllText(ServerPath));
    }

    /// <summary>
    /// Only the local data folder moves; FIREBASE_DB is left alone, so both devices read and write
    /// one server file.
    /// </summary>
    private void SwitchToOtherDevice()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(FirebaseDir, "other-device"));
    }

    /// <summary>
    /// The order matters: the loop is cleared first, then the scene is built anew, then one Step
    /// gives the new scene a frame before the test goes on.
    /// </summary>
    private void Restart()
    {
        PlayerLoop.Reset();
        SceneBuilder.Build();
        PlayerLoop.Step();
    }

    /// <summary>
    /// Uses the same three commands as the first test, then waits up to 5 s for the sign-in and
    /// returns the new user id.
    /// </summary>
    private string SignInAsGuest(string name)
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel " + name);
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5f));
        return FirebaseLogin.CurrentUserId();
    }

    /// <summary>
    /// Waits until the top panel is showing and the player is signed in, so the login screens are
    /// finished before the id is read.
    /// </summary>
    private string SignInWithFacebook()
    {
        Run("tap Login2Panel.StartFacebookButtonClicked");
        Assert.True(WaitUntil(() => Find<TopPanel>().gameObject.activeSelf && FirebaseLogin.IsLogined(), 5f));
        return FirebaseLogin.CurrentUserId();
    }

    [Fact]
    public void GuestSignInWritesTheNameAndRatingAnotherPlayerReads()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5f));
        string userId = FirebaseLogin.CurrentUserId();
        Assert.True(FirebaseLogin.IsAnonymouslyUser());
        // The rating is read before switching devices; the other device must get this same value
        // back from the server.
        int rating = RatingManager.Instance().GetRating();

        SwitchToOtherDevice();
        string name = null;
        int rate = -1;
        // name starts as null, so WaitUntil can tell when the success callback has run. The
        // failure callback does nothing, so a failure only shows as the 5 s timeout.
        OnLoop(() => FirebaseFriend.GetFriendInfo(userId, (n, fbId, r) => { name = n; rate = r; }, () => { }));
        Assert.True(WaitUntil(() => name != null, 5f));
        Assert.Equal("Alice", name);
        Assert.Equal(rating, rate);
    }

    [Fact]
    public void GuestSignInThatFailsKeepsTheNamePanelOpenToTryAgain()
    {
        // The server cannot be reached: its folder's name is taken by a file.
        File.WriteAllText(Path.Combine(FirebaseDir, "offline"), "");
        Environment.SetEnvironmentVariable("FIREBASE_DB", Path.Combine(FirebaseDir, "offline", "firebase.json"));
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        // A fixed wait here, since the assertion is that nothing happens: after 0.5 s the player
        // is still signed out and the name panel is still open.
        Wait(0.5f);
        Assert.False(FirebaseLogin.IsLogined());
        Assert.True(Find<Login3Panel>().gameObject.activeSelf);

        Environment.SetEnvironmentVariable("FIREBASE_DB", Path.Combine(FirebaseDir, "firebase.json"));
        // The name is not typed again, so the name the server stores can only come from the first
        // attempt.
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined() && !Find<Login3Panel>().gameObject.activeSelf, 5f));
        Assert.Equal("Alice", (string)Server()["users"][FirebaseLogin.CurrentUserId()]["name"]);
    }

    [Fact]
    public void FacebookSignInTiesTheFacebookIdToTheUserAndShowsTheTopScreen()
    {
        string userId = SignInWithFacebook();

        Assert.False(FirebaseLogin.IsAnonymouslyUser());
        Assert.False(Find<Login2Panel>().gameObject.activeSelf);
        // The tie is written both ways: users/<id>/facebook holds the Facebook id, and
        // facebooks/<that id> points back to the user.
        string facebookId = (string)Server()["users"][userId]["facebook"];
        Assert.False(string.IsNullOrEmpty(facebookId));
        Assert.Equal(userId, (string)Server()["facebooks"][facebookId]);
    }

    [Fact]
    public void GuestWhoLinksFacebookLaterKeepsFriendsAndTheOldProfileDropsOutOfTheRanking()
    {
        Run("tap Login2Panel.StartNormalButtonClicked");
        Run("type Login3Panel Alice");
        Run("tap Login3Panel.OKButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.IsLogined(), 5f));
        string guestId = FirebaseLogin.CurrentUserId();
        // Gives the guest a friend before linking, so the test can check that the friendship moves
        // to the new user.
        OnLoop(() => FirebaseIO.SetUserFriend(guestId, "friendX"));

        bool linked = false;
        OnLoop(() => FBSDKLogin.Instance().Login(() => linked = true, failure => { }));
        Assert.True(WaitUntil(() => linked, 5f));
        string facebookUserId = FirebaseLogin.CurrentUserId();
        Assert.NotEqual(guestId, facebookUserId);
        // The move is treated as finished once the fb_transit entry is gone from the server.
        Assert.True(WaitUntil(() => Server()["fb_transit"] == null, 5f));

        JObject users = (JObject)Server()["users"];
        // The "f" entry has to appear on both sides and the guest has to disappear from friendX's
        // list. The guest's rate becomes -1, which the test name ties to leaving the ranking.
        Assert.Equal("f", (string)users[facebookUserId]["friends"]["friendX"]);
        Assert.Equal("f", (string)users["friendX"]["friends"][facebookUserId]);
        Assert.Null(users["friendX"]["friends"][guestId]);
        Assert.Equal(-1, (int)users[guestId]["rate"]);
    }

    [Fact]
    public void GuestWithNoFriendsWhoLinksFacebookInTheSettingsLeavesOneProfileInTheRanking()
    {
        string guestId = SignInAsGuest("Alice");
        Run("press SettingButton");
        Run("tap SettingPanel.FacebookButtonClicked");
        Assert.True(WaitUntil(() => FirebaseLogin.CurrentUserId() != guestId, 5f));
        Assert.True(WaitUntil(() => Server()["fb_transit"] == null, 5f));

        // The same end state as linking through FBSDKLogin directly, reached here through the
        // settings panel with no friends to move.
        Assert.Equal(-1, (int)Server()["users"][guestId]["rate"]);
        Assert.Equal(RatingManager.Instance().GetRating(), (int)Server()["users"][FirebaseLogin.CurrentUserId()]["rate"]);
    }

    [Fact]
    public void RankingListsAtMost25UsersHighestRatingFirst()
    {
        // Players rated above every CPU opponent the server holds.
        for (int i = 1; i <= 30; i++)
        {
            // Copies i, because every lambda would otherwise share the single loop variable.
            // Ratings run from 1000010 for user1 to 1000300 for user30.
            int n = i;
            OnLoop(() => FirebaseIO.SetUserData("user" + n, "P" + n, 1000000 + n * 10));
        }
        bool signedIn = false;
        // Signs in with no name panel, before the ranking is read.
        OnLoop(() => FirebaseLogin.AnonymouslyLogin(ok => signedIn = ok));
        Assert.True(WaitUntil(() => signedIn, 5f));

        List<string> ranking = null;
        OnLoop(() => FirebaseRanking.GetRankingIds(ids => ranking = ids, () => { }));
        Assert.True(WaitUntil(() => ranking != null, 5f));
        Assert.Equal(25, ranking.Count);
        // The top 25 of the 30 are user30 down to user6 (30 - 24), so user1 to user5 are cut.
        Assert.Equal("user30", ranking[0]);
        Assert.Equal("user6", ranking[24]);
    }

    [Fact]
    public void ProfilePictureIsSavedUploadedAndDownloadedByAnotherPlayer()
    {
        string userId = SignInWithFacebook();
        var picture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
        // A 4x4 RGBA32 texture holds 64 bytes, filled with 0 to 63, so every byte can be compared
        // after the round trip.
        picture.LoadRawTextureData(Enumerable.Range(0, 64).Select(i => (byte)i).ToArray());
        OnLoop(() => UserInfoManager.Instance().SetProfileImage(picture, false));
        OnLoop(() => FirebaseStorageIO.ProfileUpload());
        // A fixed pause, so the upload can finish before the download starts on the other device.
        Wait(0.2f);

        SwitchToOtherDevice();
        Texture2D downloaded = null;
        OnLoop(() => FirebaseStorageIO.ProfileDownload(userId, t => downloaded = t));
        Assert.True(WaitUntil(() => downloaded != null, 5f));
        Assert.Equal(4, downloaded.width);
        Assert.Equal(picture.GetRawTextureData(), downloaded.GetRawTextureData());
    }

    [Fact]
    public void ANewerVersionInTheServerOpensTheForcedUpdatePanelWhichLeadsToTheStore()
    {
        // Replaces the whole server file, so only the version entry is left. The restart makes the
        // version check run as it does at launch.
        File.WriteAllText(ServerPath, "{\"versions\":{\"android\":\"2.1.0\"}}");
        Restart();
        Assert.True(WaitUntil(() => Find<ForceUpdatePanel>().gameObject.activeSelf, 5f));
        Assert.Contains("OpenURL: https://", Run("tap ForceUpdatePanel.UpdateButtonClicked"));
    }

    [Fact]
    public void FirebaseErrorPanelShowsWhenDependenciesAreUnavailable()
    {
        PlayerLoop.Reset();
        // Set before Build, so the failure is already in place when the scene starts.
        Firebase.FirebaseApp.StandInDependencyStatus = Firebase.DependencyStatus.UnavailableOther;
        SceneBuilder.Build();
        PlayerLoop.Step();
        Assert.True(Find<FirebaseErrorPanel>().gameObject.activeSelf);
        Assert.False(Find<Login2Panel>().gameObject.activeSelf);

        // Set back to Available before OK is tapped, so the retry succeeds and the login panel
        // appears.
        Firebase.FirebaseApp.StandInDependencyStatus = Firebase.DependencyStatus.Available;
        Run("tap FirebaseErrorPanel.OKButtonClicked");
        Assert.False(Find<FirebaseErrorPanel>().gameObject.activeSelf);
        Assert.True(Find<Login2Panel>().gameObject.activeSelf);
    }

    [Fact]
    public void AnsweredRequestDoesNotAlsoTimeOut()
    {
        // Counts the calls instead of setting flags, so a second callback of either kind during
        // the 10.5 s wait fails the test.
        int succeeded = 0, failed = 0;
        OnLoop(() => FirebaseIO.SetFbTransit("userA", "fb1", () => succeeded++, () => failed++));
        Wait(10.5f);
        Assert.Equal(1, succeeded);
        Assert.Equal(0, failed);
        Assert.Equal("userA", (string)Server()["fb_transit"]["fb1"]);
    }

    [Fact]
    public void SettingsWriteTheNameToTheServerKeepTheSoundSwitchesAndOpenTheMail()
    {
        // Past the tutorial, so that the saved settings are kept at the next start.
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetBool("TutorialFinishKey", true);
        string userId = SignInAsGuest("Alice");
        Run("press SettingButton");
        // Typing into the open panel sets the name; the test waits until the server holds it, not
        // only the local copy.
        Run("type SettingPanel Bob");
        Assert.True(WaitUntil(() => (string)Server()["users"][userId]["name"] == "Bob", 5f));
        Assert.Equal("Bob", UserInfoManager.Instance().GetUserName());
        Run("tap SettingPanel.SoundOn false");
        Run("tap SettingPanel.EffectOn false");
        Assert.Contains("OpenURL: mailto:", Run("tap SettingPanel.MailButtonClicked"));

        Restart();
        Assert.False(SoundSettingManager.Instance().IsSoundOn());
        Assert.False(SoundSettingManager.Instance().IsEffectOn());
        Run("press SettingButton");
        // Turns only the music back on. After the next restart, music must be on while effects
        // stay off, which shows each switch is saved separately.
        Run("tap SettingPanel.SoundOn true");
        Restart();
        Assert.True(SoundSettingManager.Instance().IsSoundOn());
        Assert.False(SoundSettingManager.Instance().IsEffectOn());
        Assert.Equal("Bob", UserInfoManager.Instance().GetUserName());
    }

    [Fact]
    public void SharingReachesTheShareUrlAndClipboardHostsAndALineSharePaysFiveCoins()
    {
        string userId = SignInAsGuest("Alice");
        // The result screen's buttons, as after a match.
        TakeLog();
        OnLoop(() => Find<ResultPanel>().LineButtonClicked());
        // TakeLog was called just before and its result dropped, so this log should hold only what
        // the result screen's button produced.
        string log = TakeLog();
        Assert.Contains("Analytics event: Share_Line_ResultPanel", log);
        Assert.Contains("OpenURL: line://msg/text/", log);

        int coins = CoinManager.Instance().GetCoin();
        OnLoop(() => Find<SocialSharePanel>().Show());
        string shared = Run("tap SocialSharePanel.LineButtonClicked");
        Assert.Contains("Analytics event: Share_Line_ResultSharePopup_Click", shared);
        Assert.Contains("OpenURL: line://msg/text/", shared);
        // The five coins are checked only after the pause and resume commands, and by then the
        // share popup must be closed too.
        Run("pause");
        Run("resume");
        Assert.Equal(coins + 5, CoinManager.Instance().GetCoin());
        Assert.False(Find<SocialSharePanel>().gameObject.activeSelf);

        OnLoop(() => Find<FriendInvitationPanel>().Show());
        Run("tap FriendInvitationPanel.CopyButtonClicked");
        // Copying puts the player's friend id on the clipboard, and the share button's output has
        // to contain the same id.
        Assert.Equal(UserInfoManager.Instance().GetFriendUserId(), UniClipboard.GetText());
        Assert.Contains(UserInfoManager.Instance().GetFriendUserId(), Run("tap FriendInvitationPanel.LineButtonClicked"));
    }
}
