namespace ZalvaRa.DomainLogic
{
    /// <summary>
    /// The edition an issue-based update belongs to; the same numbers as PublicationEditionId
    /// (0 means none).
    /// </summary>
    public enum IssueEdition
    {
        BusinesEdition = 1,
        BuhgalterEdition = 2,
        AgentEdition = 3,
        ForensicExaminer = 4
    }
}

namespace ZalvaRa.Options
{
    /// <summary>
    /// Edition ids as update file names code them: BA, BU, AG, LB.
    /// </summary>
    public enum PublicationEditionId
    {
        Busines = 1,
        Buhgalter = 2,
        Agent = 3,
        ForensicExaminer = 4
    }
}

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
    /// <summary>
    /// The IssueID a common (not issue-based) update package carries.
    /// </summary>
    public enum CommonUpdateProfile
    {
        DictionaryProfile = 1,
        UsefulInfoProfile = 2,
        BlanksProfile = 3,
        DocumentsProfile = 4
    }
}
