using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartBuildsTheBoardAndShowsThePolicyToANewPlayer()
        {
            Boot();
            string screen = Game.Show();
            Assert.Contains("popups: policy", screen);
            Assert.Contains("playerLevel_: 1", screen);
            Assert.Equal(15, Manager.GetStandBySlotList.Count);
            Assert.Equal(4, Manager.GetStandBySlotList.FindAll(s => s.isActiveAndEnabled).Count);
            Assert.Equal("Sounds/lobby_bgm", SoundManager.s_Inst._CurrBGM);
            Assert.Contains("[push] all cancelled", Output.ToString());
        }
    }
}
