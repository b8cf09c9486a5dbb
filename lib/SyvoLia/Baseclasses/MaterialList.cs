/*
 * Holds MaterialInfo items in an ArrayList and offers lookups by ID, GUID and type, cost totals
 * and currency conversion over all items. The owned-data methods write a version, the count and
 * each item's own data. They read items back as plain MaterialInfo objects, so subclass types do
 * not survive this path. When any item fails to read, the whole run of items is read again in
 * MaterialInfo's oldest layout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class MaterialList: ArrayList, IOwnedDataSerializableAndRecreatable
	{
		#region IOwnedDataSerializableAndRecreatable Members
        public void SerializeOwnedData(SerializationWriter writer, object context)
        {
            Serialize(writer, context);
        }

        public void DeserializeOwnedData(SerializationReader reader, object context)
        {
            Deserialize(reader, context);
        }

        private void Serialize(SerializationWriter writer, object context)
        {
            writer.WriteOptimized((short)1);//Version

            writer.WriteOptimized(Count);

            //Write items
            for (int i = 0; i < this.Count; i++)
            {
                this[i].SerializeOwnedData(writer, context);
            }
        }

        private void Deserialize(SerializationReader reader, object context)
        {
            short version = reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();

	        // Position and count are saved so a failed pass can rewind the stream and drop the
	        // items it added; the stream must support seeking.
	        long pos = reader.BaseStream.Position;
	        int startCount = this.Count;
			MaterialInfo matReal = null;
            MaterialInfo.DeserializeVersion0 = false;
            try
            {
		        for (int i = 0; i < count; i++)
		        {
                    try
                    {
                        // Each item is created as a base MaterialInfo whatever subclass was
                        // written.
                        matReal = new MaterialInfo();
                        matReal.DeserializeOwnedData(reader, context);
                        this.Add(matReal);
                    }
                    catch
                    {
                        // A failure during the forced old-layout pass is final and propagates.
                        if (MaterialInfo.DeserializeVersion0)
                            throw;
                        MaterialInfo.DeserializeVersion0 = true;
                        //If the deseralization failed the deserialization should be tried with the DeseralizationVersion0 flag set to true
                        reader.BaseStream.Position = pos;
                        this.RemoveRange(startCount, this.Count - startCount);
                        // Set to -1 so the loop's increment restarts at item 0. Example: with
                        // count 3 and item 2 failing, items 0 and 1 are removed and all three are
                        // read again in the old layout.
                        i = -1;
                    }
		        }
            }
            finally
            {
                // Resets the shared static flag even when an exception escapes.
                MaterialInfo.DeserializeVersion0 = false;
            }
        }

		#endregion

		public MaterialList()
		{
		}

		public MaterialInfo FindMaterial(int id)
		{
			int i=0;
			// Linear scan that stops at the first item with the ID; no match gives null.
			for(; i<Count && ((MaterialInfo)this[i]).ID!=id; i++)
			{
			}

			if(i<Count)
				return (MaterialInfo)this[i];
			
			return null;
		}

		public MaterialInfo FindMaterial(Guid guid)
		{
			int i=0;
			for(; i<Count && ((MaterialInfo)this[i]).GUID!=guid; i++)
			{
			}

			if(i<Count)
				return (MaterialInfo)this[i];
			
			return null;
		}

		public List<MaterialInfo> FindMaterial(MaterialInfo.MaterialType type)
		{
			List<MaterialInfo> ret = new List<MaterialInfo>();
			for(int i = 0; i < Count; i++)
			{
				if(((MaterialInfo)this[i]).Type == type)
				{
					ret.Add(this[i]);
				}
			}

			// Returns null rather than an empty list when no item has the type.
			if(ret.Count > 0)
				return ret;
			
			return null;
		}

		/// <summary>
		/// Sums, over all items, the cost found for the given currency. Items with no entry for it
		/// add nothing, and an empty list gives 0.
		/// </summary>
		public double GetTotalCost(string currency)
		{
			double TotalCost = 0.0d;
			double Cost = 0.0d;
			CostInformationList costList = null;
			object o = null;
			for (int i = 0; i < Count; i++)
			{
				costList = ((MaterialInfo)this[i]).Cost;
				o = costList.FindCost(currency, true);
				if (o != null)
				{
					// The unboxing cast throws unless FindCost returned a boxed double.
					Cost = (double)o;
					TotalCost += Cost;
				}
			}

			return TotalCost;
		}

		/// <summary>
		/// Same sum as GetTotalCost, taken from each item's null-currency entry.
		/// </summary>
		public double TotalCost
		{
			get 
			{
				double TotalCost = 0.0d;
				double Cost = 0.0d;
				CostInformationList costList = null;
				object o = null;
				for(int i = 0; i < Count; i++)
				{
					costList = ((MaterialInfo)this[i]).Cost;
					o = costList.FindCost (null, true);
					if(o != null)
					{
						Cost = (double)o;
						TotalCost += Cost;
					}
				}

				return TotalCost; 
			}
		}

		/// <summary>
		/// Read-only typed indexer hiding ArrayList's; a stored item that is not a MaterialInfo
		/// makes the cast throw.
		/// </summary>
		public new MaterialInfo this[int index]
		{
			get { return ((MaterialInfo)base[index]); }
		}

		public void ConvertCosts(double factor, string oldCurrency, string newCurrency)
		{
			for (int i = 0; i < Count; i++)
			{
				((MaterialInfo)this[i]).ConvertCosts(factor, oldCurrency, newCurrency);
			}
		}

		/// <summary>
		/// Returns the GUIDs of items in the given list that also occur in this one, in that list's
		/// order. A GUID repeated there is returned repeatedly.
		/// </summary>
		public List<Guid> FindExisting(MaterialList list)
		{
			List<Guid> inSelf = new List<Guid>(5);
			for (int i = 0; i < list.Count; i++)
			{
				if (FindMaterial((Guid)list[i].GUID) != null)
				{
					inSelf.Add((Guid)list[i].GUID);
				}
			}

			return inSelf;
		}

	}
}
