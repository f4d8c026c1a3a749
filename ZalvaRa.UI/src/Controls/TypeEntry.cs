namespace ZalvaRa.UI.Controls
{
  /// <summary>
  /// This class encloses one row from BalanceType table.
  /// </summary>
  class TypeEntry
  {
    /// <summary>
    /// Balance type id.
    /// </summary>
    private object f_id = null;
    /// <summary>
    /// Held as object, so it may be null or of any type; compare it with care.
    /// </summary>
    public object ID { get { return this.f_id; } set { this.f_id = value; } }

    /// <summary>
    /// Balance type name.
    /// </summary>
    private string f_name = string.Empty;
    public string Name 
    { 
      get { return this.f_name; }
      set
      {
        this.f_name = value;
      }
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public TypeEntry()
    {
    }
  }
}
