namespace ZalvaRa.UI.Controls
{
    /// <summary>
    /// Artifact keys and culture codes PickRubricControl reads and writes: the rubric's columns
    /// and links and the edition's rubric collection as the domain model names them.
    /// </summary>
    static class Resources
    {
        public const string LocaleRU = "ru";
        public const string LocaleEN = "en";
        public const string RubricArtifactRubric = "Number";
        public const string RubricArtifactNameRU = "NameRus";
        public const string RubricArtifactNameEN = "NameUkr";
        public const string ArtifactParent = "edition";
        public const string RubricArtifactParentEdition = "edition";
        public const string ArtifactChildren = "rubrics";
        public const string EditionArtifactRubrics = "rubrics";
    }
}
