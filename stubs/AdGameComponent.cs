/*
 * Stand-in for the phone's mobile ad service (Microsoft.Advertising.Mobile.Xna). No ad server is
 * reached: the component keeps the ads the game creates and draws nothing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Microsoft.Advertising.Mobile.Xna
{
    public class AdGameComponent : GameComponent
    {
        private readonly List<DrawableAd> _ads = new List<DrawableAd>();

        public static AdGameComponent Current { get; private set; }

        public IList<DrawableAd> Ads
        {
            get { return _ads; }
        }

        private AdGameComponent(Game game) : base(game)
        {
        }

        public static void Initialize(Game game, string applicationId)
        {
            Current = new AdGameComponent(game);
        }

        public DrawableAd CreateAd(string adUnitId, Rectangle area, bool showOnPlacement)
        {
            DrawableAd ad = new DrawableAd();
            _ads.Add(ad);
            return ad;
        }

        public void RemoveAll()
        {
            _ads.Clear();
        }
    }

    public class DrawableAd
    {
        public double LocationLatitude { get; set; }
        public double LocationLongitude { get; set; }
    }
}
