using VALNEVIK.Huxley.UI.Model;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Values kept for the session of one company file, each under a <see cref="StoreKeys"/> key.
    /// </summary>
    public interface ICompanyFileStore
    {
        int? GetInt(StoreKeys key);

        void SetInt(StoreKeys key, int value);

        void ClearKey(StoreKeys key);

        object GetObject(StoreKeys key);

        void SetObject(StoreKeys key, object value);

        void SetBoolean(StoreKeys key, bool value);

        TObject Get<TObject>(StoreKeys key);
    }
}
