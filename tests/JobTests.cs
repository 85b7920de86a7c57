/*
 * Drives the example scene through Host commands (click, wait, slide, type, screen), one test per
 * feature as a player would use it, and checks the printed screen, the console output captured by
 * SceneTest, the saved preferences and the coin balance. Each test starts from preferences cleared
 * by the SceneTest constructor, may seed keys such as ANIMALS before calling Start, and reads the
 * text answered by the last command of each Run. Expected strings match the newlines and
 * indentation Host prints, so they depend on the exact screen layout.
 */
using System.Globalization;
using UnityEngine;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Currency;
using TeltaNix.Example;
using TeltaNix.Manager;
using Xunit;

namespace TeltaNix.Tests
{
    /// <summary>
    /// One test a job, as a player runs it from the example.
    /// </summary>
    public class JobTests : SceneTest
    {
        /// <summary>
        /// The newline and two-space indent match Main only as its own top-level screen line, not
        /// as part of other text.
        /// </summary>
        private const string MAIN = "\n  Main\n";

        [Fact]
        public void StartShowsAnnouncementThenMainWithServicesMusicAndReminder()
        {
            // Builds the scene directly instead of calling Start, since Start waits past the
            // announcement this test needs to see.
            Host.Reset();
            Scene.Build().SetActive(true);
            string screen = Run(string.Empty, "screen");
            Assert.Contains("Announce", screen);
            Assert.DoesNotContain(MAIN, screen);
            // After four seconds of game time the announcement has closed and Main is shown.
            screen = Run("wait 4", "screen");
            Assert.DoesNotContain("Announce", screen);
            Assert.Contains(MAIN, screen);
            Assert.Contains("Reminder", screen);
            Assert.Contains("Music playing bgm", screen);
            Assert.Contains("[Ads] initialized", output.ToString());
            // Product ids are printed joined by '|' with a trailing separator.
            Assert.Contains("initProducts(STAGE_UNLOCK|GIFT|)", output.ToString());
            Assert.Contains("[GameServices] initialized", output.ToString());
        }

        [Fact]
        public void CategoriesShowByNameAndBackReturnsToMainWithoutAnnouncement()
        {
            Start();
            // A click on Start is followed by wait 1 before the screen is read or another button
            // is clicked.
            string screen = Run("click Start", "wait 1", "screen");
            Assert.DoesNotContain(MAIN, screen);
            Assert.Contains("Category \"Animals\"", screen);
            Assert.Contains("Category \"Capitals\"", screen);
            screen = Run("click CategoriesBack", "screen");
            Assert.Contains(MAIN, screen);
            // Returning through Back brings Main without showing the announcement again.
            Assert.DoesNotContain("Announce", screen);
        }

        [Fact]
        public void StageListShowsEveryStageWithItsFlagsAndBackReturnsToCategories()
        {
            Start();
            string screen = Run("click Start", "wait 1", "click Animals", "screen");
            // With no progress, stage 1 is the one being played, stage 2 is disabled and Locked,
            // stage 4 is disabled and Paid, and the list ends at stage 8.
            Assert.Contains("Stage \"1\"\n        Doing", screen);
            Assert.Contains("Stage \"2\" (disabled)\n        Locked", screen);
            Assert.Contains("Stage \"4\" (disabled)\n        Paid", screen);
            Assert.Contains("Stage \"8\" (disabled)", screen);
            Assert.DoesNotContain("Stage \"9\"", screen);

            // Saving index 0 and initializing the second list button again with index 1 makes
            // stage 2 current without rebuilding the list.
            Category animals = CategoryLibrary.instance.current;
            animals.UpdateProgress(0);
            FlowManager.instance.sliderManager.content.GetComponentsInChildren<ListButton>()[1].Initialize(animals, 1);
            Assert.Contains("Stage \"2\"\n        Doing", Run("screen"));
            Assert.Contains("Category \"Animals\"", Run("click ListBack", "screen"));
        }

