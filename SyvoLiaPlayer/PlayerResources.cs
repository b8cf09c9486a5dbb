/*
 * Static access to the Player's bitmaps, each looked up by name through one shared ResourceManager
 * over this assembly's embedded resources.
 */
using System.Drawing;
using System.Resources;

namespace SyvoLiaPlayer
{
    /// <summary>
    /// The Player's images, read from PlayerResources.resx.
    /// </summary>
    internal static class PlayerResources
    {
        /// <summary>
        /// The base name must equal the embedded resource's full name, or every getter below fails
        /// to find its bitmap.
        /// </summary>
        private static readonly ResourceManager resourceManager =
            new ResourceManager("SyvoLiaPlayer.PlayerResources", typeof(PlayerResources).Assembly);

        internal static Bitmap Centreline
        {
            // Each getter looks the image up again and casts the result to Bitmap.
            get { return (Bitmap)resourceManager.GetObject("Centreline"); }
        }

        internal static Bitmap Solid
        {
            get { return (Bitmap)resourceManager.GetObject("Solid"); }
        }

        internal static Bitmap wireframe
        {
            get { return (Bitmap)resourceManager.GetObject("wireframe"); }
        }

        internal static Bitmap transparent
        {
            get { return (Bitmap)resourceManager.GetObject("transparent"); }
        }
    }
}
