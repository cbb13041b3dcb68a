/*
 * Supplies database settings for web requests through IDbSetting. The connection string comes from
 * the current thread or else from the ASP.NET session, and the machine name is the request's base
 * URL. Server type and language are fixed to SQL Server and zh-CHS.
 */
#region Using Directives
using System;
using System.Web;

using System.Threading;
using Kingdee.ERP.BI.Common;
#endregion

namespace Kingdee.ERP.BI.Data
{
    public class DefaultDbSetting
    {
    }

    public class WebDbSetting : IDbSetting
    {
        #region IDbSetting Members

        string IDbSetting.ConnectionString
        {
            get
            {
                // A connection string stored in the thread's named slot takes priority; when the
                // slot or its value is null, the one kept in the session under the same key is
                // returned.
                LocalDataStoreSlot servicesInfoStore = Thread.GetNamedDataSlot("ConnectionString");

                if (servicesInfoStore != null)
                {
                    string connstring = (string)Thread.GetData(servicesInfoStore);

                    if (connstring != null)
                        return connstring;
                    else
                        return (string)System.Web.HttpContext.Current.Session["ConnectionString"];
                }
                else
                    return (string)System.Web.HttpContext.Current.Session["ConnectionString"];
            }
        }

        string IDbSetting.MachineName
        {
            get
            {
                string Scheme = HttpContext.Current.Request.Url.Scheme;
                string Host = HttpContext.Current.Request.Url.Host;
                string Port = HttpContext.Current.Request.Url.Port.ToString();
                string PathRoot = HttpContext.Current.Request.ApplicationPath;
                return Scheme + "://" + Host + ":" + Port + PathRoot;
            }
        }

        public DbServerType DbServerType
        {
            get { return DbServerType.SqlServer; }
        }

        public string Language
        {
            get {
                return "zh-CHS";
             }
        }
        #endregion
    }

}
