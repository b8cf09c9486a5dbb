/*
 * Pairs a float array used as a color with a MovingObject, so rendering code can pass both around
 * as one value.
 */
#region Using Directives


using Framework.Serialization;

using SyvoLia.Core;

#endregion

namespace SyvoLia.Baseclasses {
    /// <summary>
    /// A GraphDestination contains a float-array representing a color and a movingObject.
    /// It has been created to make the Image-rendering easier.
    /// </summary>
    public class GraphDestination {
        #region Fields

        public float[] Color;
        public MovingObject MovingObject;

        #endregion

        #region Constructor

        /// <summary>
        /// Stores both references as given; the color array is shared, not copied, and neither
        /// argument is checked for null.
        /// </summary>
        public GraphDestination(float[] col, MovingObject obj) {
            Color = col;
            MovingObject = obj;
        }

        #endregion
    }
}
