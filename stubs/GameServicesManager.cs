// Stand-in for the game-services provider (leaderboards, service pages): no service is reached. This is the Google Play
// build, so the store goes on to the Android side, which answers unpaid.
using UnityEngine;
using TeltaNix.Utils;

namespace TeltaNix.Bridge
{
    public class GameServicesManager : Singleton<GameServicesManager>
    {
        public void Initialize()
        {
            Debug.Log("[GameServices] initialized");
        }

        public bool IsGooglePlay()
        {
            return true;
        }

        public void ShowServiceUnavailable()
        {
            Debug.Log("[GameServices] service unavailable");
        }

        public void OpenURL(string url)
        {
            Application.OpenURL(url);
        }

        public void SetupNetwork()
        {
            Debug.Log("[GameServices] setting up the network");
        }

        public void SubmitScore(int score, int board)
        {
            Debug.Log("[GameServices] score " + score + " submitted to leaderboard " + board);
        }
    }
}
