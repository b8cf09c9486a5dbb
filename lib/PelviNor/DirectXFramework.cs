/*
 * Direct3D 9 framework on GLFramework; only Clear(Color) acts, clearing target and depth buffer
 * through mDevice, which must be set first.
 */
using System.Drawing;
using SlimDX.Direct3D9;
using OpenTK;

namespace PelviNor
{
	public class DirectXFramework : GLFramework
	{	
        public Device mDevice;

        public void Clear()
        {
        }

		public void Clear(Color colour)
		{
			mDevice.Clear(ClearFlags.Target | ClearFlags.ZBuffer, colour, 1.0f, 0);
		}
		
		public void ClearColour(Color colour)
		{
		}
		
		public void EnableCullFace(bool enable)
		{

		}
	}
}
