/*
 * Supplies a camera placement for each level as a three-entry object array: a Vector3 position
 * followed by two boxed floats. GetPositionPitchYaw picks between two tables by trial mode, while
 * GetPositionPitchYawTwoBrainsMode is a third table that callers must call on their own. Each
 * table is a switch over the level number, and levels without a case fall to the default. The
 * three tables list different levels, so one level can be tuned in one table and use the default
 * in another. The class keeps no state besides its single lazily created instance, so every call
 * with the same arguments returns equal values.
 */
#region Using Directives

using Microsoft.Xna.Framework;

#endregion

namespace BlockPuzzle.Managers
{
    public class LevelsCoordsManager
    {
        #region Singleton

        /// <summary>
        /// Holds the one instance; it is created on the first read of Inst and never replaced.
        /// </summary>
        private static LevelsCoordsManager _inst;
        public static LevelsCoordsManager Inst
        {
            // The null-coalescing assignment runs the constructor only while _inst is still null,
            // so later reads return the same object.
            get { return _inst ?? (_inst = new LevelsCoordsManager()); }
        }

        /// <summary>
        /// Private so that Inst is the only way to reach an instance.
        /// </summary>
        private LevelsCoordsManager()
        {
        }

        #endregion


        /// <summary>
        /// Trial mode selects the table that leaves room for the ad banner, and any other value
        /// selects the ad-free table. Example: level 0 gives a position of (-3, 68, 68) in trial
        /// mode and (-5, 70, 70) otherwise, with the same two floats in both.
        /// </summary>
        public object[] GetPositionPitchYaw(int level, bool isTrialMode)
        {
            if (!isTrialMode)
                return GetPositionPitchYawADFree(level);
            return GetPositionPitchYawAD(level);
        }

        #region Std
        /// <summary>
        /// Only one number varies per level, and it is used for both Y and Z while X stays at -5,
        /// so raising it moves the position out along the line where Y equals Z. Example: level 12
        /// yields (-5, 95, 95); level 3 has no case and yields the default (-5, 93, 93).
        /// </summary>
        public object[] GetPositionPitchYawADFree(int level)
        {
            int axisYZ = 90;
            switch (level)
            {
                // To tune a level, add or edit its case here. A level left out keeps the default
                // below, which is also what negative numbers and numbers past the last case get.
                case 0:
                    axisYZ = 70;
                    break;
                case 1:
                    axisYZ = 84;
                    break;
                case 2:
                    axisYZ = 80;
                    break;
                case 4:
                    axisYZ = 84;
                    break;
                case 5:
                    axisYZ = 90;
                    break;
                case 6:
                    axisYZ = 88;
                    break;
                case 9:
                    axisYZ = 80;
                    break;
                case 11:
                    axisYZ = 80;
                    break;
                case 12:
                    axisYZ = 95;
                    break;
                case 13:
                    axisYZ = 83;
                    break;
                case 17:
                    axisYZ = 98;
                    break;
                case 18:
                    axisYZ = 73;
                    break;
                case 20:
                    axisYZ = 85;
                    break;
                case 22:
                    axisYZ = 80;
                    break;
                case 25:
                    axisYZ = 83;
                    break;
                case 27:
                    axisYZ = 88;
                    break;
                case 30:
                    axisYZ = 95;
                    break;
                case 31:
                    axisYZ = 100;
                    break;
                case 33:
                    axisYZ = 90;
                    break;
                case 34:
                    axisYZ = 88;
                    break;
                case 35:
                    axisYZ = 90;
                    break;
                case 36:
                    axisYZ = 85;
                    break;
                case 37:
                    axisYZ = 83;
                    break;
                case 38:
                    axisYZ = 77;
                    break;
                case 39:
                    axisYZ = 90;
                    break;
                case 40:
                    axisYZ = 80;
                    break;
                case 41:
                    axisYZ = 83;
                    break;
                case 42:
                    axisYZ = 88;
                    break;
                case 43:
                    axisYZ = 102;
                    break;
                case 44:
                    axisYZ = 102;
                    break;
                case 45:
                    axisYZ = 85;
                    break;
                case 48:
                    axisYZ = 88;
                    break;
                case 49:
                    axisYZ = 88;
                    break;
                case 50:
                    axisYZ = 90;
                    break;
                case 51:
                    axisYZ = 88;
                    break;
                case 52:
                    axisYZ = 80;
                    break;
                case 53:
                    axisYZ = 88;
                    break;
                case 54:
                    axisYZ = 77;
                    break;
                case 55:
                    axisYZ = 78;
                    break;
                case 56:
                    axisYZ = 77;
                    break;
                case 57:
                    axisYZ = 85;
                    break;
                case 58:
                    axisYZ = 85;
                    break;
                case 59:
                    axisYZ = 88;
                    break;
                case 60:
                    axisYZ = 83;
                    break;

                // Levels above 60 are listed only where they differ from the default, so 62, 64
                // and 66 to 68 use 93.
                case 61:
                    axisYZ = 112;
                    break;
                case 63:
                    axisYZ = 97;
                    break;

                case 65:
                    axisYZ = 90;
                    break;
                case 69:
                    axisYZ = 102;
                    break;

                // Catches every level without a case, including 3, 7, 8, 10 and anything above 69.
                default:
                    axisYZ = 93;
                    break;
            }

