/*
 * Loads the game's sound effects and plays them while the sound is on.
 */
#region Using Directives

using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework.Audio;

#endregion

namespace BlockPuzzle.Managers
{
    /// <summary>
    /// A lazily created singleton whose private constructor loads nothing. Initialize must run
    /// before any Play call, because until then every effect is null.
    /// </summary>
    public class SoundManager
    {
        #region Singleton

        private static SoundManager _inst;
        public static SoundManager Inst
        {
            get { return _inst ?? (_inst = new SoundManager()); }
        }

        private SoundManager()
        {
        }

        #endregion

        #region Properties
        public SoundEffect CommonButton { get; private set; }
        public SoundEffect MagicWand { get; private set; }
        public SoundEffect UhOh { get; private set; }
        public SoundEffect Applause { get; private set; }
        public SoundEffect YouLose { get; private set; }

        /// <summary>
        /// These are kept private so the brick sounds can only be played through the two methods
        /// below, which both go through the SoundOn check.
        /// </summary>
        private SoundEffect _brickHitVert;
        private SoundEffect _brickHitHorz;
        #endregion

        #region Public
        public void Initialize()
        {
            // ScreenManager.Inst is set only by InitializeSingleton, so Initialize must come after
            // it. The effects load through the game's own content manager.
            var cm = ScreenManager.Inst.ContentManager;

            CommonButton = cm.Load<SoundEffect>("Sounds/commonButton");
            MagicWand = cm.Load<SoundEffect>("Sounds/magicWand");
            UhOh = cm.Load<SoundEffect>("Sounds/uhOh");
            Applause = cm.Load<SoundEffect>("Sounds/applause");
            YouLose = cm.Load<SoundEffect>("Sounds/youLose");
            _brickHitVert = cm.Load<SoundEffect>("Sounds/brickHitVert");
            _brickHitHorz = cm.Load<SoundEffect>("Sounds/brickHitHorz");
        }

        public void PlaySound(SoundEffect sound)
        {
            // SoundOn is read again at every call, so switching the setting mutes or unmutes the
            // next sound at once. The first call may load Settings from storage.
            if (Settings.Inst.SoundOn)
            {
                sound.Play();
            }
        }

        public void PlayBrickHitVert()
        {
            PlaySound(_brickHitVert);
        }

        public void PlayBrickHitHorz()
        {
            PlaySound(_brickHitHorz);
        }
        #endregion
    }
}
