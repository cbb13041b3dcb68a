using System;
using System.Collections;

namespace Kingdee.ERP.BI.Common
{
	/// <summary>
	/// <p>连接的包装对象，用于集中系统服务与内核服务/适配器服务</p>
	/// </summary>
	[Serializable ]
	public class BIConnectionInfo   
	{
		
		/// <summary>
		/// <p>数据库连接字符串</p>
		/// </summary>
		public string ConnectionString;

		/// <summary>
		/// Filled lazily from ConnectionString the first time a value is parsed; a later change to
		/// ConnectionString is not picked up.
		/// </summary>
		string[] _strconnection;

		public string DWServer
		{
			get
			{
				// Quotes are stripped, so Data Source='srv' gives srv.
				return	ParseConnectionInfo("Data Source").Replace("'","");			
			}
		}
		public string DWDataBase
		{
			get
			{
				return ParseConnectionInfo("Initial Catalog");
			}
		}
		/// <summary>
		/// Keys match case-sensitively and must have no surrounding spaces. A segment containing a
		/// second '=' is skipped, so "Password=a=b" never matches. A missing key returns an empty
		/// string.
		/// </summary>
		private string ParseConnectionInfo(string strKey)
		{
			// A null ConnectionString throws NullReferenceException here on the first lookup.
			if (_strconnection==null)
				_strconnection=ConnectionString.Split(';');
			for(int i=0;i<_strconnection.Length;i++)
			{
				string str=_strconnection[i];
				string[] strList=str.Split('=');
				if (strList.Length==2 && strList[0]==strKey)
					return strList[1];
			}
			return "";
		}
		/// <summary>
		/// db连接超时时间
		/// </summary>
		public int ConnectionTimeOut;
		/// <summary>
		/// 由624认证中心得到的值
		/// </summary>
		public string UserID;
		/// <summary>
		/// 由624认证中心得到的值
		/// </summary>
		public string UserName;
		
		private string _language="zh-chs";   // 调用登录功能时，由J912客户端传进，对应语系，保存在Server的Session中，各页面调用Page.getLocaleID()来获取

		/// <summary>
		/// 由624认证中心得到的值
		/// </summary>
		public string Password;
         
		/// <summary>
		/// 626机构ID
		/// </summary>
		public string OrgID;
		/// <summary>	
		///登录人岗位id
		/// </summary>
		public string OrgPositionID;
		/// <summary>
		///登录人所属财务组织ID
		/// </summary>
		public string CurrentFinanceOrg;

		/// <summary>
		/// 登录方客户端IP
		/// </summary>
		public string ClientIP;
	     
		private static Hashtable m_LanguageMap;//语系映射表
		/// <summary>
		/// Maps many culture names onto three resource language codes, for example en-GB to en and
		/// zh-TW to zh_CHT. Hashtable.Add throws on a duplicate key, which would fail the type
		/// initializer.
		/// </summary>
		static BIConnectionInfo() 
		{	
			m_LanguageMap=new Hashtable();
			m_LanguageMap.Add("zh-CHS","zh_CHS");
			m_LanguageMap.Add("zh-CN","zh_CHS");
			m_LanguageMap.Add("zh-CHT","zh_CHT");
			m_LanguageMap.Add("zh-TW","zh_CHT");
			m_LanguageMap.Add("zh-HK","zh_CHT");
			m_LanguageMap.Add("zh-SG","zh_CHT");
			m_LanguageMap.Add("zh-MO","zh_CHT");
			m_LanguageMap.Add("en","en");
			m_LanguageMap.Add("en-US","en");
			m_LanguageMap.Add("en-AU","en");
			m_LanguageMap.Add("en-BZ","en");
			m_LanguageMap.Add("en-CA","en");
			m_LanguageMap.Add("en-CB","en");
			m_LanguageMap.Add("en-IE","en");
			m_LanguageMap.Add("en-JM","en");
			m_LanguageMap.Add("en-NZ","en");
			m_LanguageMap.Add("en-PH","en");
			m_LanguageMap.Add("en-ZA","en");
			m_LanguageMap.Add("en-TT","en");
			m_LanguageMap.Add("en-GB","en");			
		}

		// Summary:
		//     Gets or sets a string value that contains the BIConnectionInfo.Language in use.
		//
		// Returns:
		//     A string value that contains the BIConnectionInfo.Language in use. The
		//     default value for this property, before the value has been set, is "zh-chs".
		public string LanguageID 
		{
			get 
			{
				// A null language makes this throw NullReferenceException; an empty one is
				// returned unchanged.
				if (_language.Length==0) 
					_language = "";
				return _language;
			}
			set
			{
				_language=value;
			}
		}

		/// <summary>
		/// 构造函数
		/// </summary>		
		public BIConnectionInfo()
		{
		}
	}
}
