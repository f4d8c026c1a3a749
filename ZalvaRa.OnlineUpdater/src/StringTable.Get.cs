internal static partial class StringTable
{
    /// <summary>
    /// The table's data is not in the tree, so its strings stay hidden: the id comes back as text,
    /// which lets the classes that read the table load.
    /// </summary>
    internal static string Get(int id)
    {
        return id.ToString();
    }
}
