/*
 * Provides static texture helpers. LoadTexture uploads an image file as a GL 2D texture and
 * derives HeightInMeter from its aspect ratio, and together with WidthInMeter this sets how the
 * quad drawing code scales texture coordinates. PrintInfo writes driver and extension details to
 * the console, but only on its first call. EnableTextureGen turns the automatic generation of s
 * and t coordinates on or off.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using OpenTK.Graphics.OpenGL;

namespace PelviNor
{
  public class OpenTKTexture
  {
    /// <summary>
    /// Set by the first PrintInfo call whatever its argument, so later calls print nothing even if
    /// they ask for a different kind of information.
    /// </summary>
    private static bool printed = false;
    /// <summary>
    /// Remains 0 until LoadTexture has run; the quad drawing code divides by it.
    /// </summary>
    public static float HeightInMeter;
    public static float WidthInMeter = 5.5f;

    /// <summary>
    /// Loads a new texture
    /// </summary>
    /// <param name="filename"></param>
    public static int LoadTexture(string filename)
    {
      // A null or empty name throws ArgumentException, with the name itself as the message.
      if (String.IsNullOrEmpty(filename))
      {
        throw (new ArgumentException(filename));
      }

      // The new texture is left bound to Texture2D, so the upload and parameter calls below apply
      // to it; the caller receives the id.
      Int32 texId = GL.GenTexture();
      GL.BindTexture(TextureTarget.Texture2D, texId);

      // Load texture from file
      Bitmap bitmap = new Bitmap(filename);
      // The bitmap is locked as 32-bit ARGB, which lies in memory as B, G, R, A bytes and matches
      // the Bgra upload format below.
      BitmapData bmpData = bitmap.LockBits(
        new Rectangle(0, 0, bitmap.Width, bitmap.Height),
        ImageLockMode.ReadOnly,
        System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      // Only level 0 is uploaded and no mipmaps are generated. This is why the min filter is set
      // to Linear below: the default mipmapped min filter would leave the texture incomplete.
      GL.TexImage2D(
        TextureTarget.Texture2D,
        0,
        PixelInternalFormat.Rgba,
        bmpData.Width,
        bmpData.Height,
        0,
        OpenTK.Graphics.OpenGL.PixelFormat.Bgra,
        PixelType.UnsignedByte,
        bmpData.Scan0);

      bitmap.UnlockBits(bmpData);
      ViewPanel.CheckError();
      // Tell OpenGL how to interpolate between pixels when scaling up or down.
      GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
      GL.TexParameter(TextureTarget.Texture2D, TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);

      // The 3D world uses units of one meter. The texture spans WidthInMeter units in width;
      // its height in units follows from the bitmap's aspect ratio.
      HeightInMeter = (WidthInMeter / (float)bitmap.Width * (float)bitmap.Height);
      // The bitmap is disposed only after its size has been read. For example, a 1100×550 image
      // with WidthInMeter 5.5 gives HeightInMeter 5.5 / 1100 * 550 = 2.75.
      bitmap.Dispose();
      return texId;
    }

    public static void PrintInfo(int info)
    {
      if (printed)
      {
        return;
      }
      printed = true;
      try
      {
        // 1 lists texture-size capabilities, 2 lists vendor, version, renderer and
        // shading-language strings, and 3 reports vertex buffer object support. Any other value
        // prints nothing but still uses up the one call.
        switch (info)
        {
          case 1:
            {
              // The extension string is split on spaces and each name is matched exactly against
              // the resulting list.
              String[] Ext = GL.GetString(StringName.Extensions).Split(' ');
              Console.WriteLine("GL driver support on texture bitmap:");
              if (Ext.Contains("GL_ARB_texture_non_power_of_two"))
              {
                Console.WriteLine("\t2.\tTexture2D");
                Console.WriteLine("\t\tNon power of two sized (NPOTS) E.g: 640*480");
                Console.WriteLine("\t\tMipMaps are allowed");
                Console.WriteLine("\t\tAll filter modes are allowed");
                Console.WriteLine("\t\tAll wrap modes are allowed");
              }
              else
              {
                Console.WriteLine("\t1.\tTexture2D");
                Console.WriteLine("\t\tPower of two sized (POTS) E.g: 1024²");
                Console.WriteLine("\t\tThese are supported on all OpenGL 1.2 drivers");
                Console.WriteLine("\t\tMipMaps are allowed");
                Console.WriteLine("\t\tAll filter modes are allowed");
                Console.WriteLine("\t\tAll wrap modes are allowed");
              }
              if (Ext.Contains("GL_ARB_texture_rectangle"))
              {
                Console.WriteLine("\t3.\tTextureRectangle");
                Console.WriteLine("\t\tArbitrary size. E.g: 640*480");
                Console.WriteLine("\t\tMipMaps are not allowed");
                Console.WriteLine("\t\tOnly Nearest and Linear filter modes are allowed. (default is Linear)");
                Console.WriteLine("\t\tOnly Clamp and ClampToEdge wrap modes are allowed. (default is ClampToEdge)");
              }
              break;
            }
          case 2:
            {
              Console.WriteLine("3D Graphics Library support by");
              Console.WriteLine("                 Vendor: " + GL.GetString(StringName.Vendor));
              ViewPanel.CheckError();
              Console.WriteLine("                Version: " +
                                GL.GetString(StringName.Version));
              ViewPanel.CheckError();
              Console.WriteLine("               Renderer: " + GL.GetString(StringName.Renderer));
              ViewPanel.CheckError();
              Console.WriteLine(" ShadingLanguageVersion: " + GL.GetString(StringName.ShadingLanguageVersion));
              ViewPanel.CheckError();
              break;
            }
          case 3:
            {
              String[] Ext = GL.GetString(StringName.Extensions).Split(' ');
              Console.WriteLine("OpenGL version is " +
                                GL.GetString(
                                  StringName.Version));
              if (Ext.Contains("GL_ARB_vertex_buffer_object"))
              {
                Console.WriteLine("Vertex Buffer Objects (Hardware acceleration) are supported");
              }
              else
              {
                Console.WriteLine(
                  "Vertex Buffer Objects (Hardware acceleration) are NOT supported");
              }
              break;
            }
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// This property is set-only; it switches automatic generation of both s and t coordinates
    /// together.
    /// </summary>
    public static bool EnableTextureGen
    {
      set
      {
        if (value)
        {
          OpenTK.Graphics.OpenGL.GL.Enable(EnableCap.TextureGenS);
          OpenTK.Graphics.OpenGL.GL.Enable(EnableCap.TextureGenT);
        }
        else
        {
          OpenTK.Graphics.OpenGL.GL.Disable(EnableCap.TextureGenS);
          OpenTK.Graphics.OpenGL.GL.Disable(EnableCap.TextureGenT);
        }
      }
    }
  }
}
