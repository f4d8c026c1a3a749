/*
 * Integration tests for the static gateway classes against a live MariaDB server. Each test
 * inserts its own rows with parameterised SQL through Insert, keeps the generated ids, and checks
 * that each gateway query returns exactly those ids, which Ids reads from the first column of the
 * reader. xUnit makes a new instance for every test, so the constructor opens the connection and
 * starts a transaction before each test, and Dispose closes it after each one. The last test also
 * checks the state that the first connection left in DatabaseSupporter. It swaps the connection
 * string and the error handler, and restores both in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;
using ZalvaRa.DatabaseLayer.Encryption;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.Options;
using ZalvaRa.SevenZipWrapper;

// The server started by .ci/mariadb.sh, reached through the address and port of CommonOptions.
// Each test runs in a transaction that closing the connection rolls back, so no rows stay.
public class GatewayTests : IDisposable
{
    public GatewayTests()
    {
        CommonOptions.DatabaseServerAddress = "127.0.0.1";
        Gateway.OpenConnection();
        // The reader is disposed at once so that the connection holds no open reader when the next
        // command runs. Auto-increment values are not given back on rollback, so ids keep growing
        // from run to run, and the tests compare against returned ids rather than fixed numbers.
        CommonGateway.ExecuteQuery("START TRANSACTION", new List<SQLParam>()).Dispose();
    }

    /// <summary>
    /// xUnit calls this after every test, passing or failing.
    /// </summary>
    public void Dispose()
    {
        Gateway.CloseConnection();
    }

    static int Insert(string table, string sql, params object[] values)
    {
        CommonGateway.ExecuteQuery(sql, values.Select((v, i) => new SQLParam("@p" + i, v)).ToList()).Dispose();
        return CommonGateway.GetLastInsertedID(table);
    }

    /// <summary>
    /// The using block disposes the reader even if a read throws. The array keeps the order the
    /// query returned, so an Equal on several ids also checks their order.
    /// </summary>
    static int[] Ids(IDataReader reader)
    {
        var ids = new List<int>();
        using (reader)
            while (reader.Read())
                ids.Add(reader.GetInt32(0));
        return ids.ToArray();
    }

    [Fact]
    public void ContentGatewaysReadWhatTheModelWrites()
    {
        // Builds one edition holding an issue, a rubric and a super topic with one topic, then two
        // documents in that issue and rubric. Only d1 is tagged with the topic, and only d1 links
        // out to d2, so the topic and link queries can tell the two documents apart.
        int ed = Insert("Editions", "INSERT INTO Editions (NameRus, NameUkr) VALUES (@p0, @p1)", "Баланс", "Баланс-ІІ");
        int issue = Insert("Issues", "INSERT INTO Issues (EditionID, Year, Number) VALUES (@p0, 2026, 1)", ed);
        int rubric = Insert("Rubrics", "INSERT INTO Rubrics (EditionID, Number) VALUES (@p0, 1)", ed);
        int st = Insert("SuperTopics", "INSERT INTO SuperTopics (EditionID) VALUES (@p0)", ed);
        int topic = Insert("Topics", "INSERT INTO Topics (SuperTopicID) VALUES (@p0)", st);
        int type = Insert("Types", "INSERT INTO Types (NameRus) VALUES ('t')");
        int pub = Insert("Publishers", "INSERT INTO Publishers (NameRus) VALUES ('p')");
        string doc = "INSERT INTO Documents (IssueID, RubricID, TypeID, PublisherID) VALUES (@p0, @p1, @p2, @p3)";
        int d1 = Insert("Documents", doc, issue, rubric, type, pub);
        int d2 = Insert("Documents", doc, issue, rubric, type, pub);
        Insert("DocumentsTopics", "INSERT INTO DocumentsTopics (DocumentID, TopicID) VALUES (@p0, @p1)", d1, topic);
        Insert("DocumentLinks", "INSERT INTO DocumentLinks (DocIDSource, DocIDTarget, Relation) VALUES (@p0, @p1, 'OUTBOUND')", d1, d2);

        using (IDataReader r = EditionsGateway.Find(ed))
        {
            Assert.True(r.Read());
            // Find returns whole rows, so a column is read by name here instead of through Ids.
            Assert.Equal("Баланс-ІІ", r["NameUkr"]);
        }
        // GetAll sees every row in the table, not only this test's, so the GetAll calls check
        // membership and not equality.
        Assert.Contains(ed, Ids(EditionsGateway.GetAll()));
        Assert.Equal(new[] { issue }, Ids(IssuesGateway.Find(issue)));
        Assert.Equal(new[] { issue }, Ids(IssuesGateway.GetByEdition(ed)));
        // This query yields years, not ids, and Ids reads its first column all the same, so the
        // issue's year 2026 comes back.
        Assert.Equal(new[] { 2026 }, Ids(IssuesGateway.GetYearsByEdition(ed)));
        Assert.Contains(issue, Ids(IssuesGateway.GetAll()));
        Assert.Equal(new[] { rubric }, Ids(RubricsGateway.GetByEdition(ed)));
        Assert.Equal(new[] { rubric }, Ids(RubricsGateway.Find(rubric)));
        Assert.Contains(rubric, Ids(RubricsGateway.GetAll()));
        Assert.Equal(new[] { st }, Ids(SuperTopicsGateway.GetByEdition(ed)));
        Assert.Equal(new[] { st }, Ids(SuperTopicsGateway.Find(st)));
        Assert.Contains(st, Ids(SuperTopicsGateway.GetAll()));
        Assert.Equal(new[] { topic }, Ids(TopicsGateway.FindBySuperTopic(st)));
        Assert.Equal(new[] { topic }, Ids(TopicsGateway.FindByDocument(d1)));
        Assert.Equal(new[] { topic }, Ids(TopicsGateway.Find(topic)));
        Assert.Contains(topic, Ids(TopicsGateway.GetAll()));
        Assert.Equal(new[] { type }, Ids(TypesGateway.Find(type)));
        Assert.Contains(type, Ids(TypesGateway.GetAll()));
        Assert.Equal(new[] { pub }, Ids(PublishersGateway.Find(pub)));
        Assert.Contains(pub, Ids(PublishersGateway.GetAll()));
        Assert.Equal(new[] { d1 }, Ids(DocumentsGateway.Find(d1)));
        // Equal with two ids also requires d1 before d2.
        Assert.Equal(new[] { d1, d2 }, Ids(DocumentsGateway.GetByIssue(issue)));
        Assert.Equal(new[] { d1, d2 }, Ids(DocumentsGateway.GetByRubric(rubric)));
        Assert.Equal(new[] { d1 }, Ids(DocumentsGateway.GetByTopic(topic)));
        // The one OUTBOUND link from d1 to d2 is found from both ends: d2 is an outbound of d1, d1
        // is an inbound of d2, and GetRelatedDocs(d2) reaches d1 from the target side.
        Assert.Equal(new[] { d2 }, Ids(DocumentsGateway.GetOutbounds(d1)));
        Assert.Equal(new[] { d1 }, Ids(DocumentsGateway.GetInbounds(d2)));
        Assert.Equal(new[] { d1 }, Ids(DocumentsGateway.GetRelatedDocs(d2)));
    }

    [Fact]
    public void VersionsAreTheNearestOlderAndNewerOfTheSamePrimaryDocument()
    {
        int issue = Insert("Issues", "INSERT INTO Issues (EditionID) VALUES (0)");
        string doc = "INSERT INTO Documents (IssueID, version) VALUES (@p0, @p1)";
        int v1 = Insert("Documents", doc, issue, "1.0.1.7.0");
        int v2 = Insert("Documents", doc, issue, "1.0.2.0.0");
        int v3 = Insert("Documents", doc, issue, "1.0.2.0.1");
        int v4 = Insert("Documents", doc, issue, "1.0.3.0.0");
        // All four rows, v1 itself included, now share id_primarydoc = v1, so they count as
        // versions of one primary document.
        CommonGateway.ExecuteQuery("UPDATE Documents SET id_primarydoc = @p1 WHERE IssueID = @p0",
            new List<SQLParam> { new SQLParam("@p0", issue), new SQLParam("@p1", v1) }).Dispose();

        // Only the nearest neighbour comes back. For v3 (1.0.2.0.1) the older versions are v2 and
        // v1, but only v2 is returned. For v2 (1.0.2.0.0) the newer versions are v3 and v4, but
        // only v3 is returned. v4 is the newest, so it has none.
        Assert.Equal(new[] { v2 }, Ids(DocumentsGateway.GetOlderVersions(v3)));
        Assert.Equal(new[] { v1 }, Ids(DocumentsGateway.GetOlderVersions(v2)));
        Assert.Equal(new[] { v3 }, Ids(DocumentsGateway.GetNewerVersions(v2)));
        Assert.Equal(new[] { v4 }, Ids(DocumentsGateway.GetNewerVersions(v3)));
        Assert.Empty(Ids(DocumentsGateway.GetNewerVersions(v4)));
    }

    [Fact]
    public void UserDataGatewaysFindTheirRows()
    {
        int user = Insert("Users", "INSERT INTO Users (Name, Login) VALUES ('u', 'u')");
        // IssueID 0 gives a bare document for the user's bookmarks, comments, markers and
        // attachments to point at.
        int doc = Insert("Documents", "INSERT INTO Documents (IssueID) VALUES (0)");
        int folder = Insert("Folders", "INSERT INTO Folders (Name, UserID) VALUES ('f', @p0)", user);
        int child = Insert("Folders", "INSERT INTO Folders (Name, UserID, ChildToFolder) VALUES ('c', @p0, @p1)", user, folder);
        int bm = Insert("Bookmarks", "INSERT INTO Bookmarks (FolderID, DocumentID) VALUES (@p0, @p1)", folder, doc);
        int anchor = Insert("Anchors", "INSERT INTO Anchors (BookmarkID) VALUES (@p0)", bm);
        int comment = Insert("Comments", "INSERT INTO Comments (DocumentID, UserID) VALUES (@p0, @p1)", doc, user);
        int marker = Insert("Markers", "INSERT INTO Markers (DocumentID, UserID) VALUES (@p0, @p1)", doc, user);
        int att = Insert("Attachments", "INSERT INTO Attachments (DocumentID) VALUES (@p0)", doc);

        Assert.Equal(new[] { user }, Ids(UsersGateway.Find(user)));
        Assert.Contains(user, Ids(UsersGateway.GetAll()));
        Assert.Equal(new[] { folder }, Ids(FoldersGateway.Find(folder)));
        // GetByUser returns the top folder and its child, in that order, while GetChildFolders
        // returns only rows whose ChildToFolder is the given folder.
        Assert.Equal(new[] { folder, child }, Ids(FoldersGateway.GetByUser(user)));
        Assert.Equal(new[] { child }, Ids(FoldersGateway.GetChildFolders(folder)));
        Assert.Contains(child, Ids(FoldersGateway.GetAll()));
        Assert.Equal(new[] { bm }, Ids(BookmarksGateway.Find(bm)));
        Assert.Equal(new[] { bm }, Ids(BookmarksGateway.GetByFolder(folder)));
        Assert.Equal(new[] { bm }, Ids(BookmarksGateway.GetByDocument(doc)));
        Assert.Equal(new[] { anchor }, Ids(AnchorsGateway.Find(anchor)));
        Assert.Equal(new[] { anchor }, Ids(AnchorsGateway.GetByBookmark(bm)));
        Assert.Equal(new[] { comment }, Ids(CommentsGateway.Find(comment)));
        Assert.Equal(new[] { comment }, Ids(CommentsGateway.GetByUser(user)));
        Assert.Equal(new[] { comment }, Ids(CommentsGateway.GetByDocument(doc)));
        Assert.Equal(new[] { marker }, Ids(MarkersGateway.Find(marker)));
        Assert.Equal(new[] { marker }, Ids(MarkersGateway.GetByUser(user)));
        Assert.Equal(new[] { marker }, Ids(MarkersGateway.GetByDocument(doc)));
        Assert.Equal(new[] { att }, Ids(AttachmentsGateway.Find(att)));
        Assert.Equal(new[] { att }, Ids(AttachmentsGateway.GetByDocument(doc)));
    }

    [Fact]
    public void SubscriberGatewaysAndUpdateRoutines()
    {
        int year = DateTime.Now.Year;
        int ed = Insert("Editions", "INSERT INTO Editions (NameRus) VALUES ('e')");
        int issue = Insert("Issues", "INSERT INTO Issues (EditionID, Year, Number) VALUES (@p0, @p1, 1)", ed, year);
        int sent = Insert("Documents", "INSERT INTO Documents (IssueID) VALUES (@p0)", issue);
        int fresh = Insert("Documents", "INSERT INTO Documents (IssueID) VALUES (@p0)", issue);
        int sub = Insert("Subscribers", "INSERT INTO Subscribers (Name, FIO) VALUES ('s', 's')");
        // The backticks quote Groups as an identifier so the server does not read it as a keyword.
        int group = Insert("Groups", "INSERT INTO `Groups` (Name) VALUES ('g')");
        Insert("SubscribersGroups", "INSERT INTO SubscribersGroups (SubscriberID, GroupID) VALUES (@p0, @p1)", sub, group);
        int subscription = Insert("Subscriptions", "INSERT INTO Subscriptions (SubscriberID, EditionID, Year, issue_num) VALUES (@p0, @p1, @p2, 1)", sub, ed, year);
        int update = Insert("Updates", "INSERT INTO Updates (SubscriberID, UpdateNumber) VALUES (@p0, 1)", sub);
        // Only sent is listed in update 1, and fresh stays unsent. The fast-update assertion below
        // depends on this.
        Insert("UpdateDocuments", "INSERT INTO UpdateDocuments (UpdateID, DocumentID) VALUES (@p0, @p1)", update, sent);
        int record = Insert("UpdateHistory", "INSERT INTO UpdateHistory (SubscriberID, UpdateNumber) VALUES (@p0, 1)", sub);

        Assert.Equal(new[] { sub }, Ids(SubscribersGateway.Find(sub)));
        Assert.Contains(sub, Ids(SubscribersGateway.GetAll()));
        Assert.Equal(new[] { sub }, Ids(SubscribersGateway.GetByGroupID(group)));
        Assert.Equal(new[] { group }, Ids(GroupsGateway.Find(group)));
        Assert.Equal(new[] { group }, Ids(GroupsGateway.GetBySubscriber(sub)));
        Assert.Contains(group, Ids(GroupsGateway.GetAll()));
        Assert.Equal(new[] { subscription }, Ids(SubscriptionsGateway.Find(subscription)));
        Assert.Equal(new[] { subscription }, Ids(SubscriptionsGateway.GetByEdition(ed)));
        Assert.Equal(new[] { subscription }, Ids(SubscriptionsGateway.FindBySubscriber(sub)));
        Assert.Equal(new[] { update }, Ids(UpdatesGateway.Find(update)));
        Assert.Equal(new[] { update }, Ids(UpdatesGateway.GetBySubscriber(sub)));
        Assert.Equal(new[] { sent }, Ids(DocumentsGateway.GetByUpdate(update)));
        Assert.Equal(new[] { record }, Ids(UpdateHistoryGateway.Find(record)));
        Assert.Contains(record, Ids(UpdateHistoryGateway.GetAll()));
        // Settings row 1 is not inserted here, so it must already exist in the database.
        Assert.Contains(1, Ids(SettingsGateway.Find(1)));
        Assert.Contains(1, Ids(SettingsGateway.GetAll()));

        Assert.Equal(1, UpdatesGateway.ActiveSubscriptionsCount(sub));
        // The full update lists both documents of the subscribed issue, whether or not they were
        // sent before.
        Assert.Equal(new[] { sent, fresh }, Ids(UpdatesGateway.GenerateUpdateFull(sub)));
        UpdatesGateway.GenerateUpdateCleanupFull();
        // The cleanup of the full update runs first. The fast update then leaves out sent, which
        // update 1 already lists, and keeps only fresh.
        Assert.Equal(new[] { fresh }, Ids(UpdatesGateway.GenerateUpdateFast(sub)));
        UpdatesGateway.GenerateUpdateCleanupFast();
        Assert.Equal(new[] { issue }, Ids(UpdatesGateway.GetSubscribersNewIssues(sub)));
        Assert.Equal(new[] { sent, fresh }, Ids(UpdatesGateway.GenerateIssueUpdate(issue)));
    }

    [Fact]
    public void SavesAndLoadsAFileWithItsImages()
    {
        byte[] rus = System.Text.Encoding.UTF8.GetBytes("<html>Документ</html>");
        byte[] ukr = System.Text.Encoding.UTF8.GetBytes("<html>Документ українською</html>");
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
        // The empty row only supplies an id. SaveFile then fills that row from the DBFile built
        // with the same id.
        int id = FilesGateway.CreatNewEmptyFile();
        DBFile file = new DBFile(id, rus, ukr, "документ", "документ українською");
        file.Images = new List<DBImage> { new DBImage(png, id, "ru", "a.png") };
        FilesGateway.SaveFile(file);
        // Saving the same file twice must still leave exactly one image, as Assert.Single below
        // requires.
        FilesGateway.SaveFile(file);

        DBFile loaded = FilesGateway.Find(id, true);
        Assert.Equal(2, loaded.decrypted);
        // The bodies come back compressed, so they are decompressed before being compared with the
        // source bytes, while the text fields come back as given.
        Assert.Equal(rus, SZipWrapper.DecompressData(loaded.fileRus));
        Assert.Equal(ukr, SZipWrapper.DecompressData(loaded.fileUkr));
        Assert.Equal("документ українською", loaded.textUkr);
        DBImage image = Assert.Single(loaded.Images);
        Assert.Equal(png, image.image);
        Assert.Equal("a.png", image.name);
    }

    [Fact]
    public void AOneLanguageFileSavesAndLoads()
    {
        int id = FilesGateway.CreatNewEmptyFile();
        // The Ukrainian body and text are null, and the image list is set to empty rather than
        // left unset.
        FilesGateway.SaveFile(new DBFile(id, new byte[] { 1, 2, 3 }, null, "т", null) { Images = new List<DBImage>() });
        // A missing Ukrainian body loads as null, not as an empty array.
        Assert.Null(FilesGateway.Find(id, true).fileUkr);
    }

    [Fact]
    public void AServerThatDoesNotAnswerEndsInCouldNotConnect()
    {
        // the first connection's structure check ran: balancebase is not the structure it wants
        Assert.True(DatabaseSupporter.FirstConnectionTested);
        Assert.False(DatabaseSupporter.DatabaseStructureIsFullyCompatible);

        // Port 0 lets the operating system pick a free port. Stopping the listener right away
        // leaves a port that nothing listens on, so connecting to it is refused.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        int asked = 0;
        // The handler counts its calls and answers false. The assertions below show that
        // OpenConnection then calls it exactly once and throws CouldNotConnectException.
        Gateway.ConnectError refuse = () => { asked++; return false; };
        Gateway.OnConnectError += refuse;
        Gateway.ConfigureConnectionString(CommonOptions.DatabaseServerAddress, closedPort);
        try
        {
            Assert.Throws<CouldNotConnectException>(() => Gateway.OpenConnection());
            Assert.Equal(1, asked);
        }
        finally
        {
            // The handler and connection string are static, so they are undone here even when an
            // assertion fails, to keep them out of later tests.
            Gateway.OnConnectError -= refuse;
            Gateway.ConfigureConnectionString(null, 0);
        }
    }
}
