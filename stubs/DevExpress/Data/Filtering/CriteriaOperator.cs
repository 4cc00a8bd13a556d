// Stand-in for DevExpress WPF controls: the base of filter criteria.
namespace DevExpress.Data.Filtering
{
	/// <summary>A part of a filter expression.</summary>
	public abstract class CriteriaOperator
	{
	}
}
