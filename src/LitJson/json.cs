/*
 * Declares the shared types the LitJson code builds on: enums for reader tokens, JSON value kinds
 * and parser states. It also declares a wrapper interface that exposes one JSON value as list,
 * dictionary and typed scalar at once, per-member reflection metadata, and delegate shapes for
 * exporters, importers and wrapper factories.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System;
using System.Reflection;

namespace LitJson
{
	/// <summary>
	/// Pairs a reflected member with IsField, which tells a field from a property, and the member's
	/// value type.
	/// </summary>
	internal struct PropertyMetadata
	{		
		public MemberInfo Info;
		public bool IsField;
		public Type Type;
	}

	/// <summary>
	/// Lets one object stand for any JSON value kind reported by GetJsonType, offering collection
	/// views for arrays and objects and typed getters and setters for scalars.
	/// </summary>
	public interface IJsonWrapper: IList, ICollection, IDictionary, IEnumerable, IOrderedDictionary
	{		
		bool IsArray { get; }
		bool IsBoolean { get; }
		bool IsDouble { get; }
		bool IsInt { get; }
		bool IsLong { get; }
		bool IsObject { get; }
		bool IsString { get; }
		
		bool GetBoolean ();
		double GetDouble ();
		int GetInt ();
		JsonType GetJsonType ();
		long GetLong ();
		string GetString ();
		
		void SetBoolean (bool val);
		void SetDouble (double val);
		void SetInt (int val);
		void SetJsonType (JsonType type);
		void SetLong (long val);
		void SetString (string val);
		
		string ToJson ();
		void ToJson (JsonWriter writer);
	}

	internal enum Condition
	{
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}

	public enum JsonToken
	{
		None,
		
		ObjectStart,
		PropertyName,
		ObjectEnd,
		ArrayStart,
		ArrayEnd,
		Int,
		Long,
		Double,
		String,
		Boolean,
		Null
	}

	public enum JsonType
	{
		None,
		
		Object,
		Array,
		String,
		Int,
		Long,
		Double,
		Boolean
	}

	/// <summary>
	/// None is Char.MaxValue + 1 (65536) and each later member counts up from there, so every
	/// ParserToken value lies above any char code.
	/// </summary>
	internal enum ParserToken
	{
		// Palceholder token
		None = System.Char.MaxValue + 1,
		
		// Actual tokens
		Number, True, False, Null, CharSeq, Char,
		
		// Single char
		Text,		
		
		
		// Non-terminal tokens
		Object, ObjectPrime, Pair, PairRest,
		Array, ArrayPrime, Value, ValueRest, String,
		
		// Lexer states
		End, Epsilon		
	}

	internal delegate void ExporterFunc (object obj, JsonWriter writer);
	public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

	public delegate IJsonWrapper WrapperFactory ();
}
