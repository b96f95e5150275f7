/*
 * Maps each parameterless private method to one GameSound and plays it through the AudioPlayer
 * singleton, always passing false as the second argument. Having no parameters, these methods can
 * be bound by name as Unity animation events, so renaming one breaks any such binding.
 */
using UnityEngine;
using Welnora.Jump;

public class BurgerAnimSoundManager : MonoBehaviour
{
    private void Face1_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.Face1, false);
    }

    private void Face2_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.Face2, false);
    }

    private void Face3_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.Face3, false);
    }

    private void Face4_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.Face4, false);
    }

    private void MetalCage_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.MetalCage, false);
    }

    private void GlassCage_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.GlassCage, false);
    }

    private void HeroSwoosh_ANIMATOR()
    {
        AudioPlayer.Instance.PlaySound(GameSound.Swoosh, false);
    }
}
