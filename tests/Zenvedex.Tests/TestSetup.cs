using System;
using System.IO;
using Xunit;

// The parts share static state (log4net's repository, configuration caches, WinForms), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenvedex.Tests
{
    /// <summary>A fresh folder under the system temp folder, deleted at the end of the test.</summary>
    public sealed class TempFolder : IDisposable
    {
        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zvx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        public string Path { get; private set; }

        public string File(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
