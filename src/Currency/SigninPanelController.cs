/*
 * Runs a daily sign-in calendar: the caller passes today as an eight-digit year-month-day string,
 * saved history picks the current day slot, and each slot controller is set to claimed, active or
 * inactive. Claiming saves the slot index and date, grants that slot's award, clears the notifier
 * flags, and closes the panel once the currency manager reports that its rolling stopped. If
 * today's string is missing or not eight characters long, an error window is shown, and its
 * confirm answer asks the game services manager to set up the network.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Audio;
using TeltaNix.Bridge;
using TeltaNix.Utils;
using TeltaNix.Localization;
using TeltaNix.Window;

namespace TeltaNix.Currency
{
    public class SigninPanelController : Page, IWindowResponse
    {
        public SigninDailyController[] dailyControllers;
        public Button claimButton;

        /// <summary>
        /// signinHistory is the slot saved at the last claim, -1 if none is stored; signinCurrent
        /// is today's slot, -1 when the date could not be used.
        /// </summary>
        private int signinHistory;
        private int signinCurrent;
        string lastSignin;
        string today;

        /// <summary>
        /// The saved keys must stay exactly as spelled, or existing saved progress would no longer
        /// be found.
        /// </summary>
        const string SIGNIN_HISTORY_KEY = "SINGIN_HISTORY_KEY";
        const string LAST_SIGNIN_DAY_KEY = "LAST_SINGIN_DAY_KEY";
        const string SIGNIN_NETWORK_ERROR = "SIGNIN_NETWORK_ERROR";
        const string SIGNIN_NETWORK_ERROR_CONFIRM = "SIGNIN_NETWORK_ERROR_CONFIRM";
        const string SIGNIN_NETWORK_ERROR_CANCEL = "SIGNIN_NETWORK_ERROR_CANCEL";

        public void Initialize(string today)
        {
            // History must load first, because CanSign reads the saved slot and last date.
            RestoreHistory();
            this.today = today;
            bool canSignin = CanSign(today, out signinCurrent);
            // A negative slot without permission occurs only when today is not an eight-character
            // string; Setup still runs with -1, showing every slot inactive except the last, which
            // shows active, and leaving the claim button disabled.
            if (!canSignin && signinCurrent < 0)
            {
                if (WindowManager.instance != null)
                {
                    WindowManager.instance.Initialize(
                        0,
                        this,
                        LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR),
                        LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR_CONFIRM),
                        LocalizationManager.instance.GetLocalizedValue(SIGNIN_NETWORK_ERROR_CANCEL),
                        true,
                        true,
                        false,
                        false,
                        false);
                }
            }
            gameObject.SetActive(true);
            Setup(signinCurrent);
        }

        /// <summary>
        /// Reloads saved history first so the answer reflects the latest claim; the computed slot
        /// is discarded.
        /// </summary>
        public bool CanSign(string today)
        {
            RestoreHistory();
            return CanSign(today, out _);
        }

        /// <summary>
        /// Yesterday's claim continues the streak at the next slot, a claim today shows the current
        /// slot without allowing a new claim, and any other gap or no saved date restarts at slot
        /// 0. Example with 7 slots: history 6 and a last date of yesterday gives (6 + 1) % 7 = 0,
        /// wrapping to the first slot.
        /// </summary>
        bool CanSign(string today, out int current)
        {
            bool ret = false;
            current = -1;
            if (today != null && today.Length == 8)
            {
                // lastSignin is null until RestoreHistory has found the preferences manager, so
                // that manager must exist here.
                if (lastSignin.Length == 8)
                {
                    // The dates are parsed by position; non-digit characters or an impossible date
                    // such as month 13 throw an exception instead of returning false.
                    DateTime current_time = new DateTime(int.Parse(today.Substring(0, 4)), int.Parse(today.Substring(4, 2)), int.Parse(today.Substring(6, 2)));
                    DateTime last_time = new DateTime(int.Parse(lastSignin.Substring(0, 4)), int.Parse(lastSignin.Substring(4, 2)), int.Parse(lastSignin.Substring(6, 2)));
                    if (last_time.Equals(current_time.AddDays(-1)))
                    {
                        ret = true;
                        current = (signinHistory + 1) % dailyControllers.Length;
                    }
                    else if (last_time.Equals(current_time))
                    {
                        current = signinHistory % dailyControllers.Length;
                    }
                    else
                    {
                        // A gap of two or more days, or a last date later than today, resets the
                        // streak.
                        ret = true;
                        current = 0;
                    }
                }
                else
                {
                    ret = true;
                    current = 0; 
                }
            }
            return ret;
        }

        public void OnClaimClicked()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(1.0f);
            }
            if (claimButton != null)
            {
                // The button is disabled first so that repeated taps during the closing delay
                // cannot grant the award again.
                claimButton.interactable = false;
            }
            if (PlayerPrefsManager.instance != null)
            {
                // The saved slot becomes signinHistory on the next load, so the next day's slot is
                // this value plus one.
                PlayerPrefsManager.instance.SetInt(SIGNIN_HISTORY_KEY, signinCurrent);
                PlayerPrefsManager.instance.SetString(LAST_SIGNIN_DAY_KEY, today);
            }
            if (CurrencyManager.instance != null)
            {
                // Setup enables the button only when signinCurrent is a valid slot, so this index
                // is in range.
                CurrencyManager.instance.Earn(dailyControllers[signinCurrent].award, true, CurrencyManager.ROLLING_FRAMES);
            }
            if (Notifier.Notify != null)
            {
                // Hides every subscribed notifier flag now that today's sign-in is done.
                Notifier.Notify.Invoke(false);
            }
            StartCoroutine(ClaimCoroutine());
        }

        public void OnClose()
        {
            if (AudioPlayer.instance != null)
            {
                AudioPlayer.instance.PlaySFX(0.7f);
            }
            if (CurrencyManager.instance != null)
            {
                CurrencyManager.instance.CloseSignin();
            }
        }

        /// <summary>
        /// Leaves the fields unchanged when the preferences manager is missing; the stored defaults
        /// are -1 and an empty string.
        /// </summary>
        private void RestoreHistory()
        {
            if (PlayerPrefsManager.instance != null)
            {
                signinHistory = PlayerPrefsManager.instance.GetInt(SIGNIN_HISTORY_KEY, -1);
                lastSignin = PlayerPrefsManager.instance.GetString(LAST_SIGNIN_DAY_KEY, string.Empty);
            }
        }

        /// <summary>
        /// Sets every slot except the last, from back to front, by comparing it with today's slot:
        /// earlier slots are claimed, today's slot is active unless already claimed today, and
        /// later slots are inactive.
        /// </summary>
        private void Setup(int index)
        {
            bool enableClaimButton = false;
            for (int i = dailyControllers.Length - 2; i >= 0; i--)
            {
                if (i < index)
                {
                    dailyControllers[i].Initialize(i, SigninDailyStatus.CLAIMED);
                }
                else if (i == index)
                {
                    // Matching dates mean today's claim is already saved, so the slot shows as
                    // claimed and the button stays off.
                    if (lastSignin.Equals(today))
                    {
                        dailyControllers[i].Initialize(i, SigninDailyStatus.CLAIMED);
                    }
                    else
                    {
                        dailyControllers[i].Initialize(i, SigninDailyStatus.ACTIVE);
                        enableClaimButton = true;
                    }
                }
                else
                {
                    dailyControllers[i].Initialize(i, SigninDailyStatus.DEACTIVE);
                }
            }

            // The last slot is handled separately: with 7 slots and index 2, slots 0 and 1 are
            // claimed, 2 is active, 3 to 5 are inactive, and slot 6 still shows active without
            // enabling the button.
            if (index == (dailyControllers.Length - 1))
            {
                if (lastSignin.Equals(today))
                {
                    dailyControllers[index].Initialize(index, SigninDailyStatus.CLAIMED);
                }
                else
                {
                    dailyControllers[index].Initialize(index, SigninDailyStatus.ACTIVE);
                    enableClaimButton = true;
                }
            }
            else
            {
                dailyControllers[dailyControllers.Length - 1].Initialize(dailyControllers.Length - 1, SigninDailyStatus.ACTIVE);
            }

            if (claimButton != null)
            {
                claimButton.interactable = enableClaimButton;
            }
        }

        /// <summary>
        /// Waits one frame, then checks the currency manager's stop flag once per frame, pauses 0.6
        /// seconds after it is set, and closes the panel.
        /// </summary>
        IEnumerator ClaimCoroutine()
        {
            yield return new WaitForEndOfFrame();
            if (CurrencyManager.instance != null)
            {
                while (!CurrencyManager.instance.stopRolling)
                {
                    yield return new WaitForEndOfFrame();
                }
                yield return new WaitForSeconds(0.6f);
                CurrencyManager.instance.CloseSignin();
            }
            yield return null;
        }

        public void OnWindowResponse(int windowId, ResponseCode response)
        {
            // Only Confirm triggers network setup; any other response does nothing here.
            if (response == ResponseCode.Confirm)
            {
                if (GameServicesManager.instance != null)
                {
                    GameServicesManager.instance.SetupNetwork();
                }
            }
        }
    }
}
