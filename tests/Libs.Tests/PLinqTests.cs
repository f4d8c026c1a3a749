/*
 * Checks PLinq's FirstOrDefault, ForEach and Where over generic lists and non-generic ArrayLists,
 * as the forms call them.
 */
using System.Collections;
using System.Collections.Generic;
using Evderen.PExplorer.Collections;
using Xunit;

public class PLinqTests
{
    [Fact]
    public void FirstOrDefaultForEachAndWhereAsTheFormsCallThem()
    {
        var items = new List<int> { 3, 8, 5, 10 };
        Assert.Equal(8, PLinq.FirstOrDefault<int>(items, i => i > 4));
        // No match gives default(int), which is 0; without a predicate the first item, 3, is
        // returned.
        Assert.Equal(0, PLinq.FirstOrDefault<int>(items, i => i > 40));
        Assert.Equal(3, PLinq.FirstOrDefault<int>(items));
        Assert.Equal("b", PLinq.FirstOrDefault((IEnumerable)new ArrayList { "a", "b" }, o => (string)o == "b"));
        // An empty non-generic list gives null.
        Assert.Null(PLinq.FirstOrDefault((IEnumerable)new ArrayList(), o => true));

        var sum = 0;
        // 3 + 8 + 5 + 10 = 26.
        PLinq.ForEach<int>(items, i => sum += i);
        Assert.Equal(26, sum);

        var even = new List<object>();
        // Where over a non-generic ArrayList yields boxed items, and only 2 and 4 pass the even
        // test.
        foreach (var o in PLinq.Where<int>((IEnumerable)new ArrayList { 1, 2, 4 }, o => (int)o % 2 == 0))
            even.Add(o);
        Assert.Equal(new object[] { 2, 4 }, even);
    }
}
