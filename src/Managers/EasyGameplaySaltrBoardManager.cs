/*
 * Serves boards named "easy1", "easy2" and so on for early gameplays. The number advances with the
 * gameplay count given at construction and with each board already served. Null is returned once
 * the number passes the count of board names that start with "easy".
 */
using SaltrSDK.Domain.Model.Canvas;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Managers
{
    public class EasyGameplaySaltrBoardManager
    {
        #region Variables
        const double Step = 2;
        Dictionary<string, SLTCanvasBoard> _boards;
        List<string> _boardNames;
        int _gameplayCount;
        int _easyBoardsCount;
        int _easyBoardIndex;                       
        #endregion                           

        #region Privates

        void CalculateEasyBoardsCount()
        {
            _easyBoardsCount = _boardNames.Count(b => b.IndexOf("easy") == 0);
        }       

        double GetNextBoardIndex()
        {
            // Example: a gameplay count of 5 with Step 2 gives floor(2.5) = 2, plus 0 boards
            // served, plus 1, which is index 3 and the name easy3. The next call gives 4.
            return Math.Floor(_gameplayCount / Step) + _easyBoardIndex + 1;
        }

        #endregion

        #region Publics

        public EasyGameplaySaltrBoardManager(Dictionary<string, SLTCanvasBoard> boards, int gameplayCount)
        {            
            _gameplayCount = gameplayCount;
            _boards = boards;
            _boardNames = _boards.Keys.ToList();
            _boardNames.Sort();
            CalculateEasyBoardsCount();
        }

        public SLTCanvasBoard GetNextBoard()
        {
            double boardIndex = GetNextBoardIndex();
            if (boardIndex <= _easyBoardsCount)
            {
                SLTCanvasBoard board = GetNextEasyBoard(boardIndex);
                _easyBoardIndex++;
                return board;
            }
            return null;
        }

        public SLTCanvasBoard GetNextEasyBoard(double easyBoardIndex)
        {
            // A whole double is formatted without a fraction, so 3 becomes "easy3". A missing name
            // yields null, and GetNextBoard still advances _easyBoardIndex.
            string boardName = "easy" + easyBoardIndex;
            return _boardNames.Contains(boardName) ? _boards[boardName] : null;
        }

        #endregion
    }
}
