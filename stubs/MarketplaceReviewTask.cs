/*
 * Stand-in for the phone store's review task (Microsoft.Phone.Tasks). There is no store here, so
 * Show writes one line to the console where the phone would open the game's review page.
 */
using System;

namespace Microsoft.Phone.Tasks
{
    public class MarketplaceReviewTask
    {
        public void Show()
        {
            Console.WriteLine("Marketplace: the store's review page would open here.");
        }
    }
}