        [Fact]
        public void PlayingSavesProgressOnceAndEveryThirdLeavePromotes()
        {
            Start();
            // Elephant loses stage 1, and ANIMALS stays empty, so a loss saves no progress.
            string screen = Run("click Start", "wait 1", "click Animals", "click 1", "click Elephant", "screen");
            Assert.Contains("Lost", screen);
            Assert.Equal(string.Empty, PlayerPrefs.GetString("ANIMALS"));

            // Blue whale wins stage 1: ANIMALS becomes "1", 10 coins are earned, score 1 goes to
            // leaderboard 0 and stage 2 becomes current.
            screen = Run("click StageBack", "click 1", "click Blue whale", "screen");
            Assert.Equal("1", PlayerPrefs.GetString("ANIMALS"));
            Assert.Equal(10, CurrencyManager.instance.balance);
            Assert.Contains("score 1 submitted to leaderboard 0", output.ToString());
            Assert.Contains("Stage \"2\"\n        Doing", screen);

            // A second win of stage 1 leaves the balance at 10, so coins come only with new
            // progress.
            Run("click 1", "click Blue whale");
            Assert.Equal(10, CurrencyManager.instance.balance);

            // Counting the StageBack used earlier in this test, this is the second leave and opens
            // nothing; the next leave is the third and opens the store page.
            Run("click 1", "click StageBack");
            Assert.DoesNotContain("OpenURL: market://", output.ToString());
            Run("click 1", "click StageBack");
            Assert.Contains("OpenURL: market://details?id=example.wordgarden", output.ToString());
        }

        [Fact]
        public void PaidStageFailsInTheStoreWithoutCoinsAndOpensWhenPaid()
        {
            // Three cleared stages make stage 4, the first paid one, current once the scene
            // starts.
            PlayerPrefs.SetString("ANIMALS", "111");
            Start();
            string screen = Run("click Start", "wait 1", "click Animals", "click 4", "screen");
            // With a balance of 0 the 50-coin unlock is offered as a store purchase, and the store
            // here answers failure.
            Assert.Contains("Not enough coins (50 needed)", screen);
            screen = Run("click Buy", "screen");
            Assert.Contains("Mask \"Purchase failed\"", screen);
            Assert.Contains("buy(STAGE_UNLOCK)", output.ToString());
            // Closing the mask leaves stage 4 current and still Paid.
            Assert.Contains("Stage \"4\"\n        Doing\n        Paid", Run("click Mask", "screen"));

            // 60 coins less the 50-coin unlock leaves 10; stage 4 loses its Paid flag and stage 5
            // follows it in the list.
            CurrencyManager.instance.Earn(60, false, 15);
            screen = Run("click 4", "click Unlock", "wait 1", "screen");
            Assert.Equal(10, CurrencyManager.instance.balance);
            Assert.Contains("Stage \"4\"\n        Doing\n      Stage \"5\"", screen);
            Assert.Contains("Which animal is a mammal?", Run("click 4", "screen"));
        }

        [Fact]
        public void SettingsApplyAndKeepTheVolumes()
        {
            Start();
            Run("click Setting", "slide Music 0.4", "slide Effects 0.2", "click SettingClose");
            // Volumes chosen in Settings reach the music source and every source of the effect
            // pool.
            Assert.Equal(0.4f, AudioPlayer.instance.musicAudioSource.volume);
            Assert.All(AudioPlayer.instance.sfxAudioSourcePool, source => Assert.Equal(0.2f, source.volume));
            Assert.Contains("Music = 0.4", Run("click Setting", "screen"));

            // Start rebuilds the scene with preferences kept, so the volumes read back are the
            // saved ones.
            Start();
            Assert.Equal(0.4f, AudioPlayer.instance.musicAudioSource.volume);
            Assert.Contains("Effects = 0.2", Run("click Setting", "screen"));
        }

        [Fact]
        public void ButtonEffectsTakeAFreeSourceOfThePoolWithTheirPitch()
        {
            Start();
            Run("click Setting", "click SettingClose");
            // Pool slot 1 holds the button clip at pitch 0.7 and is still playing, as the stub
            // source stays busy for its clip's length of game time; slot 0 keeps pitch 1.0.
            AudioSource[] pool = AudioPlayer.instance.sfxAudioSourcePool;
            Assert.Equal(1.0f, pool[0].pitch);
            Assert.Equal(0.7f, pool[1].pitch);
            Assert.True(pool[1].isPlaying);
            Assert.Equal("button", pool[1].clip.name);
        }

        [Fact]
        public void SigninClaimsTheDayOnce()
        {
            Start();
            string screen = Run("click Leaderboard", "screen");
            // Before claiming, day 1 offers 10 coins and is Active.
            Assert.Contains("Day1\n      Title \"Day 1\"\n      Award \"10\"\n      Active", screen);
            Run("click SigninClaim");
            Assert.Equal(10, CurrencyManager.instance.balance);
            // The balance rises to 10 at once, but the balance text rolls and reads 10 only after
            // wait 2.
            Assert.False(CurrencyManager.instance.stopRolling);
            screen = Run("wait 2", "screen");
            Assert.Equal("10", CurrencyManager.instance.balanceText.text);
            // The claim also closes the sign-in panel and removes the reminder.
            Assert.DoesNotContain("\n  Signin\n", screen);
            Assert.DoesNotContain("Reminder", screen);
            screen = Run("click Leaderboard", "screen");
            Assert.Contains("Day1\n      Title \"Day 1\"\n      Award \"10\"\n      Claimed", screen);
            // Reopening shows day 1 Claimed and the claim button disabled.
            Assert.Contains("SigninClaim \"Claim\" (disabled)", screen);

            // With preferences cleared the balance starts again from 0, so a balance of 10 after
            // this claim means day 1 was paid once; Notifier.Notify is set to null before
            // claiming.
            PlayerPrefs.DeleteAll();
            Start();
            Notifier.Notify = null;
            Assert.DoesNotContain("\n  Signin\n", Run("click Leaderboard", "click SigninClaim", "wait 2", "screen"));
            Assert.Equal(10, CurrencyManager.instance.balance);
        }

