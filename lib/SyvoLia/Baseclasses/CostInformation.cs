/*
 * Keeps one cost object per currency code, with codes upper-cased both when stored and when looked
 * up, so "eur" and "EUR" share one entry. Lookups scan linearly for the first entry whose Currency
 * equals the upper-cased key. Add refuses a second entry for a currency already present, and
 * SetCost either overwrites the matching entry's object or appends a new entry. Serialization
 * writes a version short, the entry count and then each CostInformation's own data; reading
 * rebuilds the list through the same duplicate-checking Add.
 */
using System;
using System.Collections;
using Framework.Serialization;

namespace SyvoLia.Baseclasses
{
	[Serializable]
	public class CostInformationList : ArrayList , IOwnedDataSerializableAndRecreatable
	{
		

		public CostInformationList() : base()
		{

		}
	
		/// <summary>
		/// A null currency stays null and then matches only an entry whose Currency is also null.
		/// The first match wins, and null is returned when nothing matches.
		/// </summary>
		public object FindCost(string currency, bool matchCurrency)
		{
				
				if (currency != null)
					currency = currency.ToUpper();
					int i = 0;
					while(i < Count && this[i].Currency != currency)
						i++;
					if ( i < Count)
						return this[i].CostObject;
			
				return null;
		}

		public new CostInformation this[int index]
		{
			get{return (CostInformation)base[index];}
		}
		
		/// <summary>
		/// Throws when FindCost already finds the value's currency, so the list holds at most one
		/// entry per currency. Returns the new entry's index.
		/// </summary>
		public new int Add(CostInformation value)
		{
			CostInformation mc = (CostInformation)value;
			if (this.FindCost(mc.Currency, true) != null)
				throw new Exception("A cost with the same currency already exist in the cost list!");
			base.Add(value);
			return base.Count - 1 ;
		}

		public void SetCost(string currency, object cost)
		{
			if (currency != null)
				currency = currency.ToUpper();
				int i = 0;
				while(i < Count && this[i].Currency != currency )
					i++;
			// The object stored is whatever Cloner.Clone returns for cost. If that is null and no
			// entry matches, the CostInformation constructor throws; an existing entry accepts it.
			object c = Cloner.Clone(cost);
			if ( i < Count)
				this[i].CostObject = c;
			else
				this.Add(new CostInformation(currency, c));
		}

		#region IOwnedDataSerializableAndRecreatable Members

		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}

		#endregion
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1); //Version

			writer.WriteOptimized(this.Count);
			for (int i = 0; i < this.Count; i++)
				this[i].SerializeOwnedData(writer, context);
		}
		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
			int count = reader.ReadOptimizedInt32();
			for (int i = 0; i < count; i++)
			{
				CostInformation ci = new CostInformation();
				ci.DeserializeOwnedData(reader, context);
				// Goes through the duplicate-checking Add, so a stream that holds the same
				// currency twice throws here.
				this.Add(ci);
			}
		}
	}

	[Serializable]
	public class CostInformation : IOwnedDataSerializableAndRecreatable
	{
		public object CostObject;
		private string currency;
		public string Currency
		{
			get{return currency;}
		}

		public CostInformation()
		{
		}
		/// <summary>
		/// Upper-cases the currency to match the keys CostInformationList uses; a null currency is
		/// kept as null.
		/// </summary>
		public CostInformation(string currency, object costObject)
		{
			if (costObject == null)
				throw new Exception("The cost object cannot have its cost set to null!");
			if (currency != null)
				this.currency = currency.ToUpper();
			CostObject = costObject;
		}
		
		public virtual void SerializeOwnedData(SerializationWriter writer, object context)
		{
			Serialize(writer, context);
		}

		public virtual void DeserializeOwnedData(SerializationReader reader, object context)
		{
			Deserialize(reader, context);
		}
		private void Serialize(SerializationWriter writer, object context)
		{
			writer.WriteOptimized((short)1); //Version

			// Deserialize reads these back in the same order: version, object, currency.
			writer.WriteObject(CostObject);
			writer.Write(this.currency);
		}
		private void Deserialize(SerializationReader reader, object context)
		{
			short version = reader.ReadOptimizedInt16();
			this.CostObject = reader.ReadObject(); 
			this.currency = reader.ReadString();
			
		}
	}
}
