/*
 * Plug-in work manager contract: it is identified by PluginID, exposes its WorkMethods, is
 * initialized with model data and is told about work at a location and activity index.
 */
using System;
using System.Collections.Generic;
namespace SyvoLia.WorkManagement {
    public interface IWorkManager { 
        System.Guid PluginID { get; }
        List<WorkMethod> WorkMethods { get; }
        void WorkAvailableAtLocation(int locID, int activityIndex);
        void Init(SyvoLia.Baseclasses.ModelDataHolder modelData);
    }
}
