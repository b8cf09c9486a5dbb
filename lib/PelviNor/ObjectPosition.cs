namespace PelviNor
{
    /// <summary>
    /// State of the object
    /// </summary>
    public enum ObjectPosition
    {
        /// <summary>
        /// Stationary : not moving from its location
        /// </summary>
        Stationary,
        /// <summary>
        /// Movable : object that can be moved
        /// </summary>
        Movable
    }

}
