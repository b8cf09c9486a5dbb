/*
 * Plain record naming what to save (All, Sections, Locations or Settings), with two index fields
 * that default to zero.
 */
#region Using Directives


#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// Used to recorgnoise the content to Save.
    /// </summary>
    public class SaveInfo {
        #region Fields

        public SaveTypeEnum SaveType;

        public int LowerIndex;
        public int HighIndex;

        #endregion

        #region Enums

        public enum SaveTypeEnum {
            All, Sections, Locations, Settings
        }

        #endregion
    }
}
