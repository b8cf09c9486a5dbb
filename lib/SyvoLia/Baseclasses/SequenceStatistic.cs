using System;
using System.Collections.Generic;

using Framework.Serialization;

#region SyvoLia.Baseclasses
namespace SyvoLia.Baseclasses
{
    //IOwnedDataSerializable and IOwnedDataSerializableAndRecreatable 
    //inherit Framework.Serialization.IDataSerializable and allow the
    //implementation of the object writer.  If this object is inherited
    //by any IDataSerializable objects then they must all be able to
    //call the Serialization functions properly others and the writer
    //will write incorrect information to the file!
    [Serializable]
	public class SequenceStatistic : IOwnedDataSerializableAndRecreatable
	{
		//This is where we save the sequence.
		private List< SequenceObject > Sequence = new List< SequenceObject >();

		//This has to be here to make navigation easier
		private int LastFoundIndex = -1;

		//This is here so we don't have to create a new ActivityTypeInfo object each time we
		//have to add to the list.  This should be very conservative since there generally are
		// 5 or fewer activities that a worker will ever work on
		public static List< ActivityTypeInfo > UniqueActivityTypesPerformed = new List< ActivityTypeInfo >( 5 );
		
		//This is the overall utilization of this person -- how busy the worker was
		private double m_Utilization;

		/// <summary>
		/// Adds an element to the sequence.
		/// </summary>
		/// <param name="obj"></param>
		public void Add( SequenceObject obj )
		{
			AddUnqueActivityTypePerformed( obj.Type, obj.TypeID, obj.ActivityName );

			this.Sequence.Add( obj );
		}

		/// <summary>
		/// Remove all objects from the sequence
		/// </summary>
		public void reset()
		{
			this.Sequence.Clear();
			this.LastFoundIndex = -1;
		}

		/// <summary>
		/// Find the Sequence object that that date is contained in.  If beWithin is false it returns the
		/// first object that ends at or after that date.
		/// </summary>
		/// <param name="date">The date to search for</param>
		/// <param name="beWithin">If false, just get the first element ending after the date, use when searching
		/// for the first event.</param>
		/// <returns></returns>
		public SequenceObject FindSequenceAtDate( DateTime date, DateTime simStartDate, bool beWithin )
		{
			if( this.Sequence != null )
			{
				double timeFromStart = ( date - simStartDate ).TotalSeconds;

				SequenceObject so = this.FindSequenceAtTime( timeFromStart, beWithin );

				return so;
			}

			this.LastFoundIndex = -1;
			return null;
		}
		
		/// <summary>
		/// Find the Sequence object that that time is contained in.  If beWithin is false it returns the
		/// first object that ends at or after that time.
		/// </summary>
		/// <param name="timeFromStart">The time to search for</param>
		/// <param name="beWithin">If false, just get the first element ending after the time, use when searching
		/// for the first event.</param>
		/// <returns></returns>
		public SequenceObject FindSequenceAtTime( double timeFromStart, bool beWithin )
		{
			if( this.Sequence != null )
			{
				SequenceObject so = null;

				for( int i = 0; i < this.Sequence.Count; i++ )
				{
					so = this.Sequence[ i ];

					if( so.EndTime >= timeFromStart )
					{
						if( !beWithin || so.StartTime <= timeFromStart )
						{
							this.LastFoundIndex = i;
							return so;
						}

						i = this.Sequence.Count;
					}
				}
			}
			
			this.LastFoundIndex = -1;
			return null;
		}

		/// <summary>
		/// This function finds all activities that end between startTime and endTime.
		/// </summary>
		/// <param name="startTime">Look for start</param>
		/// <param name="endTime">Look for end</param>
		/// <returns></returns>
		public List< SequenceObject > FindAllBetween( double startTime, double endTime )
		{
			List< SequenceObject > soList = null;
			if( this.Sequence != null )
			{
				soList = new List< SequenceObject >();
				
				SequenceObject so = null;
				
				for( int i = 0; i < this.Sequence.Count; i++ )
				{
					so = this.Sequence[ i ];

					if( so.EndTime >= startTime && so.EndTime <= endTime )
					{
						soList.Add( so );
					}
				}
			}

			if( soList == null || soList.Count == 0 )
			{
				return null;
			}

			return soList;
		}

