namespace QuabeNix.CommandLine
{
	/// <summary>
	/// A command given on the program's command line, named by its class. <see cref="CommandProcessor"/> fills its properties
	/// from the arguments ("-Name value" pairs, or by position for a property marked <see cref="PositionalAttribute"/>) and runs it.
	/// </summary>
	public abstract class Command
	{
		/// <summary>Does what the command is for.</summary>
		protected abstract void Execute();

		/// <summary>Runs the command.</summary>
		internal void Run()
		{
			Execute();
		}
	}
}