        [Fact]
        public void ShopFreeCoinsComeAfterTheVideoThenCoolDown()
        {
            Start();
            // Free coins arrive only after the video: 0 right after the click, 20 after wait 2.
            Run("click ShopOpen", "click FreeCoin");
            Assert.Equal(0, CurrencyManager.instance.balance);
            string screen = Run("wait 2", "screen");
            Assert.Equal(20, CurrencyManager.instance.balance);
            Assert.Contains("FreeCoin \"Free coins\" (disabled)", screen);
            // The button is disabled with a timer whose text begins " 4: 5", and after 300 seconds
            // nothing on screen is disabled.
            Assert.Contains("Timer \" 4: 5", screen);
            Assert.DoesNotContain("(disabled)", Run("wait 300", "screen"));
            Assert.Contains("ClaimPanel", Run("click NewbieGift", "screen"));
            Assert.DoesNotContain("\n  Shop\n", Run("click GiftClose", "click ShopClose", "screen"));
        }

        [Fact]
        public void NewbieGiftTakesTheRightCodeOnce()
        {
            Start();
            // A wrong code shows an error message; "welcome" pays 200 coins, and a second claim
            // shows the already-claimed message without paying again.
            Run("click ShopOpen", "click NewbieGift", "type Code nope", "click Claim");
            Assert.Contains("Message \"Wrong gift code\"", Run("screen"));
            Run("click WindowClose", "type Code welcome", "click Claim");
            Assert.Contains("Message \"Gift claimed!\"", Run("screen"));
            Assert.Equal(200, CurrencyManager.instance.balance);
            Run("click WindowClose", "click NewbieGift", "click WindowClose", "click Claim");
            Assert.Contains("Message \"The gift has been claimed\"", Run("screen"));
            Assert.Equal(200, CurrencyManager.instance.balance);
            // After the shop is reopened the gift shows as claimed.
            Assert.Contains("GiftClaimed", Run("click WindowClose", "click GiftClose", "click ShopClose", "click ShopOpen", "screen"));
            // GetCode shows TutorialEn here; the zh-CN culture is checked in
            // ChineseGetCodeTutorialHasTwoSteps.
            Assert.Contains("TutorialEn", Run("click NewbieGift", "click WindowClose", "click GetCode", "screen"));
            Run("click Facebook");
            Assert.Contains("OpenURL: https://example.com/newbie-gift", output.ToString());
        }

        [Fact]
        public void NewbieGiftPurchaseGoesToTheStoreWhichAnswersUnpaid()
        {
            Start();
            // Buying the gift sends buy(GIFT) to the store, whose failure shows on the mask.
            string screen = Run("click ShopOpen", "click NewbieGift", "click Purchase", "screen");
            Assert.Contains("Mask \"Purchase failed\"", screen);
            Assert.Contains("buy(GIFT)", output.ToString());
        }