            // A fresh array is built on each call. Entry 0 is a boxed Vector3 and entries 1 and 2
            // are boxed floats, so callers must unbox with exactly those types; unboxing to
            // another type, such as double, throws InvalidCastException. The second entry, -π/4,
            // and the third, 0, are the same for every level.
            return new object[] { new Vector3(-5, axisYZ, axisYZ), -MathHelper.PiOver4, 0f };
        }
        #endregion

        #region With AD

        /// <summary>
        /// Unlike the ad-free table, Y and Z are set separately, and Z is always equal to Y or
        /// above it, most often by 8. X stays at -5 except for levels 0 and 36. Example: level 2
        /// yields (-5, 86, 94). A level with no case, such as 31, yields the default (-5, 89, 97)
        /// even though the ad-free table has its own value for it.
        /// </summary>
        public object[] GetPositionPitchYawAD(int level)
        {
            // X gets its value before the switch because only two cases change it. Y and Z are
            // left unassigned, so the compiler's definite-assignment check rejects any case,
            // including a new one, that forgets to set both.
            int axisX = -5;
            int axisY;
            int axisZ;

            switch (level)
            {
                case 0:
                    axisX = -3;
                    axisY = 68;
                    axisZ = 68;
                    break;
                case 1:
                    axisY = 82;
                    axisZ = 82;
                    break;
                case 2:
                    axisY = 86;
                    axisZ = 94;
                    break;
                case 4:
                    axisY = 78;
                    axisZ = 86;
                    break;
                case 5:
                    axisY = 83;
                    axisZ = 91;
                    break;
                case 6:
                    axisY = 84;
                    axisZ = 92;
                    break;
                case 9:
                    axisY = 78;
                    axisZ = 86;
                    break;
                case 11:
                    axisY = 76;
                    axisZ = 84;
                    break;
                case 12:
                    axisY = 86;
                    axisZ = 94;
                    break;
                case 13:
                    axisY = 80;
                    axisZ = 88;
                    break;
                case 17:
                    axisY = 93;
                    axisZ = 101;
                    break;
                case 18:
                    axisY = 72;
                    axisZ = 72;
                    break;
                case 20:
                    axisY = 81;
                    axisZ = 89;
                    break;
                case 21:
                    axisY = 86;
                    axisZ = 94;
                    break;
                case 22:
                    axisY = 80;
                    axisZ = 88;
                    break;
                case 24:
                    axisY = 92;
                    axisZ = 92;
                    break;
                case 25:
                    axisY = 82;
                    axisZ = 82;
                    break;
                case 26:
                    axisY = 92;
                    axisZ = 92;
                    break;
                case 27:
                    axisY = 83;
                    axisZ = 91;
                    break;
                case 30:
                    axisY = 94;
                    axisZ = 94;
                    break;
                case 33:
                    axisY = 90;
                    axisZ = 90;
                    break;
                case 34:
                    axisY = 84;
                    axisZ = 92;
                    break;
                case 36:
                    // Level 36 sets X to 0; it is the only case besides level 0 that overrides the
                    // -5 start.
                    axisX = 0;
                    axisY = 76;
                    axisZ = 84;
                    break;
                case 37:
                    axisY = 82;
                    axisZ = 82;
                    break;
                case 38:
                    axisY = 77;
                    axisZ = 77;
                    break;
                case 39:
                    axisY = 89;
                    axisZ = 89;
                    break;
                case 40:
                    axisY = 83;
                    axisZ = 87;
                    break;
                case 41:
                    axisY = 78;
                    axisZ = 86;
                    break;
                case 42:
                    axisY = 84;
                    axisZ = 92;
                    break;
                case 43:
                    axisY = 96;
                    axisZ = 104;
                    break;
                case 45:
                    axisY = 78;
                    axisZ = 86;
                    break;


                // Levels 44, 46 and 47 have no case here and use the default.
                case 48:
                    axisY = 84;
                    axisZ = 92;
                    break;
                case 49:
                    axisY = 83;
                    axisZ = 91;
                    break;
                case 50:
                    axisY = 87;
                    axisZ = 95;
                    break;
                case 51:
                    axisY = 84;
                    axisZ = 92;
                    break;
                case 52:
                    axisY = 76;
                    axisZ = 84;
                    break;
                case 53:
                    axisY = 83;
                    axisZ = 91;
                    break;
                case 54:
                    axisY = 77;
                    axisZ = 77;
                    break;
                case 55:
                    axisY = 77;
                    axisZ = 77;
                    break;
                case 56:
                    axisY = 71;
                    axisZ = 79;
                    break;
                case 57:
                    axisY = 81;
                    axisZ = 89;
                    break;
                case 58:
                    axisY = 81;
                    axisZ = 89;
                    break;
                case 59:
                    axisY = 77;
                    axisZ = 77;
                    break;


                case 61:
                    axisY = 100;
                    axisZ = 108;
                    break;
                case 63:
                    axisY = 90;
                    axisZ = 102;
                    break;


                case 65:
                    axisY = 78;
                    axisZ = 86;
                    break;
                case 69:
                    axisY = 91;
                    axisZ = 99;
                    break;

                // Reached by every level without a case, such as 3, 31, 35, 44 or 60.
                default:
                    axisY = 89;
                    axisZ = 97;
                    break;
            }

