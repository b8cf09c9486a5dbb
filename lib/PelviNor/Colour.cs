/*
 * Represents an RGBA colour as four floats in the 0 to 1 range and converts between that form,
 * System.Drawing.Color and integer RGB triples. A colour can come from explicit components, from a
 * row of a colour table read from a tab-separated text file, or from a random generator that keeps
 * the result away from near black and near white. Static helpers test for pure black or white and
 * compare R, G and B exactly, ignoring alpha. Instances are mutable: the public components and
 * LightenBy change them in place, including the shared static colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace PelviNor
{
    public class Colour
    {
        /// <summary>
        /// Shared instances with public, writable fields; anything that changes them, such as
        /// LightenBy, changes them for every reader.
        /// </summary>
        public static readonly Colour Red = new Colour(1f, 0f, 0f, 1f);
        public static readonly Colour Green = new Colour(0f, 1f, 0f, 1f);
        public static readonly Colour Blue = new Colour(0f, 0f, 1f, 1f);
        public static readonly Colour White = new Colour(1f, 1f, 1f, 1f);
        public static readonly Colour Black = new Colour(0f, 0f, 0f, 1f);

        public float R;
        public float G;
        public float B;
        /// <summary>
        /// Defaults to fully opaque, so constructors that take no alpha leave it at 1.
        /// </summary>
        public float Alpha = 1;

        /// <summary>
        /// One generator shared by every random colour, so successive colours come from a single
        /// sequence.
        /// </summary>
        static private Random colourGenerator = new Random();

        /// <summary>
        /// Reads only the first three elements; any fourth is ignored and Alpha stays 1.
        /// </summary>
        public Colour(float[] rgb)
        {
            R = rgb[0];
            G = rgb[1];
            B = rgb[2];
        }

        public Colour(float red, float green, float blue)
        {
            R = red;
            G = green;
            B = blue;
        }

        public Colour(float red, float green, float blue, float alpha)
        {
            R = red;
            G = green;
            B = blue;
            Alpha = alpha;
        }

        /// <summary>
        /// Scales 0 to 255 byte values to floats, e.g. 128 becomes about 0.502 and 255 becomes 1.
        /// </summary>
        public Colour(int red, int green, int blue, int alpha)
        {
            R = (float)red / (float)255;
            G = (float)green / (float)255;
            B = (float)blue / (float)255;
            Alpha = (float)alpha / (float)255;
        }

        /// <summary>
        /// Produces a random opaque colour through ApplyRandomColour.
        /// </summary>
        public Colour()
        {
            ApplyRandomColour();
        }

        public static Colour FromWinColor(System.Drawing.Color color)
        {
            return new Colour(color.R, color.G, color.B, color.A);
        }

        /// <summary>
        /// Returns null when the table is null or the index falls outside it; otherwise the row's
        /// three integers are scaled by 255 and the colour is opaque.
        /// </summary>
        public static Colour FromColourTable(int colourCodeIndex, List<int[]> colourCodeTable)
        {
            if (colourCodeTable != null && colourCodeIndex >= 0 && colourCodeIndex < colourCodeTable.Count)
                return new Colour(colourCodeTable[colourCodeIndex][0], colourCodeTable[colourCodeIndex][1], colourCodeTable[colourCodeIndex][2], 255);
            else
                return null;
        }

        /// <summary>
        /// Truncates each scaled component, so 0.5 becomes 127; components must lie in 0..1 or
        /// FromArgb throws. The fourth element is not read and the result is opaque.
        /// </summary>
        public static Color FromRGBA(float[] colour)
        {
            return Color.FromArgb((int)(colour[0] * 255), (int)(colour[1] * 255), (int)(colour[2] * 255));
        }

        public static float[] ToRGBA(Color color)
        {
            return new float[] { color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f };
        }

        /// <summary>
        /// Looks for ColourCodes.txt in the directory of the executing assembly's file.
        /// </summary>
        public static List<int[]> ReadColourTable()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            string path = Path.GetDirectoryName(a.Location);
            path += "\\ColourCodes.txt";
            return ReadColourTable(path);
        }

        /// <summary>
        /// Each line must hold exactly three tab-separated integers; lines with another field count
        /// are skipped. A missing file gives an empty list, while a field that is not an integer
        /// makes the read fail and return null.
        /// </summary>
        public static List<int[]> ReadColourTable(string path)
        {
            List<int[]> colours = new List<int[]>();

            string line = null;
            string[] rgb = null;
            char[] charSet = { '\t' };
            StreamReader sr = null;

            try
            {
                if (File.Exists(path))
                {
                    sr = new StreamReader(path);

                    while (!sr.EndOfStream)
                    {
                        line = sr.ReadLine();
                        rgb = line.Split(charSet);

                        if (rgb.Length == 3)
                        {
                            int R = Convert.ToInt32(rgb[0]);
                            int G = Convert.ToInt32(rgb[1]);
                            int B = Convert.ToInt32(rgb[2]);

                            colours.Add(new int[] { R, G, B });
                        }
                    }
                    sr.Close();
                }
            }
            catch (Exception)
            {
                if (sr != null)
                    sr.Close();

                return null;
            }

            return colours;
        }

        /// <summary>
        /// Exact float comparison of R, G and B against 0 and 1; alpha is ignored, so (1, 1, 1,
        /// 0.5) counts as white.
        /// </summary>
        public static bool IsBlackOrWhite(float[] colour4f)
        {
            bool isBlack = (colour4f[0] == Black.R) && (colour4f[1] == Black.G) && (colour4f[2] == Black.B);
            bool isWhite = (colour4f[0] == White.R) && (colour4f[1] == White.G) && (colour4f[2] == White.B);

            if (isBlack || isWhite)
                return true;

            return false;
        }

        /// <summary>
        /// Integer form compares against 0,0,0 and 255,255,255.
        /// </summary>
        public static bool IsBlackOrWhite(int[] colour3i)
        {
            bool isBlack = (colour3i[0] == System.Drawing.Color.Black.R) && (colour3i[1] == System.Drawing.Color.Black.G) && (colour3i[2] == System.Drawing.Color.Black.B);
            bool isWhite = (colour3i[0] == System.Drawing.Color.White.R) && (colour3i[1] == System.Drawing.Color.White.G) && (colour3i[2] == System.Drawing.Color.White.B);

            if (isBlack || isWhite)
                return true;

            return false;
        }

        /// <summary>
        /// Null on either side gives false; only R, G and B are compared, exactly, so colours
        /// differing only in alpha are equal.
        /// </summary>
        public static bool Equals(Colour col1, Colour col2)
        {
            if (col1 == null || col2 == null)
                return false;

            return (col1.R == col2.R) && (col1.G == col2.G) && (col1.B == col2.B);
        }

        public bool Equals(float[] colour4f)
        {
            return (colour4f[0] == R) && (colour4f[1] == G) && (colour4f[2] == B);
        }

        /// <summary>
        /// Adds the adjustment to each component and clamps to 0..1, changing this instance and
        /// returning it; a negative adjustment darkens. For example R 0.8 with 0.3 becomes 1.
        /// </summary>
        public Colour LightenBy(float adjustment)
        {
            R = LightenBy(R, adjustment);
            G = LightenBy(G, adjustment);
            B = LightenBy(B, adjustment);

            return this;
        }

        public bool IsBlackOrWhite()
        {
            bool isBlack = (R == Black.R) && (G == Black.G) && (B == Black.B);
            bool isWhite = (R == White.R) && (G == White.G) && (B == White.B);

            if (isBlack || isWhite)
                return true;

            return false;
        }

        /// <summary>
        /// Draws three components in [0,1) and then corrects their sum so it lies between 0.5 and
        /// 2.5.
        /// </summary>
        private void ApplyRandomColour()
        {
            float[] colour = { (float)colourGenerator.NextDouble(), (float)colourGenerator.NextDouble(), (float)colourGenerator.NextDouble() };
            float totalColourValue = colour[0] + colour[1] + colour[2];

            // Make sure colour is not too dark
            if (totalColourValue < 0.5)
            {
                // The deficit goes to the largest component, e.g. (0.1, 0.2, 0.05) sums to 0.35 so
                // G rises by 0.15 to 0.35; since the largest is at most the sum, it ends at 0.5 or
                // less.
                int index = 0;

                for (int i = 1; i < 3; i++)
                {
                    if (colour[i] > colour[index])
                        index = i;
                }

                colour[index] += 0.5f - totalColourValue;
            }
            // Make sure colour is not too white
            else if (totalColourValue > 2.5)
            {
                // The excess comes off the smallest, e.g. (0.9, 0.95, 0.8) sums to 2.65 so B drops
                // to 0.65; the other two being below 1 keeps the result at 0.5 or above.
                int index = 0;

                for (int i = 1; i < 3; i++)
                {
                    if (colour[i] < colour[index])
                        index = i;
                }

                colour[index] -= totalColourValue - 2.5f;
            }

            R = colour[0];
            G = colour[1];
            B = colour[2];
        }

        private float LightenBy(float component, float adjustment)
        {
            float lightenedComponent = component + adjustment;

            if (lightenedComponent < 0)
                lightenedComponent = 0;
            else if (lightenedComponent > 1)
                lightenedComponent = 1;

            return lightenedComponent;
        }

        /// <summary>
        /// Returns a new array on each read, so writing to it does not change the colour.
        /// </summary>
        public float[] RGBa
        {
            get { return new float[] { R, G, B, Alpha }; }
        }
    }
}
