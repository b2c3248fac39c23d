using UnityEngine;

namespace RProject
{
    /// <summary>
    /// Sign-in and leaderboard through the game services.
    /// </summary>
    public class GPGSManager : MonoBehaviour
    {
        public string leaderboardId = "YOUR_LEADERBOARD_ID";

        public void Authenticate()
        {
            PlayGameServices.authenticate();
        }

        public void ShowLeaderBoard()
        {
            PlayGameServices.showLeaderboard(leaderboardId);
        }
    }
}
