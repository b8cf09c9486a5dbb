using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using Framework.Serialization;
using PelviNor;

namespace SyvoLia.Baseclasses
{
	/// <summary>
	/// A section of a layout with the data the simulation needs: face profile, rock
	/// properties, activity cycle, mine area, start date, metres done at start, attributes and
	/// the links to the sections it depends on. Its segments are sections of this kind too.
	/// </summary>
	[Serializable]
	public class SectionData : DevelopmentSection, ISerializable, IDisposable
	{
		private static readonly int UseStartdateFlag = BitVector32.CreateMask();
		private static readonly int ActivityCycleExistFlag = BitVector32.CreateMask( UseStartdateFlag );

		private Guid faceProfileGuid = Guid.Empty;
		private Guid rockPropertyGuid = Guid.Empty;
		private ActivityCycle activityCycle = null;
		private int area = 0;
		private string originalName = string.Empty;
		private string externalId = string.Empty;
		private DateTime startDate = DateTime.MinValue;
		private bool useStartdate = false;
		private double metersDoneAtStart = 0;
		private double productionDistanceDiff = 0;
		private Dictionary<Guid, string> attributes = new Dictionary<Guid, string>();
		private DependentObjectList dependentMasters = new DependentObjectList();

		/// <summary>
		/// The statistics of the section collected during a simulation, per period. They are
		/// not part of the layout: they are saved and loaded period by period through
		/// <see cref="SavePeriodicData"/> and <see cref="LoadPeriodicData"/>.
		/// </summary>
		[NonSerialized]
		private TimeStatistics statistics = new TimeStatistics();

		#region Constructors and Serialization

		/// <summary>
		/// Initializes a new instance of the <see cref="SectionData"/> class: an empty
		/// development section, directed and available.
		/// </summary>
		public SectionData()
			: base( string.Empty )
		{
			this.SetGraph( new GraphList() );
		}

		protected SectionData( SerializationInfo info, StreamingContext context )
			: base( info, context )
		{
			int version = info.GetInt32( "secdataVersion" );
			switch ( version )
			{
				case 1 :

					byte[] data = (byte[])info.GetValue( "secdatadata", typeof( byte[] ) );
					SerializationReader reader = new SerializationReader( data );
					this.Deserialize( reader, null );
					reader.Close();
					break;

				default :
					throw new Exception( "Not supported version for section data class!" );
			}
			this.statistics = new TimeStatistics();
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );

			info.AddValue( "secdataVersion", 1 );

			SerializationWriter writer = new SerializationWriter();
			this.Serialize( writer, null );

			info.AddValue( "secdatadata", writer.ToArray() );
			writer.Close();
		}

		#region Binary Serialization

		public override void SerializeOwnedData( SerializationWriter writer, object context )
		{
			base.SerializeOwnedData( writer, context );

			this.Serialize( writer, context );
		}

		public override void DeserializeOwnedData( SerializationReader reader, object context )
		{
			base.DeserializeOwnedData( reader, context );

			this.Deserialize( reader, context );
			this.statistics = new TimeStatistics();
		}

		private void Serialize( SerializationWriter writer, object context )
		{
			// *** Change the following number to corresspond with the correct version ***
			// Version + Change
			// 1 - Initial version
			writer.WriteOptimized( (short)1 );

			BitVector32 bits = new BitVector32();
			bits[ UseStartdateFlag ] = this.useStartdate;
			bits[ ActivityCycleExistFlag ] = ( this.activityCycle != null );
			writer.Write( bits );

			writer.Write( this.faceProfileGuid );
			writer.Write( this.rockPropertyGuid );
			writer.WriteOptimized( (int)this.area );
			writer.Write( this.originalName ?? string.Empty );
			writer.Write( this.externalId ?? string.Empty );
			writer.WriteObject( this.startDate );
			writer.Write( this.metersDoneAtStart );
			writer.Write( this.productionDistanceDiff );

			if ( this.activityCycle != null )
				writer.WriteObject( this.activityCycle );

			writer.WriteOptimized( (int)this.attributes.Count );
			foreach ( KeyValuePair<Guid, string> attribute in this.attributes )
			{
				writer.Write( attribute.Key );
				writer.Write( attribute.Value ?? string.Empty );
			}

			writer.WriteObject( this.dependentMasters );
		}

