/*
 * Wraps an artifact so that list controls show its name in the core's active language, passed
 * through Format, by way of ToString.
 */
using System;
using ZalvaRa.DomainLogic.DomainModel;
using ZalvaRa.CommonUI.Localization;

namespace ZalvaRa.UI.ArtifactViews
{
    class ArtifactWrap
    {
        ZalvaRa.DomainLogic.DomainModel.Artifact _art;

        public ZalvaRa.DomainLogic.DomainModel.Artifact Artif
        {
            get { return _art; }
            set { _art = value; }
        }

        public string Format = "{0}";

        public ArtifactWrap(ZalvaRa.DomainLogic.DomainModel.Artifact art)
        {
            Artif = art;
        }

        public override string ToString()
        {
            
            string name = Artif.GetName(Program.GetBalanceCore().ActiveLanguage);

           // A 150-character name becomes its first 120 characters plus "...", 123 in all, before
           // Format is applied.
           return String.Format(Format, (name.Length > 120 ? name.Substring(0, 120) + "..." : name));
        }

     
    }
}
