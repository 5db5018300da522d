/*
 * The main menu, the only way into a game: the second player (a human or the CPU at three
 * strengths), the skin, the world and, in it, the level to play with the stars it has won. A frame
 * marks each choice. Back closes the game.
 */
#region Using Directives

using System;
using BlockPuzzle.Common;
using BlockPuzzle.Managers;
using BlockPuzzle.ScreenSystem;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

#endregion

namespace BlockPuzzle.Screens.Menu
{
    /// <summary>
    /// The level buttons and star images are built once. Their handlers and texture delegates read
    /// _world when they run, so choosing a world only has to relabel the buttons.
    /// </summary>
    public class MainMenuScreen : BaseScreen
    {
        #region Constants
        public static readonly Color DEFAULT_TEXT_COLOR = Color.Orange;

        /// <summary>
        /// 4 worlds of 18 levels make the 72 levels that Settings.LevelsRatings holds, and rows of
        /// 6 give three rows per world.
        /// </summary>
        private const int WORLDS_AMOUNT = 4;
        private const int LEVELS_IN_WORLD = 18;
        private const int LEVELS_IN_ROW = 6;
        #endregion

        #region Variables
        private int _world;
        private readonly CommonImageButton[] _levelButtons = new CommonImageButton[LEVELS_IN_WORLD];
        #endregion

        #region Overrides

        public override void LoadContent()
        {
            base.LoadContent();

            // The menu opens on the world of the last played level: level 40 gives 40 / 18 = 2,
            // the third world.
            _world = Settings.Inst.LasPlayedLevel / LEVELS_IN_WORLD;

            new CommonImage(this, new Vector2(800, 480), new Vector2(400, 240), TextureModelManager.Inst.MenuBackground);

            //Second player
            Texture2D[] player2Textures = { TextureModelManager.Inst.MenuMan, TextureModelManager.Inst.MenuCPU1,
                                            TextureModelManager.Inst.MenuCPU2, TextureModelManager.Inst.MenuCPU3 };
            for (int i = 0; i < player2Textures.Length; i++)
            {
                // A fresh copy on each pass, so each lambda keeps its own index. The index is the
                // Player2Mode value stored, from 0 for a human to 3 for the hardest CPU.
                int mode = i;
                addChoiceButton(new Vector2(60, 60), new Vector2(70 + i * 80, 60), player2Textures[i], null,
                    () => Settings.Inst.LastPlayer2Mode == mode, () => Settings.Inst.LastPlayer2Mode = mode);
            }

            //Skin
            Texture2D[] skinTextures = { TextureModelManager.Inst.SkinMarble, TextureModelManager.Inst.SkinWood, TextureModelManager.Inst.SkinColor };
            for (int i = 0; i < skinTextures.Length; i++)
            {
                // The index is the SkinType value stored.
                int skin = i;
                addChoiceButton(new Vector2(60, 60), new Vector2(570 + i * 80, 60), skinTextures[i], null,
                    () => Settings.Inst.SkinMode == skin, () => Settings.Inst.SkinMode = skin);
            }

            //World: the drafts load after the start screen's first second.
            for (int i = 0; i < WORLDS_AMOUNT; i++)
            {
                int world = i;
                // World buttons get no fixed texture. The draft is fetched through the delegate,
                // so a button can show it once it has loaded.
                addChoiceButton(new Vector2(140, 84), new Vector2(130 + i * 180, 165), null,
                    () => TextureModelManager.Inst.GetBackgroundDraftTextureById(world),
                    () => _world == world, () => chooseWorld(world));
            }

            //Levels of the chosen world
            for (int i = 0; i < LEVELS_IN_WORLD; i++)
            {
                int index = i;
                // Six buttons per row, 90 apart from x 175 and 80 apart from y 255: i = 7 is
                // column 1, row 1, at (265, 335).
                Vector2 position = new Vector2(175 + (i % LEVELS_IN_ROW) * 90, 255 + (i / LEVELS_IN_ROW) * 80);

                _levelButtons[i] = new CommonImageButton(this, new Vector2(60, 60), position, TextureModelManager.Inst.MenuFrame60x60,
                    String.Empty, FontManager.Inst.B20, DEFAULT_TEXT_COLOR);
                // The level is worked out when the button is pressed, from the world chosen at
                // that time: world 2, button 5 opens level 41, which is labelled 42.
                _levelButtons[i].Pressed += (s, e) => ScreenManager.AddScreen(new MainGameScreen(_world * LEVELS_IN_WORLD + index));

                // The stars sit 37 below the button's centre.
                new CommonImage(this, new Vector2(56, 14), position + new Vector2(0, 37), null,
                    () => getStarTexture(_world * LEVELS_IN_WORLD + index));
            }

            // Writes the first labels; until this runs, every level button shows an empty string.
            chooseWorld(_world);
        }

        public override void HandleInput()
        {
            base.HandleInput();

            if (InputManager.Inst.IsNewGamePadButtonPressed(Buttons.Back))
            {
                // Back on the menu closes the whole game.
                ScreenManager.Game.Exit();
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// A button with a frame behind it that shows while isChosen is true.
        /// </summary>
        private void addChoiceButton(Vector2 size, Vector2 position, Texture2D texture, CommonImageButton.GetTextureDelegate getTextureDelegate,
            Func<bool> isChosen, Action choose)
        {
            // The frame is 12 larger than the button and is created first. Its delegate gives no
            // texture while the choice is not the current one.
            new CommonImage(this, size + new Vector2(12, 12), position, null,
                () => isChosen() ? TextureModelManager.Inst.MenuFrame140x140 : null);

            CommonImageButton button = new CommonImageButton(this, size, position, texture, null, null, Color.White, getTextureDelegate);
            button.Pressed += (s, e) => choose();
        }

        private void chooseWorld(int world)
        {
            _world = world;

            for (int i = 0; i < LEVELS_IN_WORLD; i++)
            {
                // Labels count from 1: in world 1, button 0 shows 19.
                _levelButtons[i].SetText((_world * LEVELS_IN_WORLD + i + 1).ToString());
            }
        }

        private Texture2D getStarTexture(int level)
        {
            // A -1 for a level never finished, or any value outside 0 to 3, gives no texture, so
            // no stars show.
            switch (Settings.Inst.LevelsRatings[level])
            {
                case 0: return TextureModelManager.Inst.Star0;
                case 1: return TextureModelManager.Inst.Star1;
                case 2: return TextureModelManager.Inst.Star2;
                case 3: return TextureModelManager.Inst.Star3;
                default: return null;
            }
        }

        #endregion
    }
}
