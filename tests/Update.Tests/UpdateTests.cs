/*
 * Integration tests that pack one document from the test database into an update package, delete
 * that document's rows, then install the package and check that the title, topic link, file bytes,
 * image and update history come back. Host is a class fixture shared by every test: it starts the
 * database, initializes the core in Update mode once and inserts one subscriber. Each UpdateTests
 * instance inserts its own edition, issue, type, topic, file, image and document and gets a fresh
 * temp folder. A test must pack while the rows still exist, then call RemoveDocument, then run
 * UpdateFormatter.Update on the folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Xunit;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.Update;
using Domain.Tests;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Update.Tests
{
    /// <summary>
    /// The core as the "up" command line runs it (Update mode, no window) on the MariaDB of
    /// .ci/mariadb.sh; one subscriber for all tests.
    /// </summary>
    public class Host : TestRows, IDisposable
    {
        /// <summary>
        /// Inserted once for the whole class; the package names the tests generate embed this id.
        /// </summary>
        public readonly int Subscriber;

        public Host()
        {
            // The database is started before the core is initialized, and both happen before any
            // row is read or written.
            StartDatabase();
            new BalanceCore().InitInstance(null, CoreExecutionMode.Update);
            // rows only the gateway tests write (no file, no control data) are no update history
            Scalar("DELETE FROM UpdateHistory WHERE Control IS NULL AND ?v", 1);
            Subscriber = Insert("Subscribers", "FIO,Company", "Подписчик", "");
        }

        public void Dispose()
        {
            // Runs once, after every test of the class, because Host is a class fixture.
            DeleteInserted();
        }
    }

    public class UpdateTests : IClassFixture<Host>, IDisposable
    {
        private readonly Host h;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder and Update never
        /// sees another test's packages.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "upd" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Filled with random bytes in the constructor, so the comparison after install can only
        /// pass if the real file content was packed and restored.
        /// </summary>
        private readonly byte[] body = new byte[6000];
        private readonly int doc, file;

        public UpdateTests(Host host)
        {
            h = host;
            Directory.CreateDirectory(folder);
            new Random().NextBytes(body);
            int edition = h.Insert("Editions", "NameRus,NameUkr", "Издание", "Видання");
            int issue = h.Insert("Issues", "EditionID,Year,Number,dDate", edition, 2026, 3, new DateTime(2026, 3, 7));
            int type = h.Insert("Types", "NameRus", "Тип");
            int topic = h.Insert("Topics", "SuperTopicID,NameRus", h.Insert("SuperTopics", "EditionID,NameRus", edition, "Раздел"), "Тема");
            // Images and Documents refer to this row by its id, and RemoveDocument deletes by the
            // same id.
            file = h.Insert("Files", "FileRus,TextRus", body, "слово");
            h.Insert("Images", "FileID,Culture,Name,Image", file, "ru", "a.png", new byte[] { 1, 2, 3 });
            doc = h.Insert("Documents", "IssueID,TypeID,FileID,TitleRus,TitleUkr", issue, type, file, "Документ", "Документ");
            h.Insert("DocumentsTopics", "DocumentID,TopicID", doc, topic);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// The cast holds because ArtifactCreator is asked for a SubscriberArtifact.
        /// </summary>
        private SubscriberArtifact Subscriber(int id)
        {
            return (SubscriberArtifact)ArtifactCreator.Create(typeof(SubscriberArtifact), id);
        }

        /// <summary>
        /// Returns the paths written: with maxSize 0 the tests get one file, with 2 several
        /// volumes. The update number is parsed from the name itself, and formatter starts as null
        /// and is filled through ref by CreatePackedUpdate.
        /// </summary>
        private string[] Pack(string name, uint maxSize)
        {
            UpdateFormatter formatter = null;
            string[] files = UpdateFormatter.CreatePackedUpdate(Path.Combine(folder, name),
                new List<Artifact> { ArtifactCreator.Create(typeof(DocumentArtifact), doc) }, new UpdateInfo(name).UpdateNumber, null, maxSize, false, ref formatter);
            Assert.Equal(doc, formatter.Documents[0].ID);
            return files;
        }

        /// <summary>The subscriber's database lacks the document: its rows are removed.</summary>
        private void RemoveDocument()
        {
            // Rows that refer to another row are deleted before it: Images before Files here,
            // DocumentsTopics before Documents below.
            foreach (string sql in new[] { "DELETE FROM Images WHERE FileID = ?v", "DELETE FROM Files WHERE FileID = ?v" })
                Host.Scalar(sql, file);
            foreach (string sql in new[] { "DELETE FROM DocumentsTopics WHERE DocumentID = ?v", "DELETE FROM Documents WHERE DocumentID = ?v" })
                Host.Scalar(sql, doc);
        }

        private long History(string name)
        {
            // History is keyed by the upper-cased name without its last extension, for example
            // "BalanceDBUpdate_5_N9.7z" gives "BALANCEDBUPDATE_5_N9".
            return Convert.ToInt64(Host.Scalar("SELECT COUNT(*) FROM UpdateHistory WHERE FileName = ?v", Path.GetFileNameWithoutExtension(name).ToUpper()));
        }

        [Fact]
        public void PackageInstallsItsDocumentsWithTheirFiles()
        {
            string name = "BalanceDBUpdate_" + h.Subscriber + "_N" + doc + ".7z";
            // written under a culture with another calendar, installed under the invariant one
            Thread.CurrentThread.CurrentCulture = new CultureInfo("th-TH");
            Pack(name, 0);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            RemoveDocument();

            var progress = new List<int>();
            // With a null name list every package in the folder is taken; the result is the count
            // installed and the callback receives progress percentages.
            Assert.Equal(1, UpdateFormatter.Update(folder, null, (p, m) => progress.Add(p)));

            Assert.Equal(100, progress[progress.Count - 1]);
            Assert.Equal("Документ", Host.Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
            Assert.Equal(1L, Convert.ToInt64(Host.Scalar("SELECT COUNT(*) FROM DocumentsTopics WHERE DocumentID = ?v", doc)));
            var fa = new FileArtifact(ArtifactCreator.Create(typeof(DocumentArtifact), doc), file);
            fa.LoadSync(true);
            Assert.Equal(body, fa.DecrFileRus);
            Assert.Equal("a.png", fa.Images[0]["name"]);
            // Exactly one history row is expected per installed package.
            Assert.Equal(1L, History(name));
        }

        [Fact]
        public void ChangedPackageIsRefused()
        {
            string name = "BalanceDBUpdate_" + h.Subscriber + "_N" + doc + ".7z";
            string path = Pack(name, 0)[0];
            byte[] bytes = File.ReadAllBytes(path);
            // Flipping one bit after packing changes the package's bytes, so Update must refuse
            // it.
            bytes[100] ^= 1;
            File.WriteAllBytes(path, bytes);
            RemoveDocument();

            Assert.Equal(0, UpdateFormatter.Update(folder, new List<string> { name.ToUpper() }, null));
            Assert.Null(Host.Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
            // A refused package leaves no history row.
            Assert.Equal(0L, History(name));
        }

        [Fact]
        public void VolumesSplitAndJoin()
        {
            int number = doc;
            // The number is passed by ref into the name generator together with the subscriber
            // artifact.
            string name = UpdateFormatter.GenerateUpdateName(Subscriber(h.Subscriber), ref number, null);
            // A maximum size of 2 forces the package into several volumes, the first ending in
            // ".7z.001".
            string[] volumes = Pack(name, 2);
            Assert.True(volumes.Length > 1);
            Assert.EndsWith(".7z.001", volumes[0]);
            RemoveDocument();

            // Only the first volume is named; the remaining volumes are read from the same folder.
            Assert.Equal(1, UpdateFormatter.Update(folder, new List<string> { Path.GetFileName(volumes[0]) }, null));
            Assert.Equal("Документ", Host.Scalar("SELECT TitleRus FROM Documents WHERE DocumentID = ?v", doc));
        }

        [Fact]
        public void UpdateInfoParsesGeneratedNames()
        {
            // Starting from -1, the generated mail-based name parses back to update number 1.
            int number = -1;
            UpdateInfo mail = new UpdateInfo(UpdateFormatter.GenerateUpdateName(Subscriber(h.Subscriber), ref number, null));
            Assert.True(mail.IsEMailBasedUpdate());
            Assert.Equal(h.Subscriber, mail.SubscriberId);
            Assert.Equal(1, mail.UpdateNumber);

            number = 7;
            string simple = UpdateFormatter.GenerateSimpleUpdateName(Subscriber(h.Subscriber), ref number, null);
            Assert.True(new UpdateInfo(simple).IsSiteBasedUpdate());
            // The upper-cased simple name must map back to exactly the generated form.
            Assert.Equal(simple, UpdateFormatter.CorrectBalanceDBUpdateFileNameString(simple.ToUpper()));

            // a trial subscriber gets the issue pack of the documents' issue
            int trial = h.Insert("Subscribers", "FIO,Company", "Пробный", "TRIAL_SUBSCRIPTION_BALANCE");
            // INSERT IGNORE keeps an existing edition 1, to which the trial document's issue is
            // attached.
            Host.Scalar("INSERT IGNORE INTO Editions (EditionID, NameRus) VALUES (1, ?v)", "Баланс");
            int issue1 = h.Insert("Issues", "EditionID,Year,Number,dDate", 1, 2026, 3, new DateTime(2026, 3, 7));
            int doc1 = h.Insert("Documents", "IssueID,TitleRus", issue1, "Документ");
            UpdateInfo issue = new UpdateInfo(UpdateFormatter.GenerateSimpleUpdateName(Subscriber(trial), ref number,
                new List<Artifact> { ArtifactCreator.Create(typeof(DocumentArtifact), doc1) }));
            Assert.True(issue.IsIssueBasedUpdate());
            // The issue date in the name comes from the issue's dDate.
            Assert.Equal(new DateTime(2026, 3, 7), issue.IssueDate);
        }

        [Fact]
        public void UpWithMissingFileInstallsNothing()
        {
            string name = "BalanceDBUpdate_" + h.Subscriber + "_N99999.7z";
            // No file with this name is ever written, so nothing is installed and no history row
            // appears.
            UpdateFormatter.InitPreInstalledUpdates(Path.Combine(folder, name));
            Assert.Equal(0L, History(name));
        }

        [Fact]
        public void ReadHeaderIsNotTakenForAConvertedOne()
        {
            // The explicit conversion sets ConvertedFromOldVersion; a header read back by
            // BinaryFormatter must report false even when the converted object was serialized.
            UpdateHeaderEx converted = (UpdateHeaderEx)new UpdateHeader();
            Assert.True(converted.ConvertedFromOldVersion);
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, converted);
            stream.Position = 0;
            Assert.False(((UpdateHeaderEx)new BinaryFormatter().Deserialize(stream)).ConvertedFromOldVersion);
        }
    }
}
