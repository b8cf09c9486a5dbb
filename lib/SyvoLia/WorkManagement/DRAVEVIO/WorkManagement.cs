/*
 * Provides a work manager with a fixed plugin ID that offers one work method; Init and
 * WorkAvailableAtLocation only write a console line.
 */
using System;
using System.Collections.Generic;

using SyvoLia.Baseclasses;

namespace SyvoLia.WorkManagement.DRAVEVIO
{
    public class WorkManagement : IWorkManager
    {
        Guid pluginID = new Guid("46EE8E03-CA54-4a75-9859-CADDC73FB8B8");

        public WorkManagement()
        {
        }

        #region IWorkManager Members

        public void Init(SyvoLia.Baseclasses.ModelDataHolder modelData)
        {
          System.Console.WriteLine("Initialized");
        }

        public void WorkAvailableAtLocation(int locID, int activityIndex)
        {
          System.Console.WriteLine("Added location");
        }

        public Guid PluginID
        {
            get { return pluginID; }
        }

        public List<WorkMethod> WorkMethods
        {
            // A new one-item list is built on every read, so changes made to it do not affect
            // later reads.
            get { return new List<WorkMethod>(1){new WorkMethod(1, "DRAVEVIO work engine")}; }
        }

        #endregion
    }
}
