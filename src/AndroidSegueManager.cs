/*
 * Turns each press of the Android back key into one action that depends on what is on screen.
 * Update polls Escape every frame, and on a press AndroidBackButtonProccess walks a fixed priority
 * list. The list covers blocking panels, the tutorial rule, open popups and then the ModeManager
 * mode, and the first check that matches acts and returns. Each panel is an inspector reference,
 * and only its activeSelf state is read. Popups are checked before modes, so an overlay closes
 * before the screen beneath it reacts, and when nothing matches the exit confirmation is shown.
 */
using UnityEngine;

public class AndroidSegueManager : MonoBehaviour 
{
    private static AndroidSegueManager manager;
    /// <summary>
    /// Looks the component up among the children of the object tagged "Manager" and caches it in
    /// the static field; while nothing is found, null is returned and the search repeats on the
    /// next call.
    /// </summary>
    public static AndroidSegueManager Instance()
    {
        if (manager == null)
        {
            manager = GameObject.FindGameObjectWithTag("Manager").GetComponentInChildren<AndroidSegueManager>();
        }
        return manager;
    }

    [SerializeField] private TimeTreasurePopupPanel timeTreasurePopupPanel;
    [SerializeField] private MyPagePanel myPagePanel;
    [SerializeField] private ItemPanel itemPanel;
    [SerializeField] private SettingPanel settingPanel;
    [SerializeField] private ItemPanel friendItemPanel;
    [SerializeField] private GamePanel gamePanel;
    [SerializeField] private UnityEngine.UI.Button giveupButton;
    [SerializeField] private BlockDescriptionPanel blockDescriptionPanel;
    [SerializeField] private SkillDescriptionPanel skillDescriptionPanel;
    [SerializeField] private ConfirmTreasurePanel confirmTreasurePanel;
    [SerializeField] private SkillTreasurePanel skillTreasurePanel;
    [SerializeField] private BlockTreasurePanel blockTreasurePanel;
    [SerializeField] private SkillPurchasePanel skillPurchasePanel;
    [SerializeField] private BlockPurchasePanel blockPurchasePanel;
    [SerializeField] private FriendInvitationPanel friendInvitationPanel;
    [SerializeField] private CoinPurchasePopup coinPurchasePopupPanel;
    [SerializeField] private PurhcaseAlertPanel purchaseAlertPanel;
    [SerializeField] private GuidePanel guidePanel;
    [SerializeField] private ReviewPanel reviewPanel;
    [SerializeField] private MovieAdPanel movieAdPanel;
    [SerializeField] private SocialSharePanel socialSharePanel;
    [SerializeField] private AndroidExitPanel androidExitPanel;
    [SerializeField] private ForceUpdatePanel forceUpdatePanel;
    [SerializeField] private FirebaseErrorPanel firebaseErrorPanel;
    [SerializeField] private ResultPanel resultPanel;
    [SerializeField] private GameObject subResultPanel;
    [SerializeField] private ReplayPanel replayPanel;
    [SerializeField] private CoinPresentPanel coinPresentPanel;
    [SerializeField] private Login3Panel login3Panel;

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding back triggers a
        // single action.
        AndroidBackButtonCheck();
    }

    void AndroidBackButtonCheck()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            AndroidBackButtonProccess();
        }
    }

    void AndroidBackButtonProccess()
    {
        // The click sound plays before any check, so it is heard even when an open Firebase error
        // or force-update panel swallows the press with no other effect; nothing behind those two
        // panels can be opened or closed by back.
        ZenneNixSoundManager.Instance().PlaySoundClick();

        //Firebaseエラー
        if(firebaseErrorPanel.gameObject.activeSelf) return;

        //フォースアップデート
        if(forceUpdatePanel.gameObject.activeSelf) return;

        //チュートリアルのコイングレプレゼント
        if(coinPresentPanel.gameObject.activeSelf)
        {
            // An open coin present panel treats back as pressing its get button.
            coinPresentPanel.GetButtonClicked();
            return;
        }

        //各自のパネルの戻り処理
        //チュートリアル中なら
        if(!TutorialManager.Instance().IsTutorialFinish())
        {
            //ガイドとタイムプレゼントとログインポップアップ以外で終了確認を出さない
            if(
                !guidePanel.gameObject.activeSelf &&
                !blockTreasurePanel.gameObject.activeSelf &&
                !skillTreasurePanel.gameObject.activeSelf &&
                !login3Panel.gameObject.activeSelf &&
                ModeManager.Instance().GetMode() != ModeManager.Mode.Result
            )
            {
                //ゲーム中終了処理無効
                if(ModeManager.Instance().GetMode() == ModeManager.Mode.Game
                    || ModeManager.Instance().GetMode() == ModeManager.Mode.Connect)
                {
                    // During the tutorial, unless the guide, a treasure panel or the login popup
                    // is open or the mode is Result, the press never reaches the checks below.
                    // Game and Connect ignore it, and any other mode toggles the exit
                    // confirmation, even if some other popup is showing.
                    return;
                }

                //終了確認パネル
                if(androidExitPanel.gameObject.activeSelf)
                {
                    // A second press while the confirmation is open cancels it, so back alternates
                    // between showing and dismissing it.
                    androidExitPanel.CancelButtonClicked();
                    return;
                }

                androidExitPanel.Show();
                return;
            }
        }

        //ログインポップアップ
        if(login3Panel.gameObject.activeSelf)
        {
            // The login popup is confirmed only while its OK button is clickable; otherwise the
            // press is consumed with no effect.
            if(login3Panel.IsOKButtonClickable())
            {
                login3Panel.OKButtonClicked();
            }

            return;
        }

        //シェアポップアップ
        if(socialSharePanel.gameObject.activeSelf)
        {
            socialSharePanel.Hide();
            return;
        }

        //広告ポップアップ
        if(movieAdPanel.gameObject.activeSelf)
        {
            movieAdPanel.Hide();
            return;
        }

        if(reviewPanel.gameObject.activeSelf)
        {
            reviewPanel.Hide();
            return;
        }

        if(guidePanel.gameObject.activeSelf)
        {
            guidePanel.Hide();
            return;
        }

        if(purchaseAlertPanel.gameObject.activeSelf)
        {
            // Same rule as the login popup: OK is pressed only when the alert allows it, and the
            // press is consumed either way.
            if(purchaseAlertPanel.IsPossibleOK())
            {
                purchaseAlertPanel.OKButtonClicked();
            }
            return;
        }

        if(coinPurchasePopupPanel.gameObject.activeSelf)
        {
            coinPurchasePopupPanel.Hide();
            return;
        }

        if(friendInvitationPanel.gameObject.activeSelf)
        {
            friendInvitationPanel.Hide();
            return;
        }

        if(blockTreasurePanel.gameObject.activeSelf)
        {
            blockTreasurePanel.Hide();
            return;
        }

        if(skillTreasurePanel.gameObject.activeSelf)
        {
            skillTreasurePanel.Hide();
            return;
        }
        
        if(skillPurchasePanel.gameObject.activeSelf)
        {
            skillPurchasePanel.Hide();
            return;
        }

        if(blockPurchasePanel.gameObject.activeSelf)
        {
            blockPurchasePanel.Hide();
            return;
        }

        if(confirmTreasurePanel.gameObject.activeSelf)
        {
            confirmTreasurePanel.Cancel();
            return;
        }

        if(skillDescriptionPanel.gameObject.activeSelf)
        {
            skillDescriptionPanel.Hide();
            return;
        }

        if(blockDescriptionPanel.gameObject.activeSelf)
        {
            blockDescriptionPanel.Hide();
            return;
        }

        // Checked after the other popups, so a popup opened over the exit confirmation closes
        // first.
        if(androidExitPanel.gameObject.activeSelf)
        {
            androidExitPanel.CancelButtonClicked();
            return;
        }

        //ゲームモード
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Game)
        {
            //buttonのinteractableで判断
            if(gamePanel.gameObject.activeSelf && giveupButton.interactable)
            {
                // Back can give up only when the on-screen give-up button could, judged by its
                // interactable flag; any other press in Game mode does nothing.
                gamePanel.GiveUp(false);
            }
            return;
        }

        //リザルトパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Result)
        {
            if(subResultPanel.activeSelf)
            {
                // Back acts as the close button only once the sub result panel is showing; before
                // that it is swallowed.
                resultPanel.CloseButtonClicked();
            }
            return;
        }

        //リプレイパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Replay)
        {
            if(replayPanel.gameObject.activeSelf)
            {
                replayPanel.HomeButtonClicked();
            }
            return;
        }

        //対戦中
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Connect)
        {
            return;
        }

        //TOP画面
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.TopBattle)
        {

            // One top-screen sub panel is hidden per press, in this order. If none is open, the
            // mode is still TopBattle, so the Friend, Deck, Mission and Shop checks fail and the
            // press falls through to the exit confirmation.
            if(timeTreasurePopupPanel.gameObject.activeSelf)
            {
                timeTreasurePopupPanel.Hide();
                return;
            }

            if(myPagePanel.gameObject.activeSelf)
            {
                myPagePanel.Hide();
                return;
            }
            
            if(itemPanel.gameObject.activeSelf)
            {
                itemPanel.Hide();
                return;
            }

            if(settingPanel.gameObject.activeSelf)
            {
                settingPanel.Hide();
                return;
            }
        }

        //フレンドパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Friend)
        {
            if(friendItemPanel.gameObject.activeSelf)
            {
                // The friend item panel closes first; a second press returns to TopBattle.
                friendItemPanel.Hide();
                return;
            }
            //プレイモードに移動
            ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
            return;
        }

        //デッキパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Deck)
        {
            //プレイモードに移動
            ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
            return;
        }

        //ミッションパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Mission)
        {
            //プレイモードに移動
            ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
            return;
        }

        //ショップパネル
        if(ModeManager.Instance().GetMode() == ModeManager.Mode.Shop)
        {
            //プレイモードに移動
            ModeManager.Instance().SetMode(ModeManager.Mode.TopBattle);
            return;
        }

        //終了確認
        androidExitPanel.Show();
        // Reached only when no earlier check matched, including any mode not listed above.
        return;
    }
}
