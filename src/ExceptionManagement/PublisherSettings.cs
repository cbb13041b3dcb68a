namespace Kingdee.ERP.BI.ExceptionManagement
{
    /// <summary>
    /// Settings of one installed publisher, as held in ExceptionManagementSettings.Publishers.
    /// </summary>
    public class PublisherSettings
    {
    }
}
