/*
 * Builds an AudioPlayer with one clip named after each GameSound value. It checks that a temporary
 * music mute blocks PlayMusic until ResetTemporaryMute is called.
 */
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
        public void TemporarilyMutedMusicPlaysAgainAfterTheReset()
        {
            BuildAudioPlayer();
            AudioPlayer.Instance.TemporaryMuteMusic();
            AudioPlayer.Instance.PlayMusic(GameSound.BackgroundMusic);
            // While muted, no sound line is printed; after the reset, the music plays and is
            // logged as looping.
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
                // Clips follow the order of Enum.GetNames, so each GameSound gets a clip carrying
                // its name.
                player.clips = Enum.GetNames(typeof(GameSound)).Select(name => new AudioClip(name)).ToArray();
                return player;
            });
        }
    }
}
