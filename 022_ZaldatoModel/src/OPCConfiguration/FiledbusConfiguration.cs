/*
 * Keeps a fieldbus configuration as a ProcessData object and an in-memory byte buffer. Change
 * notices from the held ProcessData are re-raised with this object as sender, so listeners keep
 * working when the instance is swapped. Save writes the whole buffer out and Load refills it; both
 * clear the dirty flag, which PDIXML replacement or SetDirty sets.
 */
using System;
using System.IO;
using Zaldato.CAL.Infrastructure;
using Zaldato.CAL.Infrastructure.Interface;
using Zaldato.XML.ProssesData;

namespace Zaldato.Model.OPCConfiguration
{
  internal class FiledbusConfiguration : IFiledbusConfiguration
  {
    private ProcessData _pdixml = new ProcessData();
    private Stream _stream = new MemoryStream();
    private bool _isDirty = false;

    public FiledbusConfiguration()
    {
        _pdixml.PDIXMLChanged += ProcessData_PDIXMLChanged;
    }

    /// <summary>
    /// A change inside the held instance is only forwarded and does not set the dirty flag.
    /// </summary>
    private void ProcessData_PDIXMLChanged(object sender, EventArgs e)
    {
        if (PDIXMLChanged != null) PDIXMLChanged(this, EventArgs.Empty);
    }

    public event EventHandler PDIXMLChanged;
    #region IFiledbusConfiguration Members

    public CompoundDownload CompoundDownload
    {
      get;
      set;
    }

    public ProcessData PDIXML
    {
      get
      {
        return _pdixml;
      }
      set
      {
        // Assigning the same instance again raises nothing and leaves the flag unchanged.
        if (value != _pdixml)
        {
          // The notices follow the new instance; the discarded one raises none here any more.
          _pdixml.PDIXMLChanged -= ProcessData_PDIXMLChanged;
          _pdixml = value;
          _pdixml.PDIXMLChanged += ProcessData_PDIXMLChanged;
          IsDirty = true;
          if (PDIXMLChanged != null)
            PDIXMLChanged(this, EventArgs.Empty);
        }
      }
    }

    public Stream Stream
    {
      get
      {
        return _stream;
      }
    }

    #endregion

    #region IPersistStream Members

    public bool IsDirty
    {
      get
      {
        return _isDirty;
      }
      private set
      {
        _isDirty = value;
      }
    }

    public void Save(Stream stream)
    {
      Stream.Flush();
      // Rewinding makes the copy start at the first byte, wherever Load left the position.
      Stream.Seek(0, SeekOrigin.Begin);
      // The target is emptied first, so a shorter configuration leaves none of an older one.
      stream.SetLength(0);
      CopyStream(Stream, stream);
      IsDirty = false;
    }

    public void Load(Stream stream)
    {
      // The loaded bytes replace the buffered configuration.
      Stream.SetLength(0);
      // Copying starts at the source's current position, not its beginning.
      CopyStream(stream, Stream);
      IsDirty = false;
    }

    #endregion

    private static void CopyStream(Stream source, Stream target)
    {
      byte[] buffer = new byte[4096];
      int read = 0;
      // Only the count actually read is written, so 10000 bytes go out as 4096, 4096 and 1808.
      while ((read = source.Read(buffer, 0, 4096)) > 0)
      {
        target.Write(buffer, 0, read);
      }
    }

    public void SetDirty()
    {
        _isDirty = true;
    }
  }
}
