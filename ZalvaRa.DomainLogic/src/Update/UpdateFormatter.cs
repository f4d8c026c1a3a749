using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DomainLogic.Logging;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.DomainLogic.Utils;
using ZalvaRa.PelrinorKeys;
using ZalvaRa.SevenZipWrapper;

namespace ZalvaRa.DomainLogic.Update
{
    /// <summary>
    /// The update package: a 7z archive holding one entry, DataEntry, in which an UpdateHeaderEx
    /// and then the list of table rows (ArtifactStub, so each row carries its table and key) are
    /// binary-serialised; the archive is signed (UpdateFileSignature) and, past the size limit,
    /// split into 7z volumes (name.7z.001, ...) that hold the signed archive.
    /// </summary>
    public class UpdateFormatter
    {
        public delegate void ReportProgressDeleg(int progress, string message);

        private const string DataEntry = "update";

        /// <summary>
        /// Tables in the order their rows are written, so that a row comes after the rows it
        /// refers to.
        /// </summary>
        private static readonly string[] TableOrder =
        {
            EditionArtifact.SourceTable, IssueArtifact.SourceTable, RubricArtifact.SourceTable, TypeArtifact.SourceTable,
            PublisherArtifact.SourceTable, SuperTopicArtifact.SourceTable, TopicArtifact.SourceTable, FileArtifact.SourceTable,
            ImageArtifact.SourceTable, DocumentArtifact.SourceTable, "DocumentsTopics", AttachmentArtifact.SourceTable, "DocumentLinks"
        };

        private static readonly Dictionary<string, ArtifactStub> prototypes = new Dictionary<string, ArtifactStub>();

        private List<Artifact> _documents = new List<Artifact>();
        private List<ArtifactStub> _rows = new List<ArtifactStub>();
        private HashSet<string> _packed = new HashSet<string>();

        /// <summary>
        /// The documents the update holds: each given document once, and only those found in the
        /// database when the update was packed.
        /// </summary>
        public List<Artifact> Documents
        {
            get { return _documents; }
        }

        public static UpdateFormatter CreateVirtualUpdate(List<Artifact> documents)
        {
            UpdateFormatter formatter = new UpdateFormatter();
            foreach (Artifact doc in documents)
                if (!formatter._documents.Exists(d => d.ID == doc.ID))
                    formatter._documents.Add(doc);
            return formatter;
        }

        #region Names

        /// <summary>
        /// Name of an update mailed to the subscriber, e.g. BalanceDBUpdate_12-2024-3-7__N5.7z. A
        /// number of -1 becomes the subscriber's next update number.
        /// </summary>
        public static string GenerateUpdateName(SubscriberArtifact subscriber, ref int number, List<Artifact> documents)
        {
            DateTime now = DateTime.Now;
            return GenerateName(subscriber, ref number, null,
                string.Format(CultureInfo.InvariantCulture, "-{0}-{1}-{2}_", now.Year, now.Month, now.Day));
        }

        /// <summary>
        /// Name of an update published on the site, e.g. BalanceDBUpdate_12_N5.7z; for a trial
        /// subscriber, documents of one issue give the issue pack form (the only one a trial takes),
        /// e.g. BalanceDBUpdate_12_20240307BA_N5.7z.
        /// </summary>
        public static string GenerateSimpleUpdateName(SubscriberArtifact subscriber, ref int number, List<Artifact> documents)
        {
            return GenerateName(subscriber, ref number, documents, "");
        }

        private static string GenerateName(SubscriberArtifact subscriber, ref int number, List<Artifact> documents, string datePart)
        {
            subscriber.InitConnections();
            if (number == -1)
            {
                UpdateCollection updates = (UpdateCollection)subscriber["updates"];
                updates.StartLoadingSync();
                number = updates.LastUpdateNumber + 1;
            }
            if (subscriber.IsTrial() != 0 && documents != null && documents.Count > 0
                && documents.TrueForAll(d => Equals(d["IssueID"], documents[0]["IssueID"])))
            {
                IssueArtifact issue = (IssueArtifact)ArtifactCreator.Create(typeof(IssueArtifact), Convert.ToInt32(documents[0]["IssueID"]), null);
                int edition = Convert.ToInt32(issue["EditionID"]);
                if (edition >= 1 && edition <= 4)
                    datePart = "_" + Convert.ToDateTime(issue["dDate"]).ToString("yyyyMMdd", CultureInfo.InvariantCulture)
                        + new string[] { "BA", "BU", "AG", "LB" }[edition - 1];
            }
            return string.Format(CultureInfo.InvariantCulture, "BalanceDBUpdate_{0}{1}_N{2}.7z", subscriber.ID, datePart, number);
        }

