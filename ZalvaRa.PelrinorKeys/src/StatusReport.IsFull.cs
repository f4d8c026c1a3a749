sealed partial class StatusReport
{
    /// <summary>
    /// Complete when the form has a builder (the default form).
    /// </summary>
    bool isFull()
    {
        return sb_ != null;
    }
}
