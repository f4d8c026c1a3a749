/*
 * Wraps an artifact for display as a localized receipt-date label followed by its dDateAccept date
 * in short form.
 */
using System;
using System.Text;
using ZalvaRa.CommonUI.Localization;
using ZalvaRa.DomainLogic.DomainModel;
namespace ZalvaRa.UI.ArtifactViews
{
    class ArtifactWrapDate
    {
        ZalvaRa.DomainLogic.DomainModel.Artifact _art; //artiful efectiv

        public ZalvaRa.DomainLogic.DomainModel.Artifact Artif
        {
            get { return _art; }
            set { _art = value; }
        }

        public string Format = "{0}: {1}";

        public bool Selected = false;

        public ArtifactWrapDate(ZalvaRa.DomainLogic.DomainModel.Artifact art, bool select)
        {

            Artif = art;
            Selected = select;
        }

        public override string ToString()
        {
            // A missing date becomes MinValue, which prints as an empty string, leaving only the
            // label, colon and space.
            DateTime DateReceived = Artif["dDateAccept"] != null ? (DateTime)Artif["dDateAccept"] : DateTime.MinValue;
          
            
            string result = string.Format(Format,StringLocalizer.Instance.GetString("ArtifactStatus.ReceiptDate",
                        Program.GetBalanceCore().ActiveLanguage),
                        (DateReceived == DateTime.MinValue) ? string.Empty : DateReceived.ToShortDateString());
            // Selected items get a leading "<", so a chosen entry stands out in a list.
            return Selected ? "<" + result : result;
        }

   }
}
