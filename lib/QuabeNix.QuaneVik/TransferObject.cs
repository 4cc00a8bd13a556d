using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using QuabeNix.Data;

namespace QuabeNix.QuaneVik
{
	/// <summary>
	/// Copies a model's public read-write properties (text, numbers, booleans, enums, row ids, times) to and from the transfer form, with
	/// the model's type name, so that models are saved, copied and exported as their JSON.
	/// </summary>
	static class TransferObject
	{
		const string TypeName = "Type";

		/// <summary>Writes the item's type name and properties, except the named ones.</summary>
		[NotNull]
		public static TransferMap ToTransfer([NotNull] object item, [NotNull] params string[] except)
		{
			var map = new TransferMap();
			map.SetValue(TypeName, item.GetType().Name);
			foreach (var property in GetProperties(item.GetType(), except))
			{
				map.SetValue(property.Name, ToValue(property.GetValue(item)));
			}
			return map;
		}

		/// <summary>Creates the item of the type that the transfer names (a class of this assembly that is a <typeparamref name="T"/>) and reads its properties.</summary>
		[NotNull]
		public static T Import<T>([NotNull] Transfer transfer)
		{
			var map = AsMap(transfer);
			var typeName = map.GetValue(TypeName).AsString();
			var type = typeof(T).Assembly.GetTypes().FirstOrDefault(item => item.Name == typeName && !item.IsAbstract && typeof(T).IsAssignableFrom(item))
				?? throw new InvalidDataException("Unknown {0} type '{1}'.".FormatWith(typeof(T).Name, typeName));
			var result = type.Construct<T>();
			Read(result, map);
			return result;
		}

		/// <summary>Sets the item's properties that the transfer has, except the named ones.</summary>
		public static void Read([NotNull] object item, [NotNull] TransferMap map, [NotNull] params string[] except)
		{
			foreach (var property in GetProperties(item.GetType(), except).Where(property => map.Names.Contains(property.Name)))
			{
				property.SetValue(item, FromValue(map.GetValue(property.Name), property.PropertyType));
			}
		}

		/// <summary>Returns the transfer as a map, or throws when it is none.</summary>
		[NotNull]
		public static TransferMap AsMap([CanBeNull] Transfer transfer)
		{
			return transfer as TransferMap ?? throw new InvalidDataException("The data is not an item.");
		}

		[NotNull]
		static IEnumerable<PropertyInfo> GetProperties([NotNull] Type type, [NotNull] string[] except)
		{
			return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(property => property.CanRead && property.GetSetMethod() != null && property.GetIndexParameters().Length == 0 && !except.Contains(property.Name));
		}

		[CanBeNull]
		static object ToValue([CanBeNull] object value)
		{
			switch (value)
			{
				case Enum item:
					return item.ToString();
				case RowId id:
					return id.Value;
				case DateTime date:
					return date.ToString("o", CultureInfo.InvariantCulture);
				default:
					return value;
			}
		}

		[CanBeNull]
		static object FromValue([CanBeNull] object value, [NotNull] Type type)
		{
			var underlying = Nullable.GetUnderlyingType(type) ?? type;
			if (value == null)
			{
				return type.IsValueType && underlying == type ? Activator.CreateInstance(type) : null;
			}
			if (underlying.IsEnum)
			{
				return Enum.Parse(underlying, value.AsString(), true);
			}
			if (underlying == typeof(DateTime))
			{
				return DateTime.Parse(value.AsString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			}
			if (typeof(RowId).IsAssignableFrom(underlying))
			{
				var id = Convert.ToInt64(value, CultureInfo.InvariantCulture);
				return id > 0 ? Activator.CreateInstance(underlying, id) : null;
			}
			return Convert.ChangeType(value, underlying, CultureInfo.InvariantCulture);
		}
	}
}
