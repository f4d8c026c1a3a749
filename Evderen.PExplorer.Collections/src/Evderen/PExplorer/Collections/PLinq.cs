using System;
using System.Collections;
using System.Collections.Generic;

namespace Evderen.PExplorer.Collections
{
    /// <summary>
    /// シングル・スレッドの Linq for Object
    /// </summary>
    public static partial class PLinq
    {
        /// <summary>
        /// 列挙の総数を返却します。
        /// ※ICollection<T>またはリストの場合はパフォーマンスを重視して、列挙せずに返却します。
        /// </summary>
        /// <typeparam name="T">列挙子の型</typeparam>
        /// <param name="col">列挙型</param>
        /// <returns>列挙の総数</returns>
        public static int Count<T>(IEnumerable<T> col)
        {
            // Collections answer from their own Count. Anything else is walked once to the end, so
            // a lazy sequence runs all its side effects here.
            if (col is ICollection<T>)
            { return (col as ICollection<T>).Count; }
            int r = 0;
            IEnumerator<T> enu = col.GetEnumerator();
            while (enu.MoveNext())
            {
                r++;
            }
            return r;
        }

        /// <summary>
        /// predで連続するTypeの数を返却します。
        /// </summary>
        /// <typeparam name="T">The type to distribute.</typeparam>
        /// <param name="col">The col.</param>
        /// <param name="pred">The pred.</param>
        /// <returns>連続するTypeを配分した数量</returns>
        public static int Count<T>(IEnumerable<T> col, Predicate<T> pred)
        {
            // Every element is passed to pred, so all of col is walked whatever the result.
            int ret = 0;
            IEnumerator<T> enu = col.GetEnumerator();
            while (enu.MoveNext())
            {
                if (pred(enu.Current)) { ret++; }
            }
            return ret;
        } 
        
        /// <summary>
        /// predで連続するTypeを上限までの数を返却します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">配分デリゲート</param>
        /// <param name="upper">最大取得件数</param>
        /// <returns>連続するTypeを配分した上限までの総数</returns>
        public static int Count<T>(IEnumerable<T> col, Predicate<T> pred, int upper)
        {
            int ret = 0, i = 0;
            IEnumerator<T> enu = col.GetEnumerator();
            // The test is i < upper, so at most upper elements are examined. For upper 2,
            // elements 0 and 1 reach pred, so the result is at most 2. A negative upper
            // examines nothing and returns 0.
            while (i < upper && enu.MoveNext())
            {
                // 上限に達するため列挙しない.
                i++;
                if (pred(enu.Current)) { ret++; }
            }
            // 上限数を超えた列挙値を返却しない.
            return ret;
        }

        /// <summary>
        /// 列挙を配列に変換して返却します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <returns>配列</returns>
        public static T[] ToArray<T>(IEnumerable<T> col)
        {
            // The length comes from a first pass by Count, and the copy below is a second pass. A
            // non-collection sequence is therefore enumerated twice and must yield the same items
            // both times.
            T[] ret = new T[Count(col)];
            IEnumerator<T> enu = col.GetEnumerator();
            // n follows the enumerator, so slot n holds the n-th element in enumeration order.
            for (int n = 0; enu.MoveNext(); n++)
            {
                ret[n] = enu.Current;
            }
            return ret;
        }

        /// <summary>
        /// 指定した数の要素が返されるまで、シーケンスから要素を返します。
        /// </summary>
        /// <param name="col">A sequence to return elements from.</param>
        /// <param name="count">The number of elements to return.</param>
        /// <typeparam name="T">The type of the elements of the sequence.</typeparam>
        /// <returns>An enumerable sequence that contains the specified number of elements from the start of the input sequence.</returns>
        public static IEnumerable<T> Take<T>(IEnumerable<T> col, int count)
        {
            // Collections get a SliceCollection view instead of an iterator. Its constructor runs
            // now, so the count is clamped to the collection's size and checked at call time
            // rather than on first enumeration.
            if (col is ICollection<T>) { return new SliceCollection<T>(col as ICollection<T>, count); }
            return CreateTakeIterator<T>(col, count);
        }

