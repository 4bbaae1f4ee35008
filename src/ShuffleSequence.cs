/*
 * Yields each integer of an inclusive range once, in random order, by removing a random remaining
 * element at each step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ShuffleSequence : IEnumerable<int>
{
    private List<int> _toShuffle;

    private Random _rnd = new Random();

    public ShuffleSequence(int maxInclusive) : this(1, maxInclusive)
    {
    }

    public ShuffleSequence(int minInclusive, int maxInclusive)
    {
        _toShuffle = Enumerable.Range(minInclusive, maxInclusive - minInclusive + 1).ToList();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    public IEnumerator<int> GetEnumerator()
    {
        // Enumeration consumes the list, so a second pass over the same instance yields nothing.
        while (_toShuffle.Count > 0)
        {
            int index = _rnd.Next(_toShuffle.Count);
            yield return _toShuffle[index];
            _toShuffle.RemoveAt(index);
        }
    }
}
