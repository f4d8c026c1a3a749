/*
 * Presents a read-only window over an ICollection that holds the elements from position lower up
 * to, but not including, upper, without copying them. PLinq.Take builds it for collection inputs.
 * Its enumerator wraps the source's own enumerator: Reset skips the first lower elements, and
 * MoveNext stops once the position passes upper.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 範囲を切り出した列挙オブジェクト
/// </summary>
/// <typeparam name="T">列挙型</typeparam>
internal sealed class SliceCollection<T> : ICollection<T>
{
    /// <summary>
    /// The source is kept by reference, and elements are read from it only during enumeration.
    /// </summary>
    private readonly ICollection<T> _col;
    /// <summary>
    /// Lower is the inclusive start position and Upper is the exclusive end position, already
    /// clamped to the source count.
    /// </summary>
    private readonly Int32 Lower;
    private readonly Int32 Upper;

    #region "Temp"

    public SliceCollection(ICollection<T> col, Int32 lower, Int32 upper)
    {
        // Clamping comes first, so on a 4-item source an upper of 10 becomes 4, and a lower of 5
        // then fails the upper < lower check.
        if (upper > col.Count) { upper = col.Count; }
        if (lower < 0) { throw new ArgumentOutOfRangeException("下限値より低くなるのは不正な整数です。" + lower); }
        if (upper < lower) { throw new ArgumentOutOfRangeException("上限値より低くなるのは不正な整数です。" + upper); }
        if (col == null) { throw new ArgumentNullException("参照オブジェクトが (null) でした。"); }
        this.Lower      = lower;
        this.Upper      = upper;
        this._col       = col;
    }

    /// <summary>
    /// Used by Take(col, count): the slice starts at position 0, and a count beyond the source size
    /// is clamped by the main constructor.
    /// </summary>
    public SliceCollection(ICollection<T> col, Int32 upper) : this(col, 0, upper)
    {
    }

    #endregion

    #region "制限"

    void ICollection<T>.Add(T item)
    {
        throw new InvalidOperationException("列挙値はどんな値でも追加出来ません。");
    }

    void ICollection<T>.Clear()
    {
        throw new InvalidOperationException("列挙値をクリアする事は出来ません。");
    }

    /// <summary>
    /// Scans only the window with the default comparer, so items outside lower..upper are reported
    /// as absent.
    /// </summary>
    Boolean ICollection<T>.Contains(T item)
    {
        EqualityComparer<T> cmp = EqualityComparer<T>.Default;
        foreach (T value in (IEnumerable<T>)this)
        {
            if (cmp.Equals(value, item)) { return true; }
        }
        return false;
    }

    void ICollection<T>.CopyTo(T[] array, int arrayIndex)
    {
        foreach (T value in (IEnumerable<T>)this)
        {
            // This writes Count items starting at arrayIndex, so the array must have room for
            // them.
            array[arrayIndex++] = value;
        }
    }

    Boolean ICollection<T>.Remove(T item)
    {
        throw new InvalidOperationException("列挙値を削除する事は出来ません。");
    }

    #endregion

    /// <summary>
    /// 案分された列挙の総数を返却
    /// </summary>
    /// <value>案分された数</value>
    Int32 ICollection<T>.Count
    {
        // For lower 1 and upper 3 on five items, this gives 2.
        get { return Math.Min(this._col.Count, this.Upper -this.Lower); }
    }

    /// <summary>
    /// 読み取り専用
    /// </summary> 
    Boolean ICollection<T>.IsReadOnly
    {
        get { return true; }
    }

    /// <summary>
    /// 列挙子を返却
    /// </summary>
    /// <returns>列挙子</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return new Enumerator(this);
    }

    /// <summary>
    /// 列挙子を返却
    /// </summary>
    /// <returns>列挙子</returns>
    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
        return new Enumerator(this);
    }

    # region "Class Enumerator : IEnumerator - IEnumerable"

    /// <summary>
    /// 列挙子
    /// </summary>
    private sealed class Enumerator : IEnumerator, IEnumerator<T>
    {
        private SliceCollection<T> _parent;
        private IEnumerator<T> _enumerat;
        private Boolean _ended;
        private Int32 _currentIndex;

        public Enumerator(SliceCollection<T> parent)
        {
            this._parent    = parent;
            // Each slice enumerator gets its own source enumerator, so separate loops over the
            // slice advance independently.
            this._enumerat  = parent._col.GetEnumerator();
            ((IEnumerator)this).Reset();
        }
        void IDisposable.Dispose()
        {
            this._parent    = null;
            this._enumerat  = null;
        }
        Boolean IEnumerator.MoveNext()
        {
            if (this._ended) { return false; }
            // Trace for lower 2, upper 4: Reset consumes positions 1 and 2, MoveNext then yields
            // positions 3 and 4 (source indexes 2 and 3), and position 5 exceeds Upper and ends.
            this._currentIndex++;
            if (this._currentIndex > this._parent.Upper)
            {
                this._ended = true;
                return false;
            }
            this._ended = !this._enumerat.MoveNext();
            return !this._ended;
        }
        void IEnumerator.Reset()
        {
            // This must be set before the skip loop, because the loop goes through MoveNext, which
            // checks _ended.
            this._ended = (this._parent.Lower > this._parent.Upper);
            this._enumerat.Reset();
            this._currentIndex = 0;
            while (this._currentIndex < this._parent.Lower)
            {
                Boolean ended = ((IEnumerator)this).MoveNext();
                // A false result means the source has fewer than lower elements, so the slice
                // stays empty.
                if (!ended)
                {
                    this._ended = true;
                    return;
                }
            }
            return;
        }
        Object IEnumerator.Current
        {
            get { return this._enumerat.Current; }
        }
        T IEnumerator<T>.Current
        {
            get { return this._enumerat.Current; }
        }
    }

    #endregion
}
