namespace ZalvaRa.DomainLogic.DomainModel.AttributeQualifiers
{
    /// <summary>
    /// A named text constant of an artifact type, e.g. the link prefix of its URIs.
    /// </summary>
    public sealed class StringQualifier
    {
        private readonly string value;

        public StringQualifier(string value)
        {
            this.value = value;
        }

        public string GetStringValue()
        {
            return value;
        }
    }
}