		private void Deserialize( SerializationReader reader, object context )
		{
			short version = reader.ReadOptimizedInt16();
			switch ( version )
			{
				case 1 :

					BitVector32 bits = reader.ReadBitVector32();
					this.useStartdate = bits[ UseStartdateFlag ];

					this.faceProfileGuid = reader.ReadGuid();
					this.rockPropertyGuid = reader.ReadGuid();
					this.area = reader.ReadOptimizedInt32();
					this.originalName = reader.ReadString();
					this.externalId = reader.ReadString();
					this.startDate = (DateTime)reader.ReadObject();
					this.metersDoneAtStart = reader.ReadDouble();
					this.productionDistanceDiff = reader.ReadDouble();

					this.activityCycle = bits[ ActivityCycleExistFlag ] ? (ActivityCycle)reader.ReadObject() : null;

					int count = reader.ReadOptimizedInt32();
					this.attributes = new Dictionary<Guid, string>( count );
					for ( int i = 0 ; i < count ; i++ )
					{
						Guid key = reader.ReadGuid();
						this.attributes[ key ] = reader.ReadString();
					}

					this.dependentMasters = (DependentObjectList)reader.ReadObject() ?? new DependentObjectList();
					return;

				default :
					throw new Exception( "Not supported version for section data!" );
			}
		}

		#endregion Binary Serialization

		#endregion Constructors and Serialization

		#region Access functions

		/// <summary>
		/// Returns the segments of the section as section data; the section itself when it is
		/// not segmented.
		/// </summary>
		/// <returns>The segments.</returns>
		public List<SectionData> GetSegmentList()
		{
			SegmentList segments = this.GetSegments();
			List<SectionData> result = new List<SectionData>( segments.Count );
			for ( int i = 0 ; i < segments.Count ; i++ )
			{
				SectionData segment = segments[ i ] as SectionData;
				if ( segment != null )
					result.Add( segment );
			}
			return result;
		}

		/// <summary>
		/// Returns the vertex at the other end of the section.
		/// </summary>
		/// <param name="vertex">One end of the section.</param>
		/// <returns>The other end; null when <paramref name="vertex"/> is not an end of the section.</returns>
		public Vertex GetOppositeVertex( Vertex vertex )
		{
			if ( vertex == null )
				return null;

			Vertex first = this.GetFirstVertex();
			Vertex last = this.GetLastVertex();
			if ( vertex == first )
				return last;
			if ( vertex == last )
				return first;

			// graph not aligned: look at the vertices with a single edge of this section
			ArrayList boundary = this.GetBoundary();
			if ( boundary.Count == 2 )
			{
				if ( boundary[ 0 ] == vertex )
					return (Vertex)boundary[ 1 ];
				if ( boundary[ 1 ] == vertex )
					return (Vertex)boundary[ 0 ];
			}
			return null;
		}

		/// <summary>
		/// Saves the statistics of the section for one period.
		/// </summary>
		/// <param name="period">The period.</param>
		/// <param name="periodStartSecs">The start of the period, in seconds from the start of the simulation.</param>
		/// <param name="periodEndSecs">The end of the period, in seconds from the start of the simulation.</param>
		/// <returns>The data of the period; null when the section has none for it.</returns>
		public byte[] SavePeriodicData( int period, double periodStartSecs, double periodEndSecs )
		{
			if ( this.statistics == null )
				return null;
			return this.statistics.SavePeriodicData( period );
		}

		/// <summary>
		/// Restores the statistics of one period saved by <see cref="SavePeriodicData"/>.
		/// </summary>
		/// <param name="period">The period.</param>
		/// <param name="data">The data of the period.</param>
		public void LoadPeriodicData( int period, byte[] data )
		{
			if ( data == null || data.Length == 0 )
				return;
			if ( this.statistics == null )
				this.statistics = new TimeStatistics();
			this.statistics.LoadPeriodicData( data );
		}

		#endregion Access functions

		#region Modification functions

		/// <summary>
		/// Sets the value of an attribute of the section.
		/// </summary>
		/// <param name="attributeGuid">The GUID of the attribute definition.</param>
		/// <param name="value">The value.</param>
		public void SetAttributeValue( Guid attributeGuid, string value )
		{
			this.attributes[ attributeGuid ] = value;
		}

