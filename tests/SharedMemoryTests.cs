using System;
using Xunit;

namespace DralaRix.Tests
{
    public class SharedMemoryTests
    {
        [Fact]
        public void TheWindowHandleIsReadBackByItsName()
        {
            Ui.Run(() =>
            {
                Ui.Fresh(activated: false);
                var window = Ui.Open();
                Assert.Equal(window.Handle, MemoryMappedFile.ReadHandle("Local\\sharedMemoryDorlaVio"));
                Assert.Throws<SharedMemoryException>(() => MemoryMappedFile.ReadHandle("Local\\noSuchMemory"));
            });
        }
    }
}
