/*
 * Unity helpers: switching direct children on or off, building an EventDelegate parameter,
 * converting an int uid to an eight-letter id and back, and detaching and destroying the children
 * of a transform.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolsaVan {
	public class WeldeLix {
		
		public static void setChildActive(Transform _parentObj, bool _active)
		{
			foreach (Transform childObj in _parentObj) {
				childObj.gameObject.SetActive (_active);		
			}
		}

		public static EventDelegate.Parameter MakeParameter(UnityEngine.Object _value, Type _type)
		{
			return new EventDelegate.Parameter
			{
				obj = _value,
				expectedType = _type
			};
		}

		/// <summary>
		/// 낮은값이 바뀌지 않는 수열형태의 변환
		/// </summary>
		public static string UIDToID(int uid)
		{
			string ret = string.Empty;
			// After the offset is added, the value is written as eight base-24 digits, least
			// significant first, with digits 0 to 23 as the letters A to X. The eighth letter is A
			// for any non-negative int, since 24 to the seventh power exceeds the int range.
			int value = uid + 22772277;

			ret += encryptChar(value % 24);
			ret += encryptChar( (value / 24) % 24);
			ret += encryptChar( (value / 24 / 24) % 24);
			ret += encryptChar( (value / 24 / 24 / 24) % 24);
			ret += encryptChar( (value / 24 / 24 / 24 / 24) % 24);
			ret += encryptChar( (value / 24 / 24 / 24 / 24 / 24) % 24);
			ret += encryptChar( (value / 24 / 24 / 24 / 24 / 24 / 24) % 24);
			ret += encryptChar( (value / 24 / 24 / 24 / 24 / 24 / 24 / 24) % 24);

			return ret;
		}

		public static int IDToUID(string id)
		{
			// Any length other than 8 returns 0.
			if(id.Length != 8)
			{
				return 0;
			}
			int ret = 0;

			ret = decryptChar(id[0]);
			ret += decryptChar(id[1]) * 24;
			ret += decryptChar(id[2]) * 24 * 24;
			ret += decryptChar(id[3]) * 24 * 24 * 24;
			ret += decryptChar(id[4]) * 24 * 24 * 24 * 24;
			ret += decryptChar(id[5]) * 24 * 24 * 24 * 24 * 24;
			ret += decryptChar(id[6]) * 24 * 24 * 24 * 24 * 24 * 24;
			ret += decryptChar(id[7]) * 24 * 24 * 24 * 24 * 24 * 24 * 24;

			ret -= 22772277;

			return ret;
		}

		//A  B  C  D  E  F  G  H  I  J  K  L  M  N  O  P  Q  R  S  T  U  V  W  X 
		static char encryptChar(int nNumber)
		{
			return (char)(65 + nNumber);
		}

		static int decryptChar(char tChar)
		{
			int value =  (int)tChar;
			return value - 65;
		}

		/// <summary>
		/// close()로 껐을 때에 child를 분리하기 위한 함수
		/// </summary>
		/// <param name="form">Form.</param>
		public static void RemoveChild(Transform form, bool immediate)
		{
			if(form.childCount == 0)
			{
				return;
			}
            // Children are collected first, because DetachChildren empties the list and Destroy
            // only takes effect later; detaching sets childCount to 0 at once, even when Destroy
            // is deferred.
            List<GameObject> children = new List<GameObject>();
			for(int i = 0; i < form.childCount; i++)
			{
				children.Add(form.GetChild(i).gameObject);
			}
			
			form.DetachChildren();
			
			for(int i = 0; i < children.Count; i++)
			{
				if(immediate)
				{
					GameObject.DestroyImmediate(children[i]);
				}
				else
				{
					GameObject.Destroy(children[i]);
				}
			}
		}
	}   
}