		/// <summary>
		/// Makes this section depend on another section: the link is kept in
		/// <see cref="DependentMasters"/>.
		/// </summary>
		/// <param name="layout">The layout the sections belong to; may be null while importing.</param>
		/// <param name="master">The section this section depends on.</param>
		/// <param name="linkAction">What the link does.</param>
		/// <param name="triggerOn">The event of the master that fires the link.</param>
		/// <param name="timeFromEvent">The time from the event, in seconds.</param>
		/// <param name="modify">How existing links are treated.</param>
		/// <returns>The link; null when <paramref name="master"/> is null or this section.</returns>
		public DependentObject AddDependentMaster( LayoutData layout, SectionData master, LinkActionTypeEnum linkAction,
			TriggerOnEnum triggerOn, int timeFromEvent, ModifyDependentEnum modify )
		{
			if ( master == null || master == this )
				return null;

			for ( int i = 0 ; i < this.dependentMasters.Count ; i++ )
			{
				if ( this.dependentMasters[ i ].DependentID == master.ID )
					this.dependentMasters.RemoveAt( i-- );
			}

			DependentObject link = new DependentObject();
			link.DependentID = master.ID;
			link.ObjectTypeIsSection = true;
			link.LinkAction = linkAction;
			link.TriggerOn = triggerOn;
			link.TimeFromEvent = timeFromEvent;
			this.dependentMasters.Add( link );
			return link;
		}

		#endregion Modification functions

		#region Properties

		/// <summary>
		/// Gets or sets whether the section is developed (mined) in the simulation.
		/// </summary>
		public bool DevelopmentSection
		{
			get { return this.IsDevelopment(); }
			set { this.SetDevelopment( value ); }
		}

		/// <summary>
		/// Gets or sets the GUID of the face profile of the section.
		/// </summary>
		public Guid FaceProfileGuid
		{
			get { return this.faceProfileGuid; }
			set
			{
				if ( value != this.faceProfileGuid )
				{
					this.faceProfileGuid = value;
					this.ClearDrawingCache();
				}
			}
		}

		/// <summary>
		/// Gets or sets the GUID of the rock properties of the section; Guid.Empty for none.
		/// </summary>
		public Guid RockPropertyGUID
		{
			get { return this.rockPropertyGuid; }
			set { this.rockPropertyGuid = value; }
		}

		/// <summary>
		/// Gets or sets the activity cycle run at the section; null for none.
		/// </summary>
		public ActivityCycle ActivityCycle
		{
			get { return this.activityCycle; }
			set { this.activityCycle = value; }
		}

		/// <summary>
		/// Gets or sets the mine area the section belongs to.
		/// </summary>
		public int Area
		{
			get { return this.area; }
			set { this.area = value; }
		}

		/// <summary>
		/// Gets or sets the name the section (or segment) had when it was created; results are
		/// matched to segments by it.
		/// </summary>
		public string OriginalName
		{
			get { return this.originalName; }
			set { this.originalName = value; }
		}

		/// <summary>
		/// Gets or sets the ID the section has in the file it was imported from.
		/// </summary>
		public string ExternalId
		{
			get { return this.externalId; }
			set { this.externalId = value; }
		}

		/// <summary>
		/// Gets or sets the date from which the section may be developed; used when
		/// <see cref="UseStartdate"/> is set.
		/// </summary>
		public DateTime StartDate
		{
			get { return this.startDate; }
			set { this.startDate = value; }
		}

		/// <summary>
		/// Gets or sets whether the development of the section waits for <see cref="StartDate"/>.
		/// </summary>
		public bool UseStartdate
		{
			get { return this.useStartdate; }
			set { this.useStartdate = value; }
		}

		/// <summary>
		/// Gets or sets the metres of the section already developed when the simulation starts.
		/// </summary>
		public double MetersDoneAtStart
		{
			get { return this.metersDoneAtStart; }
			set { this.metersDoneAtStart = value; }
		}

		/// <summary>
		/// Gets or sets the difference between the production distance and the length of the
		/// section: the section is fully developed when Length + ProductionDistanceDiff metres
		/// are done.
		/// </summary>
		public double ProductionDistanceDiff
		{
			get { return this.productionDistanceDiff; }
			set { this.productionDistanceDiff = value; }
		}

		/// <summary>
		/// Gets or sets the attribute values of the section, keyed by the GUID of the attribute
		/// definition. Setting copies the given values.
		/// </summary>
		public Dictionary<Guid, string> Attributes
		{
			get { return this.attributes; }
			set { this.attributes = ( value == null ) ? new Dictionary<Guid, string>() : new Dictionary<Guid, string>( value ); }
		}

		/// <summary>
		/// Gets the links to the sections this section depends on.
		/// </summary>
		public DependentObjectList DependentMasters
		{
			get { return this.dependentMasters; }
		}

		#endregion Properties
	}
}
