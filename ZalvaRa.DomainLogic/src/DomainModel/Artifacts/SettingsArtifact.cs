/*
 * Wraps rows of the Settings table, each with a version number and two byte arrays, and adds
 * static helpers to read and write them. Single rows come from a synchronous SearchArtifact
 * search, and new rows are saved through an ArtifactStub, after which the shared all-settings
 * result is marked for reload. The row with id 1 holds a data column that SettingsDataManager
 * reads or replaces, creating the row first when the table is empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ZalvaRa.DatabaseLayer.Gateways;
using log4net;
using ZalvaRa.PelrinorKeys;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class SettingsArtifact : Artifact
	{
		#region static data

		public static readonly string SourceTable = "Settings";
		public static readonly string PrimaryKey =
			"SettingID";
		public static readonly GetReaderDeleg Finder =
			new GetReaderDeleg(SettingsGateway.Find);

		#endregion

		#region constructors

		public SettingsArtifact(int id): base(id, new GetReaderDeleg(GetSettingsReader))
		{
			BUri = CreateBUri(id);
		}

		public SettingsArtifact(int id, IDataReader reader)
			: base(id, reader)
		{
			BUri = CreateBUri(id);
		}

		public SettingsArtifact(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context): base(info, context)
		{
		}

		#endregion

		#region static functions

		public static string CreateBUri(int id)
		{
			return "balance://setting/" + id;
		}

		#endregion

		#region artifact propertis

		public override string TableName
		{
			get
			{
				return SourceTable;
			}
		}

		public override string IDField
		{
			get
			{
				return PrimaryKey;
			}
		}

		public override GetReaderDeleg FindDeleg
		{
			get
			{
				return Finder;
			}
		}

		#endregion

		#region artifact members

		public override string GetName(string culture)
		{
			return null;
		}

		private static IDataReader GetSettingsReader(int id)
		{
			return SettingsGateway.Find(id);
		}

		public override string ToString()
		{
			return String.Format("Artifact.Settings : ID={0}", this.ID);
		}
		#endregion

    #region member properties

    public int Version
    {
			// The stored value is parsed as unsigned 32-bit text, so text such as "-1" makes
			// UInt32.Parse throw.
			get { return (int)System.UInt32.Parse(this._properties["currentversion"].ToString()); }
      set
			{
				// Flags the change before storing; the number is kept as UInt32, the form the
				// getter parses back.
				_PendingChanges = true;
				this._properties["currentversion"] = (UInt32)(value);
			}
    }

    public Byte[] Value
    {
			get { return this._properties["value"] as Byte[]; }
      set
			{
				_PendingChanges = true;
				this._properties["value"] = value;
			}
    }

    public Byte[] Control
    {
			get { return this._properties["control"] as Byte[]; }
      set
			{
				_PendingChanges = true;
				this._properties["control"] = value;
			}
    }

    #endregion

    #region static functions

    public static SettingsArtifact LoadSettingsArtifactByID(Int32 ID)
    {
      SearchArtifact sa;
      sa = SearchArtifact.CreateSearch(
        new SearchArtifact.FindByIDDeleg(SettingsGateway.Find),
        ID,
        typeof(SettingsArtifact));

      // Loads synchronously so the count check below sees the finished result; no match returns
      // null.
      sa.Result.StartLoadingSync();
      if (sa.Result.Artifacts.Count == 0)
        return null;
      else
        return (SettingsArtifact)sa.Result.Artifacts[0];
    }

    public static void CreateSettingsArtifactByID(
      Int32 ID,
      Int32 version,
      Byte[] value,
      Byte[] check)
    {
      ArtifactStub stub = new ArtifactStub();
      stub.GeneratePropertiesStub(
        "settings",
        "settingid",
        typeof(SettingsArtifact));

			stub["settingid"] = (UInt32)ID;

      stub["currentversion"] = (UInt32)version;
      if (value != null) stub["value"] = value;
      if (check != null) stub["control"] = check;

      stub.SaveSync();
      // The cached all-settings result is marked for reload so the new row appears in later reads.
      SearchArtifact.SetAllSettingsReload();
		}

		public static List<SettingsArtifact> GetAllSettingsArtifacts(bool reload)
		{
			if (reload)
			{
				SearchArtifact.SetAllSettingsReload();
			}
			List<Artifact> artList =
				SearchArtifact.GetAllSettings.Result.Artifacts;
			List<SettingsArtifact> collection =
				new List<SettingsArtifact>(artList.Count);
			// Each item is cast, so an artifact of another type in the result throws
			// InvalidCastException.
			foreach (Artifact art in artList)
				collection.Add((SettingsArtifact)art);
			return collection;
		}

		public static void ClearAllSettingsArtifactsCache()
		{
			SearchArtifact.SetAllSettingsReload();
		}
    
    static SettingsArtifact GetLastAppliedUpdateSettings()
    {
      SearchArtifact.GetAllSettings.Result.StartLoadingSync();
      // An empty table gets a row with id 1 saved, then the search is reloaded and retried until
      // it returns at least one row.
      while (SearchArtifact.GetAllSettings.Result.Artifacts.Count == 0)
      {
        ArtifactStub stub = new ArtifactStub();
        stub.GeneratePropertiesStub("settings", "settingid", typeof(SettingsArtifact));
				stub["settingid"] = 1;
        stub.SaveSync();
        SearchArtifact.SetAllSettingsReload();
        SearchArtifact.GetAllSettings.Result.StartLoadingSync();
      }

      SettingsArtifact sa =
        (SettingsArtifact)SearchArtifact.GetAllSettings.Result.Artifacts[0];
      // The first row must be id 1; any other id at the head of the result is treated as a data
      // error and throws.
      if (sa.ID != 1)
        throw new Exception("Error: settings internal data error");

      return sa;
    }

    public static Byte[] SettingsDataManager(Byte[] data)
    {
      SettingsArtifact sa = GetLastAppliedUpdateSettings();
      // Null data means read: the stored data column is copied out, or null is returned when it
      // holds no byte array. Non-null data means write: a copy is stored and saved at once, and
      // null is returned. Copying both ways keeps caller and stored arrays from sharing changes.
      if (data == null)
      {
        Byte[] buff = sa["data"] as Byte[];
        if (buff != null)
        {
          data = new Byte[buff.Length];
          Array.Copy(buff, data, buff.Length);
        }
        return data;
      }
      else
      {
        Byte[] buff = new Byte[data.Length];
        Array.Copy(data, buff, data.Length);
        sa["data"] = buff;
        sa.SaveSync();
        return null;
      }
    }

    public static Int32 GetLastAppliedUpdateNumber()
    {
      // The number comes from SecurityKey, not from any settings row.
      return SecurityKey.LastInstalledUpdate;
    }

    #endregion
	}
}
