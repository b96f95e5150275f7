/*
 * Chooses the next board by its position among the sorted board names. By default every board is
 * served once in that order, then boards are picked at random without an immediate repeat.
 * Supplied randomization ranges come first: each range, under keys "1", "2" and so on with from,
 * to, other and count, becomes an array of random indexes. When the ranges run out, the manager
 * switches for good to default order, which resumes at the count of boards already served.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SaltrSDK.Domain.Model.Canvas;
using UnityEngine;

namespace Welnora.Jump
{
    public class SaltrBoardManager
    {
        #region Keys

        const string RangeTokenFrom = "from";
        const string RangeTokenTo = "to";
        const string RangeTokenOther = "other";
        const string RangeTokenCount = "count";

        #endregion

        #region Delegates
        /// <summary>
        /// Points at the current selection strategy. It starts on default order and moves to
        /// randomization order if the first range yields indexes. It returns to default order for
        /// good once the ranges are used up.
        /// </summary>
        Func<int> GetNextBoardIndexDelegate;
        #endregion

        #region Variables
        Dictionary<string, SLTCanvasBoard> _boards;
        List<string> _boardNames;

        IEnumerator _randomizationRangeIndexes;

        /// <summary>
        /// Number of ranges read so far. The next range is looked up under key pointer + 1.
        /// </summary>
        int _randomizationFeaturePointerIndex;
        int _currentRandRangeCount = -1;
        Dictionary<string, object> _randomizationData;
        int _currentRandRangeFrom;
        int _currentRandRangeTo;
        int _currentRandRangeOther;
        int _boardsCount;

        int _lastBoardIndex;
        #endregion

        public SaltrBoardManager(Dictionary<string, SLTCanvasBoard> boards, Dictionary<string, object> randomizationRanges)
        {
            _boards = boards;
            _boardsCount = _boards.Count;
            _boardNames = _boards.Keys.ToList();
            // Sorted so that each index refers to one fixed name. With string ordering, board10
            // comes before board2.
            _boardNames.Sort();
            _lastBoardIndex = 0;
            CreatedBoardsCount = 0;

            GetNextBoardIndexDelegate = GetNextBoardIndexByDefaultOrder;


            if (randomizationRanges != null)
            {
                _randomizationFeaturePointerIndex = 0;
                _randomizationData = randomizationRanges;

                if (AreDefinedIndexesByRange())
                {
                    GetNextBoardIndexDelegate = GetNextBoardIndexByRandomizationOrder;
                }
            }
        }

        public int CreatedBoardsCount { get; private set; }
        public string NextBoardName { get; private set; }

        bool AreDefinedIndexesByRange()
        {
            bool isOk = false;

            if (DefineRangeVars())
            {
                isOk = DefineIndexesByRange();
            }
            return isOk;
        }

        bool DefineRangeVars()
        {
            // The range count alone decides whether another range exists, so the keys must run
            // from 1 to n without gaps. A missing key throws, and a value that is not a
            // Dictionary<string, object> leaves rng null.
            bool isFound = _randomizationData.Count > _randomizationFeaturePointerIndex;

            if (isFound)
            {
                var rng = _randomizationData[(_randomizationFeaturePointerIndex + 1).ToString()] as Dictionary<string, object>;

                _randomizationFeaturePointerIndex++;

                _currentRandRangeFrom = Convert.ToInt32(rng[RangeTokenFrom]);
                _currentRandRangeTo = Convert.ToInt32(rng[RangeTokenTo]);
                _currentRandRangeOther = Convert.ToInt32(rng[RangeTokenOther]);
                _currentRandRangeCount = Convert.ToInt32(rng[RangeTokenCount]);

                // from and to are 1-based board positions, and to is clipped to the number of
                // boards.
                if (_currentRandRangeTo > _boardsCount)
                {
                    _currentRandRangeTo = _boardsCount;
                }
            }
            return isFound;
        }

        public SLTCanvasBoard GetNextBoard()
        {

            // The delegate may replace itself during this call. CreatedBoardsCount counts every
            // board served by either strategy.
            int boardIndex = GetNextBoardIndexDelegate();
            NextBoardName = _boardNames[boardIndex];
            SLTCanvasBoard board = _boards[NextBoardName];
            _lastBoardIndex = boardIndex;
            CreatedBoardsCount++;

            return board;
        }



        #region Randomization order
        int GetNextBoardIndexByRandomizationOrder()
        {
            int boardIndex = -1;

            // Reads the next index from the current range's array. When that array and every later
            // range are exhausted, default order takes over for this call and all later ones.
            if (CheckIndexeAvailability())
            {
                boardIndex = (int)_randomizationRangeIndexes.Current;
            }
            else
            {
                GetNextBoardIndexDelegate = GetNextBoardIndexByDefaultOrder;
                boardIndex = GetNextBoardIndexDelegate();
            }
            return boardIndex;
        }

        bool CheckIndexeAvailability()
        {
            if (!_randomizationRangeIndexes.MoveNext())
            {
                if (AreDefinedIndexesByRange())
                {
                    // A freshly built enumerator needs one MoveNext before Current is valid, so
                    // the new range is advanced here.
                    return _randomizationRangeIndexes.MoveNext();
                }
                return false;
            }
            return true;
        }

        bool DefineIndexesByRange()
        {
            bool canFind = false;

            // Example with 10 boards and a range from 3 to 7, count 2, other 1. The span is 5, and
            // count 2 is below it, so the length becomes 2. Other is capped at that length and at
            // the 8 boards left, giving 1. A count of 0, or one not below the span, keeps the
            // whole span. A from or to of 0 or less, or a to below from, yields no indexes.
            int rangeLength = _currentRandRangeTo - _currentRandRangeFrom + 1;
            bool randRangeCountCondition = _currentRandRangeCount > 0 && _currentRandRangeCount < rangeLength;
            rangeLength = randRangeCountCondition ? _currentRandRangeCount : rangeLength;
            bool canDoRandomization = rangeLength > 0 && _currentRandRangeTo > 0 && _currentRandRangeFrom > 0;

            if (canDoRandomization)
            {
                int[] rangeIndexes = GetRandomIndexesByRange(rangeLength);
                int otherIndexesCount = _currentRandRangeOther < rangeLength ? _currentRandRangeOther : rangeLength;
                otherIndexesCount = (_boardsCount - rangeLength) > otherIndexesCount ? otherIndexesCount : _boardsCount - rangeLength;

                if (otherIndexesCount > 0)
                {
                    SetOtherIndexesToRange(rangeIndexes, otherIndexesCount);
                }

                _randomizationRangeIndexes = rangeIndexes.GetEnumerator();
                canFind = true;
            }
            return canFind;
        }

        int[] GetRandomIndexesByRange(int rangeLength)
        {
            int[] indexes = new int[rangeLength];
            for (int i = 0; i < rangeLength; i++)
            {
                int index = -1;
                do
                {
                    // Draws zero-based indexes from from - 1 to to - 1, since the upper bound is
                    // exclusive. A repeat is redrawn, except that 0 is accepted even when present,
                    // and the array starts filled with zeros.
                    index = UnityEngine.Random.Range(_currentRandRangeFrom - 1, _currentRandRangeTo);
                }
                while (indexes.Contains(index) && index != 0);
                indexes[i] = index;
            }
            return indexes;
        }

        /// <summary>
        /// Replaces otherIndexesCount randomly chosen slots of the range array with indexes from
        /// outside the range, so the sequence mixes in-range boards with others.
        /// </summary>
        void SetOtherIndexesToRange(int[] definedRangeIndexes, int otherIndexesCount)
        {
            int[] indexes = new int[otherIndexesCount];

            for (int i = 0; i < otherIndexesCount; i++)
            {
                int index = -1;
                do
                {
                    index = UnityEngine.Random.Range(0, _boardsCount);
                }
                // Redraws while the index lies inside the range or was already chosen, except that
                // 0 is always accepted.
                while (index != 0 &&
                    ((index >= _currentRandRangeFrom - 1 && index <= _currentRandRangeTo - 1) || indexes.Contains(index)));
                indexes[i] = index;

                int any = -1;
                do
                {
                    // Picks a slot whose value does not appear in indexes, so earlier replacements
                    // are kept. The unused slots of indexes still hold 0.
                    any = UnityEngine.Random.Range(0, definedRangeIndexes.Length);
                }
                while (indexes.Contains(definedRangeIndexes[any]));

                definedRangeIndexes[any] = index;
            }

        }
        #endregion

        #region Default order
        /// <summary>
        /// For the first _boardsCount boards this yields 0, 1, 2 in order; after that it picks at
        /// random, never the last board again unless it is the only one.
        /// </summary>
        int GetNextBoardIndexByDefaultOrder()
        {
            int boardIndex = -1;
            if (CreatedBoardsCount >= _boardsCount)
            {
                boardIndex = UnityEngine.Random.Range(0, _boardsCount);
                // A single board is served again, as there is no other to draw.
                while (_boardsCount > 1 && _lastBoardIndex == boardIndex)
                {
                    boardIndex = UnityEngine.Random.Range(0, _boardsCount);
                }

            }
            else
            {
                // After a fallback from randomization, CreatedBoardsCount already includes the
                // randomized boards. For example, after 5 of them with 8 boards, default order
                // resumes at index 5.
                boardIndex = CreatedBoardsCount;
            }
            return boardIndex;
        }

        static void ShuffleArray<T>(T[] array)
        {
            int n = array.Length;
            for (int i = 0; i < n; i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, n);
                T temp = array[randomIndex];
                array[randomIndex] = array[i];
                array[i] = temp;
            }
        }
        #endregion

    }
}
