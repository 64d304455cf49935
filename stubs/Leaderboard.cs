// Stand-in for the leaderboard (sign-in) service (AppAdvisory.social.LeaderboardManager): it only
// says that the board was asked for.
using System;

namespace AppAdvisory.social
{
    public static class LeaderboardManager
    {
        public static int shown;
        public static void ShowLeaderboardUI()
        {
            shown++;
            Console.WriteLine("Leaderboard: shown");
        }
    }
}
