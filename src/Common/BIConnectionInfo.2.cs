using System.EnterpriseServices;

namespace Kingdee.ERP.BI.Common
{
    /// <summary>
    /// Carries no state; it exists only as the argument type of
    /// RunInTransactionWithConnInfoDelegate.
    /// </summary>
    public class BIConnectionInfo
    {
        #region ctor

        public BIConnectionInfo()
        { }

        #endregion
    }
}
