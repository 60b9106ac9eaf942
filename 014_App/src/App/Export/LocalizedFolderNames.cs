/*
 * Maps the five special folder tokens (@INBOX, @OUTBOX, @SENTBOX, @DRAFT, @TRASH) to translated
 * labels and returns every other name unchanged. The constructor also sets the inherited title
 * from a translated key.
 */
using System;
using App.Logging;

namespace App.Export
{
    public class LocalizedFolderNames : DocumentExporter
    {
        #region Constructors (1) 

        public LocalizedFolderNames()
        {
            // appTitle is not declared in this class, so it comes from DocumentExporter; it is set
            // to the translation of the LB_MESSAGES key.
            appTitle = Localizer2.Translate("LB_MESSAGES");
        }

        #endregion Constructors 

        #region Methods (1) 

        // Private Methods (1) 

        /// <summary>
        /// Return the foldername in the user's language of a foldername in english
        /// </summary>
        /// <param name="foldername">Foldername in english</param>
        /// <returns></returns>
        internal static string LocalizeFolderName(string foldername)
        {
            // Null or empty input skips the lookup and is returned as given, so null stays null.
            if (!String.IsNullOrEmpty(foldername))
            {
                // Matching is exact and case-sensitive, so "@inbox" is not translated.
                switch (foldername)
                {
                    case "@INBOX":
                        return Localizer2.Translate("LB_INBOX");
                    case "@OUTBOX":
                        return Localizer2.Translate("LB_OUTBOX");
                    case "@SENTBOX":
                        return Localizer2.Translate("LB_SENT_ITEMS");
                    case "@DRAFT":
                        return Localizer2.Translate("LB_DRAFTS");
                    case "@TRASH":
                        return Localizer2.Translate("LB_DELETED_ITEMS");
                }
            }

            // Any other name, for example "Projects", comes back exactly as passed, so ordinary
            // folders need no translation entry.
            return foldername;
        }

        #endregion Methods 
    }
}
