using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Wraps a group so that list controls show its name as the display text.
    /// </summary>
    public class GroupArtifactWrapper
    {
        private GroupArtifact m_group;

        public GroupArtifactWrapper(GroupArtifact group)
        {
            this.m_group = group;
        }

        public GroupArtifact GetGroup()
        {
            return this.m_group;
        }

        public void SetGroup(GroupArtifact value)
        {
            this.m_group = value;
        }

        public override string ToString()
        {
            // Throws if the group is null.
            return this.GetGroup().GetName(Program.GetBalanceCore().ActiveLanguage);
        }
    }
}
