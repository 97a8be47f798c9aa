using System.IO;
using Dranefen.ImagingManagement;
using Xunit;

namespace Dranefen.Tests
{
    public class ImageSupplierTests
    {
        private sealed class Consumer : IImageConsumer
        {
            public int ReleaseRequests;
            public bool TryReleaseImage(bool force) { ReleaseRequests++; return true; }
        }

        [Fact]
        public void SharesReadImagesAndHandsWriteImageToOneConsumer()
        {
            string file = ThumbnailTests.WriteImage(20, 10);
            Consumer first = new Consumer(), second = new Consumer();
            try
            {
                ReadOnlyManagedImage read = ImageSupplier.RequestImageForRead(first, file);
                Assert.Same(read, ImageSupplier.RequestImageForRead(second, file));
                Assert.Equal(20, read.Image.Width);
                Assert.True(read.Release(first));
                Assert.NotNull(read.Image);
                Assert.True(read.Release(second));
                Assert.Null(read.Image);

                ReadWriteManagedImage write = ImageSupplier.RequestImageForWrite(first, file);
                Assert.Equal(10, write.Image.Height);
                Assert.Same(write, ImageSupplier.RequestImageForWrite(second, file));
                Assert.True(first.ReleaseRequests > 0);
                Assert.False(write.Release(first));
                Assert.NotNull(write.Image);
                Assert.True(write.Release(second));
                Assert.Null(write.Image);

                ReadOnlyManagedImage again = ImageSupplier.RequestImageForRead(first, file);
                Assert.NotNull(again.Image);
                again.Release(first);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
