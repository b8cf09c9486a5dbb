/*
 * Static texture helper over the OpenGL binding, sharing one static texture id between its
 * methods. Init creates and binds that texture and sets its filtering, wrapping, modulate mode and
 * automatic s/t coordinate generation. Load or LoadBmp then upload pixels into whichever texture
 * is bound, GenCoord sets the generation planes and Delete frees the id. Init must therefore run
 * before the others.
 */
namespace PelviNor
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Drawing.Imaging;	
    using SyvoLia.Baseclasses;

    public class NeHeTexture
    {		
        public static bool LoadRequired = false;
        public static string TexFile = null;
		/// <summary>
		/// One-element id array filled by glGenTextures in Init; null until Init runs.
		/// </summary>
		private static uint[] texture;

		// Create Check Image
		private static uint[,,] checkImage = new uint[64,64,4];

		private const uint GL_TEXTURE_2D = 3553;
		private const uint GL_TEXTURE_ENV = 8960;
		private const uint GL_TEXTURE_ENV_MODE = 8704;
		private const uint GL_MODULATE = 8448;
		private const uint GL_TEXTURE_MAG_FILTER = 10240;
		private const uint GL_TEXTURE_MIN_FILTER = 10241;
		private const uint GL_TEXTURE_WRAP_S = 10242;
		private const uint GL_TEXTURE_WRAP_T = 10243;
		private const uint GL_NEAREST = 9728;
		private const uint GL_REPEAT = 10497;
		private const uint GL_TEXTURE_GEN_S = 3168;
		private const uint GL_TEXTURE_GEN_T = 3169;
		private const uint GL_RGB = 6407;
		private const uint GL_UNSIGNED_BYTE = 5121;
		private const uint GL_S = 8192;
		private const uint GL_T = 8193;
		private const uint GL_TEXTURE_GEN_MODE = 9472;
		private const uint GL_OBJECT_PLANE = 9473;
		private const int GL_SPHERE_MAP = 9217;
           
		public static void Init ()  
		{			
			texture = new uint[1];			
			// Create Storage Space For Textures    // Texture ID
			// Create The Texture
			OpenGL.GL.glGenTextures (1, texture);			
			// Typical Texture Generation Using Data From The Bitmap
			OpenGL.GL.glBindTexture (GL_TEXTURE_2D, texture[0]);
			// Modulate multiplies the texel by the lit surface colour rather than replacing it.
			OpenGL.GL.glTexEnvf(GL_TEXTURE_ENV, GL_TEXTURE_ENV_MODE, GL_MODULATE);

			OpenGL.GL.glTexParameterf (GL_TEXTURE_2D, GL_TEXTURE_MIN_FILTER, GL_NEAREST);
			OpenGL.GL.glTexParameterf (GL_TEXTURE_2D, GL_TEXTURE_MAG_FILTER, GL_NEAREST);
			OpenGL.GL.glTexParameterf (GL_TEXTURE_2D, GL_TEXTURE_WRAP_S, GL_REPEAT);
			OpenGL.GL.glTexParameterf (GL_TEXTURE_2D, GL_TEXTURE_WRAP_T, GL_REPEAT);

		  	// Enabling s and t generation means drawn geometry needs no explicit texture
		  	// coordinates.
		  	OpenGL.GL.glEnable(GL_TEXTURE_GEN_S);
			OpenGL.GL.glEnable(GL_TEXTURE_GEN_T);			
		}		
		
		public static void Load(string name) 
		{	
			int x, y;
			// The file is taken as bare 256 by 256 RGB bytes with no header parsing.
			byte[] _raw = File.ReadAllBytes(name);
			MakeCheckImage();			
			x = 256; y = 256;
			// A short file is zero-padded to 196608 bytes (256*256*3), so the upload never reads
			// past the array.
			if (_raw.Length < x * y * 3) Array.Resize(ref _raw, x * y * 3);

			// Generate The Texture
			OpenGL.GL.glTexImage2D (GL_TEXTURE_2D, 0, (int)GL_RGB,  x, y, 0, GL_RGB, GL_UNSIGNED_BYTE, _raw);
		}
		
		public static void LoadBmp(string name) 
		{					   
			int x, y;
			Bitmap img = new Bitmap(name);
			x = img.Width; 
			y = img.Height;			
			
			// swap the red and blue channels into OpenGL's RGB order
	        BitmapData bmp_data = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadOnly,
		        System.Drawing.Imaging.PixelFormat.Format24bppRgb);
	        IntPtr start = bmp_data.Scan0;
	        // Stride includes row padding, so a 3-pixel row of 9 bytes occupies 12.
	        int total = Math.Abs(bmp_data.Stride) * img.Height;
	        byte[] data = new byte[total];
	        Marshal.Copy(start, data, 0, total);
	        img.UnlockBits(bmp_data);
	        byte swp;
	        // Each step of 3 swaps bytes 0 and 2 of a pixel in every row.
	        for (int i = 0; i < (bmp_data.Stride - 2); i += 3) {
				for (int j = 0; j < img.Height; ++j) {
					swp = data[j * bmp_data.Stride + i];
					data[j * bmp_data.Stride + i] = data[j * bmp_data.Stride + i + 2];
					data[j * bmp_data.Stride + i + 2] = swp;
				}
	        }	        
	        img.Dispose();
			OpenGL.GL.glTexImage2D (GL_TEXTURE_2D, 0, (int)GL_RGB, x, y, 0, GL_RGB, GL_UNSIGNED_BYTE, data);
		}

		public static void Delete() 
		{
			// Frees the id created by Init; calling it before Init passes a null array.
			OpenGL.GL.glDeleteTextures (1, texture);
		}
		
		public static void GenCoord(double[] v1, double[] v2) 
		{	
			// The plane vectors get a fourth component of 0, as glTexGendv takes four-value plane
			// equations.
			double[] V1 = new[] { v1[0], v1[1], v1[2], 0 };
			double[] V2 = new[]  { v2[0], v2[1], v2[2], 0 };
			OpenGL.GL.glTexGeni (GL_S, GL_TEXTURE_GEN_MODE, GL_SPHERE_MAP);
			OpenGL.GL.glTexGendv (GL_S, GL_OBJECT_PLANE, V1);
			OpenGL.GL.glTexGeni (GL_T, GL_TEXTURE_GEN_MODE, GL_SPHERE_MAP);
			OpenGL.GL.glTexGendv (GL_T, GL_OBJECT_PLANE, V2);
		}

		private static void MakeCheckImage () 
		{
			for (int i = 0; i < 64; ++i) 
			{
				for (int j = 0; j < 64; ++j) 
				{
					// XOR of bit 3 of i and j gives 8-pixel squares, e.g. i=0, j=8 gives 1 XOR 0 =
					// 1, so white (255).
					int cB = Convert.ToByte((i & 0x8) == 0) ^ Convert.ToByte((j & 0x8) == 0);
					checkImage[i, j, 0] = checkImage[i, j, 1] = checkImage[i, j, 2] = (uint)cB * 255;					
					checkImage[i, j, 3] = 255;
				}
			}
		}
	}
}
