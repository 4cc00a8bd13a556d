using System.Collections;

namespace QuabeNix.DevEx
{
	/// <summary>A collection following the selected rows of a <see cref="TableGrid"/>.</summary>
	interface ITableGridSelectedObjects
	{
		/// <summary>Makes the collection hold the selected rows of its type.</summary>
		void Follow([NotNull] IEnumerable selectedRows);
	}
}
