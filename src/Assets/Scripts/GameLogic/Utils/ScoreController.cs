/*
 * Accumulates a level's score from mobs, combos, bonus mobs and path length, and turns it into a 0
 * to 1 progress value made of three equal bands between the star thresholds. Init loads the price
 * settings and builds the thresholds and per-band divisors. It must run before Reset or any Add
 * call, because the Score setter reads _stars and _multiplers. Every addition goes through the
 * Score setter, which recomputes Progress and raises EventScoreChanged.
 */
using System;
using System.Linq;

namespace Assets.Scripts.GameLogic.Utils
{
    public class ScoreController : IResetable
    {
        /// <summary>
        /// Score and progress
        /// </summary>
        public Action<int, float> EventScoreChanged;
        private LevelSettings _levelSettings;
        private ScoreBalanceSettingsEditorDataContainer _balanceSettings;
        private float _score;

        /// <summary>
        /// Множители очков для прогрессбара
        /// </summary>
        private float[] _multiplers;

        /// <summary>
        /// Очки, необходимые для получения определенного количества звезд
        /// </summary>
        public int[] _stars;

        public ScoreController()
        {
        }

        public void Init(LevelSettings levelSettings)
        {
            _balanceSettings = SingletonGameObject<Balance>.Instance.GetContainer<ScoreBalanceSettingsEditorDataContainer>();
            _levelSettings = levelSettings;
            _multiplers = new float[4];
            // Index 0 is a zero floor, so band i runs from _stars[i-1] to _stars[i].
            _stars = new[] {0, _levelSettings.Star1, _levelSettings.Star2, _levelSettings.Star3};
            _multiplers[0] = 0;

            for (int i = 1; i < _stars.Count(); i++)
            {
                // Each divisor is the score needed per progress percent in band i. With thresholds
                // 100, 300 and 600, the divisors come out at about 3.03, 6.06 and 9.09.
                _multiplers[i] = (_stars[i] - _stars[i - 1]) / 33f; //100 / number of stars 
                // Two equal thresholds would give a zero divisor, so 1 is used instead to keep
                // GetCurrentProgress from dividing by zero.
                if (Math.Abs(_multiplers[i]) < 0.01f)
                {
                    _multiplers[i] = 1;
                }
            }
            Progress = 0;
        }

        /// <summary>
        /// Adds count plain mobs, each priced at MobPrice plus the extra price for bonusType. Then
        /// it adds the price of every bonusMobs entry other than None, and returns the total added.
        /// </summary>
        public float AddBonusEffect(BonusType bonusType, MobsInfo.BonusMobType[] bonusMobs, int count = 0)
        {
            float BonusScore = 0;

            for (int i = 0; i < count; i++)
            {
                BonusScore += AddMob(_balanceSettings.BonusAffectedAdditionalPrices[bonusType]);
            }

            foreach (MobsInfo.BonusMobType bonusMobType in bonusMobs)
            {
                if (bonusMobType == MobsInfo.BonusMobType.None)
                {
                    continue;
                }

                BonusScore += AddBonusMob(bonusMobType);
            }

            return BonusScore;
        }

        private float AddBonusMob(MobsInfo.BonusMobType bonusMobType, int exponent = 1)
        {
            float BonusScore = _balanceSettings.BonusMobsPrices[bonusMobType]*exponent;
            Score += BonusScore;

            return BonusScore;
        }

        /// <summary>
        /// Bonus mob prices are scaled by exponent. With exponent above 1, each mob is multiplied
        /// by exponent*ComboMultipler and then by the count factor in AddMobs. Otherwise
        /// isComboAffected decides whether mobs get the count factor or the flat bonus-affected
        /// surcharge instead.
        /// </summary>
        public float AddCombo(int count, MobsInfo.BonusMobType[] bonusMobs, int exponent = 1, bool isComboAffected = false)
        {
            float BonusScore = 0;
            foreach (MobsInfo.BonusMobType bonusMobType in bonusMobs)
            {
                if (bonusMobType == MobsInfo.BonusMobType.None)
                {
                    continue;
                }

                BonusScore += AddBonusMob(bonusMobType, exponent);
            }

            float comboScore;
            if (exponent > 1)
            {
                float multipler = exponent*_balanceSettings.ComboMultipler;
                comboScore = AddMobs(count, 0, multipler);
            }
            else
            {
                comboScore = AddMobs(count, 0, 1, isComboAffected);
            }

            return comboScore + BonusScore;
        }

        public float AddPathLength(float length)
        {
            // This local shadows the property; this.Score below is the property, so the setter
            // still runs.
            float Score = length*_balanceSettings.PathPrice;
            this.Score += Score;

            return Score;
        }

        public int GetCurrentStarsCount()
        {
            // Each star is worth 0.33 of progress, so 0.495 gives 1 star and the capped value 1
            // gives 3.
            return (int)(Progress / 0.33f);
        }

        public float GetCurrentProgress()
        {
            // The band is read from the score itself, so a jump over several thresholds (the
            // path bonus at the end) lands in the right band.
            int stars = _stars.Skip(1).Count(star => Score >= star);

            // All three thresholds are reached, so progress is capped at 1 and _multiplers is not
            // read past its end.
            if (stars > 2)
                return 1;

            float curScore = Score - _stars[stars];
            float result = stars * 33f;
            // With thresholds 100, 300, 600 and a score of 200, one star is reached and the score
            // is 100 into band 2. That gives 33 + 100/6.06 ≈ 49.5, returned as 0.495.
            result += (curScore) / _multiplers[stars + 1];

            return result / 100f;
        }

        private float AddMob(float additionalSum = 0, float multipler = 1, bool isBonus = false)
        {
            float result = _balanceSettings.MobPrice + additionalSum;
            result *= multipler;

            if (isBonus)
            {
                result += _balanceSettings.BonusMobAffectedAdditionalPrice;
            }

            Score += result;

            return result;
        }

        private float AddMobs(int count, float additionalSum = 0, float multipler = 1, bool isBonus = false)
        {
            float result = 0;
            //множитель для комбо (данный множитель применяется только в случае неактивности комбо эффекта)
            if (!isBonus)
            {
                // Without the bonus flag, each mob is scaled by count*CountMultipler, so the total
                // grows with the square of count. With MobPrice 10, CountMultipler 0.5 and four
                // mobs, each mob is worth 20, for 80 in all.
                multipler *= count*_balanceSettings.CountMultipler;
            }
            
            for (int i = 0; i < count; i++)
            {
                // Each mob passes through the Score setter on its own, so EventScoreChanged is
                // raised once per mob.
                result += AddMob(additionalSum, multipler, isBonus);
            }

            return result;
        }

        public float Score
        {
            get { return _score; }
            set
            {
                _score = value;
                Progress = GetCurrentProgress();
                // Listeners receive the score truncated to an int along with the fresh progress.
                EventScoreChanged.SafeInvoke((int)_score, Progress);
            }
        }

        public float Progress { get; set; }

        public void Reset()
        {
            Progress = 0;
            // The setter recomputes Progress from the zero score and raises the event.
            Score = 0;
        }
    }
}
