/*
 * Loads a document's file through FilesGateway and copies it into a FileArtifact. The stored
 * encoded content, texts and checksums go into _properties, and the file bodies go through
 * SetDecrFileRus and SetDecrFileUkr. Each image becomes a new ImageArtifact. The unpack flag is
 * passed to the gateway and also decides whether the artifact ends up initialized or flagged as
 * loaded packed. IsLoading is cleared on success, failure and cancel alike, and the owning
 * document gets FILE, UPDATE_FAILED or UPDATE_CANCELED.
 */
using System;
using System.Collections.Generic;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.Search;
using ZalvaRa.DomainLogic.Logging;

using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DatabaseLayer.Encryption;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    class LoadFileArg : CommandArgs
    {
        public FileArtifact     fileArt;
        /// <summary>
        /// Passed straight to FilesGateway.Find. True leaves the artifact initialized; false leaves
        /// it flagged LoadedPacked instead.
        /// </summary>
        public bool             unpack;
    }
        
    class LoadFileCommand : Command
    {
        #region Command Members

        public static readonly string name = "LoadFile";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            LoadFileArg argsObj = (LoadFileArg)param;
            try
            {
                DBFile file;
                // The connection stays open only for the lookup; all copying below works on the
                // returned DBFile.
                using (ZalvaRa.DomainLogic.CoreObjects.Connection connection = new ZalvaRa.DomainLogic.CoreObjects.Connection())
                {
                    file = FilesGateway.Find(argsObj.fileArt.ID, argsObj.unpack);
                }

                // Clearing first lets a reload replace earlier values, since Dictionary.Add throws
                // on a key that already exists.
                argsObj.fileArt._properties.Clear();
                argsObj.fileArt._properties.Add("fileid", file.id);
                argsObj.fileArt._properties.Add("filerus", file.fileEncRus);
                argsObj.fileArt._properties.Add("fileukr", file.fileEncUkr);
                argsObj.fileArt._properties.Add("textrus", file.textRus);
                argsObj.fileArt._properties.Add("textukr", file.textUkr);
                argsObj.fileArt._properties.Add("crcrus", file._CRCRus);
                argsObj.fileArt._properties.Add("crcukr", file._CRCUkr);
                // When decrypted is positive, the bodies go in the second argument, and the third
                // argument is true only for the value 1, so 2 passes false. When decrypted is zero
                // or negative, the bodies go in the first argument with false.
                if (file.decrypted > 0)
                {
                    argsObj.fileArt.SetDecrFileRus(null, file.fileRus, file.decrypted == 1);
                    argsObj.fileArt.SetDecrFileUkr(null, file.fileUkr, file.decrypted == 1);
                }
                else
                {
                    argsObj.fileArt.SetDecrFileRus(file.fileRus, null, false);
                    argsObj.fileArt.SetDecrFileUkr(file.fileUkr, null, false);
                }

                // A fresh list replaces any earlier images instead of adding to them.
                argsObj.fileArt.Images = new List<ImageArtifact>();
                foreach (DBImage img in file.Images)
                {
                    // Each image's properties are rebuilt from the DBImage after clearing whatever
                    // the ImageArtifact constructor placed there.
                    ImageArtifact imgArt = new ImageArtifact(img.id);
                    imgArt._properties.Clear();
                    imgArt._properties.Add("imageid", img.id);
                    imgArt._properties.Add("image", img.image);
                    imgArt._properties.Add("fileid", img.fileID);
                    imgArt._properties.Add("culture", img.culture);
                    imgArt._properties.Add("name", img.name);
                    imgArt._properties.Add("crc", img.crc);
                    argsObj.fileArt.Images.Add(imgArt);
                }
                argsObj.fileArt.IsLoading = false;
                // The two flags are set opposite: unpack true gives _Initialized true and
                // LoadedPacked false.
                argsObj.fileArt._Initialized = argsObj.unpack;
                argsObj.fileArt.LoadedPacked = !argsObj.unpack;
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.fileArt.Owner, ArtifactUpdateKind.FILE);
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while loading file of document. fileID, documentID : " + argsObj.fileArt.ID + ", " + argsObj.fileArt.Owner.ID);
                // IsLoading is cleared here as on success, so the artifact does not stay flagged
                // as loading after an error.
                argsObj.fileArt.IsLoading = false; 
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.fileArt.Owner, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            LoadFileArg argsObj = (LoadFileArg)param;
            // Cancel returns true, so the queue drops the load without running Execute, and
            // IsLoading is reset here instead.
            argsObj.fileArt.IsLoading = false;
            Logger.Info("Canceling LoadFile command");            
            BalanceCore.Instance.NotifyArtifactUpdated(argsObj.fileArt.Owner, ArtifactUpdateKind.UPDATE_CANCELED);
            return true;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

}
