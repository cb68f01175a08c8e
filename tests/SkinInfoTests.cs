/*
 * Checks the pair of names MelvaZa reports in SkinInfo1 and that each read returns its own array.
 */
using DevExpress.UserSkins;
using Xunit;

namespace BrireVel.Tests
{
    public class SkinInfoTests
    {
        [Fact]
        public void SkinInfo1_NamesTheSkinAndHandsOutAFreshArray()
        {
            MelvaZa skin = new MelvaZa();
            string[] info = skin.SkinInfo1;
            Assert.Equal(new[] { "Office 2016 Colorful - Valvovo", "office 2016 colorful - valvovo." }, info);
            // Changing the returned array leaves the next read unchanged.
            info[0] = "changed";
            Assert.Equal("Office 2016 Colorful - Valvovo", skin.SkinInfo1[0]);
        }
    }
}