		/// <summary>
		/// Returns null if this is the end element in the list.
		/// </summary>
		/// <returns></returns>
		public SequenceObject GetNext()
		{
			if( this.Sequence != null )
			{
				if( this.LastFoundIndex == this.Sequence.Count - 1 )
				{
					return null;
				}

				return ( this.Sequence[ ++this.LastFoundIndex ] );
			}

			return null;
		}
		
		/// <summary>
		/// Allows the return of the member Utilization Value
		/// </summary>
		public double Utilization
		{
			get{ return this.m_Utilization; }
		}
		
		/// <summary>
		/// Find the total amount of time worked in a certain period of time.
		/// </summary>
		/// <param name="startDate">Start date for the analysis</param>
		/// <param name="endDate">End date for the analysis</param>
		public void CalculateUtilization( DateTime simulationStart,
			DateTime startDate, DateTime endDate )
		{
			int seqIndex = 0;
			double timeWorked = 0;
			SequenceObject so = null;

			double periodStart, periodEnd, startTimeWithin, endTimeWithin;

			TimeSpan ts = startDate - simulationStart;
			periodStart = ts.TotalSeconds;
			periodEnd = ( endDate - simulationStart ).TotalSeconds;

			for( seqIndex = 0; seqIndex < this.Sequence.Count; seqIndex++ )
			{
				so = this[ seqIndex ];
				
				//this is the first sequence event that ends past the start of the period we are checking
				if( so.EndTime >= periodStart )
				{
					if( so.StartTime > periodEnd )
					{//this event starts after this period of time ends
						break;
					}

					if( so.StartTime < periodStart )
					{//The event began before the period we're checking
						startTimeWithin = periodStart;
					}
					else
					{
						startTimeWithin = so.StartTime;
					}
						
					if( so.EndTime > periodEnd )
					{//The event ended after the period we're checking
						endTimeWithin = periodEnd;
					}
					else
					{
						endTimeWithin = so.EndTime;
					}

					timeWorked += (double)( endTimeWithin - startTimeWithin );
				}
			}

			if( periodEnd == periodStart )
			{
				//Can't really get a utilization percent during a time period of 0 seconds...
				this.m_Utilization = 0;
			}
			else
			{
				this.m_Utilization = ( timeWorked / (double)( periodEnd - periodStart ) );
			}
		}

		/// <summary>
		/// Removes an object at a specified index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public SequenceObject RemoveAt( int index )
		{
			if( index >= 0 && index < this.Sequence.Count )
			{
				SequenceObject so = this[ index ];
				this.Sequence.RemoveAt( index );
				return so;
			}

			return null;
		}
		
		/// <summary>
		/// Gets a list of the activity types this person performed during their sequence.
		/// </summary>
		/// <returns></returns>
		public List< String > GetUniqueTypes()
		{
			List< String > uniqueValues = new List< string >();
			SequenceObject so = null;

			for( int i = 0; i < this.Sequence.Count; i++ )
			{
				so = this.Sequence[ i ];
				
				if( so.Type == ActivityTypeEnum.User )
				{
					if( !uniqueValues.Contains( so.ActivityName ) )
					{
						uniqueValues.Add( so.ActivityName );
					}
				}
				else if( !uniqueValues.Contains( so.Type.ToString() ) )
				{
					uniqueValues.Add( so.Type.ToString() );
				}
			}

			if( uniqueValues.Count == 0 )
			{
				return null;
			}

			return uniqueValues;
		}

