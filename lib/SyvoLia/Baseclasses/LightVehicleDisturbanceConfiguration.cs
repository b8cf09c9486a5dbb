using System;
using System.Collections.Generic;

namespace SyvoLia.Baseclasses
{
    /// <summary>
    /// Contains a configuration of disturbances due to light vehicles driven past the fresh air intake point. Can contain
    /// several rows of configurations. This represents ONE configuration
    /// </summary>
    [Serializable]
    public class LightVehicleDisturbanceConfiguration : List<LightVehicleDisturbanceInfo>
    {
        /// <summary>
        /// Create the configuration
        /// </summary>
        public LightVehicleDisturbanceConfiguration()
            : base()
        {
            GUID = Guid.Empty;
        }
        /// <summary>
        /// Create the configuration
        /// </summary>
        /// <param name="guid">GUID of this</param>
        /// <param name="name">Name is the text displayed</param>
        public LightVehicleDisturbanceConfiguration(Guid guid, string name)
            : base()
        {
            if (guid.Equals(Guid.Empty))
                GUID = Guid.NewGuid();
            else
                GUID = guid;

            Name = name;
        }
        /// <summary>
        /// Name of configuration to display
        /// </summary>
        public string Name;
        /// <summary>
        /// GUID of this configuration
        /// </summary>
        public Guid GUID { get; private set; }
        /// <summary>
        /// Guid that denotes the default values
        /// </summary>
        public static Guid DefaultValueGuid = new Guid("2517C2F1-E819-4909-94A1-388B497E90FF");
        /// <summary>
        /// Verify that all configurations are valid
        /// </summary>
        /// <param name="error">Error message</param>
        /// <returns>True if ok</returns>
        public bool Verify(out string error)
        {
            error = "";
            string tempError = "";
            for (int i = 0; i < Count; i++)
            {
                if (!this[i].Verify(out tempError))
                {
                    error += string.Format("In configuration {0}: At row {1}:{2}\n", Name, i + 1, tempError);
                }
            }
            if (error == "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// Holds the lightvehicle disturbance configuration list. The first entry is always 'Nospecial'
    /// </summary>
    [Serializable]
    public class LightVehicleDisturbanceConfigurationList : List<LightVehicleDisturbanceConfiguration>
    {
        /// <summary>
        /// Find a configuration
        /// </summary>
        /// <param name="guid">Guid of searched configuration</param>
        /// <returns>Configuration, null if not found</returns>
        public LightVehicleDisturbanceConfiguration Find(Guid guid)
        {
            return Find(d => d.GUID.Equals(guid));
        }
    }
}
