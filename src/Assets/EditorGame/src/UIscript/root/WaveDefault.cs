/*
 * Compile-time defaults for wave settings: mob count, speed and rollback, bonus delay and per-type
 * ratios, and the color count with per-color ratios.
 */
namespace Assets.EditorGame.src.UIscript.root {
    public class WaveDefault {
        public const int CountMobs = 20;
        public const int SpeedMobs = 60;
        public const int RollbackPosition = 500;

        /// <summary>
        /// As const values, these are copied into the code that uses them at compile time.
        /// </summary>
        public const int BonusDelay = 3;
        public const int BonusRatio = 0;
        public const int BombxRatio = 1;
        public const int StopperxRatio = 0;
        public const int RevercexRatio = 0;
        public const int TrapxRatio = 0;
        public const int SpectrxRatio = 0;
        public const int InfectoidxRatio = 0;


        public const int CountColor = 4;
        public const int S1xRatio = 40;
        public const int S2xRatio = 0;
        public const int S3xRatio = 0;
        public const int S4xRatio = 0;
        public const int S5xRatio = 0;
        public const int S6xRatio = 0;
    }
}