            // Same array shape and same two floats as the ad-free table, so a caller can handle
            // the result of GetPositionPitchYaw the same way whichever table was used.
            return new object[] {new Vector3(axisX, axisY, axisZ), -MathHelper.PiOver4, 0f};
        }
        #endregion
       
        #region For TwoBrainsMode
        /// <summary>
        /// Only the Y coordinate varies here: X and Z are both fixed at -5, and the second entry is
        /// -π/2 rather than -π/4, so the position moves only along the Y axis as the value grows.
        /// Example: level 30 yields (-5, 160, -5), and level 3 has no case and yields (-5, 135,
        /// -5). This table lists levels up to 71.
        /// </summary>
        public object[] GetPositionPitchYawTwoBrainsMode(int level)
        {
            int axisY;
            switch (level)
            {
                case 0:
                    axisY = 110;
                    break;
                case 1:
                    axisY = 120;
                    break;
                case 2:
                    axisY = 145;
                    break;
                case 5:
                    axisY = 145;
                    break;
                case 8:
                    axisY = 125;
                    break;
                case 9:
                    axisY = 145;
                    break;
                case 13:
                    axisY = 140;
                    break;
                case 15:
                    axisY = 145;
                    break;
                case 18:
                    axisY = 110;
                    break;
                case 20:
                    axisY = 120;
                    break;
                case 21:
                    axisY = 130;
                    break;
                case 25:
                    axisY = 120;
                    break;
                case 29:
                    axisY = 140;
                    break;
                case 30:
                    axisY = 160;
                    break;
                case 31:
                    axisY = 150;
                    break;
                case 35:
                    axisY = 150;
                    break;
                case 36:
                    axisY = 115;
                    break;
                case 37:
                    axisY = 115;
                    break;
                case 38:
                    axisY = 115;
                    break;
                case 43:
                    axisY = 145;
                    break;
                case 44:
                    axisY = 145;
                    break;
                case 46:
                    axisY = 145;
                    break;
                case 50:
                    axisY = 150;
                    break;
                case 54:
                    axisY = 115;
                    break;
                case 55:
                    axisY = 120;
                    break;
                case 56:
                    axisY = 120;
                    break;
                case 57:
                    axisY = 120;
                    break;
                case 58:
                    axisY = 125;
                    break;
                case 59:
                    axisY = 125;
                    break;
                case 61:
                    axisY = 160;
                    break;
                case 63:
                    axisY = 160;
                    break;
                case 69:
                    axisY = 160;
                    break;
                case 70:
                    axisY = 150;
                    break;
                case 71:
                    axisY = 150;
                    break;
                // Covers every level without a case, for instance 3, 4, 6, 7 and everything above
                // 71.
                default:
                    axisY = 135;
                    break;
            }
            // As with the other tables, the first entry must be unboxed as Vector3 and the other
            // two as float.
            return new object[] { new Vector3(-5, axisY, -5), -MathHelper.PiOver2, 0f };
        }
        #endregion
    }
}
