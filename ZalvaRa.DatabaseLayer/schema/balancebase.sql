-- The database of ZalvaRa.DatabaseLayer (Gateway.schema). Needs a server started with
-- lower_case_table_names=1 (the code writes Documents and documents) and charset utf8mb4.
-- Names are those the domain model writes (TableName, IDField, link rows); columns that only the
-- gateways' SQL names (Issues.Year, Subscriptions.issue_num, Documents.id_primarydoc ...) keep the
-- gateways' names. Column types are only those CreateStubCommand maps: int, varchar, datetime,
-- varbinary, blob, text. Rerunning keeps existing tables and rows.
CREATE DATABASE IF NOT EXISTS balancebase CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
-- DatabaseSupporter reads the database `balance` (SHOW TABLES FROM balance); it stays empty.
CREATE DATABASE IF NOT EXISTS balance CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
USE balancebase;

CREATE TABLE IF NOT EXISTS Editions (EditionID INT AUTO_INCREMENT PRIMARY KEY, NameRus VARCHAR(255), NameUkr VARCHAR(255),
  TitleDocID INT NULL);
-- Type (1 = ferrochrome) and Visible (1 = visible, 2 = hidden): PickIssueControl
CREATE TABLE IF NOT EXISTS Issues (IssueID INT AUTO_INCREMENT PRIMARY KEY, EditionID INT NOT NULL, Year INT, Number INT,
  dDate DATETIME NULL, NameRus VARCHAR(255), NameUkr VARCHAR(255), Type INT, Visible INT, KEY (EditionID));
CREATE TABLE IF NOT EXISTS Rubrics (RubricID INT AUTO_INCREMENT PRIMARY KEY, EditionID INT NOT NULL, Number INT,
  NameRus VARCHAR(255), NameUkr VARCHAR(255), KEY (EditionID));
-- DisplayOrder: the order PickTopicControl shows and edits
CREATE TABLE IF NOT EXISTS SuperTopics (SuperTopicID INT AUTO_INCREMENT PRIMARY KEY, EditionID INT NOT NULL,
  NameRus VARCHAR(255), NameUkr VARCHAR(255), DisplayOrder INT, KEY (EditionID));
CREATE TABLE IF NOT EXISTS Topics (TopicID INT AUTO_INCREMENT PRIMARY KEY, SuperTopicID INT NOT NULL,
  NameRus VARCHAR(255), NameUkr VARCHAR(255), DisplayOrder INT, KEY (SuperTopicID));
CREATE TABLE IF NOT EXISTS Types (TypeID INT AUTO_INCREMENT PRIMARY KEY, NameRus VARCHAR(255), NameUkr VARCHAR(255));
CREATE TABLE IF NOT EXISTS Publishers (PublisherID INT AUTO_INCREMENT PRIMARY KEY, NameRus VARCHAR(255), NameUkr VARCHAR(255));

-- FileRus/FileUkr: 7z-packed bodies; CRCRus/CRCUkr empty or NULL when not encrypted.
CREATE TABLE IF NOT EXISTS Files (FileID INT AUTO_INCREMENT PRIMARY KEY, FileRus LONGBLOB NULL, FileUkr LONGBLOB NULL,
  CRCRus BLOB NULL, CRCUkr BLOB NULL, TextRus LONGTEXT NULL, TextUkr LONGTEXT NULL);
-- FilesGateway.SaveFile writes images with REPLACE: one row per file, culture and name.
CREATE TABLE IF NOT EXISTS Images (ImageID INT AUTO_INCREMENT PRIMARY KEY, FileID INT NOT NULL, Culture VARCHAR(16) NOT NULL,
  Name VARCHAR(255) NOT NULL, Image LONGBLOB, CRC BLOB NULL, UNIQUE KEY (FileID, Culture, Name));
-- version: dotted numbers compared field by field by DocumentsGateway.Get*Versions.
CREATE TABLE IF NOT EXISTS Documents (DocumentID INT AUTO_INCREMENT PRIMARY KEY, IssueID INT NOT NULL, RubricID INT NULL,
  TypeID INT NULL, PublisherID INT NULL, FileID INT NULL, TitleRus VARCHAR(1024), TitleUkr VARCHAR(1024),
  IdentityNumber VARCHAR(255), dDateAccept DATETIME NULL, id_primarydoc INT NULL, version VARCHAR(64) NULL,
  KEY (IssueID), KEY (RubricID), KEY (FileID), KEY (id_primarydoc));
CREATE TABLE IF NOT EXISTS DocumentsTopics (DocumentID INT NOT NULL, TopicID INT NOT NULL, PRIMARY KEY (DocumentID, TopicID));
-- Relation: OUTBOUND or OLD_VERSION
CREATE TABLE IF NOT EXISTS DocumentLinks (DocIDSource INT NOT NULL, DocIDTarget INT NOT NULL, Relation VARCHAR(32) NOT NULL,
  PRIMARY KEY (DocIDSource, DocIDTarget, Relation));
