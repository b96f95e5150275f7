/*
 * Plays named popup sequences. A sequence is an ordered list of entries, each mapping an exit code
 * key to a popup id. SequencePlayer shows the first entry's popup and then picks the next popup
 * from each hide's exit code. Close ends the sequence, back returns to the previous popup, and any
 * other code shows the entry with that key. Subclasses fill _sequences by overriding
 * InitPopupSequences and calling the base version first.
 */
using System.Collections.Generic;

namespace Welnora.Core.UI {
    [UnityEngine.RequireComponent (typeof (PopupManager))]
    public class PopupController : UnityEngine.MonoBehaviour    
    {
        public const string ExitCodeStart = "start";

        public const string ExitCodeClose = "close";

        public const string ExitCodeBack = "back";

        public const string ExitCodeCancel = "cancel";

        public const string ExitCodeSubmit = "submit";

        protected Dictionary<string, PopupSequence> _sequences;

        private PopupManager _popupManager;

        private SequencePlayer _sequencePlayer;
        
        private void Start()
        {
            // The manager must be fetched before InitPopupSequences, which passes it to the
            // SequencePlayer.
            _popupManager = this.gameObject.GetComponent<PopupManager>();

            InitPopupSequences();
        }

        protected virtual void InitPopupSequences()
        {
            _sequencePlayer = new SequencePlayer(_popupManager);
            _sequences = new Dictionary<string, PopupSequence>();
        }

        public void StartPopupSequence(string name) {
            PopupSequence sequence;
            _sequences.TryGetValue(name, out sequence);

            if (sequence == null) {
                throw new System.Exception("There is no sequence with such name");
            }

            // Only one sequence runs at a time, and IsCompleted becomes true only on a close exit.
            if (!_sequencePlayer.IsCompleted) {
                throw new System.Exception("There is incomplete sequence. name : " + name);
            }

            _sequencePlayer.StartSequence(sequence);
        }
    }


    public class PopupSequence
    {
        public List<SequenceEntry> entries;

        public PopupSequence() {
            this.entries = new List<SequenceEntry>();
        }

        public void AddEntry(SequenceEntry entry) {
            this.entries.Add(entry);
        }

        public SequenceEntry GetSequenceEntryByKey(string key) {
            // Returns the first entry with the given key, or null if there is none.
            foreach (var entry in this.entries) {
                if (entry.Key == key) {
                    return entry;
                }
            }

            return null;
        }

    }

    public class SequenceEntry
    {
        public string Key { get; set; }
        public string PopupId { get; set; }

        public SequenceEntry(string key, string popupId)
        {
            Key = key;
            PopupId = popupId;
        }
    }




    public class SequencePlayer {
        private PopupSequence _sequence;
        private PopupManager _popupManager;
        private List<string> _popupsHistory;

        private Popup _currentPopup;

        public bool IsCompleted { get; private set; }

        public SequencePlayer(PopupManager popupManager) {
            // The player starts as completed so that the first sequence can begin.
            this.IsCompleted = true;
            this._popupManager = popupManager;
        }

        public void StartSequence(PopupSequence sequence) {
            this._popupsHistory = new List<string>();
            this.IsCompleted = false;

            this._sequence = sequence;
            // The first entry is shown whatever its key is.
            this.ShowPopup(sequence.entries[0].PopupId);
        }

        private void ShowPopup(string popupId) {
            this._popupsHistory.Add(popupId);

            this._currentPopup = this._popupManager.GetPopupById(popupId);
            // The handler is added for each showing and removed inside the handler, so one hide
            // triggers exactly one step.
            this._currentPopup.HideEndEvent += OnCurrentPopupHideEnd;
            this._currentPopup.Show();
        }

        private void OnCurrentPopupHideEnd(string exitCode) {
            this._currentPopup.HideEndEvent -= OnCurrentPopupHideEnd;

            if (exitCode == PopupController.ExitCodeClose) {
                IsCompleted = true;
            } else if (exitCode == PopupController.ExitCodeBack) {
                // Back needs at least two entries in the history. With history [A, B], B is
                // dropped, then A, and ShowPopup(A) leaves [A].
                this._popupsHistory.RemoveAt (this._popupsHistory.Count - 1);
                var popupId = this._popupsHistory[this._popupsHistory.Count - 1];
                // ShowPopup adds it to history again.
                this._popupsHistory.RemoveAt (this._popupsHistory.Count - 1);
                ShowPopup(popupId);
            } else {
                // Codes such as submit or cancel are looked up as entry keys. With an entry
                // (submit, B), a submit exit shows popup B.
                var entry = this._sequence.GetSequenceEntryByKey(exitCode);
                this.ShowPopup(entry.PopupId);
            }
        }
    }
}