        /// <summary>
        /// 指定した下限、上限に含まれる要素が返されます。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="lower">下限値</param>
        /// <param name="upper">上限値</param>
        /// <returns>指定した下限、上限の間を列挙する</returns>
        public static IEnumerable<T> Take<T>(IEnumerable<T> col, int lower, int upper)
        {
            // lower is inclusive and upper is exclusive. For a collection, upper is clamped to its
            // size and a negative lower throws here, before any enumeration.
            if (col is ICollection<T>) { return new SliceCollection<T>(col as ICollection<T>, lower, upper); }
            return CreateTakeRangeIterator<T>(col, lower, upper);
        }

        /// <summary>
        /// 指定した数の要素が返されるまで、シーケンスから要素を返します。
        /// </summary>
        /// <param name="col">A sequence to return elements from.</param>
        /// <param name="count">The number of elements to return.</param>
        /// <typeparam name="T">The type of the elements of the sequence.</typeparam>
        /// <returns>An enumerable sequence that contains the specified number of elements from the start of the input sequence.</returns>
        internal static IEnumerable<T> CreateTakeIterator<T>(IEnumerable<T> col, int count)
        {
            IEnumerator<T> enu = col.GetEnumerator();
            // n counts the elements already yielded. For count 3 the items at 0, 1 and 2 are
            // returned, and the fourth MoveNext stops the loop. A count of 0 or less yields
            // nothing.
            for (int n = 0; enu.MoveNext(); n++)
            {
                if (n >= count) { break; }
                yield return enu.Current;
            }
        }

        /// <summary>
        /// 指定した下限、上限に含まれる要素が返されます。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="lower">下限値</param>
        /// <param name="upper">上限値</param>
        /// <returns>指定した下限、上限の間を列挙する</returns>
        internal static IEnumerable<T> CreateTakeRangeIterator<T>(IEnumerable<T> col, int lower, int upper)
        {
            // This iterator method only runs when first enumerated, so this check does not fire at
            // call time.
            if (lower > upper) { throw new ArgumentOutOfRangeException("下限数は上限数より低くなければなりません。"); }
            IEnumerator<T> enu = col.GetEnumerator();
            // n starts at -1 and is raised before it is tested, so it always equals the index of
            // Current. For lower 2 and upper 5, the indexes 2, 3 and 4 are yielded.
            for (int n = -1; enu.MoveNext(); )
            {
                n++;
                if (n < lower) { continue; }
                // Leaving at upper keeps the rest of a long or endless sequence from being read.
                if (n >= upper) { break; }
                yield return enu.Current;
            }
        }

        #region "Where"

        /// <summary>
        /// 述語を満たす場合、データ ソースのコードから値を抽出します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">評価デリゲート</param>
        /// <returns>評価デリゲートを満たすコード</returns>
        public static IEnumerable<T> Where<T>(IEnumerable<T> col, Predicate<T> pred)
        {
            // The filter is lazy, so pred runs only while the result is being enumerated, and it
            // runs again on every new enumeration.
            foreach (T item in col)
            {
                if (pred(item))
                {
                    yield return item;
                }
            }
        }

        /// <summary>
        /// 述語を満たす場合、データ ソースのコードから値を抽出します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">評価デリゲート</param>
        /// <param name="upper">取得件数</param>
        /// <returns>評価デリゲートを満たすコード</returns>
        public static IEnumerable<T> Where<T>(IEnumerable<T> col, Predicate<T> pred, int upper)
        {
            IEnumerator<T> enu = col.GetEnumerator();
            int index = 0;
            // As in Count with an upper bound, up to upper source elements are examined, not
            // upper matches. For upper 1, only element 0 is tested.
            while (index < upper && enu.MoveNext())
            {
                index++;
                if (pred(enu.Current))
                {
                    yield return enu.Current;
                }
            }
        }

        /// <summary>
        /// 述語を満たす場合、データ ソースのコードから値を抽出します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">評価デリゲート</param>
        /// <returns>評価デリゲートを満たすコード</returns>
        public static IEnumerable Where<T>(IEnumerable col, Predicate<object> pred)
        {
            // Elements are passed to pred as object, and the type parameter T is not used in the
            // body.
            foreach (Object item in col)
            {
                if (pred(item))
                {
                    yield return item;
                }
            }
        }

