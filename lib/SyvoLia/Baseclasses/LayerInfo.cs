/*
 * Struct for a layer with a Guid ID and a name. Layers compare by ID alone, and Empty, with ID
 * Guid.Empty and a null name, stands for no layer.
 */
#region Using Directives

using System;

#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// Description of LayerInfo.
    /// </summary>
    public struct LayerInfo {
        #region Public Fields

        public Guid ID;

        public static LayerInfo Empty = new LayerInfo(Guid.Empty, null);

        /// <summary>
        /// Name of this layer.
        /// </summary>
        public string LayerName;

        #endregion

        #region Constructor

        public LayerInfo(string name) {
            LayerName = name;
            // The ID is a new Guid, not taken from the name.
            ID = Guid.NewGuid();
        }

        private LayerInfo(Guid id, string name) {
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
