namespace ZalvaRa.UI.Controls
{
  /// <summary>
  /// This class encloses one row from Topic Table.
  /// </summary>
  class TopicEntry
  {
    /// <summary>
    /// Primary key.
    /// </summary>
    private int f_id = 0;
    /// <summary>
    /// Zero until set, so a new entry that is never filled in has ID 0.
    /// </summary>
    public int ID { get { return this.f_id; } set { this.f_id = value; } }

    private object f_subscriber = null;
    /// <summary>
    /// Typed as object, so callers must cast when reading it; it is null until set.
    /// </summary>
    public object Subscriber { get { return this.f_subscriber; } set { this.f_subscriber = value; } }

    private int f_idx = 0;
    /// <summary>
    /// Defaults to 0 like ID.
    /// </summary>
    public int Idx { get { return this.f_idx; } set { this.f_idx = value; } }

    private object f_topicType = null;
    /// <summary>
    /// Null until set; no type is checked when it is assigned.
    /// </summary>
    public object TopicType { get { return this.f_topicType; } set { this.f_topicType = value; } }

    private object f_topic = null;
    public object Topic { get { return this.f_topic; } set { this.f_topic = value; } }

    /// <summary>
    /// String fields start empty rather than null, though a setter can still store null.
    /// </summary>
    private string f_modifiedBy = string.Empty;
    public string ModifiedBy { get { return this.f_modifiedBy; } set { this.f_modifiedBy = value; } }

    private string f_description = string.Empty;
    public string Description { get { return this.f_description; } set { this.f_description = value; } }

    private string f_saleTasks = string.Empty;
    public string SaleTasks { get { return this.f_saleTasks; } set { this.f_saleTasks = value; } }

    private int f_streamOrder = 0;
    /// <summary>
    /// Read by the picker's "year/number" search; nothing sets it, so it stays 0.
    /// </summary>
    public int StreamOrder { get { return this.f_streamOrder; } set { this.f_streamOrder = value; } }



    /// <summary>
    /// Default constructor.
    /// </summary>
    public TopicEntry()
    {
    }
  }
}
