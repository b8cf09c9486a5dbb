/*
 * Holds the start state a simulation begins from: per-segment, per-vehicle, per-location and
 * simulation-wide attribute values, each stored as ValueChanged records keyed by the integer value
 * of an attribute enum. The Add methods insert or overwrite one record per attribute and entity,
 * and the Remove methods delete records by attribute across entities. The vehicle, location and
 * segment methods set Dirty whenever they add, overwrite or remove a record. Section data lives in
 * a list of ChangeGroup objects and crosses the data contract only through SectionStateListForWCF,
 * which flattens the groups into DictionaryEntryType entries and regroups them on the receiving
 * side.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SyvoLia.Core
{
	[DataContract]
	[Serializable]
	public class StartStateSettings
	{
		[DataMember]
		public string MachineName;
		[DataMember]
		public string ClientName;
		/// <summary>
		/// Set to true by the add, remove and clear methods that change entries; it is not a data
		/// member, so it is not part of the data contract.
		/// </summary>
		public bool Dirty;
		[DataMember]
		public StartStateTypeEnum StartStateType;
		[DataMember]
		public int BlastTimeDurationInSeconds;
		[DataMember]
		public bool PublichResultsAfterSimulation = true;
		[DataMember]
		public Guid Hash = Guid.Empty;
		[DataMember]
		public DateTime SimulationStartTime = DateTime.MinValue;
		[DataMember]
		public DateTime SimulationEndTime = DateTime.MinValue;

		// Sent over WCF through SectionStateListForWCF
		public List<ChangeGroup> StartStatesForSections = new List<ChangeGroup>();
		[DataMember]
		public Dictionary<Guid, List<ValueChanged>> StartStatesForVehicles = new Dictionary<Guid, List<ValueChanged>>();
		[DataMember]
		public Dictionary<Guid, List<ValueChanged>> StartStatesForLocations = new Dictionary<Guid, List<ValueChanged>>();
		[DataMember]
		public DateTime PublishTime = DateTime.MinValue;
		[DataMember]
		public List<ValueChanged> StartStatesForSimulation = new List<ValueChanged>();

		[DataContract]
		public enum LocationAttributeEnum
		{
			[EnumMember]
			Available,
			[EnumMember]
			Unavailable,
			[EnumMember]
			StartDateAndTime,
			[EnumMember]
			RockAtLocation
		}

		[DataContract]
		public enum VehicleAttributeEnum
		{
			[EnumMember]
			Available,
			[EnumMember]
			Unavailable,
			[EnumMember]
			AutomaticStartLocation,
			[EnumMember]
			StartLocation,
			[EnumMember]
			StartWorkLocation,
			[EnumMember]
			StartDateAndTime,
			[EnumMember]
			VehicleState,
			[EnumMember]
			StartsToWorkAt,
			[EnumMember]
			StartsToWorkOn,
			[EnumMember]
			StartPositionID,
			[EnumMember]
			UsePositionFromPreviousSimulation,
			[EnumMember]
			IsActive,
			[EnumMember]
			PlannedMaintenance
		}

		/// <summary>
		/// Attribute codes are stored as plain ints, so Unavailable here is 7 while
		/// LocationAttributeEnum.Unavailable is 1; codes are only compared within one entity kind's
		/// lists.
		/// </summary>
		[DataContract]
		public enum SegmentAttributeEnum
		{
			[EnumMember]
			EnableForWork,
			[EnumMember]
			MetersDone,
			[EnumMember]
			ActivityIndex,
			[EnumMember]
			ActivityProgress,
			[EnumMember]
			ActivityPhase,
			[EnumMember]
			RockPropertyOverrided,
			[EnumMember]
			RockProperty,
			[EnumMember]
			Unavailable,
			[EnumMember]
			StartDateAndTime,
			[EnumMember]
			ManualOverridePriority,
			[EnumMember]
			TimeLeftForActivity,
			[EnumMember]
			AmountAtFace,
			[EnumMember]
			ActivityCycleState,
		}

		[DataContract]
		public enum StartStateTypeEnum
		{
			[EnumMember]
			Real,
			[EnumMember]
			Test
		}

		[DataContract]
		public enum SimulationAttributeEnum
		{
			[EnumMember]
			CurrentSimulationTime,
			[EnumMember]
			CurrentReportPeriod
		}

		/// <summary>
		/// Only the names are set here; the collections and defaults come from the field
		/// initializers.
		/// </summary>
		public StartStateSettings(string machineName, string clientName)
		{
			MachineName = machineName;
			ClientName = clientName;
		}

		/// <summary>
		/// Finds or creates the ChangeGroup for the section, then finds or creates the segment's
		/// list in its ChangeList, so each segment holds at most one record per attribute. An
		/// existing record gets the new Value and a fresh TimeStamp but keeps its original
		/// ChangedBy. Example: adding MetersDone as 10 and then 25 for the same segment leaves one
		/// record with code 1 and Value 25.
		/// </summary>
		public void AddStartStateForSegment(Guid sectionID, Guid segmentID, SegmentAttributeEnum attribute, object newValue, string changedBy)
		{
			ChangeGroup cg = StartStatesForSections.Find(g => g.ID == sectionID);
			if (cg == null)
			{
				cg = new ChangeGroup(sectionID);
				StartStatesForSections.Add(cg);
			}

			List<ValueChanged> valueChangedList = null;
			ValueChanged valueChanged = null;
			int attributeAsInt = (int)attribute;

			if (cg.ChangeList.ContainsKey(segmentID))
			{
				valueChangedList = cg.ChangeList[segmentID];
				valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
				if (valueChanged != null)
				{
					valueChanged.Value = newValue;
					valueChanged.TimeStamp = DateTime.Now;
				}
				else
				{
					valueChangedList.Add(new ValueChanged(attributeAsInt, newValue, changedBy));
				}
			}
			else
			{
				valueChangedList = new List<ValueChanged>();
				valueChanged = new ValueChanged(attributeAsInt, newValue, changedBy);
				valueChangedList.Add(valueChanged);
				cg.ChangeList.Add(segmentID, valueChangedList);
			}
			Dirty = true;
		}

		/// <summary>
		/// Same upsert as AddStartStateForSegment without the section level: the vehicle ID keys
		/// the list directly.
		/// </summary>
		public void AddStartStateForVehicle(Guid vehicleID, VehicleAttributeEnum attribute, object newValue, string changedBy)
		{
			List<ValueChanged> valueChangedList = null;

			// Rebuilds the dictionary if it is null, as it can be after data-contract
			// deserialization, which skips field initializers, when the member was absent or null.
			if (StartStatesForVehicles == null)
			{
				StartStatesForVehicles = new Dictionary<Guid, List<ValueChanged>>();
			}

			if (StartStatesForVehicles.ContainsKey(vehicleID))
			{
				valueChangedList = StartStatesForVehicles[vehicleID];
			}
			else
			{
				valueChangedList = new List<ValueChanged>();
				StartStatesForVehicles.Add(vehicleID, valueChangedList);
			}

			int attributeAsInt = (int)attribute;

			ValueChanged valueChanged = null;
			valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
			if (valueChanged != null)
			{
				valueChanged.Value = newValue;
				valueChanged.TimeStamp = DateTime.Now;
			}
			else
			{
				valueChangedList.Add(new ValueChanged(attributeAsInt, newValue, changedBy));
			}
			Dirty = true;
		}

		/// <summary>
		/// Same upsert as AddStartStateForVehicle, keyed by location ID.
		/// </summary>
		public void AddStartStateForLocation(Guid locID, LocationAttributeEnum attribute, object newValue, string changedBy)
		{
			List<ValueChanged> valueChangedList = null;
			if (StartStatesForLocations.ContainsKey(locID))
			{
				valueChangedList = StartStatesForLocations[locID];
			}
			else
			{
				valueChangedList = new List<ValueChanged>();
				StartStatesForLocations.Add(locID, valueChangedList);
			}

			int attributeAsInt = (int)attribute;

			ValueChanged valueChanged = null;
			valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
			if (valueChanged != null)
			{
				valueChanged.Value = newValue;
				valueChanged.TimeStamp = DateTime.Now;
			}
			else
			{
				valueChangedList.Add(new ValueChanged(attributeAsInt, newValue, changedBy));
			}

			Dirty = true;
		}

		/// <summary>
		/// Upserts a simulation-wide record with ChangedBy null; an overwrite changes only Value,
		/// leaving TimeStamp as created, and Dirty is not set.
		/// </summary>
		public void AddStartStateForSimulation(SimulationAttributeEnum attribute, object newValue)
		{
			if (StartStatesForSimulation == null) StartStatesForSimulation = new List<ValueChanged>();

			ValueChanged valueChanged = StartStatesForSimulation.Find(vc => vc.AttributeChanged == (int)attribute);
			if (valueChanged == null)
			{
				valueChanged = new ValueChanged((int)attribute, newValue,null);
				StartStatesForSimulation.Add(valueChanged);
			}
			else valueChanged.Value = newValue;
		}

		/// <summary>
		/// Removes one attribute record for one vehicle; the vehicle's key stays in the dictionary
		/// even when its list becomes empty, and Dirty is set only if a record was found.
		/// </summary>
		public void RemoveStartStateForVehicle(Guid vehicleID, VehicleAttributeEnum attribute)
		{
			List<ValueChanged> valueChangedList = null;

			if (StartStatesForVehicles != null && StartStatesForVehicles.ContainsKey(vehicleID))
			{
				valueChangedList = StartStatesForVehicles[vehicleID];
				int attributeAsInt = (int)attribute;

				ValueChanged valueChanged = null;
				valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
				if (valueChanged != null)
				{
					valueChangedList.Remove(valueChanged);
					Dirty = true;
				}
			}
		}

		/// <summary>
		/// Removes, from every vehicle, the first record with this attribute whose Value equals
		/// currentValue by object.Equals, so boxed types must match: a stored int 5 matches
		/// currentValue 5 but not 5L. Only the lists change during the loop, not the dictionary, so
		/// the enumeration stays valid; any exception is swallowed.
		/// </summary>
		public void RemoveStartStateForVehicles(VehicleAttributeEnum attribute, object currentValue)
		{
			try
			{
				if (StartStatesForVehicles != null)
				{
					List<ValueChanged> valueChangedList = null;
					int attributeAsInt = (int)attribute;

					ValueChanged valueChanged = null;
					foreach (KeyValuePair<Guid, List<ValueChanged>> kvp in StartStatesForVehicles)
					{
						valueChangedList = kvp.Value;

						valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt && object.Equals(vc.Value, currentValue) == true);
						if (valueChanged != null)
						{
							valueChangedList.Remove(valueChanged);
							Dirty = true;
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Removes this attribute's record from every segment of every section; Find takes only the
		/// first match, which is enough while the Add method keeps one record per attribute.
		/// Exceptions are swallowed.
		/// </summary>
		public void RemoveStartStateForSegments(SegmentAttributeEnum attribute)
		{
			ChangeGroup changegroup = null;

			int attributeAsInt = (int)attribute;
			List<ValueChanged> valueChangedList = null;
			ValueChanged valueChanged = null;
			try
			{
				for (int k = 0; k < StartStatesForSections.Count; k++)
				{
					changegroup = StartStatesForSections[k];
					foreach (KeyValuePair<Guid, List<ValueChanged>> kvp in changegroup.ChangeList)
					{
						valueChangedList = kvp.Value;

						valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
						if (valueChanged != null)
						{
							kvp.Value.Remove(valueChanged);
							Dirty = true;
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Location counterpart of RemoveStartStateForSegments, removing the attribute from every
		/// location's list.
		/// </summary>
		public void RemoveStartStateForLocations(LocationAttributeEnum attribute)
		{
			try
			{
				if (StartStatesForLocations != null)
				{
					List<ValueChanged> valueChangedList = null;
					int attributeAsInt = (int)attribute;

					ValueChanged valueChanged = null;
					foreach (KeyValuePair<Guid, List<ValueChanged>> kvp in StartStatesForLocations)
					{
						valueChangedList = kvp.Value;

						valueChanged = valueChangedList.Find(vc => vc.AttributeChanged == attributeAsInt);
						if (valueChanged != null)
						{
							valueChangedList.Remove(valueChanged);
							Dirty = true;
						}
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Assigns new empty collections rather than clearing the existing ones, so a reference
		/// taken earlier to an old collection keeps its contents.
		/// </summary>
		public void ClarAllStartStates()
		{
			StartStatesForLocations = new Dictionary<Guid, List<ValueChanged>>();
			StartStatesForSections = new List<ChangeGroup>();
			StartStatesForVehicles = new Dictionary<Guid, List<ValueChanged>>();
			StartStatesForSimulation = new List<ValueChanged>();

			Dirty = true;
		}

		/// <summary> Property. Data used in WCF </summary>
		[DataMember]
		public List<DictionaryEntryType> SectionStateListForWCF
		{
			get
			{
				// Returns null, not an empty list, when there are no section groups; groups with
				// an empty ChangeList add no entries, and each entry shares its ValueList with the
				// group. Example: section A with segments 1 and 2 plus an empty section B yields
				// two entries, both with SectionID A.
				List<DictionaryEntryType> sectionStateList = null;
				if (StartStatesForSections != null && StartStatesForSections.Count > 0)
				{
					sectionStateList = new List<DictionaryEntryType>();
					DictionaryEntryType entryType = null;
					for (int i = 0; i < StartStatesForSections.Count; i++)
					{
						if (StartStatesForSections[i].ChangeList.Count > 0)
						{
							foreach (KeyValuePair<Guid, List<ValueChanged>> kvp in StartStatesForSections[i].ChangeList)
							{
								entryType = new DictionaryEntryType(StartStatesForSections[i].ID, kvp.Key, kvp.Value);
								sectionStateList.Add(entryType);
							}
						}
					}
				}
				return sectionStateList;
			}
			set
			{
				// Always starts from a new empty list, so null or empty input leaves no section
				// groups. Entries are regrouped by SectionID; two entries with the same SectionID
				// and Key make Dictionary.Add throw ArgumentException.
				StartStatesForSections = new List<ChangeGroup>();
				if (value != null && value.Count > 0)
				{
					ChangeGroup cg = null;
					for (int i = 0; i < value.Count; i++)
					{
						cg = StartStatesForSections.Find(c => c.ID == value[i].SectionID);
						if (cg == null)
						{
							cg = new ChangeGroup(value[i].SectionID);
							StartStatesForSections.Add(cg);
						}
						cg.ChangeList.Add(value[i].Key, value[i].ValueList);
					}
				}
			}
		}
	}
}