CREATE TABLE IF NOT EXISTS Attachments (AttachmentID INT AUTO_INCREMENT PRIMARY KEY, DocumentID INT NOT NULL, FileID INT NULL,
  NameRus VARCHAR(255), NameUkr VARCHAR(255), KEY (DocumentID));

-- f_datasource: the user's data source, which ChildForm shows comments and markers of (1 as new markers are saved);
-- the row of the login the main window sets (api_user) is the user comments and markers are saved under.
CREATE TABLE IF NOT EXISTS Users (UserID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(255), Login VARCHAR(64), Password VARCHAR(64),
  f_datasource INT DEFAULT 1);
INSERT IGNORE INTO Users (UserID, Name, Login) VALUES (1, 'api_user', 'api_user');
CREATE TABLE IF NOT EXISTS Folders (FolderID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(255), ChildToFolder INT NULL,
  UserID INT NULL, SortIndex INT, Description VARCHAR(1024) NULL, MyLibrary INT, KEY (ChildToFolder), KEY (UserID));
-- Folder 1 is the favourites' root (balance://folder/1) that the favourites tree opens
INSERT IGNORE INTO Folders (FolderID, Name, MyLibrary) VALUES (1, 'Моя библиотека', 1);
CREATE TABLE IF NOT EXISTS Bookmarks (BookmarkID INT AUTO_INCREMENT PRIMARY KEY, FolderID INT NULL, DocumentID INT NULL,
  Name VARCHAR(255), Position INT, SelectionLength INT, Quote TEXT, KEY (FolderID), KEY (DocumentID));
CREATE TABLE IF NOT EXISTS Anchors (AnchorID INT AUTO_INCREMENT PRIMARY KEY, BookmarkID INT NOT NULL, Text TEXT, KEY (BookmarkID));
-- ChildForm's names: f_doc_fram_sas_meta_lock the comment's text, f_start/f_count the span, f_liste_lang its language.
CREATE TABLE IF NOT EXISTS Comments (CommentID INT AUTO_INCREMENT PRIMARY KEY, DocumentID INT NOT NULL, UserID INT NOT NULL,
  f_doc_fram_sas_meta_lock TEXT, f_datasource INT, f_start INT, f_count INT, f_liste_lang VARCHAR(16), KEY (DocumentID), KEY (UserID));
CREATE TABLE IF NOT EXISTS Markers (MarkerID INT AUTO_INCREMENT PRIMARY KEY, DocumentID INT NOT NULL, UserID INT NOT NULL,
  f_datasource INT, f_start INT, f_count INT, f_marker_id INT, f_liste_lang VARCHAR(16), KEY (DocumentID), KEY (UserID));

-- Company: TRIAL_SUBSCRIPTION_* marks a trial subscriber; SubscribersGateway sorts by Name.
CREATE TABLE IF NOT EXISTS Subscribers (SubscriberID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(255) NULL, FIO VARCHAR(255),
  Company VARCHAR(255), Appointment VARCHAR(255), EMail VARCHAR(255), Tel VARCHAR(64), OKPO VARCHAR(32), Requisites TEXT,
  SecKey VARCHAR(64) NULL, NetLic INT, IsEnabled INT, LastKeyUpdate DATETIME NULL);
CREATE TABLE IF NOT EXISTS `Groups` (GroupID INT AUTO_INCREMENT PRIMARY KEY, Name VARCHAR(255));
-- Groups 1-3 are the predefined ones (GroupEditorForm neither renames nor deletes them); 1 holds the
-- subscribers of no other group
INSERT IGNORE INTO `Groups` (GroupID, Name) VALUES (1, 'Все подписчики'), (2, 'Группа 2'), (3, 'Группа 3');
CREATE TABLE IF NOT EXISTS SubscribersGroups (SubscriberID INT NOT NULL, GroupID INT NOT NULL, PRIMARY KEY (SubscriberID, GroupID));
-- Year and issue_num: UpdatesGateway.ActiveSubscriptionsCount; Subscribes/Subscribtos: the subscription's
-- start and end (SubscribersManagementForm)
CREATE TABLE IF NOT EXISTS Subscriptions (SubscriptionID INT AUTO_INCREMENT PRIMARY KEY, SubscriberID INT NOT NULL,
  EditionID INT NOT NULL, Year INT, issue_num INT, LastUpdate DATETIME NULL, Subscribes DATETIME NULL, Subscribtos DATETIME NULL,
  KEY (SubscriberID), KEY (EditionID));
