/*
 * Exposes a DataTable's rows as a typed DataRow sequence, so the generic PLinq helpers can run
 * over table rows.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;

namespace Evderen.PExplorer.Collections
{
    partial class PLinq
    {
        /// <summary>
        /// DataTableを行指向での列挙へ変換をします。
        /// </summary>
        /// <param name="table">変換テーブル</param>
        /// <returns>行単位の列挙</returns>
        public static IEnumerable<DataRow> AsEnumerable(DataTable table)
        {
            // The loop is deferred: the Rows collection is walked only as the caller enumerates.
            foreach (DataRow row in table.Rows)
            {
                yield return row;
            }
        }
    }
}
