/*
 * The player's settings and progress. They are read once from isolated storage, where the phone kept
 * them, and written back by Save.
 */
#region Using Directives

using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Xml.Serialization;

#endregion

namespace BlockPuzzle.Managers
{
    public class Settings
    {
        #region Singleton

        private const string FILE_NAME = "Settings.xml";

        private static Settings _inst;
        public static Settings Inst
        {
            get { return _inst ?? (_inst = load()); }
        }

        /// <summary>
        /// Public for XmlSerializer; the game reads Inst.
        /// </summary>
        public Settings()
        {
            SoundOn = true;
            LastPlayer2Mode = (int)Enums.Player2Mode.Primitive;
            LevelsRatings = Enumerable.Repeat(-1, 72).ToArray();
        }

        #endregion

        #region Properties
        public int LaunchesAmount { get; set; }
        public bool IsRated { get; set; }
        public bool SoundOn { get; set; }
        public bool ShowTargetOn { get; set; }
        /// <summary>
        /// A Player2Mode: 0 is a second human, 1 to 3 the CPU's strength.
        /// </summary>
        public int LastPlayer2Mode { get; set; }
        /// <summary>
        /// A SkinType.
        /// </summary>
        public int SkinMode { get; set; }
        public int LasPlayedLevel { get; set; }
        /// <summary>
        /// The stars won on each level against the CPU, -1 for a level never finished.
        /// </summary>
        public int[] LevelsRatings { get; set; }
        public double WaitSeconds { get; set; }
        public DateTime WaitSecondsLastDT { get; set; }
        #endregion

        #region Public
        public void Save()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            using (Stream stream = store.CreateFile(FILE_NAME))
            {
                new XmlSerializer(typeof(Settings)).Serialize(stream, this);
            }
        }
        #endregion

        #region Private
        private static Settings load()
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FILE_NAME))
                {
                    return new Settings();
                }

                using (Stream stream = store.OpenFile(FILE_NAME, FileMode.Open))
                {
                    return (Settings)new XmlSerializer(typeof(Settings)).Deserialize(stream);
                }
            }
        }
        #endregion
    }
}
