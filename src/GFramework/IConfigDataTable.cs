namespace GFramework
{
    /// <summary>
    /// A config table loaded from one or more Resources text files between BeginLoadAppend and
    /// EndLoadAppend.
    /// </summary>
    public interface IConfigDataTable
    {
        void BeginLoadAppend();
        void LoadFromAssetPath(string path);
        void EndLoadAppend();
        string GetName();
    }
}
