/*
 * Contract for getting and setting named attribute values by string key.
 */
namespace Kingdee.ERP.BI.Common.Common
{
    public interface IAttributeAccessor
    {
        object GetAttribute(string key);
        void SetAttribute(string key, object value);
    }
}
