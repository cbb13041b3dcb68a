/*
 * Looks up localized strings from the .resx resources tied to a given type, either in the default
 * culture or in one chosen by a short name. Each call builds a new ResourceManager for the type.
 * Any exception during lookup yields an empty string, while a key that is simply missing yields
 * null from GetString.
 */
using System;
using System.Resources;
using System.Globalization;

namespace Kingdee.ERP.BI.Common
{
    public  class HRResource
    {
         #region Methods

         /// <summary>
         /// 取得当前资源语言版本的资源
         /// </summary>
         /// <param name="resourcename"></param>
         /// <returns></returns>
         public static string  GetResource(string resourcename,Type typeInfoClass)
         {
             try
             {
                 CultureInfo cInfo = GetCultureInfo();
                 ResourceManager manager = new ResourceManager(typeInfoClass);
                 return manager.GetString(resourcename,cInfo);
             }
             catch (Exception)
             { 
                 return "";
             }
         }
         
         /// <summary>
         /// 判断当前资源语言版本
         /// </summary>
         /// <returns></returns>
         public static System.Globalization.CultureInfo GetCultureInfo()
         {
             try
             {
                // Constructing zh-CHS normally succeeds; only if it throws is the culture named by
                // DbSetting.Language used instead.
                return  new CultureInfo("zh-CHS");
             }
             catch
             {
                 return new CultureInfo(HRMSRuntime.DbSetting.Language);
             }
         }
         

         /// <summary>
         /// 得到指定语言版本的资源信息.
         /// </summary>
         /// <param name="resourcename">Key的名称.</param>
         /// <param name="typeInfoClass">资源.ResX配置文件的类.</param>
         /// <param name="culturename">zh-CHS,zh-CHT,en.</param>
         /// <returns></returns>
        public static string GetResource(string resourcename, Type typeInfoClass,string culturename)
         {
             try
             {
                 CultureInfo cInfo;
                 // Matching is case-insensitive, so "EN" selects en; any unlisted name such as
                 // "fr" falls back to zh-CHS, and a null name throws inside the try and returns an
                 // empty string.
                 switch(culturename.ToLower())
                 {
                     case "zh-chs":
                         cInfo = new CultureInfo("zh-CHS");
                         break;
                     case "zh-cht":
                         cInfo = new CultureInfo("zh-CHT");
                         break;
                     case "en":
                         cInfo = new CultureInfo("en");
                         break;
                     default:
                         cInfo = new CultureInfo("zh-CHS");
                         break;
                 }
                 ResourceManager manager = new ResourceManager(typeInfoClass);
                 return manager.GetString(resourcename, cInfo);
             }
             catch (Exception)
             {
                 return "";
             }
         }
         #endregion
     }
    
}
