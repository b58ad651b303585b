/*
 * Checks the named shared memory through which instances find one another's window handle. Opening
 * a window publishes its handle under a fixed name, and an unknown name raises
 * SharedMemoryException. Main, started while the single-instance mutex is already held, reports
 * the handle it finds.
 */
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

        [Fact]
        public void ProgramMainFindsTheFirstInstancesHandle()
        {
            Ui.Run(() =>
            {
                using (new System.Threading.Mutex(false, "Local\\DorlaVio"))
                {
                    // Eight bytes hold a 64-bit handle. Storing 4242 lets the test recognise that
                    // value at the start of Main's first message.
                    var memory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryDorlavio", MemoryMappedFile.FileAccess.ReadWrite, 8);
                    memory.WriteHandle((IntPtr) 4242);
                    using (var dialogs = new Dialogs())
                    {
                        Ui.Call(typeof(Program), "Main");
                        Assert.StartsWith("4242\n", dialogs.Messages[0]);
                    }
                }
                // Main's own handle of the mutex goes too, so that a later start is the first.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            });
        }
    }
}
