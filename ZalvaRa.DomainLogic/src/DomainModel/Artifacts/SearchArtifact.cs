/*
 * Builds artifacts that stand for a query instead of a database row, so their children come from a
 * whole table, a single row looked up by ID, or a QueryBuilder. Each CreateSearch factory runs a
 * protected constructor and then ProcessType, which copies the key name, table name and finder
 * delegate from static fields of the target artifact type using reflection. The static GetAll
 * properties build one shared search per table on first use and return that same instance
 * afterwards. GetSAByBUri turns a balance URI into a by-ID search.
 */
using System;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DomainLogic.DomainModel.ArtifactCollections;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Search;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	/// <summary>
	/// Pseudo-artifact with ID -1 whose children are the result of a query: all rows of a table,
	/// one row by ID, or a QueryBuilder search.
	/// </summary>
	public class SearchArtifact : Artifact
	{
		#region Public delegates
		/// <summary>
		/// These signatures match the gateway methods passed in below: Find takes an int ID and
		/// returns a reader, and GetAll takes no arguments.
		/// </summary>
		public delegate System.Data.IDataReader FindByIDDeleg(int ID);
		public delegate System.Data.IDataReader GetAllDeleg();
		#endregion

		#region static qeue

		/// <summary>
		/// Lazily created shared searches; each one caches its result for the whole process until
		/// its field is reset to null.
		/// </summary>
		static SearchArtifact _GetAllEditions = null;
		static SearchArtifact _GetAllIssues = null;
		static SearchArtifact _GetAllRubrics = null;
		static SearchArtifact _GetAllSubscribers = null;
		static SearchArtifact _GetAllGroups = null;
		static SearchArtifact _GetAllUsers = null;
		static SearchArtifact _GetAllTypes = null;
		static SearchArtifact _GetAllPublishers = null;
		static SearchArtifact _GetAllSuperTopics = null;
		static SearchArtifact _GetAllTopics = null;
		static SearchArtifact _GetAllSettings = null;
		/// <summary>
		/// Only this field and _GetAllSettings are cleared by methods in this class; the other
		/// cached searches, once built, are never reset here.
		/// </summary>
		static SearchArtifact _GetAllUpdateHistory = null;
		static SearchArtifact _GetAllFolders = null;

		#endregion

		#region Artifact Properties

		/// <summary>
		/// These three start out null and are filled only by ProcessType, so the overrides below
		/// return null on an instance that has been constructed but not yet processed.
		/// </summary>
		string idField;
		string tableName;
		GetReaderDeleg findDeleg;
		/// <summary>
		/// Set only by the query constructor or the SearchQuery setter; it stays null for all-rows
		/// and by-ID searches.
		/// </summary>
		protected QueryBuilder _SearchQuery = null;
		public override string IDField
		{
			get
			{
				return this.idField;
			}
		}

		public override string TableName
		{
			get
			{
				return this.tableName;
			}
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return this.findDeleg;
			}
		}

		#endregion

		#region constructors

		/// <summary>
		/// The artifact type must declare public static fields PrimaryKey, SourceTable and Finder;
		/// otherwise GetField returns null and this throws.
		/// </summary>
		private static void ProcessType(SearchArtifact sa, System.Type ArtifactType)
		{
			// GetValue(null) reads a static field. For GroupArtifact this yields "GroupID",
			// "Groups" and a delegate to GroupsGateway.Find, so a group search reports the same
			// table and key as a real group.
			sa.idField = (string)ArtifactType.GetField("PrimaryKey").GetValue(null);
			sa.tableName = (string)ArtifactType.GetField("SourceTable").GetValue(null);
			sa.findDeleg = (GetReaderDeleg)ArtifactType.GetField("Finder").GetValue(null);
		}

		/// <summary>
		/// The order matters: the constructor creates Result first, and ProcessType then fills the
		/// table metadata. A subclass that calls a protected constructor directly has to run
		/// ProcessType itself, or IDField, TableName and FindDeleg stay null.
		/// </summary>
		public static SearchArtifact CreateSearch(GetAllDeleg gateway, System.Type ArtifactType)
		{
			SearchArtifact sa = new SearchArtifact(gateway, ArtifactType);
			ProcessType(sa, ArtifactType);
			return sa;
		}

		public static SearchArtifact CreateSearch(FindByIDDeleg finder, int finderID, System.Type ArtifactType)
		{
			SearchArtifact sa = new SearchArtifact(finder, finderID, ArtifactType);
			ProcessType(sa, ArtifactType);
			return sa;
		}

		public static SearchArtifact CreateSearch(QueryBuilder query, System.Type ArtifactType)
		{
			SearchArtifact sa = new SearchArtifact(query, ArtifactType);
			ProcessType(sa, ArtifactType);
			return sa;
		}

		/// <summary>
		/// Only one of GatewayDelegate, FindDelegate or the query is set per instance; the result
		/// collection presumably decides how to load from whichever is non-null.
		/// </summary>
		protected SearchArtifact(GetAllDeleg gateway, System.Type ArtifactType)
		{
			// -1 marks an instance that is not tied to a database row.
			this.ID = -1;
			this.ArtifactsType = ArtifactType;
			this.GatewayDelegate = gateway;
			this.Result = new SearchCollection(this);
			// The collection is also registered under "result" in the connection map, so code that
			// goes through _connections reaches the same object as the Result property.
			this._connections["result"] = this.Result;
		}

		protected SearchArtifact(FindByIDDeleg finder, int finderID, System.Type ArtifactType)
		{
			this.ID = -1;
			this.ArtifactsType = ArtifactType;
			this.FindDelegate = finder;
			this.FinderID = finderID;
			this.Result = new SearchCollection(this);
			this._connections["result"] = this.Result;
		}

		protected SearchArtifact(QueryBuilder query, System.Type ArtifactType)
		{
			this.ID = -1;
			this.ArtifactsType = ArtifactType;
			this._SearchQuery = query;
			this.Result = new SearchCollection(this);
			this._connections["result"] = this.Result;
		}
	
		#endregion

		#region basic data

		internal System.Type ArtifactsType { get; private set; }
		/// <summary>
		/// Assigning a new query invalidates the cached result so the next read reloads with the
		/// new criteria.
		/// </summary>
		public QueryBuilder SearchQuery
		{
			get { return this._SearchQuery; }
			set
			{
				this._SearchQuery = value;
				// Every constructor creates Result before this setter can run. Assigning the same
				// query again still invalidates the result and forces a reload.
				Result.Invalidate();
			}
		}
		#endregion

		#region search delegates

		internal GetAllDeleg GatewayDelegate { get; private set; }
		internal FindByIDDeleg FindDelegate { get; private set; }
		/// <summary>
		/// Meaningful only together with FindDelegate; the other constructors leave it at 0.
		/// </summary>
		internal int FinderID { get; private set; }
		#endregion

		#region Result

		/// <summary>
		/// If a subclass assigns a new collection here, _connections["result"] keeps pointing to
		/// the one made in the constructor unless it is updated too.
		/// </summary>
		public ArtifactCollection Result { get; protected set; }

		#endregion

		#region search members

		/// <summary>
		/// No InitConnections call is needed, because the constructor already creates the result
		/// collection.
		/// </summary>
		public override ArtifactCollection GetChildren()
		{
			return this.Result;
		}


		public override string ToString()
		{
			return "Artifact.Search";
		}

		#endregion

		#region Statics search objects

		/// <summary>
		/// Not thread-safe: two threads arriving together may each build a search, and one of them
		/// is discarded.
		/// </summary>
		public static SearchArtifact GetAllEditions
		{
			get
			{
				// The first access builds the search, and every later access returns the same
				// instance. All callers therefore share its cached Result until that result is
				// invalidated.
				if (_GetAllEditions == null)
				{
					_GetAllEditions = SearchArtifact.CreateSearch(
						new GetAllDeleg(EditionsGateway.GetAll),
						typeof(EditionArtifact));
				}
				return _GetAllEditions;
			}
		}
		
		public static SearchArtifact GetAllIssues
		{
			get
			{
				if (_GetAllIssues == null)
				{
					_GetAllIssues = SearchArtifact.CreateSearch(
						new GetAllDeleg(IssuesGateway.GetAll),
						typeof(IssueArtifact));
				}
				return _GetAllIssues;
			}
		}

		public static SearchArtifact GetAllRubrics
		{
			get
			{
				if (_GetAllRubrics == null)
				{
					_GetAllRubrics = SearchArtifact.CreateSearch(
						new GetAllDeleg(RubricsGateway.GetAll),
						typeof(RubricArtifact));
				}
				return _GetAllRubrics;
			}
		}

		public static SearchArtifact GetAllSubscribers
		{
			get
			{
				if (_GetAllSubscribers == null)
				{
					_GetAllSubscribers = SearchArtifact.CreateSearch(
						new GetAllDeleg(SubscribersGateway.GetAll),
						typeof(SubscriberArtifact));
				}
				return _GetAllSubscribers;
			}
		}

		public static SearchArtifact GetAllGroups
		{
			get
			{
				if (_GetAllGroups == null)
				{
					_GetAllGroups = SearchArtifact.CreateSearch(
						new GetAllDeleg(GroupsGateway.GetAll),
						typeof(GroupArtifact));
				}
				return _GetAllGroups;
			}
		}

		public static SearchArtifact GetAllUsers
		{
			get
			{
				if (_GetAllUsers == null)
				{
					_GetAllUsers = SearchArtifact.CreateSearch(
						new GetAllDeleg(UsersGateway.GetAll),
						typeof(UserArtifact));
				}
				return _GetAllUsers;
			}
		}

		public static SearchArtifact GetAllTypes
		{
			get
			{
				if (_GetAllTypes == null)
				{
					_GetAllTypes = SearchArtifact.CreateSearch(
						new GetAllDeleg(TypesGateway.GetAll),
						typeof(TypeArtifact));
				}
				return _GetAllTypes;
			}
		}

		public static SearchArtifact GetAllPublishers
		{
			get
			{
				if (_GetAllPublishers == null)
				{
					_GetAllPublishers = SearchArtifact.CreateSearch(
						new GetAllDeleg(PublishersGateway.GetAll),
						typeof(PublisherArtifact));
				}
				return _GetAllPublishers;
			}
		}

		public static SearchArtifact GetAllSuperTopics
		{
			get
			{
				if (_GetAllSuperTopics == null)
				{
					_GetAllSuperTopics = SearchArtifact.CreateSearch(
						new GetAllDeleg(SuperTopicsGateway.GetAll),
						typeof(SuperTopicArtifact));
				}
				return _GetAllSuperTopics;
			}
		}

		public static SearchArtifact GetAllTopics
		{
			get
			{
				if (_GetAllTopics == null)
				{
					_GetAllTopics = SearchArtifact.CreateSearch(
						new GetAllDeleg(TopicsGateway.GetAll),
						typeof(TopicArtifact));
				}
				return _GetAllTopics;
			}
		}

		public static SearchArtifact GetAllSettings
    {
      get
      {
        if (_GetAllSettings == null)
        {
          _GetAllSettings = SearchArtifact.CreateSearch(
            new GetAllDeleg(SettingsGateway.GetAll),
            typeof(SettingsArtifact));
        }
        return _GetAllSettings;
      }
    }

		/// <summary>
		/// Dropping the cached search forces the next GetAllSettings access to build a fresh one
		/// and reload from the database.
		/// </summary>
		public static void SetAllSettingsReload()
    {
      // Callers that still hold the previous instance keep its old result; only callers that read
      // GetAllSettings again get the new search.
      _GetAllSettings = null;
    }

    public static SearchArtifact GetAllUpdateHistory
    {
      get
      {
        if (_GetAllUpdateHistory == null)
        {
          _GetAllUpdateHistory = SearchArtifact.CreateSearch(
            new GetAllDeleg(UpdateHistoryGateway.GetAll),
            typeof(UpdateHistoryArtifact));
        }
        return _GetAllUpdateHistory;
      }
    }

		/// <summary>
		/// Works like SetAllSettingsReload, but for the update-history search.
		/// </summary>
		public static void SetAllUpdateHistoryReload()
    {
      _GetAllUpdateHistory = null;
    }

    public static SearchArtifact GetAllFolders
    {
      get
      {
        if (_GetAllFolders == null)
        {
          _GetAllFolders = SearchArtifact.CreateSearch(
            new GetAllDeleg(FoldersGateway.GetAll),
            typeof(FolderArtifact));
        }
        return _GetAllFolders;
      }
    }

		/// <summary>
		/// Only edition, issue, document, folder, group and bookmark URIs are supported; any other
		/// type yields null rather than an exception.
		/// </summary>
		public static SearchArtifact GetSAByBUri(string buri)
		{
			Int32 ID = BUriParser.ArtifactID(buri);
			Type type = BUriParser.ArtifactType(buri);

			// Each branch pairs a type with its own gateway's Find. Every type listed here must
			// also declare the static fields that ProcessType reads. A new artifact type is
			// reachable by URI only once it has a branch here.
			if (type == typeof(EditionArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(EditionsGateway.Find),
					ID,
					type);
			else if (type == typeof(IssueArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(IssuesGateway.Find),
					ID,
					type);
			else if (type == typeof(DocumentArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(DocumentsGateway.Find),
					ID,
					type);
			else if (type == typeof(FolderArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(FoldersGateway.Find),
					ID,
					type);
			else if (type == typeof(GroupArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(GroupsGateway.Find),
					ID,
					type);
			else if (type == typeof(BookmarkArtifact))
				return SearchArtifact.CreateSearch(
					new FindByIDDeleg(BookmarksGateway.Find),
					ID,
					type);

			// Callers must check for null before using the result, for example before reading
			// Result or calling GetChildren.
			return null;
		}

		#endregion

	} //class SearchArtifact
} //ns
