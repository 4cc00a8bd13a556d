using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace QuabeNix.Data
{
	/// <summary>Reads and writes transfer values as text.</summary>
	public sealed class TransferFormat
	{
		TransferFormat()
		{
		}

		/// <summary>The JSON form: a map is an object, a list an array, a plain value a string, number, boolean or null.</summary>
		[NotNull]
		public static TransferFormat Json { get; } = new TransferFormat();

		/// <summary>Reads a transfer value from its text.</summary>
		[NotNull]
		public Transfer Parse([NotNull] string text)
		{
			return FromNode(JsonNode.Parse(text));
		}

		/// <summary>Writes the transfer value as text.</summary>
		[NotNull]
		public string Format([NotNull] Transfer transfer)
		{
			return ToNode(transfer)?.ToJsonString() ?? "null";
		}

		[NotNull]
		static Transfer FromNode([CanBeNull] JsonNode node)
		{
			switch (node)
			{
				case JsonObject map:
					var transferMap = new TransferMap();
					foreach (var item in map)
					{
						transferMap[item.Key] = FromNode(item.Value);
					}
					return transferMap;
				case JsonArray list:
					var transferList = new TransferList();
					list.ForEach(item => transferList.Add(FromNode(item)));
					return transferList;
				case JsonValue value:
					switch (value.GetValueKind())
					{
						case JsonValueKind.String:
							return new TransferValue(value.GetValue<string>());
						case JsonValueKind.True:
						case JsonValueKind.False:
							return new TransferValue(value.GetValue<bool>());
						default:
							return new TransferValue(value.TryGetValue(out long number) ? (object)number : value.GetValue<double>());
					}
				default:
					return new TransferValue(null);
			}
		}

		[CanBeNull]
		static JsonNode ToNode([NotNull] Transfer transfer)
		{
			switch (transfer)
			{
				case TransferMap map:
					var jsonMap = new JsonObject();
					map.Names.ToList().ForEach(name => jsonMap[name] = map[name] == null ? null : ToNode(map[name]));
					return jsonMap;
				case TransferList list:
					return new JsonArray(list.ListItems.Select(ToNode).ToArray());
				case TransferValue value:
					return ToNode(value.Value);
				default:
					throw new ArgumentException("Unknown transfer value " + transfer.GetType().Name, nameof(transfer));
			}
		}

		[CanBeNull]
		static JsonNode ToNode([CanBeNull] object value)
		{
			switch (value)
			{
				case null:
					return null;
				case string text:
					return JsonValue.Create(text);
				case bool flag:
					return JsonValue.Create(flag);
				case double _:
				case float _:
				case decimal _:
					return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
				case byte _:
				case short _:
				case int _:
				case uint _:
				case long _:
				case Enum _:
					return JsonValue.Create(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				default:
					return JsonValue.Create(value.AsString());
			}
		}
	}
}
