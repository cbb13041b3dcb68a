/*
 * Contract for database settings: connection string, machine name, server type and culture name.
 */
namespace Kingdee.ERP.BI.Data
{
    public interface IDbSetting
    {
        string ConnectionString { get; }
        string MachineName { get; }
        Kingdee.ERP.BI.Common.DbServerType DbServerType { get; }
        string Language { get; }
    }
}
