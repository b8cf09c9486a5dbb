/*
 * Contract for clearing, setting a clear colour and toggling face culling.
 */
using System.Drawing;

namespace PelviNor
{
    public interface GLFramework
    {
        void Clear();
        void Clear(Color colour);
        void ClearColour(Color colour);
        void EnableCullFace(bool enable);
    }
}