        #endregion "Where"

        /// <summary>
        /// 列挙を順番に実行します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">実行デリゲート</param>
        public static void ForEach<T>(IEnumerable<T> col, Action<T> pred)
        {
            IEnumerator<T> enu = col.GetEnumerator();                                /// 確保したメモリ領域に実態値を列挙.
            while (enu.MoveNext())                                                    /// 次が存在した場合.
            {
                pred(enu.Current);                                                   /// デリゲートを実行
            }
        }

        /// <summary>
        /// 列挙の最初の要素を返します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <returns>値</returns>
        public static T FirstOrDefault<T>(IEnumerable<T> col)
        {
            IEnumerator<T> enu = col.GetEnumerator();                                /// 確保したメモリ領域に実態値を列挙.
            // For an empty sequence, default(T) is returned, which cannot be told apart from a
            // real first element equal to default(T).
            if (enu.MoveNext())
            { return enu.Current; }
            return default(T);
        }

        /// <summary>
        /// 述語を満たす場合、データ ソースのコードから値を抽出します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="pred">評価デリゲート</param>
        /// <returns>評価デリゲートを満たす最初のコード</returns>
        public static T FirstOrDefault<T>(IEnumerable<T> col, Predicate<T> pred)
        {
            IEnumerator<T> enu = col.GetEnumerator();                                /// 確保したメモリ領域に実態値を列挙.
            // The walk stops at the first match, so later elements are never read and pred is not
            // called for them.
            while (enu.MoveNext())
            {
                if (pred(enu.Current))
                { return enu.Current; }
            }
            return default(T);
        }

        /// <summary>
        /// 列挙型から1件目のコードを抽出します。
        /// </summary>
        /// <param name="col">列挙</param>
        /// <returns>評価デリゲートを満たす最初のコード</returns>
        public static Object FirstOrDefault(IEnumerable col)
        {
            IEnumerator enu = col.GetEnumerator();
            if (enu.MoveNext())
            { return enu.Current; }
            return default(Object);
        }

        /// <summary>
        /// 述語を満たす場合、データ ソースのコードから値を抽出します。
        /// </summary>
        /// <param name="col">列挙</param>
        /// <param name="pred">評価デリゲート</param>
        /// <returns>評価デリゲートを満たす最初のコード</returns>
        public static Object FirstOrDefault(IEnumerable col, Predicate<object> pred)
        {
            IEnumerator enu = col.GetEnumerator();
            while (enu.MoveNext())
            {
                if (pred(enu.Current))
                {
                    return enu.Current;
                }
            }
            return default(Object);
        }

        /// <summary>
        /// 列挙の最後の要素を返します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <returns>値</returns>
        public static T LastOrDefault<T>(IEnumerable<T> col)
        {
            // When col is not a list, it is enumerated once by Count and again by ElementAt.
            int count = Count(col);
            if (count == 0) { return default(T); }
            return ElementAt<T>(col, count - 1);
        }

