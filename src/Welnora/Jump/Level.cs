/*
 * Runs one play session of the jump game: Start resolves scene objects and, unless this is a first
 * run whose intro has not been shown, calls Init, which builds the board managers, the board
 * container and a BallManager, then spawns two boards one after the other. Boards are stacked
 * vertically inside the container; each checkpoint appends a new board and returns the oldest once
 * more than three are held, so the board second from the end is the active one. Ball events add
 * gems and score. A blow either offers a single revive or ends the game, which records scores and
 * analytics, despawns every board and picks an end popup after a short delay. IsGameStarted is
 * static, so its value is shared by every Level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Managers;
using Welnora.Core.Utils;
using PathologicalGames;
using Soomla;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utils;

namespace Welnora.Jump
{
    public class Level : MonoBehaviour
    {
        public const string GOName = "Level";
        private const string SceneMenuGOName = "Menu";
        private const string TextLevelNameGOName = "TxtLevelName";
        private const string UIGOName = "UI";
        
        /// <summary>
        /// Set once the first board finishes initialising; nothing in this class resets it to
        /// false.
        /// </summary>
        public static bool IsFirstBoardCreated;
        public bool hasCollectedChest;
        public bool isForthGameplay;

        private SpawnPool _defaultPool;
        private SaltrBoardManager _saltrBoardManager;
        private EasyGameplaySaltrBoardManager _easyGameplaySaltrBoardManager;
        private AudioPlayer _audioPlayer;
        private UIManager _uiManager;
        private LevelName _levelName;
        private GameObject _boardsContainer;
        private GameObject _game;
        private BallSaltr _ballSaltr;
        
        private int _score;
        private int _bestScore;
        private int _collectedGemCount;
        /// <summary>
        /// Half the height of the most recently placed board, added to the next board's half height
        /// so that neighbouring boards meet edge to edge.
        /// </summary>
        private float _boardShift;
        private bool _isNewRecordAchieved;
        private SessionLengthCalculator _sessionLengthCalculator;
        private AdsManager _adsManager;
        private GameManager _gameManager;
        private List<Board> _allBoards;
        /// <summary>
        /// Centre position of the most recently placed board; each new board is placed relative to
        /// it.
        /// </summary>
        private Vector3 _previousBoardPosition;
        private bool _isFirstBoard;
        private bool _isReviveUsed;

        public BallManager BallManager {get; private set; }
        public bool ballWasCollidedWithFirstGlass { get; private set; }
        public static bool IsGameStarted { get; set; }
        public bool IsPauseAllowed { get { return IsGameStarted; } }
        
        public event Action GameStartedEvent = () => { };
            
        private void Awake()
        {
            // When GameManager.IsPassed is false, the Menu scene is loaded in place of this level.
            if (!GameManager.IsPassed)
            {
                SceneManager.LoadScene(SceneMenuGOName);
                
                return;
            }
        }

        private void Start()
        {
            InitComponents();
            ResetBackground();

            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent += OnAndroidBackButtonClick;

            // On a first run whose intro has not been displayed yet, Init is not called at all, so
            // no boards or ball manager are created; music still plays below.
            if (PlayerPrefsUtils.FirstRun())
            {
                if (PlayerPrefsUtils.GetIsIntroDisplayed())
                {
                    PlayerPrefsUtils.FirstRun(false);

                    Init();
                    ThemeManager.Instance.RefreshCurrentTheme();
                }
            }
            else
            {
                Init();
                ThemeManager.Instance.ChangeTheme();
            }
            
            _audioPlayer.PlayMusic(GameSound.BackgroundMusic);
        }
        
        private void OnAndroidBackButtonClick()
        {
            // The pause popup opens only while a game is running and not already paused.
            if (IsPauseAllowed && !_gameManager.IsPaused)
                _uiManager.PausePopup.Show();
        }

        private void OnDestroy()
        {
            // The dispatcher is a singleton that outlives this object, so the handler is removed
            // here to stop it calling into a destroyed Level.
            AndroidBackButtonEventDispatcher.Instance.BackButtonClickedEvent -= OnAndroidBackButtonClick;
        }

        private void Init()
        {
            _uiManager.LevelStartPopup.Show();

            _gameManager.Level = this;
            Screen.orientation = ScreenOrientation.Portrait;
            _sessionLengthCalculator = new SessionLengthCalculator();
            _sessionLengthCalculator.Start();
            
            // The board managers below need _gameManager.BallSaltr, so InitComponents must have
            // run first.
            Application.targetFrameRate = 60;

            _ballSaltr = _gameManager.BallSaltr;
            _saltrBoardManager = new SaltrBoardManager(_ballSaltr.DefaultLevel.Content.CanvasBoards, BallSaltr.FeatureBoardRandomization.Range);
            // The easy board manager receives the play count before IncreaseTotalPlayCount raises
            // it further down.
            _easyGameplaySaltrBoardManager = new EasyGameplaySaltrBoardManager(_ballSaltr.DefaultLevel.Content.CanvasBoards, GetTotalPlayCount());
            _defaultPool = PoolManager.Pools[PoolType.Default.ToString()];

            _uiManager.ScoreUI.Hide();
            _levelName = _uiManager.transform.Find(TextLevelNameGOName).GetComponent<LevelName>();
            _adsManager = GameObject.Find("AdsManager").GetComponent<AdsManager>();
            _boardsContainer = new GameObject("BoardsContainer");
            
            // The container is parented under the game root so that every board placed later moves
            // with it.
            _game.AddChild(_boardsContainer, false);
            _previousBoardPosition = new Vector2(0, 0);
            IsGameStarted = false;

            BallManager = new BallManager(false);
            AddBallManagerListeners();

            _bestScore = PlayerPrefsUtils.GetBestScore();
            ScoreManager.Instance.ResetGemStates();

            // Must run before CreateInitialBoards, because CheckForGenerateChest reads the
            // isForthGameplay flag this call sets.
            IncreaseTotalPlayCount();
            CreateInitialBoards();
        }

        private void InitComponents()
        {
            // Takes the grandparent of this transform as the game root, so Level must sit two
            // levels below an object that has a child named UI.
            _game = transform.parent.parent.gameObject;
            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            _uiManager = _game.transform.Find(UIGOName).GetComponent<UIManager>();
            _uiManager.ScoreUI.Hide();
            _audioPlayer = GameObject.Find("AudioPlayer").GetComponent<AudioPlayer>();
        }

        #region BallManager listeners
        
        public void AddBallManagerListeners()
        {
            BallManager.BallPassedCheckpointEvent += OnBallPassedCheckpoint;
            BallManager.BallCollidedWithGemEvent += OnBallCollidedWithGem;
            BallManager.BallCollidedWithChestEvent += OnBallCollidedWithChest;
            BallManager.BallCollideWithGlassEvent += OnBallCollideWithGlass;
            BallManager.BallBlowedEvent += OnBallBlow;
        }
        
        public void RemoveBallManagerListeners()
        {
            BallManager.BallPassedCheckpointEvent -= OnBallPassedCheckpoint;
            BallManager.BallCollidedWithGemEvent -= OnBallCollidedWithGem;
            BallManager.BallCollidedWithChestEvent -= OnBallCollidedWithChest;
            BallManager.BallCollideWithGlassEvent -= OnBallCollideWithGlass;
            BallManager.BallBlowedEvent -= OnBallBlow;
        }
        
        void OnBallCollidedWithGem(Transform other)
        {
            _audioPlayer.PlaySound(GameSound.InGameGemCollect);
            other.Despawn();
            // A gem is worth 3 while glass is worth 1; the animation drives _score, and OnGemTaken
            // drives _collectedGemCount.
            ShowGemCollectingAnimation(3);
            OnGemTaken(3);
        }
        
        public void OnBallCollideWithGlass()
        {
            // Only the first glass contact removes the Environment collider; the flag keeps later
            // contacts from searching for it again.
            if (!ballWasCollidedWithFirstGlass)
            {
                ballWasCollidedWithFirstGlass = true;
                GameObject colliderForNoDieAfterFirstFall = GameObject.Find("Environment/ColliderForNoDieAfterFirstFall");
                Destroy(colliderForNoDieAfterFirstFall);
            }
            PlayGlassCollisionSound();
            ShowGemCollectingAnimation(1);
            OnGemTaken(1);
        }

        private void ResetBackground()
        {
            GameObject background = GameObject.Find("Background3D");
            if (background != null)
            {
                BackgroundPart backgroundScript = background.GetComponent<BackgroundPart>();
                backgroundScript.SetRandomBackground();
            }
        }
        
        void OnBallCollidedWithChest(Transform other)
        {
            hasCollectedChest = true;
            _audioPlayer.PlaySound(GameSound.InGameGemCollect);
            ShowChestCollectingAnimation(other);
        }
      
        private void ShowGemCollectingAnimation(int points)
        {
            var gemCollecting = _defaultPool.Spawn("GemCollecting", Camera.main.transform).GetComponent<GemCollecting>();
            
            // The handlers are removed in OnGemCollectingAnimationFinish, so a pooled instance
            // that is spawned again does not carry handlers from earlier runs.
            gemCollecting.GemAddedEvent += OnGemAdded;
            gemCollecting.AnimationFinish += OnGemCollectingAnimationFinish;

            gemCollecting.transform.localPosition = new Vector3(0, 0, 5);
            gemCollecting.Init(points);
            

            // The counter sound plays 1.3 seconds later, and only if the game is still running by
            // then.
            DOVirtual.DelayedCall(1.3f, () =>
            {
                if (IsGameStarted)
                    AudioPlayer.Instance.PlaySound(GameSound.InGameGemCounterCollect);
            }).Play();
        }

        private void ShowChestCollectingAnimation(Transform other)
        {
            var chestCollecting = other.GetComponent<ChestCollecting>();
            chestCollecting.Init();
        }

        private void OnGemAdded()
        {
            _score++;
            AddOnePoint();
        }

        private void OnGemCollectingAnimationFinish(GemCollecting gemCollecting)
        {
            gemCollecting.GemAddedEvent -= OnGemAdded;
            gemCollecting.AnimationFinish -= OnGemCollectingAnimationFinish;
        }
        
        private void OnGemTaken(int amount)
        {
            _collectedGemCount += amount;
        }

        private void PlayGlassCollisionSound()
        {
            // The integer overload of Random.Range excludes its upper bound, so the index is 1 to
            // 6 and selects GameSound names glass1 to glass6; Enum.Parse throws if a name is
            // absent from the enum.
            int soundIndex = UnityEngine.Random.Range(1, 7);
            _audioPlayer.PlaySound((GameSound)Enum.Parse(typeof(GameSound), "glass" + soundIndex));
        }

        void OnBallPassedCheckpoint()
        {
            CheckpointPassed();
        }
        
        private bool CheckForReviveShow()
        {
            // A revive is never offered to a player whose best score is 0. Otherwise the gem count
            // must reach either the configured minimum or the stored average; for example, with a
            // minimum of 20, an average of 15 and 16 gems, the offer passes on the average.
            return _bestScore != 0 && (IsCurrentScoreHigherThanSaltrRequired() || IsCurrentScoreHigherThanAverage());
        }

        private bool IsCurrentScoreHigherThanSaltrRequired()
        {
            return _collectedGemCount >= BallSaltr.FeatureCommonSettings.MinReviveScore;
        }

        private bool IsCurrentScoreHigherThanAverage()
        {
            return _collectedGemCount >= PlayerPrefsUtils.GetAverageScore();
        }

        void OnBallBlow()
        {
            _uiManager.PopupHint.Hide("close");
            IsGameStarted = false;
            
            // The revive is offered at most once per run, and only when a revive video can be
            // shown; the session timer is paused while the popup is open and resumed in Revive.
            if (!_isReviveUsed && CheckForReviveShow() && _adsManager.IsIncentivizedVideoAvailable("video_revive"))
            {
                UIManager.Instance.RevivePopup.Show();
                _sessionLengthCalculator.Pause();
            }
            else
            {
                GameEnd();
            }
        }
        #endregion

        #region Board creation

        private void CreateInitialBoards()
        {
            _isFirstBoard = true;
            _allBoards = new List<Board>();

            var board = InitializeNewBoard();
            var secondBoard = InitializeNewBoard();

            _allBoards.Add(board);
            _allBoards.Add(secondBoard);

            // The chest decision is made once and passed only to the second board.
            var generateChest = CheckForGenerateChest();

            // The second board's InitCo starts only after the first finishes, so boards reach
            // AddBoardToContainer in list order and the first-board placement applies to board
            // zero.
            StartCoroutine(board.InitCo(() =>
            {
                InitialBoardCreatedCallback();
                StartCoroutine(secondBoard.InitCo(SecondBoardCreatedCallback, generateChest));
            }));
        }

        private bool CheckForGenerateChest()
        {
            return isForthGameplay && _adsManager.IsIncentivizedVideoAvailable("video_chest_unlock_popup");
        }

        private void InitialBoardCreatedCallback()
        {
            IsFirstBoardCreated = true;

            VisualStatesEventsDispatcher.DispatchLevelShowEvent();

            AddBoardToContainer(_allBoards[0]);
        }

        private void SecondBoardCreatedCallback()
        {
            AddBoardToContainer(_allBoards[1]);
        }

        private void AddBoardToContainer(Board board)
        {
            if (_isFirstBoard)
            {
                // First board: its centre is half its height plus half the screen height, minus
                // orthographicSize divided by 2.4. With height 10, ScreenHeight 12 and
                // orthographicSize 6 that gives 5 + 6 - 2.5 = 8.5.
                _previousBoardPosition = new Vector3(0, board.BoardHeight / 2 + Board.ScreenHeight / 2 - Camera.main.orthographicSize/2.4f,
                                                     0);
                _isFirstBoard = false;
            }
            else
            {
                // Later boards: add this board's half height plus the previous board's half
                // height. Continuing the example with a second board of height 8: 8.5 + 4 + 5 =
                // 17.5.
                _previousBoardPosition += new Vector3(0, board.BoardHeight / 2 + _boardShift, 0);
            }

            _boardShift = board.BoardHeight / 2;

            board.transform.position = _previousBoardPosition;
            _boardsContainer.AddChild(board.gameObject, true);

            DisplayLevelName();
        }

        private Board InitializeNewBoard()
        {
            var board = _defaultPool.Spawn("Board").GetComponent<Board>();

            var easyGameplayBoard = _easyGameplaySaltrBoardManager.GetNextBoard();
            
            // An easy-gameplay board is used when one is returned; when it is null, the regular
            // manager supplies the board. The name always uses the regular manager's created
            // count.
            board.SltBoard = easyGameplayBoard ?? _saltrBoardManager.GetNextBoard();
            board.name = "Board" + _saltrBoardManager.CreatedBoardsCount;
            // Parked at y -50 until AddBoardToContainer sets its real position once InitCo has
            // finished.
            board.transform.position = new Vector3(0, -50, 0);

            return board;
        }

        private void CreateNextBoard()
        {
            var board =InitializeNewBoard();
            
            _allBoards.Add(board);
            // The board enters _allBoards at once, before InitCo finishes, so ActiveBoard moves
            // forward immediately.
            StartCoroutine(board.InitCo(BoardCreatedCallback));
        }

        private void BoardCreatedCallback() 
        {
            // Takes the newest list entry, so it assumes the board whose InitCo just finished is
            // still the last one appended.
            var board = _allBoards[_allBoards.Count - 1];

            AddBoardToContainer(board);
        }

        private void RemovePassedBoard()
        {
            // Trace: two boards at start; the first checkpoint makes three and nothing is removed;
            // the second makes four and the oldest is returned, so from then on three are kept.
            if (_allBoards.Count > 3)
            {
                _allBoards[0].transform.AddToPoolRecursively();
                _allBoards.RemoveAt(0);
            }
        }

        #endregion

        #region Playcount 

        private int GetTotalPlayCount()
        {
            return PlayerPrefs.GetInt("TotalPlayCount", 0);
        }

        private void IncreaseTotalPlayCount()
        {
            var playCount = GetTotalPlayCount() + 1;
            // Every fourth play is flagged; for example, a play count of 8 gives true and 7 gives
            // false.
            isForthGameplay = playCount % 4 == 0;

            PlayerPrefs.SetInt("TotalPlayCount", playCount);
        }

        #endregion

        private void DisplayLevelName()
        {
            var boardName = ActiveBoard.SltBoard.Token;
            _levelName.SetText(boardName);
        }

        private Board ActiveBoard
        {
            // Second from last: with the two initial boards this is index 0, and with three it is
            // index 1, the board below the newest one.
            get { return _allBoards[_allBoards.Count - 2]; }
        }

        private void CheckpointPassed() 
        {
            // ActiveBoard is read before CreateNextBoard appends a board, so the board being
            // reported is the one the ball has just left.
            BallAnalytics.Instance.TrackBoardPassed(ActiveBoard.SltBoard.Token);
            CreateNextBoard();
            RemovePassedBoard();
        }

        private void AddOnePoint() 
        {
            _uiManager.ScoreUI.UpdateScoreText(_score);
            CheckForNewRecordAchievement();
        }

        private void CheckForNewRecordAchievement()
        {
            // Uses the gem count rather than _score; the record is flagged once per run and never
            // when no best score exists yet.
            if (!_isNewRecordAchieved && _bestScore != 0 && _collectedGemCount > _bestScore)
            {
                _isNewRecordAchieved = true;
                _uiManager.ScoreUI.Highscore();
            }
        }

        public void StartGame()
        {
            _uiManager.DisableComponentsNotNeededDuringGameplay();
            DisplayLevelName();
            IsGameStarted = true;
            _adsManager.LevelStarted();

            GameStartedEvent();

            _uiManager.ScoreUI.Show();
        }

        public void GameEnd()
        {
            _uiManager.EnableComponentsNotNeededDuringGameplay();
            VisualStatesEventsDispatcher.DispatchLevelHideEvent();

            _adsManager.CheckIncentivizedAvailabilityForAllLocations();
            _adsManager.allowBannerShow = false;
            _adsManager.HideBanner();

            IsGameStarted = false;

            // Scores are sent before CleanupAndDestroy; the board token is read before
            // DespawnAllBoards empties the list, which ActiveBoard needs to index.
            ScoreManager.Instance.UpdateScores(_collectedGemCount, _bestScore);

            _levelName.gameObject.SetActive(false);
            BallManager.Ball.transform.parent.gameObject.SetActive(false);

            _sessionLengthCalculator.Finish();

            BallAnalytics.Instance.TrackGamePlayed(_collectedGemCount, ScoreManager.Instance.IsHighScore, _isReviveUsed, _sessionLengthCalculator.SessionLengthInSeconds);
            BallAnalytics.Instance.TrackBoardFailed(ActiveBoard.SltBoard.Token);

            CleanupAndDestroy();
            ShowLevelEndPopupCo();
        }

        public void ShowLevelEndPopupCo()
        {
            StartCoroutine(ShowLevelEndPopup());
        }

        private IEnumerator ShowLevelEndPopup()
        {
            // Waits 0.2 seconds before the sound and popup; only one popup is shown, checked in
            // order: chest, video offer, hero unlock, then level end.
            yield return new WaitForSeconds(0.2f);
            
            _audioPlayer.PlaySound(GameSound.GameOver);
            
            if (isForthGameplay)
                _adsManager.allowInterstitial = true;
            
            if (hasCollectedChest)
            {
                _uiManager.PopupChest.Show();
            }
            else if (isForthGameplay && _adsManager.IsIncentivizedVideoAvailable("video_chest_unlock_offer_popup"))
            {
                _uiManager.VideoPopup.Show();
            }   
            else if (!PurchaseController.Instance.AreAllHeroesUnlocked() && HeroSkinManager.Instance.CanAffordNextHero())
            {
                _uiManager.ScoreUI.Hide();
                _uiManager.HeroUnlockPopup.Show();
                // The gem count is reset only on the hero unlock and level end branches; the chest
                // and video branches leave it unchanged.
                _collectedGemCount = 0;
            }
            else
            {
                _collectedGemCount = 0;
                _uiManager.LevelEndPopup.Show();
            }
        }

        public void Revive()
        {
            _isReviveUsed = true;
            Time.timeScale = 1;
            _sessionLengthCalculator.UnPause();
            ReplaceWithNewBallManager();
            IsGameStarted = true;
        }

        public void ReplaceWithNewBallManager()
        {
            // The old manager's listeners are removed before it is replaced so its events no
            // longer reach this Level; the new manager is built with true, unlike the false used
            // in Init.
            BallManager.RemoveBall();
            RemoveBallManagerListeners();
            BallManager = new BallManager(true);
            AddBallManagerListeners();

            BallManager.Ball.Revive();
        }

        private void CleanupAndDestroy()
        {
            DespawnAllBoards();
            Destroy(_boardsContainer);
            RemoveBallManagerListeners();
        }

        private void DespawnAllBoards()
        {
            foreach (var board in _allBoards)
            {
                board.transform.AddToPoolRecursively(false);
            }

            _allBoards.Clear();
        }
    }
}
