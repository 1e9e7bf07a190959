using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
    /// <summary>
    /// Draws each number of min..max (or each index of an array) once per round.
    /// </summary>
    public class Randomizer
    {
        public readonly RandomizerRules randomRule;

        public Randomizer(System.Array array, bool flag) : this(0, array.Length - 1, flag)
        {
        }

        public Randomizer(int min, int max, bool flag) : this(new RandomizerRules(), min, max)
        {
        }

        private Randomizer(RandomizerRules rule, int min, int max)
        {
            randomRule = rule;
            rule.setRange(min, max);
        }

        public static Randomizer CreateRandomizer<R>(int min, int max) where R : RandomizerRules, new()
        {
            return new Randomizer(new R(), min, max);
        }

        /// <summary>
        /// The next number; with none left a new round starts, or -1 is returned when autoReset
        /// is false.
        /// </summary>
        public int getRandom(bool autoReset = true)
        {
            if (!randomRule.hasNumbersLeft())
            {
                if (!autoReset)
                    return -1;
                randomRule.Reset();
            }
            return randomRule.draw();
        }
    }

    /// <summary>
    /// The default rule: each number once until Reset.
    /// </summary>
    public class RandomizerRules
    {
        protected readonly List<int> left = new List<int>();
        protected int last;
        private int min, max;

        internal void setRange(int min, int max)
        {
            this.min = min;
            this.max = max;
            last = min - 1;
            Reset();
        }

        public bool hasNumbersLeft()
        {
            return left.Count > 0;
        }

        public void Reset()
        {
            left.Clear();
            for (int i = min; i <= max; i++)
                left.Add(i);
        }

        internal int draw()
        {
            int i = pick();
            last = left[i];
            left.RemoveAt(i);
            return last;
        }

        protected virtual int pick()
        {
            return Random.Range(0, left.Count);
        }

        /// <summary>
        /// Never draws the last drawn number again first thing in a new round.
        /// </summary>
        public class SemiRandom : RandomizerRules
        {
            protected override int pick()
            {
                int i;
                do
                    i = Random.Range(0, left.Count);
                while (left.Count > 1 && left[i] == last);
                return i;
            }
        }
    }
}