        [Fact]
        public void ChineseGetCodeTutorialHasTwoSteps()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            // The stub's Application.systemLanguage reads CurrentUICulture, so zh-CN makes the
            // game Chinese; the finally block puts the culture back for the other tests.
            CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
            try
            {
                Start();
                string screen = Run("click ShopOpen", "click NewbieGift", "click GetCode", "screen");
                Assert.Contains("Step1", screen);
                Assert.DoesNotContain("Step2", screen);
                screen = Run("click NextStep", "screen");
                Assert.DoesNotContain("Step1", screen);
                Assert.Contains("Step2", screen);
            }
            finally
            {
                CultureInfo.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void CharactersCycleWithArrowsHiddenAtTheEndsAndTheChoiceIsKept()
        {
            Start();
            // The character view starts at Fox with no Prev arrow and shows the currency bar and
            // banner.
            string screen = Run("click Characters", "screen");
            Assert.Contains("Name \"Fox\"", screen);
            Assert.DoesNotContain("Prev", screen);
            Assert.Contains("CurrencyBar", screen);
            Assert.Contains("Banner", screen);
            // Two Next clicks reach Bear, where the Next arrow is gone.
            screen = Run("click Next", "click Next", "screen");
            Assert.Contains("Name \"Bear\"", screen);
            Assert.DoesNotContain("Next \">\"", screen);
            // After leaving and wait 1 the balance is 100 and the currency bar and banner are
            // gone.
            screen = Run("click CharactersLeave", "wait 1", "screen");
            Assert.Equal(100, CurrencyManager.instance.balance);
            Assert.DoesNotContain("CurrencyBar", screen);
            Assert.DoesNotContain("Banner", screen);

            // Starting again shows Bear, so the choice is read back from preferences.
            Start();
            Assert.Contains("Name \"Bear\"", Run("click Characters", "screen"));
        }

        [Fact]
        public void MoreGamesLikeUsAndAboutUs()
        {
            Start();
            // The three app names are joined by " / ".
            Assert.Contains("Apps \"Word Garden / Math Sprint / Color Match\"", Run("click MoreGames", "screen"));
            Run("click MoreGamesClose", "click LikeUs");
            Assert.Contains("OpenURL: https://example.com/like-us", output.ToString());
            Assert.Contains("AboutPanel", Run("click AboutUs", "screen"));
        }

        [Fact]
        public void StoreMessagesAnswerTheCallerAndUpdatePrices()
        {
            PlayerPrefs.SetString("ANIMALS", "111");
            Start();
            Run("click Start", "wait 1", "click Animals");
            // An id outside the product list shows no mask.
            StoreManager.instance.Buy("UNLISTED");
            Assert.DoesNotContain("Mask", Run("screen"));
            // Restore shows a disabled "Restoring..." mask, and an unparsable message leaves it
            // unchanged.
            StoreManager.instance.Restore(CategoryLibrary.instance);
            Assert.Contains("Mask \"Restoring...\" (disabled)", Run("screen"));
            StoreManager.instance.OnTransactionUpdated("garbage");
            Assert.Contains("Mask \"Restoring...\" (disabled)", Run("screen"));
            // A transaction message is a status and a product id split by '|'; status 2 reports
            // restore success and opens stage 4, shown after wait 1.
            StoreManager.instance.OnTransactionUpdated("2|STAGE_UNLOCK");
            string screen = Run("wait 1", "screen");
            Assert.Contains("Mask \"Restore succeeded\"", screen);
            Assert.Contains("Stage \"4\"\n        Doing\n      Stage \"5\"", screen);

            // A price update is a product id and a price separated by a tab.
            StoreManager.instance.OnPriceLocaleUpdated("GIFT\t$2.49");
            Assert.Equal("$2.49", StoreManager.instance.GetProduct("GIFT").price);
        }

        /// <summary>
        /// Status 0 counts one purchase in ANIMALS_PURCHASE, while statuses 1 and 3 count none.
        /// </summary>
        [Theory]
        [InlineData("0|GIFT", "Purchase succeeded", 1)]
        [InlineData("1|GIFT", "Purchase failed", 0)]
        [InlineData("3|GIFT", "Restore failed", 0)]
        public void TransactionResultsSetTheText(string message, string text, int purchases)
        {
            PlayerPrefs.SetString("ANIMALS", "111");
            Start();
            Run("click Start", "wait 1", "click Animals");
            StoreManager.instance.Restore(CategoryLibrary.instance);
            StoreManager.instance.OnTransactionUpdated(message);
            Assert.Contains("Mask \"" + text + "\"", Run("screen"));
            Assert.Equal(purchases, PlayerPrefs.GetInt("ANIMALS_PURCHASE"));
        }

        [Fact]
        public void PromptAnswersReachTheCallerByWindowId()
        {
            PlayerPrefs.SetString("ANIMALS", "111");
            PlayerPrefs.SetInt("CURRENCY_BALANCE", 60);
            Start();
            // With 60 coins the paid stage asks for 50 coins in a prompt instead of going to the
            // store.
            Assert.Contains("Unlock the next stages for 50 coins?", Run("click Start", "wait 1", "click Animals", "click 4", "screen"));
            // Cancel closes the prompt and leaves stage 4 Paid and the balance at 60.
            string screen = Run("click Cancel", "screen");
            Assert.DoesNotContain("Prompt", screen);
            Assert.Contains("Stage \"4\"\n        Doing\n        Paid", screen);
            Assert.Equal(60, CurrencyManager.instance.balance);

            // Initialize(null) shows a network error about the unknown date, and Retry makes game
            // services print that the network is being set up.
            CurrencyManager.instance.signinPanel.Initialize(null);
            Assert.Contains("Message \"Network error: the date is unknown\"", Run("screen"));
            Run("click Retry");
            Assert.Contains("[GameServices] setting up the network", output.ToString());
        }
    }
}
