namespace Evvezo.MagicPad
{
    /// <summary>
    /// A config table that ConfigManager fills from one or more sources.
    /// </summary>
    public interface IConfigDataTable
    {
        void BeginLoadAppend();
        void LoadFromAssetPath(string path);
        void LoadFromString(string data);
        void EndLoadAppend();
        string GetName();
    }
}
