namespace ZalvaRa.UI.Utils
{
    /// <summary>Имена свойств ImageArtifact (ключи индексатора Artifact).</summary>
    public static class ImageArtifactProperties
    {
        /// <summary>Язык изображения ("ru"/"en", колонка Culture).</summary>
        public const string IMAGE_LANGUAGE = "culture";
        /// <summary>Имя файла изображения (колонка Name).</summary>
        public const string TIFF_IMAGE_FILE_NAME = "name";
    }
}
