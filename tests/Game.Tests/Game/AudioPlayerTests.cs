using System;
using System.Linq;
using Host;
using UnityEngine;
using Welnora.Jump;
using Xunit;

namespace Game.Tests.Game
{
    public class AudioPlayerTests : GameTest
    {
        [Fact]
        public void MutedSoundsAndMusicPlayNothingAndStayMutedAfterARestart()
        {
            BuildAudioPlayer();
            AudioPlayer.Instance.PlaySound(GameSound.Tap);
            Assert.True(Printed("[sound] Tap"));
            AudioPlayer.Instance.MuteSounds(true);
            AudioPlayer.Instance.MuteMusic(true);

            Restart(boot: false);
            BuildAudioPlayer();
            AudioPlayer.Instance.PlaySound(GameSound.Crash);
            AudioPlayer.Instance.PlayMusic(GameSound.BackgroundMusic);
            Assert.True(AudioPlayer.Instance.SoundMute);
            Assert.DoesNotContain(Engine.Printed, line => line.Contains("[sound]"));

            AudioPlayer.Instance.MuteMusic(false);
            AudioPlayer.Instance.TemporaryMuteMusic();
            AudioPlayer.Instance.PlayMusic(GameSound.BackgroundMusic);
            Assert.False(Printed("[sound] BackgroundMusic"));
            AudioPlayer.Instance.ResetTemporaryMute();
            AudioPlayer.Instance.PlayMusic(GameSound.BackgroundMusic);
            Assert.True(Printed("[sound] BackgroundMusic (loop)"));
        }

        private static void BuildAudioPlayer()
        {
            Engine.Build(() =>
            {
                var player = SceneKit.Add<AudioPlayer>("AudioPlayer");
                player.clips = Enum.GetNames(typeof(GameSound)).Select(name => new AudioClip(name)).ToArray();
                return player;
            });
        }
    }
}
