/*
 * Displays one day of the sign-in calendar: a localized title with the one-based day number, the
 * award amount, and one of three states. The active state shows the active object and fires the
 * roll animation trigger; the claimed state shows the claimed object; the inactive state hides
 * both.
 */
using UnityEngine;
using UnityEngine.UI;
using TeltaNix.Localization;

namespace TeltaNix.Currency
{
	public class SigninDailyController : MonoBehaviour
	{
		public GameObject active;
		public GameObject claimed;
		public Text titleText;
		public Text awardText;
		public int award;

		const string DAILY_TITLE = "SIGNIN_DAILY_TITLE";
		const string TRIGGER = "Roll";

		Animator animator;

		void Awake()
		{
			animator = GetComponent<Animator>();
		}

		public void Initialize(int index, SigninDailyStatus status)
		{
			if (titleText != null && LocalizationManager.instance != null)
			{
				// The index is zero-based, so index 0 puts 1 into the title format's placeholder.
				titleText.text = string.Format(LocalizationManager.instance.GetLocalizedValue(DAILY_TITLE), index + 1);
			}
			if (awardText != null)
			{
				awardText.text = award.ToString();
			}

			switch (status)
			{
				case SigninDailyStatus.CLAIMED:
				{
					active.SetActive(false);
					claimed.SetActive(true);
					break;
				}
				case SigninDailyStatus.ACTIVE:
				{
					active.SetActive(true);
					claimed.SetActive(false);
					if (animator != null)
					{
						animator.SetTrigger(TRIGGER);
					}
					break;
				}
				case SigninDailyStatus.DEACTIVE:
				{
					active.SetActive(false);
					claimed.SetActive(false);
					break;
				}
			}
		}
	}
}