        /// <summary>
        /// The display form of an update file name (BalanceDBUpdate_5_N3.7z for
        /// BALANCEDBUPDATE_5_N3.7Z); any other name is returned as it is.
        /// </summary>
        public static string CorrectBalanceDBUpdateFileNameString(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return fileName;
            UpdateInfo ui = new UpdateInfo(fileName);
            return ui.Error ? fileName : ui.FileName;
        }

        /// <summary>
        /// Fills the macros of the mail texts (settings Body, NotificationBody): %FIO% the
        /// subscriber, %ED% the editions subscribed to, %PRG% this archive as part/parts (empty in
        /// a notification).
        /// </summary>
        public static void InsertMacros(ref string body, SubscriberArtifact subscriber, int part, int parts, int number, bool notification)
        {
            if (body == null) return;
            List<string> editions = new List<string>();
            if (body.Contains("%ED%"))
            {
                subscriber.InitConnections();
                SubscriptionCollection subscriptions = (SubscriptionCollection)subscriber["subscriptions"];
                subscriptions.StartLoadingSync();
                foreach (Artifact s in subscriptions.Artifacts)
                    editions.Add(ArtifactCreator.Create(typeof(EditionArtifact), Convert.ToInt32(s["EditionID"])).GetName("ru"));
            }
            body = body.Replace("%FIO%", subscriber.GetName("ru")).Replace("%ED%", string.Join(", ", editions))
                .Replace("%PRG%", notification ? "" : part.ToString(CultureInfo.InvariantCulture) + "/" + parts.ToString(CultureInfo.InvariantCulture));
        }

        #endregion

        #region Packing

        /// <summary>
        /// Packs the documents with their files, images, topics, attachments and links and the
        /// records they refer to into the update file path; with a key the files and images are
        /// encrypted for the subscriber the key was made for; maxSize (KB, 0 = no limit) splits
        /// the package into volumes. "New only" with no documents takes the subscriber's new
        /// documents. Returns the files written.
        /// </summary>
        public static string[] CreatePackedUpdate(string path, List<Artifact> documents, int updateNumber, MasterKey key,
            uint maxSize, bool newOnly, ref UpdateFormatter formatter)
        {
            if (File.Exists(path) || File.Exists(path + ".001"))
                throw new SZipWrapper.FileExists(path);
            UpdateInfo ui = new UpdateInfo(Path.GetFileName(path));
            if (newOnly && documents.Count == 0 && !ui.Error)
            {
                SubscriberArtifact subscriber = (SubscriberArtifact)ArtifactCreator.Create(typeof(SubscriberArtifact), ui.SubscriberId, null);
                subscriber.InitConnections();
                UpdateDocumentsCollection generated = (UpdateDocumentsCollection)subscriber["updatedocs"];
                generated.Invalidate();
                generated.SetGenerationMethod(false);
                generated.StartLoadingSync();
                documents = generated.Artifacts ?? documents;
            }
            UpdateFormatter f = formatter = CreateVirtualUpdate(documents);
            f._documents.RemoveAll(doc => !f.AddDocument(doc.ID, key));
            f._rows.Sort((a, b) => Array.IndexOf(TableOrder, a.TableName) - Array.IndexOf(TableOrder, b.TableName));

            string work = Path.Combine(FileUtility.FileUtility.BalanceTemporaryFolder, Path.GetRandomFileName());
            Directory.CreateDirectory(work);
            try
            {
                UpdateHeaderEx header = UpdateHeaderEx.Create(f.CountRows(updateNumber), ui);
                string data = Path.Combine(work, DataEntry);
                using (FileStream fs = File.Create(data))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(fs, header);
                    bf.Serialize(fs, f._rows);
                }
                string signed = Path.Combine(work, Path.GetFileName(path));
                SZipWrapper.Compress(data, signed, SZipWrapper.CompressionTypes.NORMAL, 0);
                UpdateFileSignature.SignCompressedUpdateFile(signed, header);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                if (maxSize == 0 || new FileInfo(signed).Length <= maxSize * 1024L)
                    File.Move(signed, path);
                else
                    SZipWrapper.Compress(signed, path, SZipWrapper.CompressionTypes.NONE, maxSize);
            }
            finally
            {
                try { Directory.Delete(work, true); }
                catch (IOException) { }
            }
            return SZipWrapper.GetAllVolumeFiles(path);
        }

