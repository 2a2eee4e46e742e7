// Stand-in for Ionic.Utils.Zip.ZipFile, the old zip library the program was written against,
// which no package registry serves. It offers only the members the program calls and hands
// the work on to DotNetZip (Ionic.Zip), which NuGet serves.
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Ionic.Utils.Zip
{
    public class ZipFile : IDisposable
    {
        private readonly Ionic.Zip.ZipFile _zip;

        /// <summary>Opens an existing archive, or starts a new one that Save writes to path.</summary>
        public ZipFile(string path)
        {
            _zip = File.Exists(path) ? Ionic.Zip.ZipFile.Read(path) : new Ionic.Zip.ZipFile(path);
        }

        public ReadOnlyCollection<string> EntryFileNames =>
            new ReadOnlyCollection<string>(_zip.EntryFileNames.ToList());

        public void Extract(string entryName, Stream output)
        {
            var entry = _zip[entryName] ?? throw new ArgumentException("No such entry: " + entryName);
            entry.Extract(output);
        }

        /// <summary>Adds (or replaces) an entry read from the stream, from where it stands, when Save runs.</summary>
        public void AddFileStream(string fileName, string directoryPathInArchive, Stream stream)
        {
            var name = string.IsNullOrEmpty(directoryPathInArchive) ? fileName : directoryPathInArchive.TrimEnd('/') + "/" + fileName;
            if (_zip.ContainsEntry(name)) _zip.RemoveEntry(name);
            _zip.AddEntry(name, stream);
        }

        public void Save() => _zip.Save();

        public void Dispose() => _zip.Dispose();
    }
}
