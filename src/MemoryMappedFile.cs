using System;
using System.IO.MemoryMappedFiles;

namespace DralaRix
{
    /// <summary>
    /// A named block of shared memory that holds the main window's handle, so that a later launch
    /// can find the running instance. Failures are raised as SharedMemoryException.
    /// </summary>
    public class MemoryMappedFile
    {
        public enum FileAccess
        {
            ReadWrite = MemoryMappedFileAccess.ReadWrite
        }

        // Kept open for the life of this object, since the mapping ends when its last handle closes.
        private System.IO.MemoryMappedFiles.MemoryMappedFile mmf;

        private MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile mmf)
        {
            this.mmf = mmf;
        }

        public static MemoryMappedFile CreateMMF(string name, FileAccess access, int size)
        {
            try
            {
                return new MemoryMappedFile(System.IO.MemoryMappedFiles.MemoryMappedFile.CreateOrOpen(name, size, (MemoryMappedFileAccess) access));
            }
            catch (Exception ex)
            {
                throw new SharedMemoryException("Could not create the shared memory " + name + ": " + ex.Message, ex);
            }
        }

        public void WriteHandle(IntPtr handle)
        {
            try
            {
                using (MemoryMappedViewAccessor view = mmf.CreateViewAccessor())
                {
                    view.Write(0, handle.ToInt64());
                }
            }
            catch (Exception ex)
            {
                throw new SharedMemoryException("Could not write the window handle: " + ex.Message, ex);
            }
        }

        public static IntPtr ReadHandle(string name)
        {
            try
            {
                using (System.IO.MemoryMappedFiles.MemoryMappedFile existing = System.IO.MemoryMappedFiles.MemoryMappedFile.OpenExisting(name, MemoryMappedFileRights.Read))
                using (MemoryMappedViewAccessor view = existing.CreateViewAccessor(0, 8, MemoryMappedFileAccess.Read))
                {
                    return new IntPtr(view.ReadInt64(0));
                }
            }
            catch (Exception ex)
            {
                throw new SharedMemoryException("Could not read the shared memory " + name + ": " + ex.Message, ex);
            }
        }
    }
}
