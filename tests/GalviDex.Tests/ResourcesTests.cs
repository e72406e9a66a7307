using GalviDex.resdata;
using Xunit;

namespace GalviDex.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void DesignerClassesFindTheirImages()
        {
            Assert.NotNull(img.WTE0);
            Assert.NotNull(img.LANRINOR);
        }
    }
}
