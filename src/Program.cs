using System;
using BlockPuzzle.Managers;
using Microsoft.Xna.Framework.Input.Touch;

namespace BlockPuzzle
{
    /// <summary>
    /// The desktop start. The mouse stands in for the phone's touch screen: a drag is a swipe and a
    /// click presses a button. The settings are saved when the game ends, as the phone saved them on exit.
    /// </summary>
    public static class Program
    {
        [STAThread]
        private static void Main()
        {
            using (PhoneGame game = new PhoneGame())
            {
                TouchPanel.EnableMouseTouchPoint = true;
                game.Run();
            }

            Settings.Inst.Save();
        }
    }
}
