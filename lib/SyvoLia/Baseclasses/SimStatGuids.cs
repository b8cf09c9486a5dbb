namespace SyvoLia.Baseclasses
{
    public static class SimStatGuids
    {
        // outputs...
        public const string GuidOutputVehicleList = "559316ce-59e9-414a-928f-54b89f21a0d6";

        // bolter, maskiner som används för att bulta med
        public const string GuidBolter = "c210be6b-d780-4f3e-b354-6beab53ee141";

        // kabelbultrigg, maskin som används för att kabeldra
        public const string GuidCableBolter = "1656a13b-0837-4818-b9a3-41dd815a2e73";

        // concrete, maskiner som används för att spreja med (ej shotcrete)
        public const string GuidConcrete = "a4e53ab3-b063-4669-a0a4-e5ce494717f8";

        // drill, maskiner som används för att borra med
        public const string GuidDrillrig = "acdd0120-5143-479d-8467-28d357fa61b0";

        // loader, maskiner som används för lastning (kvadradisk lastning i t simulatorn)
        public const string GuidLoader = "95879611-5352-46d1-bc3a-dc66774d522f";

        // loader, maskiner som används för "blastning" i T
        public const string GuidLoader4Blast = "39916bbe-c54a-4908-9e89-5a9822500ed3";

        // long hole, bergborrar som används för långa hål
        public const string GuidLongHole = "023854d9-62e3-4621-827b-1f5dacdff2d8";

        // other maskiners ur vanliga typerna
        public const string GuidOther = "268e811d-a277-498c-8a3b-5586ef442daa";

        // scaler, maskiner som används för att skrapa med
        public const string GuidScaler = "1ee2588e-fc91-4fb3-ad51-123c2f36bb8c";

        // shotcrete, maskiner som används för att spreja med
        public const string GuidShotCrete = "52182088-c7e5-4855-8e42-10129f963901";

        // truck, maskiner som används för godshantering
        public const string GuidTruck = "a91c09a5-9ab0-4643-8325-897a0ce9a854";

        // train, maskiner som används för godshantering men som går på skena
        public const string GuidTrain = "fae5a1b5-6fe4-4e57-8b72-bdb77afd9048";

        // water vehicle, maskiner som används för vätning, placeras manuellt på ramp
        public const string GuidWaterVehicle = "23cbc9c2-c9e2-4963-84fd-acb49aa36471";

        // multifunctional...
        public const string GuidMultiFunctional = "3d010eeb-5a39-459d-9e92-7c346c018bf7";


        public const string GuidContinuousMiner = "{21647b11-ea85-469a-b5b3-eee3a74c01af}";


        private static string[] TypeGuids = new string[]{
                                                            GuidBolter,
                                                            GuidCableBolter,
                                                            GuidConcrete,
                                                            GuidDrillrig,
                                                            GuidLoader,
                                                            GuidLoader4Blast,
                                                            GuidLongHole,
                                                            GuidOther,
                                                            GuidScaler,
                                                            GuidShotCrete,
                                                            GuidTruck,
                                                            GuidTrain,
                                                            GuidWaterVehicle,
                                                            GuidMultiFunctional,
                                                            GuidVehicleTypes,
                                                            GuidWorkMode,
                                                            GuidOutputTotalCost,
                                                            GuidOutputTotalMeters,
                                                            GuidOutputSimulationLength,
                                                            GuidOutputCostPerMeter
                                                        };


        // TOP Level
        public const string GuidVehicleTypes = "fe4711eb-602c-4f44-abd2-de004bea2a49";

        // Vad för jobb skall utföras?
        public const string GuidWorkMode = "22376af7-a0cb-482d-a66d-49df1ca55193";

        public const string GuidOutputTotalCost = "3e374d60-aac5-4eff-bf48-96132a49c583";

        public const string GuidOutputTotalMeters = "849cc733-ba1e-4cb9-a346-39c315463520";

        public const string GuidOutputSimulationLength = "dda6acb1-136e-4fe6-827a-bbfc19b5b91d";

        public const string GuidOutputCostPerMeter = "f57e65a0-81cc-4894-96f4-536dbdbab048";

        public const string GuidOutputPeriodicRecievedOre = "7d0717c1-2262-4ca1-b9d2-2f5f920d2f69";

        public const string GuidOutputPeriodicRecievedWaste = "bc87cb38-0059-4b97-999b-87bcfd4a9909";
        
        public const string GuidOutputTotalCostPerHauledOreTon = "5c84ad47-9a00-413e-9c8f-c2cf6e1d3373";
        
        public const string GuidOutputTotalEngineHours = "3cea6da1-7e77-42bd-b98a-2d19014e410b";

        public const string GuidOutputVehicleUtilization = "58d7fe0b-ae22-4ee8-b7Df-1447b47e581d";
    }
}
