/*
 * Checks that a session's length counts only engine time that passes while it is not paused.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests.Game
{
    public class SessionLengthCalculatorTests : GameTest
    {
        [Fact]
        public void PausedTimeIsLeftOut()
        {
            var session = new SessionLengthCalculator();
            session.Start();
            Engine.Run(2f);
            session.Pause();
            Engine.Run(5f);
            session.UnPause();
            Engine.Run(1f);
            session.Pause();
            Engine.Run(4f);
            session.Finish();

            // The running spans are 2 s and 1 s, so 3 s; the paused 5 s and 4 s drop out.
            Assert.InRange(session.SessionLengthInSeconds, 2.95f, 3.05f);
        }
    }
}
