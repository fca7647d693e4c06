/*
 * Keeps a rectangular matrix that stores only entries different from the default value of T, in a
 * dictionary keyed by a 64-bit packing of row and column. The indexer returns the default for
 * absent positions, and assigning the default removes the entry, so stored entries are never
 * default. ReadFromFile fills a matrix from a whitespace-separated coordinate text file. GetRow
 * and GetColumn expand one line into a dense array by scanning every stored entry.
 */
namespace BRASATEC
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public class SparseMatrix<T> where T : struct, IComparable
    {
        private Dictionary<ulong, T> values = new Dictionary<ulong, T>();
        /// <summary>
        /// Never assigned, so it holds default(T), which the setter compares against.
        /// </summary>
        private static readonly T defaultvalue;

        public int RowCount { get; private set; }

        public int ColumnCount { get; private set; }

        public T this[int r, int c]
        {
            get
            {
                var key = ToKey(r, c);
                return (values.Keys.Contains(key)) ? values[key] : default(T);
            }

            set
            {
                var key = ToKey(r, c);
                // Writing the default deletes the key rather than storing it, e.g. m[1,2] = 0 for
                // int removes position (1,2).
                if (value.CompareTo(defaultvalue) == 0)
                {
                    if (values.Keys.Contains(key)) values.Remove(key);
                    return;
                }
                values[key] = value;
            }
        }

        private SparseMatrix() { }

        public static SparseMatrix<T> Create(int rows, int columns)
        {
            return new SparseMatrix<T>() { RowCount = rows, ColumnCount = columns };
        }

        /// <summary>
        /// Assumes the text is only ASCII digits; each char minus 48 becomes a digit, so "42" goes
        /// 4, then 42, with no sign handling.
        /// </summary>
        private static int Int32FastParse(string text)
        {
            int result = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                result = (((10 * result) + (c - 48)));
            }
            return result;
        }

        public static SparseMatrix<T> ReadFromFile(string filename)
        {
            SparseMatrix<T> result = null;
            using (var reader = new System.IO.StreamReader(filename))
            {
                int count = 1;
                var line = reader.ReadLine();
                while (line != null)
                {
                    if (count % 1000 == 0)
                    {
                        Console.WriteLine("Reading matrix line {0}", count);
                    }
                    // Lines starting with % and blank lines are skipped.
                    if (!line.StartsWith("%") && line.Trim().Length > 0)
                    {
                        var split = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        // Every data line must split into exactly three fields, otherwise
                        // FileLoadException is thrown.
                        if (split.Length != 3) throw new System.IO.FileLoadException();
                        if (result == null)
                        {
                            // The first data line gives the row and column counts; its third field
                            // is ignored.
                            result = SparseMatrix<T>.Create(Int32FastParse(split[0]), Int32FastParse(split[1]));
                        }
                        else
                        {
                            // File indices are 1-based and are shifted to 0-based here; Add throws
                            // if the same position appears twice, and the value is parsed with
                            // invariant culture so "1.5" reads the same under any locale.
                            result.values.Add(ToKey(Int32FastParse(split[0]) - 1, Int32FastParse(split[1]) - 1), (T)Convert.ChangeType(split[2], typeof(T), CultureInfo.InvariantCulture));
                        }
                    }
                    line = reader.ReadLine();
                    count++;
                }
            }
            // Stays null when the file has no data lines.
            return result;
        }

        public T[] GetRow(int r)
        {
            // Positions with no stored entry stay default(T); the cost grows with the number of
            // stored entries, not the row length.
            var result = new T[this.ColumnCount];
            foreach (var key in this.values.Keys)
            {
                if (ToRow(key) == r)
                {
                    result[ToColumn(key)] = this.values[key];
                }
            }
            return result;
        }

        public T[] GetColumn(int c)
        {
            var result = new T[this.RowCount];
            foreach (var key in this.values.Keys)
            {
                if (ToColumn(key) == c)
                {
                    result[ToRow(key)] = this.values[key];
                }
            }
            return result;
        }

        private static ulong ToKey(int r, int c)
        {
            // Row goes in the upper 32 bits and column in the lower, e.g. (2,5) gives
            // 0x0000000200000005; ToRow and ToColumn undo this split.
            return (ulong)r << 32 | (uint)c;
        }

        private static int ToRow(ulong key)
        {
            return (int)(key >> 32);
        }

        private static int ToColumn(ulong key)
        {
            return (int)(key & 0xFFFFFFFF);
        }
    }
}
