/*
 * Saves a ModelDataHolder with SaveModelToBinaryData and reads it back with
 * ReadModelFromBinaryData. A loader's name, ID, type, GUID and inactive flag must survive, along
 * with the animation user data, while the 3D view settings entry is dropped. A RockInfo, a
 * StartState and a ResourceInfoData are then cloned through PelviNor.Cloning.BinaryClone to show
 * that the values set on them come back.
 */
using System;
using SyvoLia.Baseclasses;
using Xunit;

namespace SyvoLia.Tests
{
    public class ModelDataHolderTests
    {
        [Fact]
        public void SavedModelReadsBackWithItsVehiclesAndUserDataButWithoutViewSettings()
        {
            ModelDataHolder model = new ModelDataHolder();
            model.Layout = new LayoutData();
            LoaderVehicle loader = new LoaderVehicle("LHD 1", 7);
            // Set to false, away from the constructor's value, so the read-back shows the flag is
            // stored.
            loader.IsActive = false;
            model.Vehicles.Add(loader);
            model.UserData.Add((int)ModelDataHolder.UserDataTypeEnum.UseAnimation, true);
            model.UserData.Add((int)ModelDataHolder.UserDataTypeEnum.ViewSettingsFor3D, "view");

            string error;
            // Both calls report through an error string that is empty on success.
            byte[] data = ModelDataHolder.SaveModelToBinaryData(model, false, out error);
            Assert.Equal("", error);
            ModelDataHolder read = ModelDataHolder.ReadModelFromBinaryData(data, out error);
            Assert.Equal("", error);

            MineVehicle vehicle = Assert.Single(read.Vehicles);
            LoaderVehicle readLoader = Assert.IsType<LoaderVehicle>(vehicle);
            Assert.Equal("LHD 1", readLoader.Name);
            Assert.Equal(7, readLoader.ID);
            Assert.Equal(MineVehicle.VehicleTypeEnum.Loader, readLoader.Type);
            // The GUID is carried over, so the read vehicle is the same one as the saved vehicle
            // rather than a new one.
            Assert.Equal(loader.UniqueGuid, readLoader.UniqueGuid);
            Assert.False(readLoader.IsActive);
            Assert.Equal(true, read.UserData[(int)ModelDataHolder.UserDataTypeEnum.UseAnimation]);
            Assert.False(read.UserData.ContainsKey((int)ModelDataHolder.UserDataTypeEnum.ViewSettingsFor3D));

            // the parts of a model keep what was set on them
            RockInfo rock = new RockInfo(RockTypeEnum.Waste, 90) { RockPropertyID = 4, BackfillRockType = RockTypeEnum.BackFill };
            // EqualsTo compares the rock type, value and the two set properties against the clone.
            Assert.True(rock.EqualsTo((RockInfo)PelviNor.Cloning.BinaryClone(rock)));
            StartState state = new StartState { ActivityStatusData = new byte[] { 1, 2, 3 } };
            Assert.Equal(state.ActivityStatusData, ((StartState)PelviNor.Cloning.BinaryClone(state)).ActivityStatusData);
            ResourceInfoData resource = new ResourceInfoData(Guid.Empty, 0) { ShiftMode = ResourceInfoData.ShiftModeEnum.OwnSchedule };
            Assert.Equal(ResourceInfoData.ShiftModeEnum.OwnSchedule, ((ResourceInfoData)PelviNor.Cloning.BinaryClone(resource)).ShiftMode);
        }
    }
}
