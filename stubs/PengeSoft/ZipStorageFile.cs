// Stand-in for the maker's framework (PengeSoft.Storage), which can't be had: rebuilt from what the
// project's files call. A compound file of named elements kept as a plain zip archive (UTF-8 entry
// names); the zip work is handed on to SharpZipLib. Elements are held in memory while the file is
// open; Commit writes them back when it was opened to write.
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace PengeSoft.Storage
{
    /// <summary>How a storage file is opened: all but write open an existing file to read.</summary>
    public enum StorageFileMode
    {
        Open,
        Read,
        ReadOnly,
        read,
        write
    }

    public class ZipStorageFile : IDisposable
    {
        private readonly Dictionary<string, byte[]> _Elements = new Dictionary<string, byte[]>();
        private readonly List<string> _Order = new List<string>();
        private string _FileName;
        private bool _Writable;

        /// <summary>Reads the archive's elements; false when the file can't be opened.</summary>
        public bool Open(string fileName, StorageFileMode mode)
        {
            Close();
            _Writable = mode == StorageFileMode.write;
            try
            {
                if (File.Exists(fileName))
                {
                    using (ZipFile zip = new ZipFile(fileName))
                    {
                        foreach (ZipEntry entry in zip)
                        {
                            if (!entry.IsFile) continue;
                            using (Stream s = zip.GetInputStream(entry))
                            {
                                MemoryStream m = new MemoryStream();
                                s.CopyTo(m);
                                Put(entry.Name, m.ToArray());
                            }
                        }
                    }
                }
                else if (!_Writable)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                Close();
                return false;
            }
            _FileName = fileName;
            return true;
        }

        private void Put(string name, byte[] data)
        {
            if (!_Elements.ContainsKey(name)) _Order.Add(name);
            _Elements[name] = data;
        }

        public bool ElementExists(string name)
        {
            return _Elements.ContainsKey(name);
        }

        /// <summary>A readable stream of one element, or null when there is none.</summary>
        public Stream OpenStream(string name, StorageFileMode mode)
        {
            byte[] data;
            return _Elements.TryGetValue(name, out data) ? new MemoryStream(data, false) : null;
        }

        /// <summary>Copies one element into the target stream.</summary>
        public void LoadStream(string name, Stream target)
        {
            byte[] data = _Elements[name];
            target.Write(data, 0, data.Length);
        }

        public void EnumElements(List<string> names)
        {
            names.AddRange(_Order);
        }

        public void DeleteElement(string name)
        {
            if (_Elements.Remove(name)) _Order.Remove(name);
        }

        /// <summary>Stores the whole content of the stream, wherever its position stands.</summary>
        public void SaveStream(string name, Stream data)
        {
            MemoryStream m = new MemoryStream();
            data.Position = 0;
            data.CopyTo(m);
            Put(name, m.ToArray());
        }

        /// <summary>Writes the elements to the file when it was opened to write; else does nothing.</summary>
        public void Commit()
        {
            if (_FileName == null || !_Writable) return;
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(_FileName)))
            {
                foreach (string name in _Order)
                {
                    ZipEntry entry = new ZipEntry(name);
                    entry.IsUnicodeText = true;
                    zip.PutNextEntry(entry);
                    byte[] data = _Elements[name];
                    zip.Write(data, 0, data.Length);
                    zip.CloseEntry();
                }
            }
        }

        public void Close()
        {
            _Elements.Clear();
            _Order.Clear();
            _FileName = null;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
