/*
 * Static helpers that read typed values from XML child elements or attributes and build simple
 * elements. Element readers find a direct child with the XPath "./" plus the tag and convert its
 * InnerText; a missing child gives Guid.Empty, null or a default for some types and throws for
 * others. The IgnoreCase readers try the tag as given, then upper case, lower case and
 * capitalized, throwing if none matches. All boolean text passes through TransBool, and the
 * GetValue overloads pick a typed reader by the type of their out parameter.
 */
using System;
using System.Xml;

namespace Kingdee.ERP.BI.Xml
{
    /// <summary>
    /// Utility methods for the Xml
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// Constructor for XmlUtils
        /// </summary>
        public XmlUtils()
        {
        }

        /// <summary>
        /// 取得Guid值
        /// </summary>
        /// <param name="parentNode">父Node</param>
        /// <param name="tagName">标记</param>
        /// <returns></returns>
        public static Guid GetGuid(XmlNode parentNode, string tagName)
        {
            // A missing child gives Guid.Empty, but a present child with malformed text still
            // throws from the node overload.
            string xpath = "./" + tagName;
            XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null)
                return Guid.Empty;
            return GetGuid(node);
        }

        /// <summary>
        /// 取得Boolean值
        /// </summary>
        /// <param name="parentNode">父Node</param>
        /// <param name="tagName">标记</param>
        /// <returns></returns>
        public static bool GetBoolean(XmlNode parentNode, string tagName, bool defaultValue)
        {
            // Only absence falls back to defaultValue; present text such as "yes" still makes
            // TransBool throw.
            string xpath = "./" + tagName;
            XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null)
                return defaultValue;
            return TransBool(node.InnerText);
        }

        /// <summary>
        /// 取得Guid值
        /// </summary>
        /// <param name="node">节点</param>
        /// <returns>没找到返回Guid.Empty</returns>
        public static Guid GetGuid(XmlNode node)
        {
            // Empty text also maps to Guid.Empty, so <Id/> and a missing Id read alike through the
            // tag overload; other text must be a format the Guid constructor accepts, or it throws
            // FormatException.
            if (node == null)
                throw new ArgumentNullException("node");

            if (node.InnerText == null || node.InnerText.Length == 0)
                return Guid.Empty;

            return new Guid(node.InnerText);
        }

        /// <summary>
        /// 取得Int32
        /// </summary>
        /// <param name="parentNode">父节点</param>
        /// <param name="tagName">标记名称</param>
        /// <returns></returns>
        public static int GetInt32(XmlNode parentNode, string tagName)
        {
            // Unlike GetGuid and GetString, a missing child throws here; Int32.Parse also throws
            // on empty, non-numeric or out-of-range text such as "2147483648".
            string xpath = "./" + tagName;
            XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null)
                throw new Exception("node not exist. tagName is " + tagName);
            return Int32.Parse(node.InnerText);
        }

        /// <summary>
        /// Four lookups, first hit wins: for "userId" they are "userId", "USERID", "userid" and
        /// "Userid", so an element spelled "UserId" matches none and the method throws.
        /// </summary>
        public static int GetInt32IgnoreCase(XmlNode parentNode, string tagName)
        {
            XmlNode node;
            string xpath = "./";
            //指定大小写
            node = parentNode.SelectSingleNode(xpath + tagName);
            if (node != null)
                return Int32.Parse(node.InnerText);
            node = parentNode.SelectSingleNode(xpath + tagName.ToUpper());
            if (node != null)
                return Int32.Parse(node.InnerText);
            node = parentNode.SelectSingleNode(xpath + tagName.ToLower());
            if (node != null)
                return Int32.Parse(node.InnerText);
            //无视大小写
            char[] chars = tagName.ToCharArray();
            // Capitalizes the first character and lowers the rest, turning "jobNAME" into
            // "Jobname".
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0) chars[i] = Char.ToUpper(chars[i]);
                else chars[i] = Char.ToLower(chars[i]);
            }
            string tagName2 = new string(chars);
            node = parentNode.SelectSingleNode(xpath + tagName2);
            if (node != null)
                return Int32.Parse(node.InnerText);
            throw new Exception("node not exist.");
        }

        /// <summary>
        /// Same four-spelling lookup as GetInt32IgnoreCase, returning InnerText unconverted; an
        /// empty element gives an empty string, and only total absence throws.
        /// </summary>
        public static string GetStringIgnoreCase(XmlNode parentNode, string tagName)
        {
            XmlNode node;
            string xpath = "./";
            //指定大小写
            node = parentNode.SelectSingleNode(xpath + tagName);
            if (node != null)
                return node.InnerText;
            node = parentNode.SelectSingleNode(xpath + tagName.ToUpper());
            if (node != null)
                return node.InnerText;
            node = parentNode.SelectSingleNode(xpath + tagName.ToLower());
            if (node != null)
                return node.InnerText;
            //无视大小写
            char[] chars = tagName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0) chars[i] = Char.ToUpper(chars[i]);
                else chars[i] = Char.ToLower(chars[i]);
            }
            string tagName2 = new string(chars);
            node = parentNode.SelectSingleNode(xpath + tagName2);
            if (node != null)
                return node.InnerText;
            throw new Exception("node not exist.");
        }

        /// <summary>
        /// No default here, so a missing child throws rather than falling back as in the
        /// three-argument overload.
        /// </summary>
        public static bool GetBoolean(XmlNode parentNode, string tagName)
        {
            string xpath = "./" + tagName;
            XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null)
                throw new Exception("node not exist.");
            return TransBool(node.InnerText);
        }

        /// <summary>
        /// Same lookup order as the other IgnoreCase readers, with the found text converted by
        /// TransBool.
        /// </summary>
        public static bool GetBooleanIgnoreCase(XmlNode parentNode, string tagName)
        {
            XmlNode node;
            string xpath = "./";
            //指定大小写
            node = parentNode.SelectSingleNode(xpath + tagName);
            if (node != null)
                return TransBool(node.InnerText);
            node = parentNode.SelectSingleNode(xpath + tagName.ToUpper());
            if (node != null)
                return TransBool(node.InnerText);
            node = parentNode.SelectSingleNode(xpath + tagName.ToLower());
            if (node != null)
                return TransBool(node.InnerText);
            //无视大小写
            char[] chars = tagName.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (i == 0) chars[i] = Char.ToUpper(chars[i]);
                else chars[i] = Char.ToLower(chars[i]);
            }
            string tagName2 = new string(chars);
            node = parentNode.SelectSingleNode(xpath + tagName2);
            if (node != null)
                return TransBool(node.InnerText);
            throw new Exception("node not exist.");
        }

        /// <summary>
        /// Accepts "1", "0" and any casing of "true" or "false"; nothing is trimmed, so " true"
        /// throws, and null throws because ToLower is called on it after the "1" check.
        /// </summary>
        public static bool TransBool(string name)
        {
            if (name=="1" || name.ToLower()=="true")
            {
                return true;
            }
            else if (name=="0" || name.ToLower()=="false")
            {
                return false;
            }
            else
            {
                throw new Exception("can not convert '" + name + "' to boolean.");
            }
        }

        /// <summary>
        /// Returns null for a missing child, so callers can tell absence from an empty element,
        /// which gives an empty string.
        /// </summary>
        public static string GetString(XmlNode parentNode, string tagName)
        {
            string xpath = "./" + tagName;
            System.Xml.XmlNode node = parentNode.SelectSingleNode(xpath);
            if (node == null)
                return null;
            return node.InnerText;
        }
        //无视大小写取属性

        public static string GetAttributeIgnoreCase(XmlNode node, string name)
        {
            // Compares lower-cased names, so "Name", "NAME" and "name" all match; the first match
            // wins and null means none. node should be an element, since Attributes is null for
            // most other node types.
            XmlAttributeCollection attrs = node.Attributes;
            string name2 = name.ToLower();
            for (int i = 0; i < attrs.Count; i++)
            {
                if (attrs.Item(i).Name.ToLower() == name2)
                {
                    return attrs.Item(i).Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as the returning overload, delivering the value or null through the out
        /// parameter.
        /// </summary>
        public static void GetAttributeIgnoreCase(XmlNode node, string name, out string values)
        {
            XmlAttributeCollection attrs = node.Attributes;
            string name2 = name.ToLower();
            for (int i = 0; i < attrs.Count; i++)
            {
                if (attrs.Item(i).Name.ToLower() == name2)
                {
                    values = attrs.Item(i).Value;
                    return;
                }
            }
            values = null;
        }

        /// <summary>
        /// An absent attribute takes defaults, but present non-numeric text throws from int.Parse
        /// rather than taking the default.
        /// </summary>
        public static void GetAttributeIgnoreCase(XmlNode node, string name, out int values, int defaults)
        {
            string temp = GetAttributeIgnoreCase(node, name);
            if (temp == null)
                values = defaults;
            else
                values = int.Parse(temp);
        }

        /// <summary>
        /// Absent gives defaults; present text must pass TransBool, so "yes" throws.
        /// </summary>
        public static void GetAttributeIgnoreCase(XmlNode node, string name, out bool values, bool defaults)
        {
            string temp = GetAttributeIgnoreCase(node, name);
            if (temp == null)
                values = defaults;
            else
                values = TransBool(temp);
        }




        /// <summary>
        /// The GetValue overloads forward by out-parameter type, so absence behaves as the typed
        /// reader does: Guid.Empty for Guid, null for string, an exception for int and bool.
        /// </summary>
        public static void GetValue(XmlNode parentNode, string tagName, out Guid outValue)
        {
            outValue = GetGuid(parentNode, tagName);
        }

        public static void GetValue(XmlNode parentNode, string tagName, out int outValue)
        {
            outValue = GetInt32(parentNode, tagName);
        }

        public static void GetValue(XmlNode parentNode, string tagName, out bool outValue)
        {
            outValue = GetBoolean(parentNode, tagName);
        }

        public static void GetValue(XmlNode parentNode, string tagName, out string outValue)
        {
            outValue = GetString(parentNode, tagName);
        }

        /// <summary>
        /// The IgnoreCase forms forward to the four-spelling readers, so even the string form
        /// throws when no spelling matches.
        /// </summary>
        public static void GetValueIgnoreCase(XmlNode parentNode, string tagName, out int outValue)
        {
            outValue = GetInt32IgnoreCase(parentNode, tagName);
        }
        public static void GetValueIgnoreCase(XmlNode parentNode, string tagName, out string outValue)
        {
            outValue = GetStringIgnoreCase(parentNode, tagName);
        }

        public static void GetValueIgnoreCase(XmlNode parentNode, string tagName, out bool outValue)
        {
            outValue = GetBooleanIgnoreCase(parentNode, tagName);
        }
        /// <summary>
        /// Uses value.ToString(), so a null value throws and numbers follow the current culture,
        /// for example 1.5 may be written as "1,5".
        /// </summary>
        public static XmlElement CreateXmlElement(XmlDocument xmlDoc, string name, object value)
        {
            XmlElement element = xmlDoc.CreateElement(name);
            element.InnerText = value.ToString();
            return element;
        }
        /// <summary>
        /// The element is owned by xmlDoc but not yet attached; the caller must append it.
        /// </summary>
        public static XmlElement CreateXmlElement(XmlDocument xmlDoc, string name)
        {
            XmlElement element = xmlDoc.CreateElement(name);
            return element;
        }

        /// <summary>
        /// 创建XmlElement
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static XmlElement CreateXmlElement(XmlDocument xmlDoc, string name, bool value)
        {
            // Writes lowercase "true" or "false", whereas a bool passed through the object
            // overload would be written as "True"; TransBool reads either.
            XmlElement element = xmlDoc.CreateElement(name);
            element.InnerText = value?"true":"false";
            return element;
        }

        /// <summary>
        /// Escapes the five XML predefined entity characters, so a&lt;b &amp; "c" becomes
        /// a&amp;lt;b &amp;amp; &amp;quot;c&amp;quot;; null input throws.
        /// </summary>
        public static string ConvertXmlTag(string originalXml)
        {
            // The ampersand must be replaced first. Otherwise the "&" in entities added later
            // would be escaped again, turning "<" into "&amp;lt;".
            originalXml = originalXml.Replace("&", "&amp;");
            originalXml = originalXml.Replace("'", "&apos;");
            originalXml = originalXml.Replace(">", "&gt;");
            originalXml = originalXml.Replace("<", "&lt;");
            originalXml = originalXml.Replace("\"", "&quot;");
            return originalXml;
        }


    }
}
