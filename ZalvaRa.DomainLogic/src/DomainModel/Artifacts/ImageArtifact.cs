/*
 * Represents one image row of a file's content: its name, culture, bytes and CRC. SaveToDisk
 * writes the bytes under the stored file name. Encrypt backs up the image and CRC in memory before
 * encrypting, and RestoreFromEncryption puts both back, so the two are meant to be called as a
 * pair.
 */
using System;
using System.IO;

using ZalvaRa.DatabaseLayer.Gateways;

namespace ZalvaRa.DomainLogic.DomainModel.Artifacts
{
	[Serializable]
	public class ImageArtifact : Artifact
	{
		#region static definitions
		public static readonly Artifact.GetReaderDeleg Finder = null;
		public static readonly string SourceTable = "Images";
		public static readonly string PrimaryKey	= "ImageID";
		#endregion

		#region object instance members

		#region ctors

		/// <summary>
		/// Does no database read; FindDeleg returns the null finder, so properties are set from
		/// outside.
		/// </summary>
		public ImageArtifact(int ID)
		{
			this.ID			= ID;
		}
		#endregion
		#region overridden methods and properties
		public override string TableName			{ get { return SourceTable; } }
		public override string IDField				{ get { return PrimaryKey; } }
		public override GetReaderDeleg FindDeleg	{ get { return Finder; } }

		#region serialization
		public ImageArtifact(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) :
			base(info, context)
		{

		} 
		#endregion

		public override string ToString()
		{
			return "ImageArtifact id = " + this.ID;
		}

		#region methods
		public override string GetName (string culture)
		{
			return this["name"].ToString ();
		}
		#endregion
		#endregion

		public void SaveToDisk (string folderPath)
		{
			// Path.GetFileName keeps only the last part of the stored name, so the image always
			// lands directly in folderPath. File.Create replaces any existing file.
			string name = Path.GetFileName((string)this["name"]);
			using (FileStream file = File.Create(Path.Combine(folderPath, name)))
			{
				byte[] image = (byte[]) this["image"];
				file.Write (image, 0, image.Length);
			}
		}


		#region encryption stuff
		private byte[] mImageBckp = null;
		private byte[] mCRCBckp   = null;

		public void Encrypt (PelrinorKeys.MasterKey master)
		{
			byte[] image = (byte[])this["image"];
			byte[] crc   = (byte[])this["crc"];

			// The copy is taken before encryption, so RestoreFromEncryption returns the plain
			// bytes. A missing "image" value makes this line throw.
			this.mImageBckp = new byte[image.Length];
			Array.Copy (image, this.mImageBckp, image.Length);

			if (crc != null)
			{
				this.mCRCBckp   = new byte[crc.Length];
				Array.Copy (crc, this.mCRCBckp, crc.Length);
			}

			master.CreateEncryptionKey ( master.LastUserKey, (long)this.ID );

			// The CRC is computed on the plain image, before Encrypt is applied.
			this["crc"] = PelrinorKeys.SecurityKey.ComputeCRC (image);
			PelrinorKeys.SecurityKey.Encrypt (master.LastEncryptionKey, image);
		}

		/// <summary>
		/// Writes back the backups from Encrypt, including a null CRC when the image had none.
		/// Without a prior Encrypt call, both columns become null.
		/// </summary>
		internal void RestoreFromEncryption()
		{
			this["crc"] = this.mCRCBckp;
			this["image"] = this.mImageBckp;
		}
		#endregion

		#endregion
	}
}