        /// <summary>
        /// Adds the rows of one document; false when the document is not in the database.
        /// </summary>
        private bool AddDocument(int id, MasterKey key)
        {
            ArtifactStub doc = Row(DocumentArtifact.SourceTable, DocumentArtifact.PrimaryKey, id);
            if (doc == null) return false;
            ArtifactStub issue = Row(IssueArtifact.SourceTable, IssueArtifact.PrimaryKey, doc["IssueID"]);
            if (issue != null) Row(EditionArtifact.SourceTable, EditionArtifact.PrimaryKey, issue["EditionID"]);
            Row(RubricArtifact.SourceTable, RubricArtifact.PrimaryKey, doc["RubricID"]);
            Row(TypeArtifact.SourceTable, TypeArtifact.PrimaryKey, doc["TypeID"]);
            Row(PublisherArtifact.SourceTable, PublisherArtifact.PrimaryKey, doc["PublisherID"]);
            AddFile(doc["FileID"], key);
            foreach (ArtifactStub link in Rows("DocumentsTopics", "", "DocumentID", id))
            {
                ArtifactStub topic = Row(TopicArtifact.SourceTable, TopicArtifact.PrimaryKey, link["TopicID"]);
                if (topic != null) Row(SuperTopicArtifact.SourceTable, SuperTopicArtifact.PrimaryKey, topic["SuperTopicID"]);
            }
            foreach (ArtifactStub attachment in Rows(AttachmentArtifact.SourceTable, AttachmentArtifact.PrimaryKey, "DocumentID", id))
                AddFile(attachment["FileID"], key);
            Rows("DocumentLinks", "", "DocIDSource", id);
            return true;
        }

        private void AddFile(object fileId, MasterKey key)
        {
            ArtifactStub file = Row(FileArtifact.SourceTable, FileArtifact.PrimaryKey, fileId);
            if (file == null) return;
            List<ArtifactStub> images = Rows(ImageArtifact.SourceTable, ImageArtifact.PrimaryKey, FileArtifact.PrimaryKey, fileId);
            if (key == null) return;
            // The rows are copies read for the package, so they are encrypted in place and not
            // restored.
            new FileArtifact(null, file.ID) { _properties = file._properties }.Encrypt(key);
            foreach (ArtifactStub image in images)
                new ImageArtifact(image.ID) { _properties = image._properties }.Encrypt(key);
        }

        /// <summary>
        /// The row with this key value, or null when there is none or it is already packed.
        /// </summary>
        private ArtifactStub Row(string table, string primaryKey, object value)
        {
            if (value == null || !_packed.Add(table + ":" + value)) return null;
            List<ArtifactStub> rows = Rows(table, primaryKey, primaryKey, value);
            return rows.Count > 0 ? rows[0] : null;
        }

        /// <summary>
        /// Reads the rows of a table whose field has the value and adds them to the package.
        /// </summary>
        private List<ArtifactStub> Rows(string table, string primaryKey, string field, object value)
        {
            ArtifactStub prototype;
            lock (prototypes)
            {
                if (!prototypes.TryGetValue(table, out prototype))
                {
                    prototype = new ArtifactStub();
                    prototype.GeneratePropertiesStub(table, primaryKey, null);
                    if (prototype._properties.Count == 0)
                        throw new Exception("Error: the columns of " + table + " could not be read");
                    prototypes[table] = prototype;
                }
            }
            QueryBuilder qb = new QueryBuilder();
            ExprSelect select = new ExprSelect(false);
            select.tables.Add(new ExprTable(table));
            select.where_part = new ExprEqual(new ExprField(field), new ExprParam("value", value));
            qb.TopLevelExpression = select;
            List<ArtifactStub> rows = new List<ArtifactStub>();
            using (new Connection())
            using (IDataReader reader = CommonGateway.ExecuteQuery(qb.BuildString(), qb.ParameterList))
            {
                while (reader.Read())
                {
                    ArtifactStub row = new ArtifactStub();
                    row.ClonePropertiesStub(prototype);
                    for (int i = 0; i < reader.FieldCount; i++)
                        row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    rows.Add(row);
                }
            }
            _rows.AddRange(rows);
            return rows;
        }

        private UpdateHeader CountRows(int updateNumber)
        {
            Dictionary<string, int> n = new Dictionary<string, int>();
            foreach (string table in TableOrder) n[table] = 0;
            foreach (ArtifactStub row in _rows) n[row.TableName]++;
            UpdateHeader h = new UpdateHeader();
            h.UpdateNumber = updateNumber;
            h.Editions = n[TableOrder[0]];
            h.Issues = n[TableOrder[1]];
            h.Rubrics = n[TableOrder[2]];
            h.Types = n[TableOrder[3]];
            h.Publishers = n[TableOrder[4]];
            h.SuperTopics = n[TableOrder[5]];
            h.Topics = n[TableOrder[6]];
            h.Files = n[TableOrder[7]];
            h.Images = n[TableOrder[8]];
            h.Documents = n[TableOrder[9]];
            h.DocumentTopics = n[TableOrder[10]];
            h.Attachments = n[TableOrder[11]];
            h.Links = n[TableOrder[12]];
            return h;
        }

