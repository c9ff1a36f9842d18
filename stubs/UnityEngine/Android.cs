// A plain stand-in of the Unity engine's Java bridge. No JVM runs here: it knows the one class the
// code asks for, java/util/Locale (getDefault, US, getDisplayLanguage), from this process's culture.
using System;
using System.Globalization;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal object value;
		internal AndroidJavaObject(object value) { this.value = value; }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (fieldName == "US") return (FieldType)(object)new AndroidJavaObject(CultureInfo.GetCultureInfo("en-US"));
			throw new ArgumentException("no static field " + fieldName);
		}

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "getDefault") return (ReturnType)(object)new AndroidJavaObject(CultureInfo.CurrentUICulture);
			throw new ArgumentException("no static method " + methodName);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			CultureInfo me = (CultureInfo)value;
			if (methodName == "getDisplayLanguage")
			{
				CultureInfo neutral = me.IsNeutralCulture || me.Parent == CultureInfo.InvariantCulture ? me : me.Parent;
				return (ReturnType)(object)neutral.EnglishName;
			}
			throw new ArgumentException("no method " + methodName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
