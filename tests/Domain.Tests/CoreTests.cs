/*
 * Exercises BalanceCore's data jobs against the shared CoreHost, with a fresh set of rows for
 * every test. The constructor inserts an edition, issue, type, file and document through the
 * host's Insert, naming them with a random tag so that searches and names can't match rows from
 * other tests, and Dispose removes what was inserted. Each test builds artifacts through
 * ArtifactCreator plus InitConnections, starts a load, save or link, and then waits either for a
 * Recorder notification or for the core's queue to drain. Only then does it check the collection
 * and, where it matters, the table itself.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Queries;

namespace Domain.Tests
{
    /// <summary>
    /// The jobs the UI runs through BalanceCore against MariaDB: one edition, issue, type,
    /// document and file made for each test, named by the test's tag.
    /// </summary>
    public class CoreTests : IClassFixture<CoreHost>, IDisposable
    {
        private readonly CoreHost h;
        private readonly int edition, issue, type, file, doc;
        /// <summary>
        /// The N format has no dashes, so the tag is "t" followed by eight hex digits, a single
        /// word of letters and digits.
        /// </summary>
        private readonly string tag = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public CoreTests(CoreHost host)
        {
            h = host;
            edition = h.Insert("Editions", "NameRus,NameUkr", tag, tag);
            issue = h.Insert("Issues", "EditionID,Year,Number,NameRus,NameUkr", edition, 2026, 1, "1", "1");
            type = h.Insert("Types", "NameRus,NameUkr", "T", "T");
            // The text column holds the tag plus "word", which no title contains, so the text
            // search below can only match through the text.
            file = h.Insert("Files", "FileRus,TextRus", Encoding.UTF8.GetBytes("<html>" + tag + "</html>"), tag + "word");
            doc = h.Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, "Title " + tag, "Title " + tag);
        }

        public void Dispose()
        {
            // xUnit makes a new instance for each test, so this cleanup runs after every test.
            h.DeleteInserted();
        }

        /// <summary>
        /// Every artifact that is later indexed by a connection name, such as "issues", comes
        /// through here, so InitConnections has always run before the indexer is read.
        /// </summary>
        private Artifact Create(Type t, int id)
        {
            Artifact a = ArtifactCreator.Create(t, id);
            a.InitConnections();
            return a;
        }

        [Fact]
        public void EditionIssuesAndIssueDocumentsLoad()
        {
            Artifact ed = Create(typeof(EditionArtifact), edition);
            var issues = (ArtifactCollection)ed["issues"];
            // StartLoading returns at once, and the notification that the load finished names the
            // owning edition, not the collection.
            issues.StartLoading();
            Assert.True(h.View.WaitFor(ed, ArtifactUpdateKind.Modified));
            // Single also asserts that the edition has exactly the one issue inserted in the
            // constructor.
            Artifact iss = issues.Artifacts.Single();

            var docs = (ArtifactCollection)iss["documents"];
            docs.StartLoading();
            // An issue's document collection reports DocumentsLoaded rather than Modified.
            Assert.True(h.View.WaitFor(iss, ArtifactUpdateKind.DocumentsLoaded));
            Assert.Equal("Title " + tag, docs.Artifacts.Single().GetName("ru"));
        }

        private SearchArtifact Search(SearchHelper.SearchParams sp)
        {
            // The search artifact's result collection still has to be loaded, and the Modified
            // notification it waits for names the search artifact itself.
            SearchArtifact s = SearchHelper.Search(sp, "TitleRus", "TextRus");
            s.Result.StartLoading();
            Assert.True(h.View.WaitFor(s, ArtifactUpdateKind.Modified));
            return s;
        }

        [Fact]
        public void SearchFindsByTitleAndByTextAndNothingForOtherWords()
        {
            // Three searches: the tag in titles, the tag plus "word" in text within this edition,
            // and a word no title contains, which must give an empty list rather than null.
            Assert.Equal(doc, Search(new SearchHelper.SearchParams { TitleSearchQuery = tag }).Result.Artifacts.Single().ID);
            Assert.Equal(doc, Search(new SearchHelper.SearchParams { TextSearchQuery = tag + "word", EditionID = edition }).Result.Artifacts.Single().ID);
            Assert.Empty(Search(new SearchHelper.SearchParams { TitleSearchQuery = "none" + tag }).Result.Artifacts);
        }

        [Fact]
        public void OperatorWordsAloneLeaveOnlyTheEditionFilter()
        {
            // A query made only of "И" is expected to leave the edition as the only filter, so the
            // edition's single document comes back.
            var s = Search(new SearchHelper.SearchParams { TitleSearchQuery = "И", EditionID = edition });
            Assert.Equal(doc, s.Result.Artifacts.Single().ID);
        }

        [Fact]
        public void BookmarkIsCreatedInFolderSavedAndDeleted()
        {
            int user = h.Insert("Users", "Name", tag);
            Artifact folder = Create(typeof(FolderArtifact), h.Insert("Folders", "Name,UserID", tag, user));
            var bookmarks = (ArtifactCollection)folder["bookmarks"];
            // The synchronous load makes the collection ready before AddNewChild, with no
            // notification to wait for.
            bookmarks.StartLoadingSync();

            // AddNewChild returns an unsaved stub that is filled by column name; SaveChild writes
            // it and returns the real artifact, which must be a BookmarkArtifact.
            ArtifactStub stub = bookmarks.AddNewChild();
            stub["Name"] = "first";
            stub["DocumentID"] = doc;
            Artifact bm = bookmarks.SaveChild(stub);
            Assert.IsType<BookmarkArtifact>(bm);
            // Reading the table directly shows the row was stored under this folder, not only
            // added to the cached collection.
            Assert.Equal(folder.ID, CoreHost.Scalar("SELECT FolderID FROM Bookmarks WHERE BookmarkID = ?v", bm.ID));
            // The folder row was inserted with no parent, so the bookmark's folder resolves with a
            // null "parent".
            Assert.Null(((Artifact)bm["folder"])["parent"]);

            bm["Name"] = "renamed";
            bm.Save();
            // The save is queued, and the SAVED notification marks when the row can be read back.
            Assert.True(h.View.WaitFor(bm, ArtifactUpdateKind.SAVED));
            Assert.Equal("renamed", CoreHost.Scalar("SELECT Name FROM Bookmarks WHERE BookmarkID = ?v", bm.ID));

            bookmarks.DeleteChild(bm);
            // DeleteChild gives no notification to wait for, so the test waits for the whole queue
            // instead.
            h.Core.WaitQueueToComplete();
            Assert.DoesNotContain(bm, bookmarks.Artifacts);
            // A null scalar means no row with that id remains.
            Assert.Null(CoreHost.Scalar("SELECT Name FROM Bookmarks WHERE BookmarkID = ?v", bm.ID));
        }

        [Fact]
        public void DocumentFileWithImageIsSavedAndLoadedBack()
        {
            Artifact d = Create(typeof(DocumentArtifact), doc);
            var file = (FileArtifact)d["file"];
            file.LoadSync(true);
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), tag)).FullName;
            string png = Path.Combine(dir, "pic.png");
            // Seven arbitrary bytes stand in as the image; the test only needs them back
            // unchanged.
            File.WriteAllBytes(png, new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            // Images and text are both set for "RUS", the text with a BuildIndex result as its
            // search text, and SaveAndCompress writes them together.
            file.SetImages(new[] { png }, "RUS");
            file.SetText("<html><img src=\"pic.png\">saved</html>", FileArtifact.BuildIndex("saved text"), "RUS");
            file.SaveAndCompress();

            // A new FileArtifact with the same id reads the saved row back instead of reusing the
            // object that was just edited.
            var again = new FileArtifact(d, file.ID);
            again.LoadSync(true);
            string outDir = Directory.CreateDirectory(Path.Combine(dir, "out")).FullName;
            // SaveToDisk returns the written page's path inside outDir and puts the image next to
            // it, so its bytes must match the file written above.
            string htm = again.SaveToDisk(outDir, "ru", true);
            Assert.Equal(outDir, Path.GetDirectoryName(htm));
            Assert.Contains("saved", File.ReadAllText(htm));
            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(Path.Combine(outDir, "pic.png")));
        }

        [Fact]
        public void UpdateDocumentsForSubscriberCoverTheSubscribedEdition()
        {
            // The subscription is for this edition and 2026, the year given to the constructor's
            // issue, so the update documents are expected to be exactly the one document.
            int sub = h.Insert("Subscribers", "FIO,Company", tag, "");
            h.Insert("Subscriptions", "SubscriberID,EditionID,Year", sub, edition, 2026);
            Artifact s = Create(typeof(SubscriberArtifact), sub);
            var docs = (ArtifactCollection)s["updatedocs"];
            docs.StartLoading();
            // Loading this collection is reported as CONNECTIONS on the subscriber.
            Assert.True(h.View.WaitFor(s, ArtifactUpdateKind.CONNECTIONS));
            Assert.Equal(new[] { doc }, docs.Artifacts.Select(a => a.ID).ToArray());
        }

        /// <summary>
        /// An older version linked through "oldversions" is read back from a fresh load, is the
        /// older one's newer version, and goes when unlinked; an OUTBOUND link between the two is
        /// no version and stays.
        /// </summary>
        [Fact]
        public void OlderVersionLinkedIsReadFromBothSidesUntilUnlinked()
        {
            int older = h.Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, "Old " + tag, "Old " + tag);
            // The OUTBOUND link goes in first so the test can show that it never counts as a
            // version.
            CoreHost.Execute("INSERT INTO DocumentLinks (DocIDSource, DocIDTarget, Relation) VALUES (?p0, ?p1, 'OUTBOUND')", doc, older);
            // Each call builds a new artifact and invalidates the collection before a synchronous
            // load, so the answer comes from the database and not from what an earlier load left
            // behind.
            Func<int, string, int[]> versions = (id, kind) =>
            {
                var c = (ArtifactCollection)Create(typeof(DocumentArtifact), id)[kind];
                c.Invalidate();
                c.StartLoadingSync();
                return c.Artifacts.Select(a => a.ID).ToArray();
            };
            Assert.Empty(versions(doc, "oldversions"));

            var oldversions = (ArtifactCollection)Create(typeof(DocumentArtifact), doc)["oldversions"];
            oldversions.StartLoadingSync();
            // Adding the existing document writes the link through the core's queue, and the wait
            // makes sure it is stored before the reads.
            oldversions.AddExistingChild(Create(typeof(DocumentArtifact), older));
            h.Core.WaitQueueToComplete();
            Assert.Equal(new[] { older }, versions(doc, "oldversions"));
            // The same link read from the other side: older's newversions holds doc, and doc
            // itself has no newer version.
            Assert.Equal(new[] { doc }, versions(older, "newversions"));
            Assert.Empty(versions(doc, "newversions"));

            // Unlinking removes only the version link; the count below must still find the one
            // OUTBOUND row from doc.
            oldversions.DisconnectChild(oldversions.Artifacts.Single());
            h.Core.WaitQueueToComplete();
            Assert.Empty(versions(doc, "oldversions"));
            Assert.Empty(versions(older, "newversions"));
            Assert.Equal(1L, CoreHost.Execute("SELECT COUNT(*) FROM DocumentLinks WHERE DocIDSource = ?p0", doc));
            // The OUTBOUND row was inserted with Execute rather than Insert, and it is removed
            // here by query.
            CoreHost.Execute("DELETE FROM DocumentLinks WHERE DocIDSource = ?p0", doc);
        }

        [Fact]
        public void CachedArtifactIsReadAgainAfterTheCacheIsUpdated()
        {
            // Creating the artifact first loads the edition with its old name.
            Create(typeof(EditionArtifact), edition);
            // The update goes straight to the table; the assertion expects ArtifactCreator.Create
            // to return the new name once UpdateCache has run.
            CoreHost.Scalar("UPDATE Editions SET NameRus = 'changed' WHERE EditionID = ?v", edition);
            h.Core.UpdateCache();
            Assert.Equal("changed", ArtifactCreator.Create(typeof(EditionArtifact), edition).GetName("ru"));
        }

        [Fact]
        public void LostConnectionFailsTheLoadWhichLoadsLater()
        {
            bool asked = false;
            // The handler only records that the core asked and answers false; the test expects the
            // load to fail after that.
            BalanceCore.ConnectError handler = () => { asked = true; return false; };
            h.Core.OnConnectError += handler;
            Artifact ed = Create(typeof(EditionArtifact), edition);
            var rubrics = (ArtifactCollection)ed["rubrics"];
            try
            {
                // Port 1 on the loopback address is expected to refuse, so every new connection
                // fails.
                Gateway.ConfigureConnectionString("127.0.0.1", 1);
                // Reading Artifacts of the unloaded collection gives null, and the test then
                // expects the load to fail and be reported as LoadingError on the edition.
                Assert.Null(rubrics.Artifacts);
                Assert.True(h.View.WaitFor(ed, ArtifactUpdateKind.LoadingError));
                Assert.True(asked);
                h.Core.WaitQueueToComplete(); // the failure cancels what is queued behind it
            }
            finally
            {
                // The real port and the handler are restored even when an assertion above fails,
                // so later tests still reach the database.
                Gateway.ConfigureConnectionString("127.0.0.1", CoreHost.Port);
                h.Core.OnConnectError -= handler;
            }
            // Still null after the failure; with the good port the next read is expected to load,
            // reported as CONNECTIONS, and give an empty list because the new edition has no
            // rubrics.
            Assert.Null(rubrics.Artifacts);
            Assert.True(h.View.WaitFor(ed, ArtifactUpdateKind.CONNECTIONS));
            Assert.Empty(rubrics.Artifacts);
        }
    }
}
