using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using QuabeNix.License;

namespace QuabeNix.CommandLine
{
	/// <summary>Runs the command named by a command line.</summary>
	public static class CommandProcessor
	{
		/// <summary>
		/// Runs the <see cref="Command"/> class named by the first argument (ignoring case), its properties filled from the other
		/// arguments (see <see cref="Parameters"/>). Throws an <see cref="ArgumentException"/>, running nothing, for an unknown
		/// command or parameter, a missing <see cref="RequiredAttribute"/> parameter, or a command not allowed in Free mode.
		/// </summary>
		public static void Execute([NotNull] IEnumerable<string> args)
		{
			var list = args.ToList();
			if (list.IsEmpty())
			{
				throw new ArgumentException("No command was given.");
			}
			var name = list[0];
			var type = LoadedTypes.Using(typeof(Command).Assembly)
				.FirstOrDefault(item => item.IsSubclassOf(typeof(Command)) && !item.IsAbstract && item.Name.EqualsIgnoreCase(name))
				?? throw new ArgumentException("Unknown command \"{0}\".".FormatWith(name));
			if (ProductLicense.Current.IsFreeMode && !type.IsDefined(typeof(FreeModeCommandAttribute), false))
			{
				throw new ArgumentException("The command \"{0}\" requires Pro mode.".FormatWith(type.Name));
			}

			var command = type.Construct<Command>();
			Fill(command, new Parameters(list.Skip(1)));
			command.Run();
		}

		static void Fill([NotNull] Command command, [NotNull] Parameters parameters)
		{
			var properties = command.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(item => item.CanWrite).ToList();
			var given = new HashSet<PropertyInfo>();

			foreach (var name in parameters.Names)
			{
				var property = properties.FirstOrDefault(item => item.Name.EqualsIgnoreCase(name))
					?? throw new ArgumentException("The command \"{0}\" has no parameter \"{1}\".".FormatWith(command.GetType().Name, name));
				SetValue(command, property, Assert.NotNull(parameters[name]));
				given.Add(property);
			}

			for (var index = 0; index < parameters.Positional.Count; index++)
			{
				var position = index + 1;
				var property = properties.FirstOrDefault(item => item.GetCustomAttribute<PositionalAttribute>()?.Position == position)
					?? throw new ArgumentException("The command \"{0}\" takes no argument at position {1} (\"{2}\").".FormatWith(command.GetType().Name, position, parameters.Positional[index]));
				SetValue(command, property, new[] { parameters.Positional[index] });
				given.Add(property);
			}

			var missing = properties.FirstOrDefault(item => item.IsDefined(typeof(RequiredAttribute), false) && !given.Contains(item));
			if (missing != null)
			{
				throw new ArgumentException("The command \"{0}\" requires the parameter \"{1}\".".FormatWith(command.GetType().Name, missing.Name));
			}
		}

		static void SetValue([NotNull] Command command, [NotNull] PropertyInfo property, [NotNull] IReadOnlyList<string> values)
		{
			if (property.PropertyType.IsArray)
			{
				var elementType = Assert.NotNull(property.PropertyType.GetElementType());
				var array = Array.CreateInstance(elementType, values.Count);
				for (var index = 0; index < values.Count; index++)
				{
					array.SetValue(Convert(values[index], elementType), index);
				}
				property.SetValue(command, array);
				return;
			}
			if (values.Count != 1)
			{
				throw new ArgumentException("The parameter \"{0}\" takes one value.".FormatWith(property.Name));
			}
			property.SetValue(command, Convert(values[0], property.PropertyType));
		}

		static object Convert([NotNull] string value, [NotNull] Type type)
		{
			try
			{
				return type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (Exception x) when (x is FormatException || x is OverflowException || x is InvalidCastException)
			{
				throw new ArgumentException("\"{0}\" is not a valid {1}.".FormatWith(value, type.Name), x);
			}
		}
	}
}
