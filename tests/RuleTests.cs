/*
 * Checks the rules behind the jobs directly on category, sign-in and currency objects after a
 * normal Start, reading results back from the preferences the SceneTest constructor cleared.
 */
using System;
using System.Globalization;
using UnityEngine;
using TeltaNix.Currency;
using TeltaNix.Manager;
using Xunit;

namespace TeltaNix.Tests
{
    /// <summary>
    /// The rules the jobs rest on: progress, purchase cycles, sign-in days, coins.
    /// </summary>
    public class RuleTests : SceneTest
    {
        [Fact]
        public void ProgressAppendsNewStagesAndKeepsTheBestStars()
        {
            Start();
            Category category = CategoryLibrary.instance.categories[0];
            category.Initialize();
            Assert.True(category.IsNewProgress(0));
            // ANIMALS holds one star digit per stage: indexes 0 to 3 saved with 1, 2, 1 and 3
            // stars give "1213", and later saves keep the higher count, so 3 on index 2 and 1 on
            // index 1 give "1233".
            category.UpdateProgress(0);
            category.UpdateProgress(1, 2);
            category.UpdateProgress(2);
            category.UpdateProgress(3, 3);
            Assert.Equal("1213", PlayerPrefs.GetString("ANIMALS"));
            Assert.False(category.IsNewProgress(2));
            category.UpdateProgress(2, 3);
            category.UpdateProgress(1, 1);
            Assert.Equal("1233", PlayerPrefs.GetString("ANIMALS"));
        }

        [Fact]
        public void PurchaseStagesFollowTheCycle()
        {
            Start();
            Category category = CategoryLibrary.instance.categories[0];
            // With no progress index 3 is paid; after three cleared stages the paid index moves to
            // 6, and six cleared stages count 2 purchases and free it.
            Assert.True(category.IsPurchaseStage(3));
            Assert.False(category.IsPurchaseStage(4));
            PlayerPrefs.SetString("ANIMALS", "111");
            category.UpdatePurchaseProgress();
            Assert.False(category.IsPurchaseStage(3));
            Assert.True(category.IsPurchaseStage(6));
            PlayerPrefs.SetString("ANIMALS", "111111");
            category.UpdatePurchaseProgress();
            Assert.Equal(2, PlayerPrefs.GetInt("ANIMALS_PURCHASE"));
            Assert.False(category.IsPurchaseStage(6));
        }

        [Theory]
        [InlineData(0, 1, 1)] // the next day
        [InlineData(3, 3, 0)] // a gap starts again
        [InlineData(5, 1, 6)] // the last day
        [InlineData(6, 1, 0)] // after the last day
        public void SigninDayFollowsTheLastSignin(int history, int daysAgo, int day)
        {
            // The seeded last day and date decide the next day: claimed day index and award
            // follow, so a gap or a history past day 6 restarts at 0.
            PlayerPrefs.SetInt("SINGIN_HISTORY_KEY", history);
            PlayerPrefs.SetString("LAST_SINGIN_DAY_KEY", DateTime.Now.AddDays(-daysAgo).ToString("yyyyMMdd", CultureInfo.InvariantCulture));
            Start();
            Assert.Contains("Reminder", Run("screen"));
            Run("click Leaderboard", "click SigninClaim");
            Assert.Equal(day, PlayerPrefs.GetInt("SINGIN_HISTORY_KEY"));
            Assert.Equal(CurrencyManager.instance.signinPanel.dailyControllers[day].award, CurrencyManager.instance.balance);
        }

        [Fact]
        public void ConsumeRefusesWhenCoinsAreShort()
        {
            Start();
            // With 40 coins a 50-coin consume fails and leaves 40, while consuming exactly 40
            // succeeds and leaves 0.
            CurrencyManager.instance.Earn(40, false, 15);
            Assert.False(CurrencyManager.instance.Consume(50, true));
            Assert.Equal(40, CurrencyManager.instance.balance);
            Assert.True(CurrencyManager.instance.Consume(40, true));
            Assert.Equal(0, CurrencyManager.instance.balance);
        }
    }
}
