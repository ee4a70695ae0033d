/*
 * Static helpers for XML and text: comment detection, typed reading and writing of node
 * attributes, and UTF-8 conversions. The private constructor throws, so the class is used only
 * through its static methods. Each getter looks up the attribute by name. When it is missing, the
 * default-value overloads return the default, and the out overloads return false with null or
 * zero.
 */
using UnityEngine;
using System;
using System.Text;
using System.Xml;

namespace SolsaVan
{
	public class TkXml
	{
		private TkXml() { throw new Exception( "DO NOT Create Instance : class TkXml"); }

		#region node에 대한 도우미 함수들...
		
		public static bool IsComment(XmlNode node)
		{
			// Compares the exact runtime type rather than testing with is.
			return (node.GetType() == typeof(XmlComment)) ? true : false;
		}
		
		#endregion
		
		#region node에 Attribute에 대한 도우미 함수들..
		
		/// <summary>
		/// 속성 이름으로 속성이 있는지 여부.
		/// </summary>
		public static bool HasAttribute(XmlNode node, string attrName)
		{
			// XmlNode.Attributes is null for nodes that are not elements, so every attribute
			// helper needs an element node and throws NullReferenceException otherwise.
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			return (null != itemAttr) ? true : false;
		}
		
		/// <summary>
		/// 문자열 타입의 속성의 값을 얻는다.
		/// </summary>
		public static string GetAttrVal_S(XmlNode node, string attrName, string val="")
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				return val;	
			}
			string sAttrValue = itemAttr.Value;
			return sAttrValue;
		}
		
		/// <summary>
		/// 문자열 타입의 속성의 값을 얻는다.
		/// (이전버전과의 호환성을 위해 additional)
		/// </summary>
		public static bool GetAttrVal_S(XmlNode node, string attrName, out string sAttrValue)
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				sAttrValue = null;
				return false;
			}
			sAttrValue = itemAttr.Value;
			return true;
		}
		
		
		/// <summary>
		/// 정수형 타입의 속성의 값을 얻는다.
		/// </summary>
		public static int GetAttrVal_I(XmlNode node, string attrName, int val=0)
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				return val;	
			}
			string sAttrValue = itemAttr.Value;
			// XmlConvert uses the culture-independent XML Schema format: "42" parses, while "4.2"
			// throws FormatException and values beyond the int range throw OverflowException.
			int nAttrValue = XmlConvert.ToInt32(sAttrValue);
			return nAttrValue;
		}
		
		/// <summary>
		/// 정수형 타입의 속성의 값을 얻는다.
		/// (이전버전과의 호환성을 위해 additional)
		/// </summary>
		public static bool GetAttrVal_I(XmlNode node, string attrName, out int nAttrValue)
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				nAttrValue = 0;
				return false;	
			}
			nAttrValue = XmlConvert.ToInt32(itemAttr.Value);
			return true;
		}
		
		
		/// <summary>
		/// 실수형 타입의 속성의 값을 얻는다.
		/// </summary>
		public static float GetAttrVal_F(XmlNode node, string attrName, float val=0)
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				return val;	
			}
			string sAttrValue = itemAttr.Value;
			// Parsed as double and then narrowed, so "1e40" becomes float positive infinity; "1,5"
			// throws whatever the locale.
			float fAttrValue = (float)XmlConvert.ToDouble(sAttrValue);
			return fAttrValue;
		}
		
		/// <summary>
		/// 실수형 타입의 속성의 값을 얻는다.
		/// (이전버전과의 호환성을 위해 additional)
		/// </summary>
		public static bool GetAttrVal_F(XmlNode node, string attrName, out float fAttrValue)
		{
			XmlNode itemAttr = node.Attributes.GetNamedItem(attrName);
			if (null == itemAttr) {
				fAttrValue = 0;
				return false;	
			}
			fAttrValue = (float)XmlConvert.ToDouble(itemAttr.Value);
			return true;
		}
		
		#endregion

		#region encode에 대한 함수들.
		
		public static string ByteArrayToUtf8String(byte[] byteArray)
		{
			// The default UTF8Encoding replaces invalid byte sequences with U+FFFD instead of
			// throwing.
			System.Text.UTF8Encoding utf8 = new System.Text.UTF8Encoding();
			string utf8String = utf8.GetString(byteArray);
			return utf8String;
		}
		
		public static string Utf8ToUnicodeString(string utf8String)
		{
			//  Result는 Unicode UTF-16 (Double Byte Encoding) String
			Encoding utf8 = Encoding.UTF8;
			Encoding unicode = Encoding.Unicode;
			
			// Encodes to UTF-8 and decodes through UTF-16 bytes; a well-formed string comes back
			// unchanged.
			byte[] utfBytes = utf8.GetBytes(utf8String);
			byte[] unicodeBytes = Encoding.Convert(utf8, unicode, utfBytes);
			
			char[] chars = new char[unicode.GetCharCount(unicodeBytes, 0, unicodeBytes.Length)];
			unicode.GetChars(unicodeBytes, 0, unicodeBytes.Length, chars, 0);
			
			string unicodeString = new string(chars);
			return unicodeString;
		}
		
		#endregion

		#region XmlDocument data쓰기에 대한 도우미 함수들.

		public static XmlAttribute SetAttr_S(XmlDocument xdoc, XmlElement xeParent, string attrName, string sAttrValue)
		{
			// SetAttributeNode replaces an existing attribute of the same name, so each setter
			// also updates the attribute.
			XmlAttribute newAttr = xdoc.CreateAttribute(attrName);
			xeParent.SetAttributeNode(newAttr);
			newAttr.Value = sAttrValue;
			return newAttr;
		}
		
		public static XmlAttribute SetAttr_I(XmlDocument xdoc, XmlElement xeParent, string attrName, int nAttrValue)
		{
			XmlAttribute newAttr = xdoc.CreateAttribute(attrName);
			xeParent.SetAttributeNode(newAttr);
			newAttr.Value = XmlConvert.ToString(nAttrValue);
			return newAttr;
		}
		
		public static XmlAttribute SetAttr_F(XmlDocument xdoc, XmlElement xeParent, string attrName, float fAttrValue)
		{
			XmlAttribute newAttr = xdoc.CreateAttribute(attrName);
			xeParent.SetAttributeNode(newAttr);
			newAttr.Value = XmlConvert.ToString(fAttrValue);
			return newAttr;
		}
		
		#endregion		
	}
}
