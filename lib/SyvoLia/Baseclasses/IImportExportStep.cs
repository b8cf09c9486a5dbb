/*
 * One import or export stage, with members for loading, initializing from a shared
 * ImportExportDataHolder, verifying with an error message, and saving.
 */
namespace SyvoLia.Baseclasses {
    public interface IImportExportStep {
        void LoadData();
        void InitializeData(ImportExportDataHolder info);
        bool Verify(out string error);
        void SaveData();
    }
}
