/*
 * Collects drawing data as two flat float arrays, one for surfaces and one for lines, plus index
 * counters and flags that this code stores but does not read. Add appends another buffer's arrays
 * to this one, Clear drops both arrays, and IsEmpty reports whether both are null.
 */
using System;
using System.Collections.Generic;

namespace PelviNor
{
    public class DrawingBuffer
    {
        public float[] Surfaces;
        public float[] Lines;
        public int SurfaceBufferIndex;
        public int LineBufferIndex;
        public bool TexturedSurfaces = false;
        public bool TranslucentSurfaces = false;
        public bool EmptyBufferIsNotEmpty = false;
        /// <summary>
        /// Each array is merged on its own. When the other buffer's array is null, nothing changes.
        /// When this buffer's array is null, it takes the other array reference, so both buffers
        /// then share one array. Otherwise a new array holds this buffer's values followed by the
        /// other's, so 6 and 3 floats give 9.
        /// </summary>
        public void Add(DrawingBuffer collection)
        {
            if (collection.Surfaces != null)
            {
                if (this.Surfaces != null)
                {
                    List<float> tmpList = new List<float>();
                    tmpList.AddRange(this.Surfaces);
                    tmpList.AddRange(collection.Surfaces);
                    int length = tmpList.Count;
                    if (length > 0)
                    {
                        this.Surfaces = new float[length];
                        tmpList.CopyTo(0, this.Surfaces, 0, length);
                    }
                    else
                    {
                        // Reached only when both arrays were empty, so an empty merge is stored as
                        // null.
                        this.Surfaces = null;
                    }
                }
                else
                {
                    this.Surfaces = collection.Surfaces;
                }
            }

            if (collection.Lines != null)
            {
                if (this.Lines != null)
                {
                    List<float> tmpList = new List<float>();
                    tmpList.AddRange(this.Lines);
                    tmpList.AddRange(collection.Lines);
                    int length = tmpList.Count;
                    if (length > 0)
                    {
                        this.Lines = new float[length];
                        tmpList.CopyTo(0, this.Lines, 0, length);
                    }
                    else
                    {
                        this.Lines = null;
                    }
                }
                else
                {
                    this.Lines = collection.Lines;
                }
            }
        }

        public void Clear()
        {
            this.Surfaces = null;
            this.Lines = null;
            // The index counters and the texture and translucency flags keep their values.
            EmptyBufferIsNotEmpty = false;
        }

        /// <summary>
        /// Only the arrays are checked; the EmptyBufferIsNotEmpty flag is not consulted here.
        /// </summary>
        public bool IsEmpty()
        {
            return (Surfaces == null && Lines == null);
        }
    }
}
