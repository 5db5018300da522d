/*
 * Stand-in for the phone store's licence service (Microsoft.Xna.Framework.GamerServices.Guide).
 * Nothing here was bought, so the game always runs as a trial: IsTrialMode has no setter and no
 * switch. ShowMarketplace writes one line to the console where the phone would open the store.
 */
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode
        {
            get { return true; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("Marketplace: the store's page of the game would open here for {0}.", player);
        }
    }
}
