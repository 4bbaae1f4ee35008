/*
 * Edits the balance numbers of one wave: speed, bonus delay, draft position, color count, six
 * bonus mob counts and six sequence counts. The wave window sets WaveInfo and WaveSelectController
 * and calls View, which copies the wave into the input fields. Save copies the fields back into
 * the wave and saves the level. ViewCounts shows derived totals and is also called through the
 * static Instance by SWaveInput when a sequence field is submitted. Text that is empty or not an
 * integer is read as zero everywhere.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.EditorGame.src.UIscript.levelEdit.Paths.PathControll.Waves
{
    /// <summary>
    /// Окно свойств волны
    /// </summary>
    public class SWaveBalanceController : MonoBehaviour
    {
        #region properties
        public InputField BonusDelay;
        public Text BonusCount;
        public InputField ColorCount;
        public Text MobsCount;
        public InputField DraftPos;
        public InputField Seq1X, Seq2X, Seq3X, Seq4X, Seq5X, Seq6X;
        public InputField Bomb, Reverce, Spectr, Speed,Stopper, Trap, Infectoid;
        [HideInInspector]
        public WaveRules WaveInfo = null;
        /// <summary>
        /// Set in Awake; the last instance to wake is the one SWaveInput updates.
        /// </summary>
        public static SWaveBalanceController Instance { set; get; }

        public SWaveSelectController WaveSelectController { set; get; }
        #endregion


        void Awake()
        {
            Instance = this;
        }

        public void Save()
        {
            // There is nothing to save until a wave has been shown. WaveSelectController must also
            // be set, because the level save is reached through it.
            if (this.WaveInfo == null) return;
            // Example: the text "abc" in Speed stores 0.
            this.WaveInfo.Speed = this.StringToInt(this.Speed.text);
            this.WaveInfo.BonusDelay = this.StringToInt(this.BonusDelay.text);
            WaveInfo.DraftPosition = this.StringToInt(this.DraftPos.text);
            // MobsInfo is indexed by both bonus mob type and sequence type, one count per key.
            MobsInfo mobs = this.WaveInfo.MobsInfo;
            mobs.CountColor = this.StringToInt(this.ColorCount.text);
            mobs[MobsInfo.BonusMobType.Bomb] = this.StringToInt(this.Bomb.text);
            mobs[MobsInfo.BonusMobType.Stopper] = this.StringToInt(this.Stopper.text);
            mobs[MobsInfo.BonusMobType.Reverce] = this.StringToInt(this.Reverce.text);
            mobs[MobsInfo.BonusMobType.Trap] = this.StringToInt(this.Trap.text);
            mobs[MobsInfo.BonusMobType.Spectr] = this.StringToInt(this.Spectr.text);
            mobs[MobsInfo.BonusMobType.Infectoid] = this.StringToInt(this.Infectoid.text);


            mobs[MobsInfo.SequenceTypes.S1X] = this.StringToInt(this.Seq1X.text);
            mobs[MobsInfo.SequenceTypes.S2X] = this.StringToInt(this.Seq2X.text);
            mobs[MobsInfo.SequenceTypes.S3X] = this.StringToInt(this.Seq3X.text);
            mobs[MobsInfo.SequenceTypes.S4X] = this.StringToInt(this.Seq4X.text);
            mobs[MobsInfo.SequenceTypes.S5X] = this.StringToInt(this.Seq5X.text);
            mobs[MobsInfo.SequenceTypes.S6X] = this.StringToInt(this.Seq6X.text);

            // Each Save past the null check also saves the whole level. The wave window calls Save
            // when the selection changes and when the window is closed.
            this.WaveSelectController.PathSelectController.LevelController.OnClickSaveLevel();
        }

        public void View()
        {
            // WaveInfo must be set before View; unlike Save, there is no null check here.
            this.Speed.text = this.WaveInfo.Speed.ToString();
            this.BonusDelay.text = this.WaveInfo.BonusDelay.ToString();
            this.DraftPos.text = this.WaveInfo.DraftPosition.ToString();
            MobsInfo mobs = this.WaveInfo.MobsInfo;
            this.ColorCount.text = this.WaveInfo.MobsInfo.CountColor.ToString();
            this.Bomb.text = mobs[MobsInfo.BonusMobType.Bomb].ToString();
            this.Stopper.text = mobs[MobsInfo.BonusMobType.Stopper].ToString();
            this.Reverce.text = mobs[MobsInfo.BonusMobType.Reverce].ToString();
            this.Trap.text = mobs[MobsInfo.BonusMobType.Trap].ToString();
            this.Spectr.text = mobs[MobsInfo.BonusMobType.Spectr].ToString();
            this.Infectoid.text = mobs[MobsInfo.BonusMobType.Infectoid].ToString();

            this.Seq1X.text = mobs[MobsInfo.SequenceTypes.S1X].ToString();
            this.Seq2X.text = mobs[MobsInfo.SequenceTypes.S2X].ToString();
            this.Seq3X.text = mobs[MobsInfo.SequenceTypes.S3X].ToString();
            this.Seq4X.text = mobs[MobsInfo.SequenceTypes.S4X].ToString();
            this.Seq5X.text = mobs[MobsInfo.SequenceTypes.S5X].ToString();
            this.Seq6X.text = mobs[MobsInfo.SequenceTypes.S6X].ToString();

            // Besides each field's value, the text of its visible Text component is also written
            // directly.
            this.Speed.textComponent.text = this.WaveInfo.Speed.ToString();
            this.BonusDelay.textComponent.text = this.WaveInfo.BonusDelay.ToString();
            this.DraftPos.textComponent.text = this.WaveInfo.DraftPosition.ToString();
            this.ColorCount.textComponent.text = this.WaveInfo.MobsInfo.CountColor.ToString();
            this.Bomb.textComponent.text = mobs[MobsInfo.BonusMobType.Bomb].ToString();
            this.Stopper.textComponent.text = mobs[MobsInfo.BonusMobType.Stopper].ToString();
            this.Reverce.textComponent.text = mobs[MobsInfo.BonusMobType.Reverce].ToString();
            this.Trap.textComponent.text = mobs[MobsInfo.BonusMobType.Trap].ToString();
            this.Spectr.textComponent.text = mobs[MobsInfo.BonusMobType.Spectr].ToString();
            this.Infectoid.textComponent.text = mobs[MobsInfo.BonusMobType.Infectoid].ToString();

            this.Seq1X.textComponent.text = mobs[MobsInfo.SequenceTypes.S1X].ToString();
            this.Seq2X.textComponent.text = mobs[MobsInfo.SequenceTypes.S2X].ToString();
            this.Seq3X.textComponent.text = mobs[MobsInfo.SequenceTypes.S3X].ToString();
            this.Seq4X.textComponent.text = mobs[MobsInfo.SequenceTypes.S4X].ToString();
            this.Seq5X.textComponent.text = mobs[MobsInfo.SequenceTypes.S5X].ToString();
            this.Seq6X.textComponent.text = mobs[MobsInfo.SequenceTypes.S6X].ToString();

            // The totals are computed from the field text just written, so they must come last.
            this.ViewCounts();
        }
        
        public void ViewCounts()
        {
            // Sequence field n is weighted by n: Seq1X = 4 and Seq3X = 2 give 4 + 2 * 3 = 10 mobs.
            int mainCount = StringToInt(this.Seq1X.text) + StringToInt(this.Seq2X.text) * 2 + StringToInt(this.Seq3X.text) * 3 +
              StringToInt(this.Seq4X.text) * 4 + StringToInt(this.Seq5X.text) * 5 + StringToInt(this.Seq6X.text) * 6;
            this.MobsCount.text = mainCount.ToString();
            // Bonus mobs are a plain sum of the six bonus fields.
            int bonusCount = StringToInt(Bomb.text) + StringToInt(Stopper.text) + StringToInt(Reverce.text) + StringToInt(Trap.text)
                + StringToInt(Spectr.text) + StringToInt(Infectoid.text);
            BonusCount.text = bonusCount.ToString();
        }

        private int StringToInt(string value)
        {
            if (string.IsNullOrEmpty(value)) return 0;
            int result;
            // TryParse rejects values outside the int range as well as non-numeric text, so both
            // become zero.
            if (!int.TryParse(value, out result))
            {
                result = 0;
            }
            return result;
        }
    }
}
