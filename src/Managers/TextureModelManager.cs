/*
 * Holds the game's textures and 3D models in one lazily created shared instance and loads them
 * through the screen manager's content manager. Loading is split into two groups.
 * InitializeCommonTextures fills the menu backgrounds, CPU and player icons, frames, toggles,
 * skins and stars. InitializeMenuAndGameTextures fills the background drafts, lock icons, debug
 * colour textures and the block and brick models. Each group has its own flag, so repeated calls
 * return at once. Every property stays null until the method that loads it has run, so callers
 * must trigger the right group first, for example before calling GetBackgroundDraftTextureById.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using BlockPuzzle.ScreenSystem;


namespace BlockPuzzle.Managers
{
    //===========================================================
    public class TextureModelManager
    {
        //-------------------------------------------------------
        private static TextureModelManager _inst;

        //-------------------------------------------------------
        public static TextureModelManager Inst
        {
            get
            {
                // The instance is created on the first read, and every later read returns that
                // same object; the private constructor below stops other code from making a second
                // one.
                if (_inst == null)
                    _inst = new TextureModelManager();

                return _inst;
            }
        }

        //-------------------------------------------------------
        private TextureModelManager()
        {
        }


        //-------------------------------------------------------
        public Texture2D BackgroundDraft0 { get; private set; }
        /// <summary>
        /// The four draft backgrounds are set only by InitializeMenuAndGameTextures and are reached
        /// by number through GetBackgroundDraftTextureById.
        /// </summary>
        public Texture2D BackgroundDraft1 { get; private set; }
        public Texture2D BackgroundDraft2 { get; private set; }
        public Texture2D BackgroundDraft3 { get; private set; }
        //
        public Texture2D[] DebugTextures { get; private set; }
        //
        public Texture2D MenuBackground { get; private set; }
        /// <summary>
        /// These backgrounds, and the frames, icons, skins and stars that follow, are set by
        /// InitializeCommonTextures; LockYellow and LockRed are the exception and come from the
        /// other group.
        /// </summary>
        public Texture2D PauseBackground { get; private set; }
        public Texture2D RateQuestionBackground { get; private set; }
        public Texture2D FinishBackground { get; private set; }
        //
        public Texture2D MenuFrame140x140 { get; private set; }
        public Texture2D MenuFrame140x60 { get; private set; }
        public Texture2D MenuFrame220x220 { get; private set; }
        public Texture2D MenuFrame220x60 { get; private set; }
        public Texture2D MenuFrame60x60 { get; private set; }
        //
        public Texture2D MenuCPU1 { get; private set; }
        public Texture2D MenuCPU2 { get; private set; }
        public Texture2D MenuCPU3 { get; private set; }
        public Texture2D MenuMan { get; private set; }
        public Texture2D Sound { get; private set; }
        public Texture2D CommonOff { get; private set; }
        public Texture2D ShowTargetOff { get; private set; }
        public Texture2D ShowTargetOn { get; private set; }
        //
        public Model BlockModel { get; private set; }
        /// <summary>
        /// BlockModel and BrickModel are the only Model assets here, and both are loaded by
        /// InitializeMenuAndGameTextures, not by the common group that loads the skin textures
        /// listed beside them.
        /// </summary>
        public Model BrickModel { get; private set; }
        public Texture2D SkinMarble { get; private set; }
        public Texture2D SkinWood { get; private set; }
        public Texture2D SkinColor { get; private set; }
        public Texture2D Star0 { get; private set; }
        public Texture2D Star1 { get; private set; }
        public Texture2D Star2 { get; private set; }
        public Texture2D Star3 { get; private set; }
        public Texture2D Star5 { get; private set; }
        public Texture2D LockYellow { get; private set; }
        public Texture2D LockRed { get; private set; }

        //-------------------------------------------------------
        private bool _isInitializedCommon;
        //
        public void InitializeCommonTextures()
        {
            // The flag is set before any asset is loaded, so if a Load call throws, later calls
            // still return here and the remaining assets are not retried.
            if (_isInitializedCommon)
            {
                return;
            }
            _isInitializedCommon = true;
            
            // Every Load goes through ScreenManager.Inst.ContentManager, so the screen manager's
            // content manager must already exist when this runs; asset names are paths relative to
            // the content root.
            MenuBackground = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuBackground");
            //
            MenuCPU1 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuCpu1");
            MenuCPU2 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuCpu2");
            MenuCPU3 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuCpu3");
            MenuMan = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuMan");
            PauseBackground = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/pauseBackground");
            RateQuestionBackground = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/rateQuestionBackground");
            FinishBackground = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/finishBackground");
            //
            MenuFrame140x140 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuFrame140x140");
            MenuFrame140x60 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuFrame140x60");
            MenuFrame220x220 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuFrame220x220");
            MenuFrame220x60 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuFrame220x60");
            MenuFrame60x60 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/menuFrame60x60");
            //
            Sound = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/sound");
            CommonOff = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/commonOff");
            ShowTargetOff = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/showTargetOff");
            ShowTargetOn = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/showTargetOn");
            //
            SkinMarble = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/skinMarble");
            SkinWood = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/skinWood");
            SkinColor = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/skinColor");
            //
            Star0 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/star0");
            Star1 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/star1");
            Star2 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/star2");
            Star3 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/star3");
            Star5 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/star5");
        }
        
        //-------------------------------------------------------
        private bool _isInitializedMenuAndGame;
        //
        public void InitializeMenuAndGameTextures()
        {
            // This uses the same guard as the common group but its own flag, so the two groups
            // load independently and in either order.
            if (_isInitializedMenuAndGame)
            {
                return;
            }
            _isInitializedMenuAndGame = true;

            BackgroundDraft0 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/common/backgroundDraft0");
            BackgroundDraft1 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/common/backgroundDraft1");
            BackgroundDraft2 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/common/backgroundDraft2");
            BackgroundDraft3 = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/common/backgroundDraft3");
            //
            LockYellow = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/lockYellow");
            LockRed = ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/menu/lockRed");
            //
            DebugTextures = new Texture2D[] {
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/green"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/lightblue"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/orange"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/prorange"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/purple"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/red"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/teal"),
                ScreenManager.Inst.ContentManager.Load<Texture2D>("Textures/debug/yellow"),
                };

            // The models load last, so if an earlier Load throws, BlockModel and BrickModel stay
            // null.
            BlockModel = ScreenManager.Inst.ContentManager.Load<Model>("Models/block/block");
            BrickModel = ScreenManager.Inst.ContentManager.Load<Model>("Models/brick/brick");
        }

        //-------------------------------------------------------
        // id in range 0-3
        public Texture2D GetBackgroundDraftTextureById(int id)
        {
            // Each id maps straight to one draft property; for example, id 2 returns
            // BackgroundDraft2. The result is null if InitializeMenuAndGameTextures has not run
            // yet, and any id outside 0 to 3, such as 4 or -1, throws ArgumentException.
            switch (id)
            {
                case 0: return BackgroundDraft0;
                case 1: return BackgroundDraft1;
                case 2: return BackgroundDraft2;
                case 3: return BackgroundDraft3;
                default: throw new ArgumentException(String.Format("Invalid backgound id '{0}'. Expected 0-3", id));
            }
        }

        //-------------------------------------------------------
        private void resetModelBonesTransform(Model model,
            Vector3? resetTranslation, Vector3? resetScale, Quaternion? resetRotation)
        {
            // Each bone's local Transform is rebuilt from its own decomposed parts, and any part
            // that has a non-null override is replaced by it; a null model is rejected before any
            // bone is touched.
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            Vector3 translation, scale;
            Quaternion rotation;

            foreach (ModelBone bone in model.Bones)
            {
                // model.Bones[0] is a parrent bone
                bone.Transform.Decompose(out scale, out rotation, out translation);

                // The scale, rotation and translation were captured just above, so the transform
                // can be reset to identity and rebuilt from them, or from the overrides, without
                // the old matrix leaking in.
                bone.Transform = Matrix.Identity;

                //
                if (resetRotation != null)
                {
                    // The transform is identity at this point, so identity times identity times
                    // the rotation matrix leaves exactly the rotation.
                    bone.Transform *= bone.Transform * Matrix.CreateFromQuaternion((Quaternion)resetRotation);
                }
                else
                {
                    bone.Transform *= bone.Transform * Matrix.CreateFromQuaternion(rotation);
                }

                //
                if (resetScale != null)
                {
                    // The composed order is rotation, then scale, then translation. Under XNA's
                    // row-vector convention a vertex is therefore rotated first, then scaled, then
                    // moved. For example, a bone with no overrides, scale 2 and translation
                    // (1,0,0) ends as R times S(2) times T(1,0,0).
                    bone.Transform *= Matrix.CreateScale((Vector3)resetScale);
                }
                else
                {
                    bone.Transform *= Matrix.CreateScale(scale);
                }

                //
                if (resetTranslation != null)
                {
                    bone.Transform *= Matrix.CreateTranslation((Vector3)resetTranslation);
                }
                else
                {
                    bone.Transform *= Matrix.CreateTranslation(translation);
                }
            }
        }
    }
}
