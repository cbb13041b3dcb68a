/*
 * Checks that HRMSRuntime's DbSetting is a WebDbSetting, whose connection string comes from the
 * thread's named ConnectionString slot when that slot is set and from the session otherwise. The
 * test builds a request context with an in-process session by hand and makes it the current HTTP
 * context. In finally it clears both the context and the slot, so later tests on the thread see
 * neither.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Kingdee.ERP.BI.Common;
using Kingdee.ERP.BI.Data;
using Xunit;

namespace ERP.BI.Tests.Data
{
    public class WebDbSettingTests
    {
        [Fact]
        public void ConnectionComesFromTheThreadSlotElseTheSession()
        {
            HttpContext context = new HttpContext(new HttpRequest("page.aspx", "http://localhost:8080/app/page.aspx", ""), new HttpResponse(new StringWriter()));
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("session", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            context.Session["ConnectionString"] = "from session";
            LocalDataStoreSlot slot = Thread.GetNamedDataSlot("ConnectionString");
            // The setting is taken before the context is made current, yet later reads see it, so
            // its properties are looked up on each access.
            IDbSetting setting = HRMSRuntime.DbSetting;
            HttpContext.Current = context;
            try
            {
                Assert.IsType<WebDbSetting>(setting);
                Thread.SetData(slot, "from thread");
                Assert.Equal("from thread", setting.ConnectionString);
                // Emptying the slot makes the value fall back to the session.
                Thread.SetData(slot, null);
                Assert.Equal("from session", setting.ConnectionString);
                // MachineName keeps the request URL's scheme, host and port and drops the path.
                Assert.Equal("http://localhost:8080", setting.MachineName);
                Assert.Equal(DbServerType.SqlServer, setting.DbServerType);
                Assert.Equal("zh-CHS", setting.Language);
            }
            finally
            {
                HttpContext.Current = null;
                Thread.SetData(slot, null);
            }
        }
    }
}
