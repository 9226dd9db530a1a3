using System;
using System.IO;

namespace Tests
{
    // A fresh temporary working folder for each test: the code under test reads and writes its files there.
    public abstract class DossierDeTravail : IDisposable
    {
        private readonly string ancienDossier = Environment.CurrentDirectory;
        protected readonly string dossier = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected DossierDeTravail()
        {
            Directory.CreateDirectory(dossier);
            Environment.CurrentDirectory = dossier;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = ancienDossier;
            Directory.Delete(dossier, true);
        }
    }
}
