/*
 * Struct for a layer with an integer ID and a name. Layers compare by ID alone, and Empty, with ID
 * -1 and a null name, stands for no layer.
 */
#region Using Directives


#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// Description of LayerInfo.
    /// </summary>
    public struct LayerInfo {
        #region Public Fields

        public int ID;

        public static LayerInfo Empty = new LayerInfo(-1, null);

        /// <summary>
        /// Name of this layer.
        /// </summary>
        public string LayerName;

        #endregion

        #region Constructor

        public LayerInfo(string name) {
            LayerName = name;
            // The ID comes from UniqueID.GetID, not from the name.
            ID = UniqueID.GetID();
        }

        private LayerInfo(int id, string name) {
            LayerName = name;
            ID = id;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compares IDs only; the names are ignored.
        /// </summary>
        public bool EqualsTo(LayerInfo li) {
            return li.ID == this.ID;
        }

        #endregion
    }
}