		/// <summary>
		/// Gets the last object with the specified activity type.
		/// </summary>
		/// <param name="type">The type to search for.</param>
		/// <returns></returns>
		public SequenceObject LastIndexOf( ActivityTypeEnum type )
		{
			if( this.Count == 0 )
			{
				return null;
			}
			
			int index = this.Count - 1;
			for(; index >= 0 && this[ index ].Type != type; index-- );

			if( index >= 0 )
			{
				this.LastFoundIndex = index;
				return this[ index ];
			}

			return null;
		}

		/// <summary>
		/// Gets the first element in the list.
		/// </summary>
		/// <returns></returns>
		public SequenceObject GetFirst()
		{
			if( this.Count == 0 )
			{
				this.LastFoundIndex = -1;
				return null;
			}

			this.LastFoundIndex = 0;
			return this.Sequence[ this.LastFoundIndex ];
		}

		/// <summary>
		/// Gets the last element in the list.
		/// </summary>
		/// <returns></returns>
		public SequenceObject GetLast()
		{
			if( this.Count > 0 )
			{
				return this.Sequence[ this.Count - 1 ];
			}

			return null;
		}


		/// <summary>
		/// Internal function that keeps track of the distinct activity types performed during the simulation
		/// </summary>
		/// <param name="actType"></param>
		/// <param name="actName"></param>
		internal static void AddUnqueActivityTypePerformed( ActivityTypeEnum actType, int typeID, string actName )
		{
			int i = 0;
			for( ; i < UniqueActivityTypesPerformed.Count; i++ )
			{
				if( UniqueActivityTypesPerformed[ i ].ActivityType == actType
					&& UniqueActivityTypesPerformed[ i ].ActivityTypeID == typeID )
				{
					break;
				}
			}
			
			//if we didn't find it, add it...
			if( i >= UniqueActivityTypesPerformed.Count )
			{
				UniqueActivityTypesPerformed.Add( new ActivityTypeInfo( actType, typeID, actName ) );
			}
		}

		/// <summary>
		/// Allows the return of the sequence in the form of a normal list.
		/// </summary>
		public SequenceObject this [ int index ]
		{
			get	{	return this.Sequence[ index ];	}
		}
		
		/// <summary>
		/// Allows the return of the count of the sequence
		/// </summary>
		public int Count
		{
			get
			{
				return this.Sequence.Count;
			}
		}
		
        // NOTE: When calling any IDataSerializable functions, make sure that you delete
        // the output save file because it will be appended to and become useless
		#region IDataSerializableAndRecreatable Members
		public void SerializeOwnedData( Framework.Serialization.SerializationWriter writer, object context )
		{
			this.Serialize( writer, context );
		}

		public void DeserializeOwnedData( Framework.Serialization.SerializationReader reader, object context )
		{
			this.Deserialize( reader, context );
		}

        private void Serialize( SerializationWriter writer, object context )
		{
            writer.WriteOptimized( (short)1 );//Version 1

            writer.WriteOptimized( this.Sequence == null ? 0 : this.Sequence.Count );
            writer.Write( this.m_Utilization );

			if( this.Sequence != null )
			{
				for( int i = 0; i < this.Sequence.Count; i++ )
				{
					this.Sequence[i].SerializeOwnedData( writer, context );
				}
			}
		}
		
		private void Deserialize( SerializationReader reader, object context )
		{
            short version = reader.ReadOptimizedInt16();
            int count = reader.ReadOptimizedInt32();
            this.m_Utilization = reader.ReadDouble();

			if( count > 0 )
			{
				SequenceObject so = null;
				for( int i = 0; i < count; i++ )
				{
					so = new SequenceObject();
					so.DeserializeOwnedData( reader, context );
					this.Add( so );
				}
			}
		}
		#endregion
	}
	//End of SequenceStatistic Class
}	//end of Syvolia.Baseclasses namespace
#endregion	//SyvoLia.Baseclasses