CREATE TABLE IF NOT EXISTS Updates (UpdateID INT AUTO_INCREMENT PRIMARY KEY, SubscriberID INT NOT NULL, UpdateNumber INT NOT NULL,
  UpdateDate DATETIME NULL, KEY (SubscriberID));
CREATE TABLE IF NOT EXISTS UpdateDocuments (UpdateID INT NOT NULL, DocumentID INT NOT NULL, PRIMARY KEY (UpdateID, DocumentID));
CREATE TABLE IF NOT EXISTS UpdateHistory (RecordID INT AUTO_INCREMENT PRIMARY KEY, SubscriberID INT NOT NULL,
  UpdateNumber INT NOT NULL, FileName VARCHAR(255), FileSize INT, FileCRC BLOB, Published DATETIME NULL,
  Downloaded DATETIME NULL, Applied DATETIME NULL, UpdateInfoEx BLOB, Control BLOB);
-- Row 1 holds the data of SettingsArtifact.SettingsDataManager.
CREATE TABLE IF NOT EXISTS Settings (SettingID INT AUTO_INCREMENT PRIMARY KEY, CurrentVersion INT, Value BLOB, Control BLOB,
  Data LONGBLOB);
INSERT IGNORE INTO Settings (SettingID, CurrentVersion) VALUES (1, 0);

DELIMITER //
-- field pos (from 1) of s split at delim, '' past the last field
CREATE OR REPLACE FUNCTION split_string(s VARCHAR(255), delim VARCHAR(12), pos INT) RETURNS VARCHAR(255) DETERMINISTIC
  RETURN REPLACE(SUBSTRING(SUBSTRING_INDEX(s, delim, pos), CHAR_LENGTH(SUBSTRING_INDEX(s, delim, pos - 1)) + 1), delim, '')//

-- The documents of the issues the subscriber's subscriptions cover (edition and year); the fast
-- one leaves out those already in one of the subscriber's updates. Rows are Documents rows, the
-- id first; the cleanup procedures drop what the generation left.
CREATE OR REPLACE PROCEDURE GenerateUpdateFull(IN subscriber_id INT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS UpdateFullDocuments;
  CREATE TEMPORARY TABLE UpdateFullDocuments (PRIMARY KEY (DocumentID)) AS
    SELECT DISTINCT d.DocumentID FROM Documents d JOIN Issues i ON i.IssueID = d.IssueID
    JOIN Subscriptions s ON s.EditionID = i.EditionID AND s.Year = i.Year WHERE s.SubscriberID = subscriber_id;
  SELECT d.* FROM Documents d JOIN UpdateFullDocuments u ON u.DocumentID = d.DocumentID ORDER BY d.DocumentID;
END//
CREATE OR REPLACE PROCEDURE GenerateUpdateFast(IN subscriber_id INT)
BEGIN
  DROP TEMPORARY TABLE IF EXISTS UpdateFastDocuments;
  CREATE TEMPORARY TABLE UpdateFastDocuments (PRIMARY KEY (DocumentID)) AS
    SELECT DISTINCT d.DocumentID FROM Documents d JOIN Issues i ON i.IssueID = d.IssueID
    JOIN Subscriptions s ON s.EditionID = i.EditionID AND s.Year = i.Year WHERE s.SubscriberID = subscriber_id
    AND d.DocumentID NOT IN (SELECT ud.DocumentID FROM UpdateDocuments ud JOIN Updates u ON u.UpdateID = ud.UpdateID
                             WHERE u.SubscriberID = subscriber_id);
  SELECT d.* FROM Documents d JOIN UpdateFastDocuments u ON u.DocumentID = d.DocumentID ORDER BY d.DocumentID;
END//
CREATE OR REPLACE PROCEDURE GenerateUpdateCleanupFull()
BEGIN
  DROP TEMPORARY TABLE IF EXISTS UpdateFullDocuments;
END//
CREATE OR REPLACE PROCEDURE GenerateUpdateCleanupFast()
BEGIN
  DROP TEMPORARY TABLE IF EXISTS UpdateFastDocuments;
END//
-- the newest issue of the editions the subscriber subscribes to, its id in column 0
CREATE OR REPLACE PROCEDURE GetSubscribersNewIssues(IN subscriber_id INT)
BEGIN
  SELECT i.IssueID FROM Issues i JOIN Subscriptions s ON s.EditionID = i.EditionID
  WHERE s.SubscriberID = subscriber_id ORDER BY i.Year DESC, i.Number DESC, i.IssueID DESC LIMIT 1;
END//
-- the documents of one issue
CREATE OR REPLACE PROCEDURE GenerateIssueUpdate(IN id_issue INT)
BEGIN
  SELECT d.* FROM Documents d WHERE d.IssueID = id_issue ORDER BY d.DocumentID;
END//
DELIMITER ;
