using System.Drawing;
using OpenTK.Graphics.OpenGL;

namespace PelviNor
{
  /// <summary>
  /// OpenTK framework.
  /// </summary>
  public class OpenTKFramework : GLFramework
  {
    /// <summary>
    /// Clear the window using the behind-the-scenes colour of the window.
    /// </summary>
    public void Clear()
    {
      GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
    }

    /// <summary>
    /// Clears the window to the specified colour.
    /// </summary>
    /// <param name="colour">The colour.</param>
    public void Clear(Color colour)
    {
      GL.ClearColor(colour);
      GL.Clear(ClearBufferMask.ColorBufferBit | ClearBufferMask.DepthBufferBit);
    }

    /// <summary>
    /// Clears the colour to the specified colour.
    /// </summary>
    /// <param name="colour">The colour.</param>
    public void ClearColour(Color colour)
    {
      GL.ClearColor(colour);
    }

    /// <summary>
    /// Enables the cull face.
    /// </summary>
    /// <param name="enable">if set to <c>true</c> [enable].</param>
    public void EnableCullFace(bool enable)
    {
      if (enable == true)
      {
        GL.Enable(EnableCap.CullFace);
        GL.CullFace(CullFaceMode.Front);
      }
      else
      {
        GL.Disable(EnableCap.CullFace);
        GL.CullFace(CullFaceMode.Back);
      }
    }
  }
}