        #endregion

        #region Installing

        /// <summary>
        /// Installs an update file shipped with the program (command line "up &lt;file&gt;").
        /// </summary>
        public static void InitPreInstalledUpdates(string path)
        {
            path = Path.GetFullPath(path);
            Update(Path.GetDirectoryName(path), new List<string> { Path.GetFileName(path) }, null);
        }

        /// <summary>
        /// Installs the update files of the folder (all of them when files is null) in the order
        /// of their numbers; a file whose name, signature or header does not check out is skipped.
        /// Returns the number of updates installed.
        /// </summary>
        public static int Update(string folder, List<string> files, ReportProgressDeleg progress)
        {
            List<UpdateInfo> updates = new List<UpdateInfo>();
            foreach (string file in files ?? new List<string>(Directory.GetFiles(folder)))
            {
                // Names from the update list come upper-cased; the file on disk keeps its case.
                string path = Path.Combine(folder, Path.GetFileName(file));
                if (!File.Exists(path) && Directory.Exists(folder))
                    path = Array.Find(Directory.GetFiles(folder), p => string.Equals(Path.GetFileName(p), Path.GetFileName(file), StringComparison.OrdinalIgnoreCase)) ?? path;
                UpdateInfo ui = new UpdateInfo(path);
                if (!ui.Error && File.Exists(path))
                    updates.Add(ui);
                else
                    Logger.Warning("Not an update file: " + path);
            }
            if (updates.Count == 0) return 0;
            updates.Sort(new UpdateInfo.SortByUpdateNumberComparer());
            UpdateHistory.Init();
            int installed = 0;
            for (int i = 0; i < updates.Count; i++)
            {
                if (progress != null) progress(100 * i / updates.Count, updates[i].FileName);
                if (Install(updates[i])) installed++;
            }
            if (progress != null) progress(100, "");
            return installed;
        }

        private static bool Install(UpdateInfo ui)
        {
            string work = Path.Combine(FileUtility.FileUtility.BalanceTemporaryFolder, Path.GetRandomFileName());
            try
            {
                string package = ui.LocalFilePath;
                if (package.EndsWith(".001", StringComparison.OrdinalIgnoreCase))
                {
                    // The volumes hold the signed package.
                    SZipWrapper.Decompress(package, Path.Combine(work, "volumes"));
                    package = Directory.GetFiles(Path.Combine(work, "volumes"))[0];
                }
                UpdateFileSignature signature = UpdateFileSignature.ExtractUpdateFileSignature(package, true);
                if (signature == null || !signature.IntegrityTestResult() || UpdateInfo.RegisterUpdateFileSignature(ui, signature) == null)
                {
                    Logger.Error("Update refused, the signature does not match: " + ui.FileName);
                    return false;
                }
                SZipWrapper.Decompress(package, work);
                List<ArtifactStub> rows;
                using (FileStream fs = File.OpenRead(Path.Combine(work, DataEntry)))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    UpdateHeaderEx header = bf.Deserialize(fs) as UpdateHeaderEx;
                    if (header == null || !header.CheckHeaderIntegrity() || UpdateInfo.RegisterUpdateFileHeader(ui, header) == null)
                    {
                        Logger.Error("Update refused, the header does not match: " + ui.FileName);
                        return false;
                    }
                    Logger.Info("Installing update " + ui.FileName + ":" + header.ToString());
                    rows = (List<ArtifactStub>)bf.Deserialize(fs);
                }
                foreach (ArtifactStub row in rows)
                {
                    row.PendingChanges = true;
                    row.SaveSync();
                    // SaveArtifactCommand reports a failure by leaving the changes pending.
                    if (row.PendingChanges)
                    {
                        Logger.Error("Update " + ui.FileName + " stopped, a row of " + row.TableName + " was not written");
                        return false;
                    }
                }
                ui.SetUpdateFileSize((int)new FileInfo(ui.LocalFilePath).Length);
                ui.SetUpdateFileCRC(CRCCheckUtils.GetHashFromFile(ui.LocalFilePath));
                ui.SetUpdateFileDate(File.GetLastWriteTime(ui.LocalFilePath));
                UpdateHistory.RegisterAppliedUpdate(ui);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Update " + ui.FileName + " was not installed");
                return false;
            }
            finally
            {
                try { Directory.Delete(work, true); }
                catch (IOException) { }
            }
        }

        #endregion
    }
}
