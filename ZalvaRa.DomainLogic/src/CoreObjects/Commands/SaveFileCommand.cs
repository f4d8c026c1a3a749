/*
 * Saves a FileArtifact's Russian and Ukrainian bodies, texts and pending images through
 * FilesGateway. It then rebuilds the artifact's image list from what the database holds. Within
 * one Connection the file is saved and at once re-read with Find in unpacked mode. As a result,
 * the images placed on the artifact carry IDs and crc values read from the database. The owner
 * document gets FILE on success or UPDATE_FAILED on error.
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
    class SaveFileArg : CommandArgs
    {
        public FileArtifact     fileArt;
    }
        
    class SaveFileCommand : Command
    {
        #region Command Members

        public static readonly string name = "SaveFile";

        public string Name
        {
            get
            {
                return name;
            }
        }

        public void Execute(CommandArgs param)
        {
            SaveFileArg argsObj = (SaveFileArg)param;

            try
            {
                // The casts require fileRus and fileUkr to hold byte arrays or null, and the texts
                // to hold strings or null. Anything else throws and ends in the catch block.
                DBFile file = new DBFile(argsObj.fileArt.ID, (byte[])argsObj.fileArt["fileRus"], (byte[])argsObj.fileArt["fileUkr"], (string)argsObj.fileArt["textRus"], (string)argsObj.fileArt["textUkr"]);
                file.Images = new List<DBImage>();
                foreach (ArtifactStub arStub in argsObj.fileArt.imagesToSave)
                {
                    // culture and name go through ToString, so a null value in either throws
                    // before anything is saved.
                    file.Images.Add(new DBImage((byte[])arStub["image"], (int)arStub["fileid"], arStub["culture"].ToString(), arStub["name"].ToString()));
                }
                using(ZalvaRa.DomainLogic.CoreObjects.Connection connection = new ZalvaRa.DomainLogic.CoreObjects.Connection())
                {
                    FilesGateway.SaveFile(file);
                    // The images read back replace the ones just built, so the artifact gets the
                    // stored set.
                    DBFile retFile = FilesGateway.Find(file.id, true);
                    file.Images = retFile.Images;
                }

                // A new list replaces the artifact's images, so only images returned by Find
                // remain.
                argsObj.fileArt.Images = new List<ImageArtifact>();
                foreach (DBImage img in file.Images)
                {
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

                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.fileArt.Owner, ArtifactUpdateKind.FILE);
            }
            catch (Exception ex)
            {
                if (ex is System.Threading.ThreadAbortException) throw;
                Logger.Error(ex, "Error while saving file of document");
                BalanceCore.Instance.NotifyArtifactUpdated(argsObj.fileArt.Owner, ArtifactUpdateKind.UPDATE_FAILED);
            }
        }

        public bool Cancel(CommandArgs param)
        {
            // Returning false means a queue cancellation still runs Execute, so the save is not
            // lost.
            return false;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            throw new NotImplementedException();
        }

        #endregion
    }

}
