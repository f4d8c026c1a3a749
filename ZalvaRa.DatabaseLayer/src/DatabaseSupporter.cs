/*
 * Checks a MySQL "balance" schema once per process on the first connection, keeps the outcome in
 * static flags, and repairs what it can. The public static entry TestOnFirstConnection wraps the
 * given open connection in a short-lived instance. cTestOnFirstConnection then snapshots table,
 * routine, version and column names into instance lists and derives the static results from those
 * snapshots, so the snapshot calls must run before the tests. A compatibility level and an error
 * code (0 meaning success) decide which steps follow: legacy upgrade, routine reinstall, key
 * creation, session ID creation and subscriber hash chaining. ExecuteDatabaseOptimization runs
 * later, as a separate step, and removes surplus indexes while reporting progress.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
using ZalvaRa.PelrinorKeys;


namespace ZalvaRa.DatabaseLayer.Gateways
{
	/// <summary>
	/// Class : DatabaseSupporter
	/// Tests, upgrades and optimizes the balance database on the first connection.
	/// </summary>
	public sealed class DatabaseSupporter
	{
		// Class-level declarations.
		private MySqlConnection mySqlConnect = null;

		/// <summary>
		/// Lowercased names of the routines in the balance database, read from mysql.proc. Stays
		/// null until cBuildClientRequiredStoredProcsNames runs, and a null list makes the
		/// procedure test fail.
		/// </summary>
		private List<string> storedProcsNames = null;
		/// <summary>
		/// Lowercased table names from SHOW TABLES. Every existence check reads this snapshot, so a
		/// table created afterwards is not seen until the snapshot is rebuilt.
		/// </summary>
		private List<string> tableNames = null;
		/// <summary>
		/// Lowercased column names of balanceaccounting, or null when that table was missing from
		/// the table snapshot; a null list fails both column tests.
		/// </summary>
		private List<string> columnNames = null;
		/// <summary>
		/// Column names of the second table read by cBuildSelectedTableColumnNames. It is reread
		/// after a legacy upgrade so the level recheck sees any added columns.
		/// </summary>
		private List<string> selectedColumnNames = null;

		/// <summary>
		/// Also serves as the ADO_ID expected for the current subscriber row. Once it is positive,
		/// further calls of cUpdateSubscriberList on this instance return false at once.
		/// </summary>
		private int updateSubscriberIDList = 0; // Number of subscriber records read.



		/// <summary>
		/// Constructor : DatabaseSupporter.
		/// </summary>
		/// <param name="mySqlConnect">Open MySQL Database Connection.</param>
		private DatabaseSupporter(MySqlConnection mySqlConnect)
		{
			// The connection is only borrowed: nothing here opens or closes it, so it must already
			// be open before any query runs.
			this.mySqlConnect = mySqlConnect;
		}



		// Static members to store the test results.
		private static int clientCompatibilityLevel = 0;
		/// <summary>
		/// Set after the test runs, whatever its outcome, so a failed first test is not retried in
		/// this process.
		/// </summary>
		private static bool firstConnectionTested = false;
		/// <summary>
		/// Filled by cReadVersionInformation together with the next three fields.
		/// cTestVersionInformationDataExist needs all four to be non-null.
		/// </summary>
		private static string databaseVersion = null;
		private static string clientVersion = null;
		private static string databaseExportDateTime = null;
		private static string systemTime = null;
		private static bool storedProceduresTestResult = false;
		private static bool dataTablesTestResult = false;
		private static bool versionInformationDataExist = false;
		private static bool dataStructureIsOptimized = false;
		/// <summary>
		/// 0 means success. -1 covers missing tables, an unusable version, incompatible procedures
		/// or a failed optimization; -2 a subscriber-list failure; -3 an unidentifiable version; -4
		/// a failed legacy upgrade; -5 a key or session ID problem.
		/// </summary>
		private static int firstConnectionDatabaseErrorCode = 0;
		/// <summary>
		/// Set when the ADO_ID or BalanceChecksum sequence in balanceaccounting breaks, when the
		/// count check fails, or when subscriber IDs are out of order.
		/// </summary>
		private static bool updateHistoryRecordsError = false;
		/// <summary>
		/// Set when RecordCount differs between accounting rows, when a subscriber row has a count
		/// below 1, or when more than two distinct counts appear.
		/// </summary>
		private static bool updateHistorySubscriberError = false;
		/// <summary>
		/// True only when a level-1 database was upgraded to level 2 during this test. In that case
		/// a missing first key is treated as an error and is not created.
		/// </summary>
		private static bool dataStructureIsUpgraded = false;

		// Property : ClientDatabaseSessionId - Access clientDatabaseSessionId.
		// The properties should be targeted after invoking the method TestOnFirstConnection.
		private static byte[] clientDatabaseSessionId = null;
		/// <summary>
		/// Get client database session ID.
		/// </summary>
		public static byte[] ClientDatabaseSessionId
		{
			// Null until cCreateClientDbSessionId succeeds. The getter hands out the stored array
			// itself.
			get { return clientDatabaseSessionId; }
		}

		/// <summary>
		/// Get database version.
		/// </summary>
		public static string DatabaseVersion
		{
			// Falls back to a fixed version string when nothing was read, so callers never receive
			// null.
			get { return (databaseVersion != null) ? databaseVersion : "2.6.6.2"; }
		}

		/// <summary>
		/// Get balance client version.
		/// </summary>
		public static string BalanceVersion
		{
			// Reads the version from the running assembly's metadata on each call;
			// cIsClientVersionListed compares it with version patterns.
			get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
		}

		/// <summary>
		/// Get client compatibility level with the database.
		/// </summary>
		public static int ClientCompatibilityLevel
		{
			// Stays 0 until the first test has run, and ClientCompatibilityOK treats 0 as not
			// compatible.
			get	{ return clientCompatibilityLevel; }
		}

		/// <summary>
		/// Check if we satisfied the client compatibility level with the database.
		/// </summary>
		public static bool ClientCompatibilityOK
		{
			// Only level 2 passes. A level-1 database counts only after its upgrade has raised the
			// recomputed level to 2.
			get	{ return clientCompatibilityLevel == 2; }
		}

		/// <summary>
		/// Get the test result of the stored procedures.
		/// </summary>
		public static bool StoredProcsTestResult
		{
			get { return storedProceduresTestResult; }
		}

		/// <summary>
		/// Get the test result of the data tables.
		/// </summary>
		public static bool DataTablesTestResult
		{
			get { return dataTablesTestResult; }
		}

		/// <summary>
		/// Get the flag indicates if the database is optimized.
		/// </summary>
		public static bool DataStructureIsOptimized
		{
			get { return dataStructureIsOptimized; }
		}

		/// <summary>
		/// Get the flag indicates if the database have version information.
		/// </summary>
		public static bool VersionInformationDataExist
		{
			get { return versionInformationDataExist; }
		}

		/// <summary>
		/// Check if we've done the first connection tests.
		/// </summary>
		public static bool FirstConnectionTested
		{
			get { return firstConnectionTested; }
		}

		/// <summary>
		/// Get the first connection test result.
		/// </summary>
		public static bool FirstConnectionTestOK
		{
			// This also reports true before any test has run, because the code starts at 0, so
			// read FirstConnectionTested alongside it.
			get { return firstConnectionDatabaseErrorCode == 0; }
		}

		/// <summary>
		/// Get the database error code when the first connection encountered failure.
		/// </summary>
		public static int FirstConnectionDbErrorCode
		{
			get { return firstConnectionDatabaseErrorCode; }
		}

		/// <summary>
		/// Get the flag indicates if the update history records have errors.
		/// </summary>
		public static bool UpdateHistoryRecordsError
		{
			get { return updateHistoryRecordsError; }
		}

		/// <summary>
		/// Get the flag indicates if the update subscriber list has errors.
		/// </summary>
		public static bool UpdateHistorySubscriberError
		{
			get { return updateHistorySubscriberError; }
		}

		/// <summary>
		/// Get the flag indicates if the database data structure is upgraded.
		/// </summary>
		public static bool DataStructureIsUpgraded
		{
			get { return dataStructureIsUpgraded; }
		}

		/// <summary>
		/// Get the flag indicates if we need to ask the user for database optimization.
		/// </summary>
		private static bool askUserForDatabaseOptimization = false;
		/// <summary>
		/// Set only when the index layout is not optimized and balanceaccounting or
		/// balancehistoryrecords holds more than 1000 rows.
		/// </summary>
		public static bool AskUserForDatabaseOptimization
		{
			get { return askUserForDatabaseOptimization; }
		}



		/// <summary>
		/// Static method : TestOnFirstConnection.
		/// Tests requirements of the database server.
		/// </summary>
		/// <param name="mySqlConnect">Open MySQL Database Connection.</param>
		public static void TestOnFirstConnection(MySqlConnection mySqlConnect)
		{
			// Test only on the first connection.
			if (!firstConnectionTested)
			{
				// Create an object instance with the MySQL connection.
				DatabaseSupporter dsp = new DatabaseSupporter(mySqlConnect);

				// Test on the first connection.
				dsp.cTestOnFirstConnection();

				// Flag firstConnectionTested on.
				firstConnectionTested = true;
			}
		}

		/// <summary>
		/// Combines four static results, all of which are filled by cTestOnFirstConnection; before
		/// that call it returns false.
		/// </summary>
		private static bool cTestBalanceDatabaseAndClientCompatibility()
		{
			return VersionInformationDataExist && DataTablesTestResult && StoredProcsTestResult && ClientCompatibilityOK;
		}

		/// <summary>
		/// Is the data structure/stored procedures requires optimizing?
		/// </summary>
		public static bool MustOptimizeDatabaseStructure
		{
			get
			{
				// True when everything is compatible except the index layout, which is the case
				// ExecuteDatabaseOptimization handles.
				return cTestBalanceDatabaseAndClientCompatibility() && FirstConnectionTestOK && !DataStructureIsOptimized;
			}
		}

		/// <summary>
		/// Is the database fully compatible with the client?
		/// </summary>
		public static bool DatabaseStructureIsFullyCompatible
		{
			get
			{
				// Differs from MustOptimizeDatabaseStructure only in requiring the index layout to
				// be optimized already.
				return cTestBalanceDatabaseAndClientCompatibility() && FirstConnectionTestOK && DataStructureIsOptimized;
			}
		}

		/// <summary>
		/// Static method : ExecuteDatabaseOptimization.
		/// Optimize the database server.
		/// </summary>
		/// <param name="mySqlConnect">Open MySQL Database Connection.</param>
		public static void ExecuteDatabaseOptimization(MySqlConnection mySqlConnect)
		{
			// Skip only when encounters database compatibility problem, or did not test on the first connection.
			if (!firstConnectionTested || !FirstConnectionTestOK || !ClientCompatibilityOK) return;

			// Create an object instance with the MySQL connection.
			DatabaseSupporter dsp = new DatabaseSupporter(mySqlConnect);

			// Optimizes the database structure.
			dsp.cOptimizeDatabaseStructure();
		}

		/// <summary>
		/// Method   : cTestOnFirstConnection.
		/// Checks the requirement of the balance service.
		/// </summary>
		private void cTestOnFirstConnection()
		{
			// Builds the test results.
			cBuildClientRequiredTableNames();
			// The table snapshot comes first because the version read, both column reads and every
			// existence check consult tableNames.
			cBuildClientRequiredStoredProcsNames();
			cReadVersionInformation();
			cBuildTableColumnNames();
			cBuildSelectedTableColumnNames();
			// The following calls relies on the information that's been stored above.
			storedProceduresTestResult = cTestStoredProceduresCompatiblity();
			dataTablesTestResult = cTestTableNamesCompatibility();
			versionInformationDataExist = cTestVersionInformationDataExist();
			// Reads dataTablesTestResult, which is set just above, so this line has to stay after
			// the table test.
			dataStructureIsOptimized = cTestBalanceDatabaseOptimization();
			// Computed last because it reuses the version fields and both column snapshots built
			// above.
			clientCompatibilityLevel = cGetClientDatabaseCompatibilityLevel();
			

			// Client compatibility level.
			// 2 : current or equal to latest version. The client can use all features.
			// 1 : legacy version. The client needs to upgrade the database structure.
			// -1 : version that can't be used.
			// -2/-3 : can't identify the database version.

			if(!dataTablesTestResult) firstConnectionDatabaseErrorCode = -1;
			else if(clientCompatibilityLevel == -2 || clientCompatibilityLevel == -3) firstConnectionDatabaseErrorCode = -3;
			else if(clientCompatibilityLevel < 1 || clientCompatibilityLevel > 2) firstConnectionDatabaseErrorCode = -1;  // -1: Wrong program version.
			else
			{
				// Set the DataStructureUpgradeOK flag.
				int cclFlag = 0;

				// Support legacy database.
				if(clientCompatibilityLevel == 1)
				{
					// Upgrades the database structure.

					bool historyRecordsIsEmpty = cIsLegacyHistoryRecordsEmpty();

					// 1 marks the legacy path as in progress. Only 2, set after a successful
					// recheck, makes dataStructureIsUpgraded true.
					cclFlag = 1;

					// Returns -1 when extrastorage has no KeyId 7 row.
					int legacyRecordCount = cReadLegacyHistoryRecordCount();
					// A missing legacy count is passed in as 0, so the sequence check inside
					// expects the BalanceChecksum run to end at 0.
					int recordCountInBalanceAccounting = this.cCountNumberOfLegacyRecordsInBalanceAccounting(legacyRecordCount == -1 ? 0 : legacyRecordCount);

					// A consistent accounting table without a stored legacy count cannot be
					// cross-checked, so the upgrade stops with -4.
					if(recordCountInBalanceAccounting >= 0 && legacyRecordCount < 0)
					{
						firstConnectionDatabaseErrorCode = -4;
						return;
					}

					// 0 here comes from a consistent table whose first row stores RecordCount 0,
					// and that is rejected.
					if(recordCountInBalanceAccounting == 0 && !updateHistorySubscriberError && !updateHistoryRecordsError)
					{
						firstConnectionDatabaseErrorCode = -4;
						return;
					}

					// Example: a legacy database with no accounting rows and no history rows reads
					// -1 for both counts. The empty check turns both into 0, and the upgrade runs
					// with (0, 0).
					if(legacyRecordCount < 0)
					{
						if(historyRecordsIsEmpty) legacyRecordCount = 0;
					}
					// The no-error condition keeps -1 results caused by a broken sequence from
					// being turned into 0.
					if(recordCountInBalanceAccounting < 0 && !updateHistorySubscriberError && !updateHistoryRecordsError)
					{
						if(historyRecordsIsEmpty) recordCountInBalanceAccounting = 0;
					}

					// Any count still negative here means the data could not be verified, so the
					// upgrade stops with -4.
					if(recordCountInBalanceAccounting < 0 || legacyRecordCount < 0)
					{
						firstConnectionDatabaseErrorCode = -4;
						return;
					}

					// The accounting count and the legacy count become the inputs for creating the
					// first security key.
					if(!this.cUpgradeLegacyDataStructure(recordCountInBalanceAccounting, legacyRecordCount))
					{
						firstConnectionDatabaseErrorCode = -4;
						return;
					}
					// The upgrade can alter tables, so the selected-column snapshot is reread
					// before the level is computed again.
					this.cBuildSelectedTableColumnNames();

					// Test database compatibility again.
					clientCompatibilityLevel = this.cGetClientDatabaseCompatibilityLevel();

					// Any level other than 2 after the upgrade means the layout did not reach the
					// current form.
					if(clientCompatibilityLevel == 2)
					{
						// Set DataStructureUpgradeOK flag.
						cclFlag = 2;
					}
					else
					{
						// The static level keeps the recomputed value, so ClientCompatibilityOK
						// reports false as well.
						firstConnectionDatabaseErrorCode = -4;

						// Cannot upgrade the database structure, exits.
						return;
					}
				} // clientCompatibilityLevel == 1

				// On the non-legacy path cclFlag stays 0, so the upgraded flag is false.
				dataStructureIsUpgraded = (cclFlag == 2);

				// Missing or out-of-date routines are replaced. Every routine in the snapshot is
				// dropped, not just the required ones, and then the script is run.
				if (!storedProceduresTestResult)
				{
					// Script errors are ignored, so success is judged only by rereading mysql.proc
					// and testing again below.
					DatabaseLogger.cLogString("Perform upgrade to stored procedures...");
					cDropClientStoredProceduresIfExist();
					cInstallClientStoredProceduresFile();

					// Reloads the stored procedure names.
					cBuildClientRequiredStoredProcsNames();

					// Test again stored procedures test result.
					storedProceduresTestResult = cTestStoredProceduresCompatiblity();
					// A failed retest leads to error code -1 just below.
					DatabaseLogger.cLogString("Stored procedures upgrade result: " +  (storedProceduresTestResult ? "Success" : "Failed"));
				}

				// Always returns outOfDateCode=-1 when the stored procedures are incompatible!
				if(!storedProceduresTestResult) firstConnectionDatabaseErrorCode = -1;
				else
				{
					// Reads KeyId 1 from extrastorage. The result is null when no row exists or
					// when KeyData is not returned as bytes.
					byte[] serverKey = cReadSecurityKey(1);
					if (serverKey == null) // The first server key is empty. Creates an initial.
					{
						// Only an empty database that has not been upgraded gets initial keys.
						if (dataStructureIsUpgraded || !cIsLegacyHistoryRecordsEmpty())
						{
							// A missing first key on a database that holds data, or that was just
							// upgraded, is not recreated.
							firstConnectionDatabaseErrorCode = -5;
							return;
						}

						// The key is created from counts (0, 0) and then read back, so the stored
						// bytes are what gets initialized below.
						cCreateEmptySecurityKeys(0, 0);
						serverKey = cReadSecurityKey(1);
					}
					
					if(!FirstConnectionTestOK)
					{
						firstConnectionDatabaseErrorCode = -2; // Serious database error.
					}
					else
					{
						// Initialize can write an error code into the shared static field through
						// ref; any nonzero value is then reported as -5.
						ZalvaRa.PelrinorKeys.SecurityKey.Initialize(serverKey, ref firstConnectionDatabaseErrorCode);
						if(!FirstConnectionTestOK) firstConnectionDatabaseErrorCode = -5; // Serious database error.
						else
						{
							// Create the client database session ID.
							if(!cCreateClientDbSessionId()) firstConnectionDatabaseErrorCode = -5;  // Serious database error.
							else
							{
								// Verify the subscriber list.
								if (!cUpdateSubscriberList()) firstConnectionDatabaseErrorCode = -2; // Serious database error.
								else
								{
									// Ask the user before optimizing large tables.
									if(!DataStructureIsOptimized)
									{
										// The row counts are run only when the index layout is
										// unoptimized; this flag tells the caller whether to
										// prompt before optimizing.
										askUserForDatabaseOptimization = cCountRecordsInTable("balanceaccounting") > 1000 || cCountRecordsInTable("balancehistoryrecords") > 1000;
									}
								}
							}
						}
					}
				} // storedProceduresTestResult => true
			} // !dataTablesTestResult => false
		}

		/// <summary>
		/// Method: cOptimizeDatabaseStructure.
		/// Optimizes the database structure.
		/// </summary>
		private void cOptimizeDatabaseStructure()
		{
			// Does nothing when the indexes already match. Otherwise every snapshot is rebuilt,
			// because the schema may have changed since the first test.
			if (!cTestBalanceDatabaseOptimization())
			{
				DatabaseLogger.cLogString("Perform database optimizing...");

				// Updates the test flag.
				cBuildClientRequiredTableNames();
				cBuildClientRequiredStoredProcsNames();
				cReadVersionInformation();
				cBuildTableColumnNames();
				cBuildSelectedTableColumnNames();

				// Drops the surplus indexes while showing progress.
				cOptimizeDatabaseStructureProcedures();

				// The flags are re-evaluated after the changes so the static properties describe
				// the database as it now is.
				dataStructureIsOptimized = cTestBalanceDatabaseOptimization();
				versionInformationDataExist = cTestVersionInformationDataExist();
				clientCompatibilityLevel = cGetClientDatabaseCompatibilityLevel();

				DatabaseLogger.cLogString("Optimizing database completes with result: " + (DataStructureIsOptimized ? "Success" : "Failed"));

				// A failed optimization turns an earlier successful first test into -1, which
				// FirstConnectionTestOK then reports.
				if(!DataStructureIsOptimized) firstConnectionDatabaseErrorCode = -1;
			}
		}

		private bool cTestVersionInformationDataExist()
		{
			// Depends on the static fields set by cReadVersionInformation, so it only holds after
			// that read.
			return cIsVersionInformationTableExists() && databaseVersion != null && clientVersion != null && databaseExportDateTime != null && systemTime != null;
		}

		private bool cIsBalanceAccountingTableExists()
		{
			// Existence is taken from the table snapshot, not from a live query.
			return cIsTableExistsInBalanceDatabase("balanceaccounting");
		}

		/// <summary>
		/// The checks run in order: version data, then the accounting table, then full columns,
		/// then selected columns. Example: an accounting table that lacks a required column but has
		/// every legacy column gives -3, and one that lacks both sets gives -1.
		/// </summary>
		private int cGetClientDatabaseCompatibilityLevel()
		{
			if (!cTestVersionInformationDataExist()) return -1;
			if (!cIsBalanceAccountingTableExists()) return -2;

			if (!cTestColumnNamesCompatibility())
			{
				return cTestLegacyColumnNamesCompatibility() ? -3 : -1;
			}

			// Level 2 needs every current selected column and no legacy marker column. Level 1
			// needs the legacy selected columns.
			if (cTestSelectedColumnNamesCompatibility()) return 2;
			if (cTestLegacySelectedColumnNamesCompatibility()) return 1;

			return -1;
		}

		/// <summary>
		/// Splits the list on ';' and returns true on the first pattern that matches the running
		/// assembly version. A null list returns false.
		/// </summary>
		private bool cIsClientVersionListed(string versionList)
		{
			if (versionList == null) return false;

			string currentVersion = BalanceVersion.Trim();
			List<string> versionPatterns = cSplitVersionList(versionList);
			foreach (string versionPattern in versionPatterns)
			{
				if (cIsVersionMatched(currentVersion, versionPattern)) return true;
			}

			return false;
		}

		/// <summary>
		/// Compares pattern and version parts in pairs until either list runs out. Any mismatch
		/// returns false, and a match holds only if exactly four pairs were compared: a three-part
		/// pattern fails, while a five-part pattern against a four-part version passes on its first
		/// four parts.
		/// </summary>
		private static bool cIsVersionMatched(string version, string versionPattern)
		{
			List<string> versionParts = cSplitString(version, "");
			List<string> patternParts = cSplitString(versionPattern, "");
			List<string>.Enumerator versionEnumerator = versionParts.GetEnumerator();
			List<string>.Enumerator patternEnumerator = patternParts.GetEnumerator();
			int matchedParts = 0;

			while (patternEnumerator.MoveNext())
			{
				if (!versionEnumerator.MoveNext()) break;

				matchedParts++;

				if (patternEnumerator.Current != "" && patternEnumerator.Current != versionEnumerator.Current) return false;
			}

			return matchedParts == 4;
		}

		private static List<string> cSplitVersionList(string versionList)
		{
			return cSplitString(versionList, ";");
		}

		/// <summary>
		/// Trims the text, cuts it at each separator, trims each part and drops empty ones.
		/// Example: "1.0 ; ;2.0" split on ";" gives "1.0", then an empty part that is dropped, then
		/// "2.0".
		/// </summary>
		private static List<string> cSplitString(string text, string separator)
		{
			List<string> parts = new List<string>();
			// A null text would throw here; cIsClientVersionListed checks for null before calling.
			text = text.Trim();

			while (text.Length > 0)
			{
				string part;
				int index = text.IndexOf(separator);
				if (index < 0)
				{
					part = text.Trim();
					text = string.Empty;
				}
				else
				{
					part = text.Substring(0, index).Trim();
					text = text.Substring(index + 1).Trim();
				}

				if (part.Length > 0) parts.Add(part);
			}

			return parts;
		}

		private bool cBuildSelectedTableColumnNames()
		{
			// The columns are read only when the table is in the snapshot. Otherwise the list is
			// null, which makes both selected-column tests false.
			this.selectedColumnNames = cIsTableExistsInBalanceDatabase("") ? cGetTableColumnNames("balance", "") : null;

			return true;
		}

		private List<string> cBuildLegacySelectedColumnsNameList()
		{
			List<string> colNames = new List<string>();

			colNames.Add("".ToLower());
			colNames.Add("".ToLower());

			return colNames;
		}

		private List<string> cBuildClientRequiredSelectedColumnsNameList()
		{
			List<string> colNames = new List<string>();

			colNames.Add("".ToLower());
			colNames.Add("".ToLower());

			return colNames;
		}

		/// <summary>
		/// Every required selected column must be present and the legacy marker column absent, so a
		/// table holding both sets is not rated level 2.
		/// </summary>
		private bool cTestSelectedColumnNamesCompatibility()
		{
			if (selectedColumnNames == null) return false;

			List<string> requiredColumns = cBuildClientRequiredSelectedColumnsNameList();
			foreach (string colName in requiredColumns)
			{
				if (!selectedColumnNames.Contains(colName)) return false;
			}

			return !cHasLegacySelectedColumn();
		}

		/// <summary>
		/// Unlike the current test, this one does not reject tables that also carry newer columns.
		/// </summary>
		private bool cTestLegacySelectedColumnNamesCompatibility()
		{
			if (selectedColumnNames == null) return false;

			List<string> requiredColumns = cBuildLegacySelectedColumnsNameList();
			foreach (string colName in requiredColumns)
			{
				if (!selectedColumnNames.Contains(colName)) return false;
			}

			return true;
		}

		/// <summary>
		/// Used by cUpgradeLegacyDataStructure to decide whether the session table still needs its
		/// new column.
		/// </summary>
		private bool cHasCurrentSelectedColumn()
		{
			if (selectedColumnNames == null) return false;

			return selectedColumnNames.Contains("".ToLower());
		}

		/// <summary>
		/// Used both to exclude level 2 and to decide whether the RAC upgrade runs.
		/// </summary>
		private bool cHasLegacySelectedColumn()
		{
			if (selectedColumnNames == null) return false;

			return selectedColumnNames.Contains("".ToLower());
		}

		private bool cBuildTableColumnNames()
		{
			// Same pattern as the selected columns: null when balanceaccounting is absent, which
			// fails both column tests.
			this.columnNames = cIsBalanceAccountingTableExists() ? cGetTableColumnNames("balance", "balanceaccounting") : null;

			return true;
		}

		private List<string> cBuildLegacyColumnsNameList()
		{
			List<string> colNames = new List<string>();

			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());

			return colNames;
		}

		private List<string> cBuildClientRequiredColumnsNameList()
		{
			List<string> colNames = new List<string>();

			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());
			colNames.Add("".ToLower());

			return colNames;
		}

		/// <summary>
		/// Method   : cTestColumnNamesCompatibility.
		/// Checks the compatibility of the columns.
		/// </summary>
		private bool cTestColumnNamesCompatibility()
		{
			// Every name in the required list must appear; extra columns in the table are allowed.
			if (columnNames == null) return false;

			List<string> requiredColumns = cBuildClientRequiredColumnsNameList();
			foreach (string colName in requiredColumns)
			{
				if (!columnNames.Contains(colName)) return false;
			}

			return true;
		}

		/// <summary>
		/// Passing this after the current test failed yields level -3 in
		/// cGetClientDatabaseCompatibilityLevel.
		/// </summary>
		private bool cTestLegacyColumnNamesCompatibility()
		{
			if (columnNames == null) return false;

			List<string> legacyColumns = cBuildLegacyColumnsNameList();
			foreach (string colName in legacyColumns)
			{
				if (!columnNames.Contains(colName)) return false;
			}

			return true;
		}

		/// <summary>
		/// Names are lowercased to match the lowercased snapshot, which makes the comparison
		/// case-insensitive.
		/// </summary>
		private List<string> cBuildClientRequiredStoredProceduresNameList()
		{
			List<string> requiredStoredProcs = new List<string>();

			requiredStoredProcs.Add("spaecho".ToLower());
			requiredStoredProcs.Add("spbalanceinfo".ToLower());
			requiredStoredProcs.Add("spbalosstat".ToLower());
			requiredStoredProcs.Add("spflowlostat".ToLower());
			requiredStoredProcs.Add("spsvrinfo".ToLower());
			requiredStoredProcs.Add("spmrsvrinfo".ToLower());
			requiredStoredProcs.Add("spamsvrinfo".ToLower());
			requiredStoredProcs.Add("sphistoryrecords".ToLower());
			requiredStoredProcs.Add("spmrhistoryrecords".ToLower());
			requiredStoredProcs.Add("spamhistoryrecords".ToLower());
			requiredStoredProcs.Add("sphistorylimit".ToLower());
			requiredStoredProcs.Add("spmrhistorylimit".ToLower());
			requiredStoredProcs.Add("spamhistorylimit".ToLower());
			requiredStoredProcs.Add("spupdateprogram".ToLower());
			requiredStoredProcs.Add("spflowstat".ToLower());
			requiredStoredProcs.Add("spflowhourstat".ToLower());
			requiredStoredProcs.Add("sptrafficstat".ToLower());
			requiredStoredProcs.Add("sptrafficstatp".ToLower());
			requiredStoredProcs.Add("spflushclientsession".ToLower());
			requiredStoredProcs.Add("spaddcvrecord".ToLower());
			requiredStoredProcs.Add("spgivebonus".ToLower());
			requiredStoredProcs.Add("spgivebonusmulti".ToLower());
			requiredStoredProcs.Add("spgivebonusmrmulti".ToLower());
			requiredStoredProcs.Add("spgivebonusammulti".ToLower());
			requiredStoredProcs.Add("spplaceadmin".ToLower());
			requiredStoredProcs.Add("spvaliduser".ToLower());
			requiredStoredProcs.Add("spvalidmr".ToLower());
			requiredStoredProcs.Add("spvalidadmin".ToLower());
			requiredStoredProcs.Add("spcreadmin".ToLower());
			requiredStoredProcs.Add("spcremr".ToLower());
			requiredStoredProcs.Add("spcreuser".ToLower());
			requiredStoredProcs.Add("spsetmrpasswd".ToLower());
			requiredStoredProcs.Add("spsetadminpasswd".ToLower());
			requiredStoredProcs.Add("spdelmr".ToLower());
			requiredStoredProcs.Add("spdeladmin".ToLower());
			requiredStoredProcs.Add("spdeluser".ToLower());
			requiredStoredProcs.Add("spverifyserver".ToLower());
			requiredStoredProcs.Add("spclearalldata".ToLower());
			requiredStoredProcs.Add("spcreadmino".ToLower());
			requiredStoredProcs.Add("spchangeadminparent".ToLower());
			requiredStoredProcs.Add("spupdateinuse".ToLower());
			requiredStoredProcs.Add("sptrafficstatopgw".ToLower());
			requiredStoredProcs.Add("spaddopgwrecord".ToLower());
			requiredStoredProcs.Add("sptrafficstatpopgw".ToLower());
			requiredStoredProcs.Add("spgetpswref".ToLower());
			requiredStoredProcs.Add("spverifyref".ToLower());
			requiredStoredProcs.Add("spcreatepswref".ToLower());
			requiredStoredProcs.Add("spmrcreatepswref".ToLower());
			requiredStoredProcs.Add("spamcreatepswref".ToLower());
			requiredStoredProcs.Add("spsetmrvalidtime".ToLower());
			requiredStoredProcs.Add("spsetamvalidtime".ToLower());
			requiredStoredProcs.Add("sptransfermoneyclt".ToLower());
			requiredStoredProcs.Add("spgetbonus".ToLower());
			requiredStoredProcs.Add("spgetmrbonus".ToLower());
			requiredStoredProcs.Add("spgetambonus".ToLower());
			requiredStoredProcs.Add("spaddiplocalcalloldrecord".ToLower());
			requiredStoredProcs.Add("spadctloldrecord".ToLower());
			requiredStoredProcs.Add("spaddoldrecord".ToLower());
			requiredStoredProcs.Add("spoldcallandsipcoststat".ToLower());
			requiredStoredProcs.Add("spctloldcallstat".ToLower());
			requiredStoredProcs.Add("spctloldcallstatp".ToLower());
			requiredStoredProcs.Add("spoldcalldetailedstat".ToLower());
			requiredStoredProcs.Add("spctloldcalldetailedstat".ToLower());
			requiredStoredProcs.Add("spoldcallstat".ToLower());
			requiredStoredProcs.Add("spoldcallstatphl".ToLower());
			requiredStoredProcs.Add("spoldcallstatpopgw".ToLower());
			requiredStoredProcs.Add("spoldcallstatp".ToLower());
			requiredStoredProcs.Add("spoldcalldetailedstatphl".ToLower());
			requiredStoredProcs.Add("spoldcalldetailedstatpopgw".ToLower());
			requiredStoredProcs.Add("spoldcalldetailedstatp".ToLower());
			requiredStoredProcs.Add("spctloldcallstatphl".ToLower());

			return requiredStoredProcs;
		}

		/// <summary>
		/// Method   : cTestStoredProceduresCompatiblity.
		/// Checks the compatibility of the client's required stored procedures.
		/// </summary>
		private bool cTestStoredProceduresCompatiblity()
		{
			// An unread snapshot counts as incompatible, not as empty.
			if (storedProcsNames == null) return false;

			// Checks the required stored procs:
			List<string> requiredStoredProcs = cBuildClientRequiredStoredProceduresNameList();
			foreach (string procName in requiredStoredProcs)
			{
				if (!storedProcsNames.Contains(procName)) return false;
			}

			return true;
		}

		private bool cInstallClientStoredProceduresFile()
		{
			// Substitutes the %DB% placeholder and runs the script with a "//" delimiter, so
			// routine bodies that contain ';' are sent whole. It always returns true, because
			// script errors are swallowed by cOnScriptError.
			string strProcs = Parameters.DatabaseProcedures;
			strProcs = strProcs.Replace("%DB%", "balance");
			cExecuteSqlScript(strProcs, "//");

			return true;
		}

		private bool cDropClientStoredProceduresIfExist()
		{
			// With no snapshot there is nothing to drop, which counts as success.
			if (storedProcsNames == null) return true;

			foreach (string procName in storedProcsNames)
			{
				cDropStoredProcedure(procName);
			}

			return true;
		}

		private bool cDropStoredProcedure(string procName)
		{
			// "if exists" makes a repeated drop harmless; the name is inserted into the SQL as it
			// stands.
			cExecuteSqlCommand("drop procedure if exists " + procName + ";");

			return true;
		}

		/// <summary>
		/// First adds the session table column if the current selected column is missing, then
		/// writes the first key, then adds the RAC column if the legacy column is present. An
		/// exception is logged and returns false, which leads to -4, and earlier steps are not
		/// undone.
		/// </summary>
		private bool cUpgradeLegacyDataStructure(int dataField1, int dataField2)
		{
			try
			{
				if (!cHasCurrentSelectedColumn()) cUpgradeClientDbSessionIdTable();

				cCreateEmptySecurityKeys(dataField1, dataField2);

				if (cHasLegacySelectedColumn()) cUpgradeSupportRAC();
			}
			catch (Exception ex)
			{
				DatabaseLogger.cLogString(ex.ToString());
				return false;
			}

			return true;
		}

		/// <summary>
		/// Clears the history-data flag, fills a 16-byte array through SecurityKey.Initialize and
		/// stores it as KeyId 2. The static field is set only after the insert has succeeded.
		/// </summary>
		private bool cCreateClientDbSessionId()
		{
			try
			{
				cResetLegacyHistoryDataExistence();

				byte[] sessionid = new byte[16];
				SecurityKey.Initialize(sessionid);
				cCreateSecurityKeyRecord(2, sessionid);

				clientDatabaseSessionId = sessionid;
			}
			catch (Exception ex)
			{
				DatabaseLogger.cLogString(ex.ToString());
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads subscriber rows whose ADO_IDs must run 1, 2, 3 in step with the counter, with
		/// every RecordCount at least 1 and at most two distinct counts. Example: counts 5, 5, 7
		/// pass, and a further row with 9 fails. Each 20-byte RecordHash is chained, and the final
		/// digest goes to SecurityKey.Initialize.
		/// </summary>
		private bool cUpdateSubscriberList()
		{
			if (updateSubscriberIDList > 0) return false;

			try
			{
				byte[] recordChecksum = null;
				List<int> recordCounts = new List<int>();

				using (MySqlCommand cmd = mySqlConnect.CreateCommand())
				{
					string strCmd = "";
					cmd.CommandText = strCmd;

					MySqlDataReader result = cmd.ExecuteReader();
					while (result.Read())
					{
						updateSubscriberIDList++;

						// int.Parse throws on a non-numeric value; the catch below turns that into
						// false.
						int currentADOId = int.Parse(result["ADO_ID"].ToString());
						int currentRecordCount = int.Parse(result["RecordCount"].ToString());
						byte[] currentRecordHash = result["RecordHash"] as byte[];

						if (currentADOId != updateSubscriberIDList)
						{
							updateHistoryRecordsError = true;
							return false;
						}

						if (currentRecordCount < 1)
						{
							updateHistorySubscriberError = true;
							return false;
						}

						if (!recordCounts.Contains(currentRecordCount))
						{
							recordCounts.Add(currentRecordCount);
							if (recordCounts.Count > 2)
							{
								updateHistorySubscriberError = true;
								return false;
							}
						}

						// A null result means a hash had the wrong length, and that fails the
						// whole list.
						recordChecksum = cChainRecordHash(recordChecksum, currentRecordHash);
						if (recordChecksum == null) return false;
					}
					result.Close();
				}

				// Marks the list as processed, so a later call on this instance returns false at
				// once.
				updateSubscriberIDList = 999999999;
				// With no rows the chain was never started, so null is passed on.
				SecurityKey.Initialize(recordChecksum);
			}
			catch (Exception ex)
			{
				DatabaseLogger.cLogString(ex.ToString());
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each step puts the previous 16-byte digest and the 20-byte record hash into a 36-byte
		/// buffer and takes its MD5, giving 16 bytes for the next step. A null previous digest is
		/// replaced by a new 16-byte array, and any wrong length returns null.
		/// </summary>
		private byte[] cChainRecordHash(byte[] previousHash, byte[] recordHash)
		{
			if (previousHash == null) previousHash = new byte[16];

			if (previousHash.Length != 16 || recordHash == null || recordHash.Length != 20) return null;

			byte[] buffer = new byte[36];
			Array.Copy(previousHash, 0, buffer, 0, 16);
			Array.Copy(recordHash, 0, buffer, 16, 20);

			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			md5.Initialize();
			return md5.ComputeHash(buffer);
		}

		/// <summary>
		/// Reads the FieldId 0 flag in miscellaneous and writes it back as 0 only when it is
		/// nonzero. A missing row leaves the table unchanged.
		/// </summary>
		private void cResetLegacyHistoryDataExistence()
		{
			int hdFlag = 0;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				string strCmd = "SELECT * FROM `balance`.`miscellaneous` WHERE `FieldId`=0";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				if (result.Read()) hdFlag = int.Parse(result["FieldValue"].ToString());
				result.Close();
			}

			if (hdFlag == 0) return;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				string strCmd = "UPDATE `balance`.`miscellaneous` SET `FieldValue`='0' WHERE `FieldId`=0";
				cmd.CommandText = strCmd;

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Adds DatabaseErrorCode after OdccVer. The ALTER fails if the column already exists, and
		/// the exception reaches cUpgradeLegacyDataStructure.
		/// </summary>
		private void cUpgradeClientDbSessionIdTable()
		{
			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				cmd.CommandText = "ALTER TABLE `clientdbsessionid` ADD COLUMN DatabaseErrorCode int(2) not null default '0' AFTER OdccVer;";
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Adds RACSupport to balancesubscriberlist; failures propagate to the caller in the same
		/// way.
		/// </summary>
		private void cUpgradeSupportRAC()
		{
			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				cmd.CommandText = "ALTER TABLE balancesubscriberlist ADD COLUMN RACSupport int(2) not null default 0 after ServerListName;";
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// SecurityKey.Initialize derives the key bytes from the two counts and returns them
		/// through ref; they are stored as KeyId 1.
		/// </summary>
		private void cCreateEmptySecurityKeys(int dataField1, int dataField2)
		{
			byte[] dataField8 = null;

			SecurityKey.Initialize(dataField1, dataField2, ref dataField8);

			cCreateSecurityKeyRecord(1, dataField8);
		}

		private void cCreateSecurityKeyRecord(int keyId, byte[] key)
		{
			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				// The bytes are hex-encoded and decoded with UNHEX in SQL so that binary data can
				// be embedded in the command text.
				string strCmd = "INSERT INTO `balance`.`extrastorage`(`ID`, `KeyId`, `KeyData`) VALUES (null, " + keyId + ", UNHEX('" + (cBytesToHexString(key)) + "'))";
				cmd.CommandText = strCmd;

				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Two uppercase hex digits per byte, e.g. {0x0A, 0xFF} becomes "0AFF".
		/// </summary>
		private string cBytesToHexString(byte[] bytes)
		{
			if (bytes == null) return null;

			StringBuilder hexString = new StringBuilder(bytes.Length * 2);
			foreach (byte bt in bytes) hexString.Append(bt.ToString("X2"));
			return hexString.ToString();
		}

		private byte[] cReadSecurityKey(int keyId)
		{
			byte[] data = null;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				string strCmd = "SELECT * FROM `balance`.`extrastorage` WHERE `KeyId`=" + keyId + ";";
				cmd.CommandText = strCmd;
				MySqlDataReader result = cmd.ExecuteReader();
				// Only the first matching row is used; any further rows with the same KeyId are
				// ignored.
				if (result.Read()) data = result["KeyData"] as byte[];
				result.Close();
			}

			return data;
		}

		/// <summary>
		/// Walks balanceaccounting in ADO_ID order. The IDs must be 1, 2, 3; BalanceChecksum must
		/// start at 0 or 1 and rise by one per row; RecordCount must be equal on every row; every
		/// RecordHash must be 20 bytes. Example: three rows with IDs 1–3, checksums 1–3 and count 4
		/// pass when legacyRecordCount is 3 and return 4. An empty table returns -1 without setting
		/// an error flag.
		/// </summary>
		private int cCountNumberOfLegacyRecordsInBalanceAccounting(int legacyRecordCount)
		{
			int recordCount = -1;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				int value = 0;
				int preValue = -1;
				int nextValue = -1;
				bool isFirst = true;
				bool hasWrongChecksum = false;
				string strCmd = "SELECT * FROM `balance`.`balanceaccounting` ORDER BY `ADO_ID`";

				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				while (result.Read())
				{
					value++;

					int currentLockADOId = int.Parse(result["ADO_ID"].ToString());
					int currentRecordCount = int.Parse(result["RecordCount"].ToString());
					int currentChecksum = int.Parse(result["BalanceChecksum"].ToString());
					byte[] currentRecordHash = result["RecordHash"] as byte[];

					if(currentRecordHash == null || currentRecordHash.Length != 20) hasWrongChecksum = true;

					if (isFirst)
					{
						isFirst = false;

						preValue = currentLockADOId;
						recordCount = currentRecordCount;
						nextValue = currentChecksum;

						// The first ID must be 1; any other start ends the scan with preValue at
						// -1.
						if(preValue != 1)
						{
							preValue = -1;
							break;
						}

						// The checksum sequence may start only at 0 or 1.
						if(nextValue > 1)
						{
							nextValue = -1;
							break;
						}
					}
					else
					{
						if (recordCount != currentRecordCount)
						{
							updateHistorySubscriberError = true;
							recordCount = -1;

							break;
						}

						if (nextValue != currentChecksum)
						{
							nextValue = -1;
							break;
						}

						if (preValue != currentLockADOId)
						{
							preValue = -1;
							break;
						}
					}

					// Both values now hold what the next row is expected to carry.
					preValue++;
					nextValue++;
				}
				result.Close();

				// After the loop nextValue is one past the last checksum, so the legacy count must
				// equal the last checksum. Any failed condition flags the records and discards the
				// count.
				if (value > 0 && !((preValue != -1) && (nextValue != -1) && (nextValue - 1 == legacyRecordCount) && !hasWrongChecksum))
				{
					updateHistoryRecordsError = true;

					recordCount = -1;
				}
			}

			return recordCount;
		}

		private int cReadLegacyHistoryRecordCount()
		{
			int hrc = -1;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				string strCmd = "SELECT * FROM `balance`.`extrastorage` WHERE `KeyId`=7";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				// KeyData for KeyId 7 is parsed as decimal text; a missing row leaves -1.
				if (result.Read()) hrc = int.Parse(result["KeyData"].ToString());
				result.Close();
			}

			return hrc;
		}

		/// <summary>
		/// True only when both balanceaccounting and balancehistoryrecords have no rows; the second
		/// count runs only if the first is 0.
		/// </summary>
		private bool cIsLegacyHistoryRecordsEmpty()
		{
			int recordExists = cCountRecordsInTable("balanceaccounting");
			if (recordExists > 0) return false;

			return cIsHistoryRecordsTableEmpty();
		}

		private bool cIsHistoryRecordsTableEmpty()
		{
			int recordCount = 0;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				string strCmd = "SELECT COUNT(*) FROM `balance`.balancehistoryrecords;";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				result.Read();
				recordCount = int.Parse(result["COUNT(*)"].ToString());
				result.Close();
			}

			return recordCount == 0;
		}

		/// <summary>
		/// Lists every routine row that mysql.proc holds for the balance database, lowercased for
		/// the required-name check.
		/// </summary>
		private bool cBuildClientRequiredStoredProcsNames()
		{
			List<string> storedProcNames = new List<string>();
			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				String strCmd = "SELECT * FROM mysql.proc WHERE `db`='balance';";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				while (result.Read())
				{
					storedProcNames.Add(result["name"].ToString().ToLower());
				}
				result.Close();
			}

			this.storedProcsNames = storedProcNames;

			return true;
		}

		/// <summary>
		/// Lowercased to match the SHOW TABLES snapshot; balanceaccounting is one of the required
		/// tables.
		/// </summary>
		private List<string> cBuildClientRequiredTableNameList()
		{
			List<string> requiredTables = new List<string>();

			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("balanceaccounting".ToLower());
			requiredTables.Add("".ToLower());
			requiredTables.Add("".ToLower());

			return requiredTables;
		}

		private bool cTestTableNamesCompatibility()
		{
			// A missing snapshot counts as a failed table test, which gives error code -1.
			if (tableNames == null) return false;

			List<string> requiredTables = cBuildClientRequiredTableNameList();
			foreach (string tableName in requiredTables)
			{
				if (!tableNames.Contains(tableName)) return false;
			}

			return true;
		}

		/// <summary>
		/// SHOW TABLES FROM balance returns its names in a column called Tables_in_balance.
		/// </summary>
		private bool cBuildClientRequiredTableNames()
		{
			List<string> requiredTableNames = new List<string>();

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				String strCmd = "SHOW TABLES FROM balance;";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				while (result.Read())
				{
					requiredTableNames.Add(result["Tables_in_balance"].ToString().ToLower());
				}
				result.Close();
			}

			this.tableNames = requiredTableNames;

			return true;
		}

		private int cCountRecordsInTable(string tableName)
		{
			int recordCount = -1;

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				// The table name is trimmed and inserted into the SQL as it stands.
				string strCmd = "SELECT COUNT(*) FROM `balance`." + tableName.Trim() + ";";
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				result.Read();
				recordCount = int.Parse(result["COUNT(*)"].ToString());
				result.Close();
			}

			return recordCount;
		}

		private bool cInstallTellScriptFile()
		{
			// Uses the same placeholder and delimiter handling as the procedure script.
			string tell = Parameters.Tell;
			tell = tell.Replace("%DB%", "balance");
			cExecuteSqlScript(tell, "//");

			return true;
		}

		/// <summary>
		/// Method   : cIsTableExistsInBalanceDatabase.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <returns></returns>
		private bool cIsTableExistsInBalanceDatabase(String tableName)
		{
			// Checks itself for nullable parameters.
			if (tableNames == null) return false;

			// Check.
			return tableNames.Contains(tableName);
		}

		private bool cIsVersionInformationTableExists()
		{
			return cIsTableExistsInBalanceDatabase("");
		}

		private bool cReadVersionInformation()
		{
			// When the version table is absent, all four fields are cleared so values from an
			// earlier read cannot pass the check.
			if (!cIsVersionInformationTableExists())
			{
				databaseVersion = null;
				clientVersion = null;
				databaseExportDateTime = null;
				systemTime = null;

				return true;
			}

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				cmd.CommandText = "";

				MySqlDataReader result = cmd.ExecuteReader();
				result.Read();

				// Each field is read separately, so a failing read clears only that field. Only
				// the first row is used.
				try { databaseVersion = result[""].ToString().ToLower(); }
				catch { databaseVersion = null; }

				try { clientVersion = result[""].ToString().ToLower(); }
				catch { clientVersion = null; }

				try { databaseExportDateTime = result[""].ToString().ToLower(); }
				catch { databaseExportDateTime = null; }

				try { systemTime = result[""].ToString().ToLower(); }
				catch { systemTime = null; }

				result.Close();
			}

			return true;
		}

		/// <summary>
		/// Method : cTestBalanceDatabaseOptimization.
		/// </summary>
		/// <returns></returns>
		private bool cTestBalanceDatabaseOptimization()
		{
			// Requires the table test, then no balanceaccounting index matching the filter, then
			// at least one balancehistoryrecords index under the first filter and exactly one
			// under the second.
			if (dataTablesTestResult == false) return false;

			string dbName = "balance";

			if (cGetTableIndexNames(dbName, "balanceaccounting", string.Empty, string.Empty, "").Count > 0) return false;

			return cGetTableIndexNames(dbName, "balancehistoryrecords", "", "", "").Count != 0
				&& cGetTableIndexNames(dbName, "balancehistoryrecords", string.Empty, "", string.Empty).Count == 1;
		}

		/// <summary>
		/// Registers the progress plan before any change is made. Each index to remove is weighted
		/// by twice the table's row count, with a minimum of 1000: 300 rows give 1000, and 2000
		/// rows give 4000.
		/// </summary>
		private void cPrepareOptimizationProgress(string dbName)
		{
			int accountingAmount = 0;
			int historyAmount = 0;
			String sUpdate = "Optimizing table structure...";

			DatabaseStartupProgress.cSetDatabaseStartupProgress();

			List<string> indexNames = cGetTableIndexNames(dbName, "balanceaccounting", string.Empty, string.Empty, "");
			if (indexNames.Count > 0)
			{
				DatabaseStartupProgress.cSetDatabaseStartupProgress(100, sUpdate, true);

				accountingAmount = cCountRecordsInTable("balanceaccounting");
				foreach (String indexName in indexNames)
				{
					int percentage = (2 * accountingAmount) < 1000 ? 1000 : 2 * accountingAmount;
					DatabaseStartupProgress.cSetDatabaseStartupProgress(percentage, null, true);
				}
			}

			indexNames = cGetTableIndexNames(dbName, "balancehistoryrecords", "", "", "");
			// Uses the same checks as cOptimizeDatabaseStructureProcedures so that the registered
			// steps match the steps taken there.
			bool hasRequiredIndex = indexNames.Count == 1;
			indexNames = cGetTableIndexNames(dbName, "balancehistoryrecords", string.Empty, "", string.Empty);

			if (!(hasRequiredIndex && indexNames.Count == 1))
			{
				DatabaseStartupProgress.cSetDatabaseStartupProgress(100, sUpdate, true);

				historyAmount = cCountRecordsInTable("balancehistoryrecords");
				foreach (String indexName in indexNames)
				{
					int percentage = (2 * historyAmount) < 1000 ? 1000 : 2 * historyAmount;
					DatabaseStartupProgress.cSetDatabaseStartupProgress(percentage, null, true);
				}

				int finalPercentage = (2 * historyAmount) < 1000 ? 1000 : 2 * historyAmount;
				DatabaseStartupProgress.cSetDatabaseStartupProgress(finalPercentage, null, true);
			}

			DatabaseStartupProgress.cSetDatabaseStartupProgress(100, string.Empty, true);
			DatabaseStartupProgress.cEndDatabaseStartupProgress();
		}

		/// <summary>
		/// Method : cOptimizeDatabaseStructureProcedures.
		/// </summary>
		private void cOptimizeDatabaseStructureProcedures()
		{
			String dbName = "balance";

			// Progress must be prepared first so each step call below has a registered slot.
			cPrepareOptimizationProgress(dbName);

			List<string> indexNames = cGetTableIndexNames(dbName, "balanceaccounting", string.Empty, string.Empty, "");
			if (indexNames.Count > 0)
			{
				DatabaseStartupProgress.cStepDatabaseStartupProgress();
				DatabaseLogger.cLogString("Testing database original integrity...");

				foreach (String indexName in indexNames)
				{
					DatabaseStartupProgress.cStepDatabaseStartupProgress();
					DatabaseLogger.cLogString("Found unexpected column: " + indexName.ToLower() + " in balanceAccounting, delete it...");

					// Each matching index gets its own statement, built from the index and
					// database names.
					cExecuteSqlCommand("" + indexName + "" + dbName + "");
				}
			}

			indexNames = cGetTableIndexNames(dbName, "balancehistoryrecords", "", "", "");
			bool hasRequiredIndex = indexNames.Count == 1;
			indexNames = cGetTableIndexNames(dbName, "balancehistoryrecords", string.Empty, "", string.Empty);

			if (!(hasRequiredIndex && indexNames.Count == 1))
			{
				DatabaseStartupProgress.cStepDatabaseStartupProgress();
				DatabaseLogger.cLogString("");

				foreach (String indexName in indexNames)
				{
					DatabaseStartupProgress.cStepDatabaseStartupProgress();
					DatabaseLogger.cLogString("Found unnecessary column: " + indexName.ToLower() + " in history records, delete it...");

					cExecuteSqlCommand("" + indexName + "" + dbName + "");
				}

				DatabaseStartupProgress.cStepDatabaseStartupProgress();
				DatabaseLogger.cLogString("");

				// After the removals one more statement runs for the history table, matching the
				// final step registered in the plan.
				cExecuteSqlCommand("" + dbName + "");
			}

			DatabaseStartupProgress.cStepDatabaseStartupProgress();
		}

		/// <summary>
		/// Substitutes the %DATABASE% and %TABLE% placeholders, then keeps a row's name when every
		/// filter argument with nonzero length matches its field case-insensitively. Filters with
		/// zero length are skipped.
		/// </summary>
		private List<string> cGetTableIndexNames(string databaseName, string tableName, string indexName, string columnName, string indexType)
		{
			List<string> indexNames = new List<string>();

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				String strCmd = "";
				strCmd = strCmd.Replace("%DATABASE%", databaseName);
				strCmd = strCmd.Replace("%TABLE%", tableName);
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				while (result.Read())
				{
					bool matched = true;
					string currentName = result[""].ToString().ToLower();

					if (indexName.Length > 0)
					{
						matched &= currentName == indexName.ToLower();
					}

					if (columnName.Length > 0)
					{
						matched &= result[""].ToString().ToLower() == columnName.ToLower();
					}

					if (indexType.Length > 0)
					{
						matched &= result[""].ToString().ToLower() == indexType.ToLower();
					}

					if (matched)
					{
						indexNames.Add(currentName);
					}
				}
				result.Close();
			}

			return indexNames;
		}

		/// <summary>
		/// Uses the same placeholder substitution and returns the lowercased Field values in the
		/// order the server sends them.
		/// </summary>
		private List<string> cGetTableColumnNames(string databaseName, string tableName)
		{
			List<string> colNames = new List<string>();

			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				String strCmd = "";
				strCmd = strCmd.Replace("%DATABASE%", databaseName);
				strCmd = strCmd.Replace("%TABLE%", tableName);
				cmd.CommandText = strCmd;

				MySqlDataReader result = cmd.ExecuteReader();
				while (result.Read())
				{
					colNames.Add(result["Field"].ToString().ToLower());
				}
				result.Close();
			}

			return colNames;
		}

		private void cExecuteSqlScript(String strScript)
		{
			cExecuteSqlScript(strScript, ";");
		}

		/// <summary>
		/// Runs the script through MySqlScript with the given delimiter; the error handler lets it
		/// go on past failed statements.
		/// </summary>
		private void cExecuteSqlScript(String strScript, String chDelimiter)
		{
			MySqlScript strSql = new MySqlScript(mySqlConnect, strScript);
			strSql.Delimiter = chDelimiter;
			strSql.Error += new MySqlScriptErrorEventHandler(cOnScriptError);
			strSql.Execute();
		}

		/// <summary>
		/// Setting Ignore tells MySqlScript to skip the failing statement instead of throwing.
		/// </summary>
		private static void cOnScriptError(object sender, MySqlScriptErrorEventArgs args)
		{
			// Marks the error as ignored so the script continues.
			args.Ignore = true;
		}

		/// <summary>
		/// Method: cExecuteSqlCommand.
		/// Executes a command.
		/// </summary>
		/// <param name="strSql">A SQL command string.</param>
		private void cExecuteSqlCommand(string strSql)
		{
			// Defaults to a 3600-second timeout so long ALTER statements on large tables can
			// complete.
			cExecuteSqlCommand(strSql, 3600);
		}

		private void cExecuteSqlCommand(string strSql, int commandTimeout)
		{
			using (MySqlCommand cmd = mySqlConnect.CreateCommand())
			{
				cmd.CommandText = strSql;
				cmd.CommandTimeout = commandTimeout;

				cmd.ExecuteNonQuery();
			}
		}
	}
}
