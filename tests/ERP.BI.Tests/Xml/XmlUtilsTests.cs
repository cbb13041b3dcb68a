/*
 * Checks the XML helpers against one fixed job element with two attributes and children in
 * assorted letter cases. Exact-name readers default or throw on missing elements depending on type
 * and overload. Case-tolerant readers try a few case forms of the name, and attribute readers
 * match any case. The writers build elements and escape markup characters.
 */
using System;
using System.Xml;
using Kingdee.ERP.BI.Xml;
using Xunit;

namespace ERP.BI.Tests.Xml
{
    public class XmlUtilsTests
    {
        private readonly XmlElement job;

        public XmlUtilsTests()
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml("<job Retries='3' Enabled='true'><id>6f9619ff-8b86-d011-b42d-00cf4fc964ff</id><empty/>"
                + "<count>12</count><active>1</active><NAME>nightly</NAME><Level>2</Level><paused>False</paused></job>");
            job = document.DocumentElement;
        }

        [Fact]
        public void TypedReadersFindExactNamesAndDefaultMissingOnes()
        {
            Guid id;
            XmlUtils.GetValue(job, "id", out id);
            Assert.Equal(new Guid("6f9619ff-8b86-d011-b42d-00cf4fc964ff"), id);
            // An empty or missing element gives Guid.Empty; only a null element throws.
            Assert.Equal(Guid.Empty, XmlUtils.GetGuid(job, "empty"));
            Assert.Equal(Guid.Empty, XmlUtils.GetGuid(job, "missing"));
            Assert.Throws<ArgumentNullException>(() => XmlUtils.GetGuid(null));

            int count;
            XmlUtils.GetValue(job, "count", out count);
            Assert.Equal(12, count);
            // A missing int throws a plain Exception, and Assert.Throws requires that exact type.
            Assert.Throws<Exception>(() => XmlUtils.GetInt32(job, "missing"));

            bool active;
            XmlUtils.GetValue(job, "active", out active);
            Assert.True(active);
            Assert.False(XmlUtils.GetBoolean(job, "missing", false));
            // With a default a missing element returns it; without one it throws.
            Assert.Throws<Exception>(() => XmlUtils.GetBoolean(job, "missing"));

            string text;
            XmlUtils.GetValue(job, "empty", out text);
            Assert.Equal("", text);
            // An empty element gives "" but a missing one gives null.
            Assert.Null(XmlUtils.GetString(job, "missing"));
        }

        [Fact]
        public void CaseTolerantReadersTryUpperLowerAndCapitalized()
        {
            string name;
            // "name" finds NAME through the upper-case form, "LEVEL" finds Level through the
            // capitalized form, and "Paused" finds paused through the lower-case form.
            XmlUtils.GetValueIgnoreCase(job, "name", out name);
            Assert.Equal("nightly", name);
            int level;
            XmlUtils.GetValueIgnoreCase(job, "LEVEL", out level);
            Assert.Equal(2, level);
            bool paused;
            XmlUtils.GetValueIgnoreCase(job, "Paused", out paused);
            Assert.False(paused);
            // Unlike GetString, the case-tolerant string reader throws when no form of the name
            // exists.
            Assert.Throws<Exception>(() => XmlUtils.GetStringIgnoreCase(job, "nAmE2"));
            Assert.Throws<Exception>(() => XmlUtils.GetInt32IgnoreCase(job, "missing"));
            Assert.Throws<Exception>(() => XmlUtils.GetBooleanIgnoreCase(job, "missing"));
        }

        [Fact]
        public void AttributesMatchAnyCaseAndDefaultWhenAbsent()
        {
            // Attribute names match in any case, and a missing one gives null.
            Assert.Equal("3", XmlUtils.GetAttributeIgnoreCase(job, "retries"));
            Assert.Null(XmlUtils.GetAttributeIgnoreCase(job, "missing"));
            string text;
            XmlUtils.GetAttributeIgnoreCase(job, "ENABLED", out text);
            Assert.Equal("true", text);
            int retries, timeout;
            XmlUtils.GetAttributeIgnoreCase(job, "Retries", out retries, 0);
            // The overloads with a default return it when the attribute is absent, so Timeout
            // yields 30.
            XmlUtils.GetAttributeIgnoreCase(job, "Timeout", out timeout, 30);
            Assert.Equal(new[] { 3, 30 }, new[] { retries, timeout });
            bool enabled, hidden;
            XmlUtils.GetAttributeIgnoreCase(job, "enabled", out enabled, false);
            XmlUtils.GetAttributeIgnoreCase(job, "hidden", out hidden, true);
            Assert.True(enabled && hidden);
        }

        [Fact]
        public void TransBoolAcceptsOnlyDigitsAndWords()
        {
            Assert.True(XmlUtils.TransBool("TRUE"));
            Assert.False(XmlUtils.TransBool("0"));
            Assert.Equal("can not convert 'yes' to boolean.", Assert.Throws<Exception>(() => XmlUtils.TransBool("yes")).Message);
            // Input is not trimmed, so a leading space fails like an unknown word.
            Assert.Throws<Exception>(() => XmlUtils.TransBool(" true"));
        }

        [Fact]
        public void CreatesElementsAndEscapesTags()
        {
            XmlDocument document = new XmlDocument();
            Assert.Equal("<count>12</count>", XmlUtils.CreateXmlElement(document, "count", (object)12).OuterXml);
            // A bool is written in lower case, not as Boolean.ToString writes it.
            Assert.Equal("<on>true</on>", XmlUtils.CreateXmlElement(document, "on", true).OuterXml);
            Assert.Equal("<none />", XmlUtils.CreateXmlElement(document, "none").OuterXml);
            // Every ampersand is escaped, including one that already starts an entity, so &lt;
            // becomes &amp;lt;.
            Assert.Equal("&lt;a href=&quot;x&quot;&gt;&apos;&amp;lt;&apos;", XmlUtils.ConvertXmlTag("<a href=\"x\">'&lt;'"));
        }
    }
}
