/*
 * Loads a fixed set of sprite fonts, named B and R plus a size, through the screen manager's
 * content manager the first time the singleton is read. Each font is exposed through a property
 * that only this class can set. Since loading runs inside the constructor, the first read of Inst
 * must come after ScreenManager.Inst.ContentManager is ready to load content.
 */
#region Using Directives

using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework.Graphics;

#endregion
namespace BlockPuzzle.Managers
{
    public class FontManager
    {
        #region Singleton

        private static FontManager _inst;
        public static FontManager Inst
        {
            // If any Load call throws, the constructor fails before _inst is assigned, so the
            // exception reaches that reader and the next read tries the whole load again.
            get { return _inst ?? (_inst = new FontManager()); }
        }

        private FontManager()
        {
            initializeFonts();
        }

        /// <summary>
        /// Each property is filled once by initializeFonts and then only read.
        /// </summary>
        public SpriteFont B14 { get; private set; }
        public SpriteFont B18 { get; private set; }
        public SpriteFont B20 { get; private set; }
        public SpriteFont B22 { get; private set; }
        public SpriteFont B24 { get; private set; }
        public SpriteFont B26 { get; private set; }
        public SpriteFont B28 { get; private set; }
        public SpriteFont B32 { get; private set; }

        public SpriteFont R10 { get; private set; }
        public SpriteFont R12 { get; private set; }
        public SpriteFont R14 { get; private set; }
        public SpriteFont R16 { get; private set; }
        public SpriteFont R18 { get; private set; }
        public SpriteFont R20 { get; private set; }
        public SpriteFont R22 { get; private set; }
        public SpriteFont R24 { get; private set; }
        public SpriteFont R26 { get; private set; }
        public SpriteFont R32 { get; private set; }
        public SpriteFont R48 { get; private set; }
        public SpriteFont R52 { get; private set; }
        public SpriteFont R72 { get; private set; }

        private void initializeFonts()
        {
            // Every asset path below must exist in the content project, because
            // ContentManager.Load throws ContentLoadException for a missing one. Load returns its
            // cached object if the same path was loaded before.
            var cm = ScreenManager.Inst.ContentManager;

            B14 = cm.Load<SpriteFont>("Fonts/b14");
            B18 = cm.Load<SpriteFont>("Fonts/b18");
            B20 = cm.Load<SpriteFont>("Fonts/b20");
            B22 = cm.Load<SpriteFont>("Fonts/b22");
            B24 = cm.Load<SpriteFont>("Fonts/b24");
            B26 = cm.Load<SpriteFont>("Fonts/b26");
            B28 = cm.Load<SpriteFont>("Fonts/b28");
            B32 = cm.Load<SpriteFont>("Fonts/b32");

            R10 = cm.Load<SpriteFont>("Fonts/r10");
            R12 = cm.Load<SpriteFont>("Fonts/r12");
            R14 = cm.Load<SpriteFont>("Fonts/r14");
            R16 = cm.Load<SpriteFont>("Fonts/r16");
            R18 = cm.Load<SpriteFont>("Fonts/r18");
            R20 = cm.Load<SpriteFont>("Fonts/r20");
            R22 = cm.Load<SpriteFont>("Fonts/r22");
            R24 = cm.Load<SpriteFont>("Fonts/r24");
            R26 = cm.Load<SpriteFont>("Fonts/r26");
            R32 = cm.Load<SpriteFont>("Fonts/r32");
            R48 = cm.Load<SpriteFont>("Fonts/r48");
            R52 = cm.Load<SpriteFont>("Fonts/r52");
            R72 = cm.Load<SpriteFont>("Fonts/r72");
        }
        #endregion
    }
}
