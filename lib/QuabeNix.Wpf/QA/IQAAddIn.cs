using System.Windows;

namespace QuabeNix.QA
{
	/// <summary>The QA add-in that <see cref="QAApplication"/> loads: a public class of the add-in's assembly, made through its parameterless constructor.</summary>
	public interface IQAAddIn
	{
		/// <summary>Called when a window of the program has opened.</summary>
		void WindowOpened([NotNull] Window window);
	}
}
