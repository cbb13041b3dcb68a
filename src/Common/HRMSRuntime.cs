/*
 * Holds process-wide database settings and formats strings by key. DbSetting creates a
 * WebDbSetting on first read unless one was assigned, and assigning null makes the next read
 * create a fresh one. GetResourceString returns the key unchanged, so the key itself is the format
 * text.
 */
using System.Resources;
using System.Reflection;

namespace Kingdee.ERP.BI.Common
{
    public class HRMSRuntime
    {
        private ResourceManager _resourceManager;

        static Kingdee.ERP.BI.Data.IDbSetting s_dbSetting = null;
        public static Kingdee.ERP.BI.Data.IDbSetting DbSetting
        {
            get
            {
                if (s_dbSetting == null)
                {
                    s_dbSetting = new Kingdee.ERP.BI.Data.WebDbSetting();
                }
                return s_dbSetting;
            }
            set { s_dbSetting = value; }
        }

        public HRMSRuntime()
        {
        }

        public static string FormatResourceString(string key)
        {
            return GetResourceString(key);
        }

        /// <summary>
        /// Example: key "Missing {0}" with arg0 "Name" gives "Missing Name"; a null key returns
        /// null instead of reaching string.Format.
        /// </summary>
        public static string FormatResourceString(string key, string arg0)
        {
            string str = GetResourceString(key);
            if (str == null)
            {
                return null;
            }
            return string.Format(str, arg0);
        }

        private static string GetResourceString(string key)
        {
            return key;
        }

        /// <summary>
        /// A double-checked lock creates one ResourceManager per instance over this assembly; a
        /// null culture makes GetString use the current UI culture.
        /// </summary>
        private string GetResourceStringFromResourceManager(string key)
        {
            if (_resourceManager == null)
            {
                lock (this)
                {
                    if (_resourceManager == null)
                    {
                        _resourceManager = new ResourceManager("Sniffer.Data", typeof(HRMSRuntime).Module.Assembly);
                    }
                }
            }
            return _resourceManager.GetString(key, null);
        }
    }
}
