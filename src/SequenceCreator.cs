/*
 * Builds randomised spawn orders for mobs. One is a colour list made of same-colour groups, whose
 * lengths and counts come from MobsInfo; the other is a shuffled list of bonus mob types. Both
 * methods fill a list of values and then read it in an order drawn from ShuffleSequence.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SequenceCreator
{
    public static IEnumerable<MobsInfo.MobColor> GetColorSequence(MobsInfo mobsInfo)
    {
        List<MobsInfo.MobColor> sequence = new List<MobsInfo.MobColor>();
        List<int> seqList = new List<int>();

        // Sequence type k adds Sequences[k] entries of value k+1, which is a group length. For
        // example, counts {2, 1} give lengths 1, 1 and 2.
        DRALAVELUtils.PerfomOnEllEnumItems<MobsInfo.SequenceTypes>((item) =>
        {
            for (int i = 0; i < mobsInfo.Sequences[item]; i++)
            {
                seqList.Add(item + 1);
            }
        });

        // An empty list makes an empty range, so the result is empty.
        var randomSequence = new ShuffleSequence(0, seqList.Count - 1);

        MobsInfo.MobColor mobColor = MobsInfo.MobColor.Red;
        MobsInfo.MobColor prevColor = mobColor;

        foreach (int seq in randomSequence)
        {
            // Loops until the colour differs from the previous group, so adjacent groups never
            // share a colour, unless there is only one colour.
            do
            {
                mobColor = GetRandomMobColor(mobsInfo.CountColor);
            }
            while (mobColor == prevColor && mobsInfo.CountColor > 1);

            // Adds seqList[seq] copies of the chosen colour as one group.
            for (int i = seqList[seq]; i > 0; i--)
            {
                sequence.Add(mobColor);
            }
            prevColor = mobColor;
        }
        return sequence;
    }

    public static List<MobsInfo.BonusMobType> GetBonusSequence(MobsInfo mobsInfo)
    {
        List<int> seqList = new List<int>();

        // Covers the first GetEnumLength-1 enum indices, adding index i Bonuses[i] times.
        for (int i = 0; i < DRALAVELUtils.GetEnumLength<MobsInfo.BonusMobType>() - 1; i++)
        {
            for (int j = 0; j < mobsInfo.Bonuses[i]; j++)
            {
                seqList.Add(i);
            }
        }

        var randomSequence = new ShuffleSequence(0, seqList.Count - 1);

        return randomSequence.Select(item => (MobsInfo.BonusMobType)seqList[item]).ToList();
    }

    /// <summary>
    /// Возвращает маску случайного цвета, с учетом количества цветов.
    /// </summary>
    public static MobsInfo.MobColor GetRandomMobColor(int countColor)
    {
        // Random.value*10 modulo countColor picks a bit index below countColor. With three
        // colours, 0.47 gives 4.7 % 3 = 1.7, which is index 1 and mask 2.
        int mobColor = 1 << (int)(Random.value * 10 % countColor);
        return (MobsInfo.MobColor)mobColor;
    }

    private static int GetRandom(int[] chances)
    {
        int index;
        int chance;
        int count = chances.Count();
        // Uses rejection sampling: an index is kept when a roll from 1 to 100 is within its
        // chance, so picks follow the chances as percentages. At least one positive entry is
        // needed, or the loop never ends.
        do
        {
            index = (int)(Random.value * count);
            chance = (int)(Random.value * 100) + 1;
        } while (chance > chances[index]);

        return index;
    }
}