        /// <summary>
        /// 列挙の index 番目の要素を返します。
        /// ※Listの場合はパフォーマンスを重視して、リストの添字を返却します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="index">順番</param>
        /// <returns>値</returns>
        public static T ElementAt<T>(IEnumerable<T> col, int index)
        {
            // A list goes straight to its indexer, so an out-of-range index fails with that list's
            // own exception.
            if (col is IList<T>) { return (col as IList<T>)[index]; }
            IEnumerator<T> enu = col.GetEnumerator();
            // n starts at -1 and is raised before the test, so it matches the zero-based index of
            // Current.
            int n = -1;
            while (enu.MoveNext())
            {
                n++;
                if (n == index) { return enu.Current; }
            }
            // This line is reached when the sequence ends before index. A negative index always
            // ends here.
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// 列挙の index 番目の要素を返します。
        /// ※Listの場合はパフォーマンスを重視して、リストの添字を返却します。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <param name="index">順番</param>
        /// <returns>値</returns>
        public static T ElementAtOrDefault<T>(IEnumerable<T> col, int index)
        {
            // Because Count runs first, a non-list sequence is enumerated before the lookup, and
            // once more when it is not a list.
            if (Count(col) <= index) { return default(T); }
            if (col is IList<T>) { return (col as IList<T>)[index]; }
            IEnumerator<T> enu = col.GetEnumerator();
            int n = -1;
            while (enu.MoveNext())
            {
                n++;
                if (n == index) { return enu.Current; }
            }
            return default(T);
        }

        /// <summary>
        /// 列挙が存在しない。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col">列挙</param>
        /// <returns>存在する場合、評価を返却する</returns>
        public static Boolean Empty<T>(IEnumerable<T> col)
        {
            // Only a single MoveNext is made, so at most one element is produced.
            return !col.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// 列挙を比較する。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col1">A.</param>
        /// <param name="col2">B.</param>
        /// <returns>等価な場合に True</returns>
        public static Boolean SequenceEqual<T>(IEnumerable<T> col1, IEnumerable<T> col2)
            where T : IComparable
        {
            // The same reference counts as equal at once, without any enumeration.
            if (ReferenceEquals(col1, col2)) { return true; }
            IEnumerator<T> enum1 = col1.GetEnumerator();
            IEnumerator<T> enum2 = col2.GetEnumerator();
            Boolean b1;
            do
            {
                b1 = enum1.MoveNext();
                // Both enumerators are always advanced together, so sequences of different lengths
                // differ at the first step where only one of them still has an element.
                Boolean b2 = enum2.MoveNext();
                if (b1 != b2) { return false; }
                if (b1)
                {
                    // Elements are compared with Equals. CompareTo from the IComparable constraint
                    // is not called.
                    if (!Equals(enum1.Current, enum2.Current))
                    {
                        return false;
                    }
                }
            } while (b1);
            return true;
        }

        /// <summary>
        /// 列挙を比較する。
        /// </summary>
        /// <typeparam name="T">列挙型</typeparam>
        /// <param name="col1">A.</param>
        /// <param name="col2">B.</param>
        /// <returns>等価な場合に True</returns>
        public static Boolean SequenceEqual<T>(IEnumerable<T> col1, IEnumerable<T> col2, IEqualityComparer<T> cmp)
        {
            if (ReferenceEquals(col1, col2)) { return true; }
            IEnumerator<T> enum1 = col1.GetEnumerator();
            IEnumerator<T> enum2 = col2.GetEnumerator();
            Boolean b1;
            do
            {
                b1 = enum1.MoveNext();
                Boolean b2 = enum2.MoveNext();
                if (b1 != b2) { return false; }
                // The comparer is only called while both sequences still have an element.
                if (b1 && !cmp.Equals(enum1.Current, enum2.Current))
                {
                    return false;
                }
            } while (b1);
            return true;
        }

        /// <summary>
        /// シーケンスに特定の要素が含まれているかどうかを確認します。
        /// </summary>
        /// <param name="col">A sequence in which to locate a value.</param>
        /// <param name="value">The value to locate in the sequence.</param>
        /// <returns>true if the source sequence contains an element that has the specified value. otherwise, false.</returns>
        public static Boolean Contains(IEnumerable col, Object value)
        {
            IList list = col as IList;
            // Lists answer through their own Contains. Any other enumerable is walked, and Equals
            // is called on each item with value as its argument.
            if (list != null) { return list.Contains(value); }
            foreach (Object item in col)
            {
                if (Equals(item, value)) { return true; }
            }
            return false;
        }
        
        /// <summary>
        /// シーケンスに特定の要素が含まれているかどうかを確認します。
        /// </summary>
        /// <typeparam name="T">Type of sequence.</typeparam>
        /// <param name="col">A sequence in which to locate a value.</param>
        /// <param name="pred">Lambda Predicate expression</param>
        /// <returns>true if the source sequence contains an element that has the specified value. otherwise, false.</returns>
        public static Boolean Contains<T>(IEnumerable<T> col, Predicate<T> pred)
        {
            IEnumerator<T> enu = col.GetEnumerator();
            while (enu.MoveNext())
            {
                if (pred(enu.Current))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
