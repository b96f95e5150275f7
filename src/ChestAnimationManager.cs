/*
 * Relays animation callbacks: one plays the long chest rotation sound, and the other calls
 * QuestionChestUnlockEnd on the assigned _chestPopup, which must be set.
 */
using UnityEngine;
using Welnora.Jump;

public class ChestAnimationManager : MonoBehaviour
{
    public ChestPopup _chestPopup;

    private void LongChestOpeningSound_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.ChestRotationLong, false);
    }

    private void QuestionChestUnlockEnd_ANIMATOR()
    {
        _chestPopup.QuestionChestUnlockEnd();
    }
}
