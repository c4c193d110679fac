/*
 * Keeps raw and transformed samples in two temporary files, one decimal number per line, so they
 * can be streamed back later without holding them in memory. Record appends to both files and
 * creates them on its first call. Reading either sequence returns an enumerable whose enumerator
 * raises an event on its first MoveNext; the event bubbles up to this class, closes both writers
 * and locks out further recording. All recording must therefore happen before any reading, and
 * Dispose deletes the files.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace UnitRacer.Reporting.Xml
{
    internal class SampleStorage : IDisposable
    {
        private string _rawFilePath;
        private TextWriter _rawWriter;
        /// <summary>
        /// Set by the first read of either sequence and never cleared.
        /// </summary>
        private bool _readingStarted;
        private string _transformedFilePath;
        private TextWriter _transformedWriter;
        private bool _writingStarted;

        /// <summary>
        /// Reading before any Record call fails here, because the file path is still null and
        /// SampleEnumerable rejects it.
        /// </summary>
        public IEnumerable<ulong> RawSamples
        {
            get
            {
                SampleEnumerable enumerable = new SampleEnumerable(_rawFilePath);
                enumerable.ReadingStarted += SampleEnumerable_OnReadingStarted;
                return enumerable;
            }
        }

        public IEnumerable<ulong> TransformedSamples
        {
            get
            {
                SampleEnumerable enumerable = new SampleEnumerable(_transformedFilePath);
                enumerable.ReadingStarted += SampleEnumerable_OnReadingStarted;
                return enumerable;
            }
        }

        public void Record(IEnumerable<ulong> raw, IEnumerable<ulong> tranformed)
        {
            // Once a sequence has been read the writers are closed, so later samples could not be
            // written.
            if (_readingStarted)
            {
                throw new InvalidOperationException("Cannot record sample - reading already started.");
            }

            // Temporary files are created lazily, so a storage that never records leaves nothing
            // on disk.
            if (!_writingStarted)
            {
                _rawFilePath = Path.GetTempFileName();
                _rawWriter = new StreamWriter(_rawFilePath, false);
                _transformedFilePath = Path.GetTempFileName();
                _transformedWriter = new StreamWriter(_transformedFilePath, false);
                _writingStarted = true;
            }

            foreach (ulong sample in raw)
            {
                _rawWriter.WriteLine(sample);
            }
            // Flushing after each call keeps the files complete on disk between Record calls.
            _rawWriter.Flush();

            foreach (ulong sample in tranformed)
            {
                _transformedWriter.WriteLine(sample);
            }
            _transformedWriter.Flush();
        }

        /// <summary>
        /// Runs on every MoveNext of every enumerator, not just the first, and the null checks make
        /// repeated calls harmless. The enumerator raises the event before it opens its reader, so
        /// the writers are closed and everything written is in the file when reading begins.
        /// </summary>
        private void SampleEnumerable_OnReadingStarted(object sender, EventArgs e)
        {
            if (_rawWriter != null)
            {
                _rawWriter.Close();
                _rawWriter.Dispose();
                _rawWriter = null;
            }

            if (_transformedWriter != null)
            {
                _transformedWriter.Close();
                _transformedWriter.Dispose();
                _transformedWriter = null;
            }

            _readingStarted = true;
        }

        /// <summary>
        /// Each writer is closed before its file is deleted. Nulling the fields makes a second
        /// Dispose do nothing.
        /// </summary>
        public void Dispose()
        {
            if (_rawWriter != null)
            {
                _rawWriter.Close();
                _rawWriter.Dispose();
                _rawWriter = null;
            }

            if (_rawFilePath != null)
            {
                File.Delete(_rawFilePath);
                _rawFilePath = null;
            }

            if (_transformedWriter != null)
            {
                _transformedWriter.Close();
                _transformedWriter.Dispose();
                _transformedWriter = null;
            }

            if (_transformedFilePath != null)
            {
                File.Delete(_transformedFilePath);
                _transformedFilePath = null;
            }
        }

        #region Nested type: SampleEnumerable

        /// <summary>
        /// Each call to GetEnumerator opens a fresh, independent pass over the file, and its
        /// ReadingStarted event is forwarded up to the owning storage.
        /// </summary>
        private class SampleEnumerable : IEnumerable<ulong>
        {
            private readonly string _filePath;

            public SampleEnumerable(string filePath)
            {
                if (filePath == null)
                {
                    throw new ArgumentNullException("filePath");
                }
                _filePath = filePath;
            }

            #region IEnumerable<ulong> Members

            public IEnumerator<ulong> GetEnumerator()
            {
                SampleEnumerator enumerator = new SampleEnumerator(_filePath);
                enumerator.ReadingStarted += Enumerator_OnReadingStarted;
                return enumerator;
            }

            #endregion

            #region IEnumerable Members

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                System.Collections.IEnumerator enumerator = GetEnumerator();
                return enumerator;
            }

            #endregion

            #region Events

            public event EventHandler ReadingStarted;

            private void FireReadingStarted()
            {
                var handler = ReadingStarted;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            private void Enumerator_OnReadingStarted(object sender, EventArgs e)
            {
                FireReadingStarted();
            }

            #endregion
        }

        #endregion

        #region Nested type: SampleEnumerator

        private class SampleEnumerator : IEnumerator<ulong>
        {
            private readonly string _filePath;
            private ulong _current;
            private StreamReader _reader;
            private bool _started;

            public SampleEnumerator(string filePath)
            {
                if (filePath == null)
                {
                    throw new ArgumentNullException("filePath");
                }

                _filePath = filePath;
            }

            #region IDisposable Members

            public void Dispose()
            {
                if (_reader != null)
                {
                    _reader.Dispose();
                    _reader = null;
                }
            }

            #endregion

            #region IEnumerator Members

            /// <summary>
            /// The non-generic Current boxes the same value and applies the same started check.
            /// </summary>
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    if (!_started)
                    {
                        throw new InvalidOperationException("The enumeration has not started yet.");
                    }
                    return _current;
                }
            }

            /// <summary>
            /// Marks the enumeration as started and raises ReadingStarted before anything else, and
            /// the reader is opened lazily on the first call. Each call reads one line and parses
            /// it with ulong.Parse, so a non-numeric line throws a FormatException. At end of
            /// stream it returns false, and Current keeps the last value read.
            /// </summary>
            public bool MoveNext()
            {
                _started = true;
                FireReadingStarted();

                if (_reader == null)
                {
                    _reader = new StreamReader(_filePath);
                }

                if (_reader.EndOfStream)
                {
                    return false;
                }

                string line = _reader.ReadLine();
                _current = ulong.Parse(line);

                return true;
            }

            /// <summary>
            /// Clears the started flag and closes the reader, so the next MoveNext reopens the file
            /// from its beginning.
            /// </summary>
            public void Reset()
            {
                _started = false;
                _reader.Dispose();
                _reader = null;
            }

            #endregion

            #region IEnumerator<ulong> Members

            /// <summary>
            /// Throws until MoveNext has been called at least once.
            /// </summary>
            public ulong Current
            {
                get
                {
                    if (!_started)
                    {
                        throw new InvalidOperationException("The enumeration has not started yet.");
                    }
                    return _current;
                }
            }

            #endregion

            #region Events

            public event EventHandler ReadingStarted;

            private void FireReadingStarted()
            {
                var handler = ReadingStarted;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }

            #endregion
        }

        #endregion
    }
}
