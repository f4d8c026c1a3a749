/*
 * Defines numeric edition codes and a holder that pairs an edition artifact with its face image,
 * enabled flag and code. IsManual sorts codes into a range. EditionName reads the artifact's name
 * in the balance core's active language.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ZalvaRa.UI.Utils
{
    /// <summary>
    /// Codes 7 to 9 are not defined, so the values jump from 6 to 10.
    /// </summary>
    public enum BalanceEditions
    {
        Balance = 1,
        B_Budget = 2,
        B_Agro = 3,
        B_Biblioteka = 4,
        Metod_Posobia = 5,
        Prakt_Rukovodstva = 6,
        Polennaya_Informatsiya = 10,
        Docs_for_Consult = 11,
        Blanki = 12,
        Normativnie_Dockumenty = 13,
        Sluzhebnye = 14,
        Slovar = 15

    }
    public class EditionKeeper
    {
        ZalvaRa.DomainLogic.DomainModel.Artifacts.EditionArtifact ea;
        Image faceImage;
        int id;
        bool enabled;
        BalanceEditions editionName;

        List<EditionKeeper> ekBalanceList = new List<EditionKeeper>();
        
        /// <summary>
        /// Edition, Enabled and EdName have private setters and are fixed after construction; only
        /// Image stays settable.
        /// </summary>
        public EditionKeeper(ZalvaRa.DomainLogic.DomainModel.Artifacts.EditionArtifact _ea, Image _faceImage, bool _enabled, BalanceEditions _edName)
        {
            this.Edition = _ea;
            this.Image = _faceImage;
            this.Enabled = _enabled;
            this.EdName = _edName;
        }

        public ZalvaRa.DomainLogic.DomainModel.Artifacts.EditionArtifact Edition
        {
            get { return ea; }
            private set { ea = value; }
        }

        public Image Image
        {
            get { return faceImage; }
            set { faceImage = value; }
        }

        /// <summary>
        /// True only for codes 7 through 13, which among the defined values are 10 to 13. Blanki =
        /// 12 gives true; Prakt_Rukovodstva = 6 and Sluzhebnye = 14 give false.
        /// </summary>
        public static bool IsManual(BalanceEditions _n)
        {
            return Convert.ToInt32(_n) > 6 && Convert.ToInt32(_n) < 14;
        }

        public int Id
        {
            get { return id; }
            private set { id = value; }
        }

        public bool Enabled
        {
            get { return enabled; }
            private set { enabled = value; }
        }

        public BalanceEditions EdName
        {
            get { return editionName; }
            private set { editionName = value; }
        }

        /// <summary>
        /// The edition's name in the active language, as the edition combo shows it.
        /// </summary>
        public string EditionName
        {
            // Needs a non-null Edition and an existing balance core. The text follows the language
            // active when read, not at construction.
            get { return Edition.GetName(Program.GetBalanceCore().ActiveLanguage); }
        }
    }

}
