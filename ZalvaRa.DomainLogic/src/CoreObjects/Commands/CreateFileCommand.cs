/*
 * Creates an empty file record in the database and wraps it in a ready FileArtifact for the given
 * owner. The caller passes a CreateFileArg with fileOwner set and reads retFile after the command
 * has run, for example through a waiting ExecuteCommand.
 */
using System;
using ZalvaRa.DomainLogic.CoreObjects;
using ZalvaRa.DatabaseLayer.Gateways;
using ZalvaRa.DomainLogic.Interfaces;
using ZalvaRa.DomainLogic.DomainModel.Artifacts;
using ZalvaRa.DomainLogic.DomainModel;
using System.Windows.Forms;
using System.Threading;

namespace ZalvaRa.DomainLogic.CoreObjects.Commands
{
    class CreateFileArg : CommandArgs
    {
        //out
        public FileArtifact retFile;

        //in
        public Artifact fileOwner;
    };

    class CreateFileCommand : Command
    {
        public static readonly string name = "CreateFile";

        #region Command Members

        public string Name
        {
            get { return name; }
        }

        public void Execute(CommandArgs param)
        {
            CreateFileArg arg = (CreateFileArg)param;
            Logging.Logger.Info("Executing " + name + " command");

            try
            {
                int fileId;

                #region Creating empty file

                using (new Connection())
                {
                    // The gateway call runs in a Connection scope that is disposed as soon as the
                    // new ID is returned.
                    fileId = FilesGateway.CreatNewEmptyFile();
                }

                #endregion
                
                arg.retFile = new FileArtifact(arg.fileOwner, fileId);
                // Properties are reset to the ID plus null rus and ukr file, text and crc values,
                // so the artifact describes the empty record without reading it back.
                arg.retFile._properties.Clear();
                arg.retFile._properties.Add("fileid", fileId);
                arg.retFile._properties.Add("filerus", null);
                arg.retFile._properties.Add("fileukr", null);
                arg.retFile._properties.Add("textrus", null);
                arg.retFile._properties.Add("textukr", null);
                arg.retFile._properties.Add("crcrus", null);
                arg.retFile._properties.Add("crcukr", null);

                // The artifact is marked initialized and not loading, since its properties were
                // just filled in here.
                arg.retFile.IsLoading = false;
                arg.retFile._Initialized = true;
            }
            catch (Exception e)
            {
                if (e is ThreadAbortException) throw;

                // Failure is only logged and no view is notified; retFile stays null if creating
                // the record failed.
                Logging.Logger.Error(e, "Error while creating empty file");
            }
        }


        public bool Cancel(CommandArgs param)
        {
            // Nothing is done on cancel, so it reports false.
            return false;
        }

        public bool ParseCommandArgs(string argString, out CommandArgs Args)
        {
            // Always fails, so the command cannot be queued by name with a text argument.
            Args = null;
            return false;
        }

        #endregion
    }
}
