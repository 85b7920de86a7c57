/*
 * Builds the quiz menu scene in code and runs it: Main selects the prefs file, has Scene.Build
 * create the scene while its canvas is inactive, activates the canvas and passes the console to
 * Host.Run. Build makes two inactive button templates, a Managers object carrying the managers,
 * and one object per panel, and assigns the components' fields and button listeners before any
 * component wakes. Small helpers create named children, Text labels, Buttons that carry a label
 * and listeners, show and hide closures, and blank audio clips.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.DiffuseX;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.Utils;
using TeltaNix.Window;

namespace TeltaNix.Example
{
    public static class Program
    {
        /// <summary>
        /// Loads the scene, as Unity does at start, then takes typed commands from stdin.
        /// </summary>
        public static void Main()
        {
            // The prefs file must be selected before the scene is activated, because components
            // read saved values as they wake, for instance CurrencyManager loading the balance in
            // Awake.
            PlayerPrefs.UseFile(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"));
            // Build returns the canvas still inactive; activating it is what runs Awake on every
            // component below it, after all their fields have been assigned.
            Scene.Build().SetActive(true);
            Host.Run(Console.In, Console.Out);
        }
    }

    /// <summary>
    /// The menu scene: its objects, the inspector's values and the buttons' listeners. No logic of the game.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Builds the scene inactive; activating the returned root wakes it.
        /// </summary>
        public static GameObject Build()
        {
            // The canvas starts inactive so that no component wakes while Build is still assigning
            // fields; Unity defers Awake on an inactive object until it is activated.
            var canvas = new GameObject("Canvas");
            canvas.SetActive(false);
            // The template root is never parented to the canvas nor activated, so template
            // components never wake; the copies SliderManager instantiates under its active
            // content object do.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);

            GameObject categoryButtonPrefab = Label("Category", prefabs, string.Empty).gameObject;
            CategoryButton categoryButton = categoryButtonPrefab.AddComponent<CategoryButton>();
            categoryButtonPrefab.AddComponent<Button>().onClick.AddListener(categoryButton.OnSelected);

            GameObject listButtonPrefab = Label("Stage", prefabs, string.Empty).gameObject;
            ListButton listButton = listButtonPrefab.AddComponent<ListButton>();
            listButtonPrefab.AddComponent<Button>().onClick.AddListener(listButton.OnClicked);
            // The four flag objects are children of the stage template, so each instantiated list
            // button carries its own copies.
            listButton.doneFlag = Obj("Done", listButtonPrefab);
            listButton.doingFlag = Obj("Doing", listButtonPrefab);
            listButton.lockFlag = Obj("Locked", listButtonPrefab);
            listButton.purchaseFlag = Obj("Paid", listButtonPrefab);

            // Every manager sits on this one object under the canvas, so all of them wake together
            // when the canvas is activated.
            GameObject managers = Obj("Managers", canvas);
            FlowManager flow = managers.AddComponent<FlowManager>();
            managers.AddComponent<PlayerPrefsManager>();
            LocalizationManager localization = managers.AddComponent<LocalizationManager>();
            CategoryLibrary library = managers.AddComponent<CategoryLibrary>();
            CharacterLibrary characters = managers.AddComponent<CharacterLibrary>();
            CurrencyManager currency = managers.AddComponent<CurrencyManager>();
            AudioPlayer audioPlayer = managers.AddComponent<AudioPlayer>();
            managers.AddComponent<AudioManager>();
            AdsManager ads = managers.AddComponent<AdsManager>();
            managers.AddComponent<BridgeManager>();
            StoreManager store = managers.AddComponent<StoreManager>();
            managers.AddComponent<GameServicesManager>();
            DiffuseManager diffuse = managers.AddComponent<DiffuseManager>();

            // Each source gets its own child object; the three effect sources form the pool whose
            // every volume AudioManager.OnSFXChanged sets.
            audioPlayer.musicAudioSource = Obj("Music", managers).AddComponent<AudioSource>();
            audioPlayer.sfxAudioSourcePool = new[]
            {
                Obj("Sfx 1", managers).AddComponent<AudioSource>(),
                Obj("Sfx 2", managers).AddComponent<AudioSource>(),
                Obj("Sfx 3", managers).AddComponent<AudioSource>()
            };
            // Clip makes blank clips at 44100 Hz, so this one has 60 × 44100 = 2,646,000 samples.
            audioPlayer.bgmClip = Clip("bgm", 60f);
            audioPlayer.buttonClip = Clip("button", 0.3f);

            // Both categories share the same two button templates and the numbers set in
            // NewCategory, differing only in name, pref key and quiz file.
            library.categories = new[]
            {
                NewCategory("Animals", "ANIMALS", "Quiz/animals.json", categoryButtonPrefab, listButtonPrefab),
                NewCategory("Capitals", "CAPITALS", "Quiz/capitals.json", categoryButtonPrefab, listButtonPrefab)
            };
            library.purchaseWindow = new CustomWindow
            {
                textKey = "PURCHASE_STAGE", confirmKey = "PURCHASE_STAGE_CONFIRM", cancelKey = "CANCEL",
                confirmActive = true, cancelActive = true
            };
            library.iapAndPurchaseWindow = new CustomWindow
            {
                textKey = "IAP_STAGE", confirmKey = "IAP_STAGE_CONFIRM", cancelKey = "CANCEL",
                confirmActive = true, cancelActive = true
            };
            characters.characters = new[]
            {
                new Character { characterName = "Fox", characterPrefKey = "FOX" },
                new Character { characterName = "Owl", characterPrefKey = "OWL" },
                new Character { characterName = "Bear", characterPrefKey = "BEAR" }
            };
            store.iapProducts = new System.Collections.Generic.List<IAPProduct>
            {
                new IAPProduct { productId = "STAGE_UNLOCK", price = "$0.99" },
                new IAPProduct { productId = "GIFT", price = "$1.99" }
            };
            // The cooldown is in seconds: whenever freeCoinCollectable is false,
            // CurrencyManager.Update sets it back to true and loads freeCoinCollectTimer with this
            // value, then counts it down by Time.deltaTime, so 300 means five minutes.
            currency.freeCoinAmount = 20;
            currency.freeCoinCooldown = 300f;
            currency.newbieGiftCode = "WELCOME";
            currency.newbieGiftFacebookUrl = "https://example.com/newbie-gift";
            // SetNewbieGiftClaimed records the claim in PlayerPrefs and adds newbieGiftAmount,
            // here 200 coins, shown at once without rolling.
            currency.newbieGiftAmount = 200;
            diffuse.configFile = "DiffuseX.json";
            diffuse.likeUsUrl = "https://example.com/like-us";

            // Announcement and main panel.
            flow.showAnnounce = true;
            flow.announcePanel = Label("Announce", canvas, "Welcome to the quiz!").gameObject;
            // The chained assignment makes the local and flow.mainPanel the same object; the
            // settings, list and stage panels below use the same pattern.
            GameObject main = flow.mainPanel = Obj("Main", canvas);
            main.AddComponent<Animator>();
            Btn("Start", main, "Start", flow.OnStartGame);
            Btn("Setting", main, "Setting", flow.OnShowSetting);
            Btn("MoreGames", main, "More games", flow.OnShowMoreGame);
            Btn("Leaderboard", main, "Sign in", flow.OnShowLeaderboard);
            Btn("LikeUs", main, "Like us", flow.OnShowLikeUs);
            Btn("AboutUs", main, "About us", flow.OnShowAboutUs);
            // The label is the Notifier's flag; CurrencyManager.SyncDate passes whether today can
            // still be signed to Notifier.Notify.
            main.AddComponent<Notifier>().flag = Label("Reminder", main, "Sign-in ready").gameObject;

            // Setting panel.
            GameObject setting = flow.settingPanel = Obj("Setting", canvas);
            AudioUIController audioUI = setting.AddComponent<AudioUIController>();
            audioUI.musicSlider = Obj("Music", setting).AddComponent<Slider>();
            audioUI.musicSlider.onValueChanged.AddListener(audioUI.OnMusicChanged);
            audioUI.sfxSlider = Obj("Effects", setting).AddComponent<Slider>();
            audioUI.sfxSlider.onValueChanged.AddListener(audioUI.OnSFXChanged);
            Btn("SettingClose", setting, "Close", flow.OnLeaveSetting);

            // Categories, stage list and stage.
            GameObject categoryPanel = Obj("Categories", canvas);
            // Each panel manager is also stored on the flow manager, which is how the flow reaches
            // the category, list and stage panels.
            CategoryManager categoryManager = flow.categoryManager = categoryPanel.AddComponent<CategoryManager>();
            categoryManager.content = Obj("Content", categoryPanel);
            categoryManager.audioClip = Clip("pop", 0.2f);
            Btn("CategoriesBack", categoryPanel, "Back", categoryManager.OnLeave);

            GameObject listPanel = Obj("List", canvas);
            SliderManager sliderManager = flow.sliderManager = listPanel.AddComponent<SliderManager>();
            // SliderManager destroys every ListButton under this object, then instantiates the
            // current category's list button template here.
            sliderManager.content = Obj("Content", listPanel);
            Btn("ListBack", listPanel, "Back", flow.LeaveList);

            GameObject stagePanel = Obj("Stage", canvas);
            StageManager stage = flow.stageManager = stagePanel.AddComponent<StageManager>();
            stage.questionText = Label("Question", stagePanel, string.Empty);
            // Each lambda passes a fixed index matching the order of the quiz item's choices;
            // StartGame hides buttons past the item's choice count, so a two-choice item shows
            // only Choice1 and Choice2.
            stage.choiceButtons = new[]
            {
                Btn("Choice1", stagePanel, string.Empty, () => stage.OnChoiceSelected(0)),
                Btn("Choice2", stagePanel, string.Empty, () => stage.OnChoiceSelected(1)),
                Btn("Choice3", stagePanel, string.Empty, () => stage.OnChoiceSelected(2))
            };
            stage.lostFlag = Label("Lost", stagePanel, "Wrong answer").gameObject;
            // The back button leaves with true, while StageManager itself calls LeaveStage(false)
            // after a win or a refused purchase stage.
            Btn("StageBack", stagePanel, "Back", () => flow.LeaveStage(true));

            // Characters.
            GameObject characterPanel = Obj("Characters", canvas, false);
            // The panel starts inactive; the Characters button added to the main panel below calls
            // CharacterManager.Show.
            CharacterManager characterManager = characterPanel.AddComponent<CharacterManager>();
            characterManager.characterName = Label("Name", characterPanel, string.Empty);
            characterManager.prevButton = Btn("Prev", characterPanel, "<", characterManager.OnPrevSelected);
            characterManager.nextButton = Btn("Next", characterPanel, ">", characterManager.OnNextSelected);
            characterManager.flip = Clip("flip", 0.2f);
            // Btn adds its listeners in the given order, so the leave button runs OnLeavePanel and
            // then hides the panel.
            Btn("CharactersLeave", characterPanel, "Leave", characterManager.OnLeavePanel, Hide(characterPanel));
            Btn("Characters", main, "Characters", characterManager.Show);

            // Shop and newbie gift.
            GameObject shop = currency.shopPanel = Obj("Shop", canvas, false);
            // The shop starts inactive and is opened by a plain Show closure with no manager code;
            // CurrencyManager.CloseShop deactivates it.
            Btn("ShopOpen", main, "Shop", Show(shop));
            ShopPanelController shopController = shop.AddComponent<ShopPanelController>();
            shopController.freeCoinButton = Btn("FreeCoin", shop, "Free coins", shopController.OnFreeCoinCollected);
            shopController.freeCoinCollectTimer = Label("Timer", shop, string.Empty);
            Btn("NewbieGift", shop, "Newbie gift", shopController.OnNewbieGiftButtonClicked);
            shopController.newbieGiftClaimFlag = Label("GiftClaimed", shop, "Gift claimed").gameObject;
            Btn("ShopClose", shop, "Close", shopController.OnCloseShop);

            GameObject gift = currency.newbieGiftPanel = Obj("Gift", canvas, false);
            NewbieGiftController giftController = gift.AddComponent<NewbieGiftController>();
            GameObject claimPanel = giftController.claimPanel = Obj("ClaimPanel", gift);
            giftController.giftCodeInputField = Obj("Code", claimPanel).AddComponent<InputField>();
            Btn("Claim", claimPanel, "Claim", giftController.OnClaimButtonClicked);
            Btn("Purchase", claimPanel, "Buy the gift", giftController.OnPurchaseGiftClicked);
            Btn("GetCode", claimPanel, "Get code", giftController.OnGetCode);
            Btn("Facebook", claimPanel, "Facebook", giftController.OnGotoFacebookPage);
            Btn("GiftClose", claimPanel, "Close", giftController.OnCloseNewbieGift);
            GameObject tutorialCn = giftController.tutorialPanelCn = Obj("TutorialCn", gift);
            giftController.tutorialCnStep1 = Label("Step1", tutorialCn, "第一步：关注我们的主页").gameObject;
            // Each step button is a child of its step object, so it is shown and hidden together
            // with that step.
            Btn("NextStep", giftController.tutorialCnStep1, "下一步", giftController.OnTutorialCnNextStep);
            giftController.tutorialCnStep2 = Label("Step2", tutorialCn, "第二步：在主页上找到礼包码").gameObject;
            Btn("PrevStep", giftController.tutorialCnStep2, "上一步", giftController.OnTutorialCnPrevStep);
            Btn("TutorialCnClose", tutorialCn, "关闭", giftController.OnCloseTutorial);
            GameObject tutorialEn = giftController.tutorialPanelEn = Label("TutorialEn", gift, "Follow our page to find the code").gameObject;
            Btn("TutorialEnClose", tutorialEn, "Close", giftController.OnCloseTutorial);

            // Daily sign-in.
            GameObject signin = Obj("Signin", canvas, false);
            SigninPanelController signinController = currency.signinPanel = signin.AddComponent<SigninPanelController>();
            // Day i+1 awards awards[i], so Day1 gives 10 coins and Day7 gives 100; the controller
            // array is sized from this table, so the loop fills every slot.
            int[] awards = { 10, 20, 30, 40, 50, 60, 100 };
            signinController.dailyControllers = new SigninDailyController[awards.Length];
            for (int i = 0; i < awards.Length; i++)
            {
                GameObject day = Obj("Day" + (i + 1), signin);
                day.AddComponent<Animator>();
                SigninDailyController daily = signinController.dailyControllers[i] = day.AddComponent<SigninDailyController>();
                daily.award = awards[i];
                daily.titleText = Label("Title", day, string.Empty);
                daily.awardText = Label("Award", day, string.Empty);
                daily.active = Obj("Active", day);
                daily.claimed = Obj("Claimed", day);
            }
            signinController.claimButton = Btn("SigninClaim", signin, "Claim", signinController.OnClaimClicked);
            Btn("SigninClose", signin, "Close", signinController.OnClose);

            // Cross-promotion.
            GameObject moreGames = diffuse.moreGamePanel = Obj("MoreGamesPanel", canvas, false);
            // DiffuseManager.ShowMoreGame fills this text with one app name per line once the
            // DiffuseX file has loaded, then activates the panel.
            diffuse.moreGameText = Label("Apps", moreGames, string.Empty);
            Btn("MoreGamesClose", moreGames, "Close", Hide(moreGames));
            // The about panel is itself an inactive label; its close button is a child, so hiding
            // the panel hides the button too.
            GameObject about = diffuse.aboutUsPanel = Label("AboutPanel", canvas, "A quiz game by TeltaNix", false).gameObject;
            Btn("AboutClose", about, "Close", Hide(about));

            // Currency bar, banner, window and the store's mask, drawn over the rest.
            currency.currencyBar = Obj("CurrencyBar", canvas, false);
            currency.balanceText = Label("Balance", currency.currencyBar, string.Empty);
            ads.banner = Label("Banner", canvas, "Ad banner", false).gameObject;

            WindowManager windowManager = Obj("Window", canvas).AddComponent<WindowManager>();
            GameObject window = windowManager.window = Obj("Prompt", windowManager.gameObject, false);
            windowManager.text = Label("Message", window, string.Empty);
            windowManager.confirmButton = Btn("Confirm", window, string.Empty, windowManager.OnConfirm);
            // Btn puts the Button on the same object as its Text, so GetComponent<Text> on the
            // button finds that button's own label.
            windowManager.confirmText = windowManager.confirmButton.GetComponent<Text>();
            windowManager.cancelButton = Btn("Cancel", window, string.Empty, windowManager.OnCancel);
            windowManager.cancelText = windowManager.cancelButton.GetComponent<Text>();
            windowManager.tapButton = Btn("Tap", window, "Tap", windowManager.OnTap);
            windowManager.closeButton = Btn("WindowClose", window, "Close", windowManager.OnClose);

            // The mask is an inactive label with a Button on the same object; clicking it hides
            // the mask.
            store.text = Label("Mask", canvas, string.Empty, false);
            store.maskButton = store.text.gameObject.AddComponent<Button>();
            store.maskButton.onClick.AddListener(Hide(store.text.gameObject));
            // Only the canvas is returned; the template root stays inactive for the life of the
            // scene.
            return canvas;
        }

        /// <summary>
        /// stageAward is what StageManager grants when IsNewProgress reports a first clear, 10
        /// coins here; itemPerPage is how many list buttons SliderManager instantiates in one
        /// frame.
        /// </summary>
        private static Category NewCategory(string name, string prefKey, string configFile, GameObject categoryButtonPrefab, GameObject listButtonPrefab)
        {
            return new Category
            {
                categoryName = name, prefKey = prefKey, configFile = configFile,
                categoryButtonPrefab = categoryButtonPrefab, listButtonPrefab = listButtonPrefab,
                itemCount = 8, itemPerPage = 3, firstPurchaseStage = 3, purchaseCycle = 3, purchasePrice = 50, stageAward = 10
            };
        }

        /// <summary>
        /// An active child of an inactive parent still stays inactive in the hierarchy until the
        /// parent is activated.
        /// </summary>
        private static GameObject Obj(string name, GameObject parent, bool active = true)
        {
            var gameObject = new GameObject(name);
            gameObject.transform.parent = parent.transform;
            gameObject.SetActive(active);
            return gameObject;
        }

        private static Text Label(string name, GameObject parent, string text, bool active = true)
        {
            Text label = Obj(name, parent, active).AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>
        /// The Button goes on the label's own object and each listener is added in order; buttons
        /// are always created active.
        /// </summary>
        private static Button Btn(string name, GameObject parent, string label, params UnityAction[] onClick)
        {
            Button button = Label(name, parent, label).gameObject.AddComponent<Button>();
            foreach (UnityAction action in onClick)
            {
                button.onClick.AddListener(action);
            }
            return button;
        }

        /// <summary>
        /// Show and Hide return closures over the panel, used where a button only toggles a panel
        /// and no manager handles it.
        /// </summary>
        private static UnityAction Show(GameObject panel)
        {
            return () => panel.SetActive(true);
        }

        private static UnityAction Hide(GameObject panel)
        {
            return () => panel.SetActive(false);
        }

        /// <summary>
        /// A blank clip of the given length.
        /// </summary>
        private static AudioClip Clip(string name, float seconds)
        {
            // Mono, 44100 Hz, not streamed; the sample count truncates seconds × 44100, so 0.3
            // seconds gives 13,230 samples.
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
