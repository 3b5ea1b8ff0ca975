/*
 * Contract for an object that returns its data for saving, restores itself from a string, and
 * registers itself for saving.
 */
namespace RalraLia
{
    public interface ISaveData
    {
        object GetData();
        void SetData(string data);
        void RegisterSaveData();
    }
}
