using Xunit;

namespace Dranefen.Tests
{
    public class SkinTests
    {
        // The skin data that the GUI controls parse ships with the skin assembly.
        [Fact]
        public void SkinDataAndArtAreEmbedded()
        {
            Assert.Contains("<Skin>", Dranefen.Skin.Skin.Skin_Data_Button);
            Assert.NotNull(Dranefen.Skin.Skin.Skin_Graphics_Button);
            Assert.NotNull(Dranefen.Skin.Skin.VisionsIcon);
        }
    }
}
