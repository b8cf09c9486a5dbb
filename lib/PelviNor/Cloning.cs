using System;

using System.IO ;
using System.Runtime.Serialization.Formatters.Binary ;

namespace PelviNor
{
	/// <summary>
	/// The Cloning class conatins methods to do a deep copies of objects
	/// and collections. If you have some object that are hierachical e.g.
	/// have references to other objects, you can create a deep copy (or a clone).
	/// 
	/// This means that all objects and references will be new objects but equal
	/// the objects in the original object. This is done by serializing the objects
	/// with the use of reflection. The functions will call the special default
	/// constructur so constructors will not be called.
	/// 
	/// All objects have to have the Serializable attribute set.
	/// </summary>
	public class Cloning
	{
		private static System.IO.MemoryStream ms = null;
		private static BinaryFormatter format = null;
		// Used to check whether it is used for cloning or not
		private static bool usedForReadOnly = false;



		public static void OpenStream(byte[] data)
		{
			if (data != null)
			{
				usedForReadOnly = true;
				ms = new System.IO.MemoryStream(data);
			}
			else
			{
				usedForReadOnly = false;
				ms = new System.IO.MemoryStream();
			}
			format = new BinaryFormatter();
			ResetStream();
		}

		public static void OpenStream()
		{
			OpenStream(null);
		}

		public static byte[] CloseStream()
		{
			byte[] returnData = null;

			if (!usedForReadOnly)
			{
				returnData = new byte[ms.Position];
				Array.Copy(ms.GetBuffer(), returnData, returnData.Length);
			}

			ms.Close();

			ms = null;
			format = null;
			return returnData;
		}

		public static void ResetStream()
		{
			if (ms.Position != 0)
			{
				ms.Position = 0;
				usedForReadOnly = false;
			}
		}

		public static void AddObject(object obj)
		{
			format.Serialize(ms, obj);
		}

		public static object Next()
		{
			return format.Deserialize(ms);
		}

		/// <summary>
		/// Clones a object (with all references) using serialization.
		/// 
		/// </summary>
		/// <param name="obj">Only objects with the serializable attribute can be cloned</param>

		public static object BinaryClone(object obj)
		{
			object clonedobj = null;

			try
			{
				OpenStream(null);
				AddObject(obj);
				ResetStream();
				clonedobj = Next();
				CloseStream();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);

				if ((ms != null) && (ms.CanRead))
				{
					ms.Close();
				}

				throw;
			}

			return clonedobj;
		}


	}
}
