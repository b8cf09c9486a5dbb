using System.Xml.Serialization;

namespace PelviNor
{
    public interface IimportStep
    {
        void Initialize(ImportData importData);
        void LoadData();
        /// <returns>if not 0, the step where the error occured, starts at 1</returns>
        int VerifyData(out string error);
        void SaveData();
    }
}
