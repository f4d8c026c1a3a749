using System;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;

namespace ZalvaRa.DomainLogic.CoreObjects
{
    public static class BUriParser
    {
        public static int ArtifactID(string buri)
        {
            Uri u = new Uri(buri);
            return int.Parse(u.AbsolutePath.Substring(u.AbsolutePath.LastIndexOf("/") + 1));
        }

        public static Type ArtifactType(string buri)
        {
            Uri u = new Uri(buri);
            // An unrecognised host falls through every check to null rather than throwing, so
            // callers must check the result.
            if (u.Host == "edition")
                return typeof(EditionArtifact);
            if (u.Host == "issue")
                return typeof(IssueArtifact);
            if (u.Host == "document")
                return typeof(DocumentArtifact);
            if (u.Host == "supertopic")
                return typeof(SuperTopicArtifact);
            if (u.Host == "topic")
                return typeof(TopicArtifact);
            if (u.Host == "rubric")
                return typeof(RubricArtifact);
            if (u.Host == "attachment")
                return typeof(AttachmentArtifact);
            if (u.Host == "type")
                return typeof(TypeArtifact);
            if (u.Host == "folder")
                return typeof(FolderArtifact);
            if (u.Host == "bookmark")
                return typeof(BookmarkArtifact);
            if (u.Host == "comment")
                return typeof(CommentArtifact);
            if (u.Host == "group")
                return typeof(GroupArtifact);
            if (u.Host == "content")
                return typeof(IssueArtifact);
            if (u.Host == "handbook")
                return typeof(IssueArtifact);
            return null;
        }

        public static int GetPositionInDoc(string buri)
        {
            Uri u = new Uri(buri);
            if (u.Fragment.StartsWith("#"))
                return int.Parse(u.Fragment.Substring(1));
            return 0;
        }

        public static string BuildBURI(Type artType, int id)
        {
            // Any type outside the list returns null; IssueArtifact always maps to "issue", never
            // to "content" or "handbook".
            string u = "balance://";
            if (artType == typeof(EditionArtifact))
                u += "edition";
            else if (artType == typeof(IssueArtifact))
                u += "issue";
            else if (artType == typeof(DocumentArtifact))
                u += "document";
            else if (artType == typeof(SuperTopicArtifact))
                u += "supertopic";
            else if (artType == typeof(TopicArtifact))
                u += "topic";
            else if (artType == typeof(RubricArtifact))
                u += "rubric";
            else if (artType == typeof(AttachmentArtifact))
                u += "attachment";
            else if (artType == typeof(TypeArtifact))
                u += "type";
            else if (artType == typeof(FolderArtifact))
                u += "folder";
            else if (artType == typeof(BookmarkArtifact))
                u += "bookmark";
            else if (artType == typeof(CommentArtifact))
                u += "comment";
            else if (artType == typeof(GroupArtifact))
                u += "group";
            else
                return null;

            u += "/" + id.ToString();
            return u;
        }
    }
}
