/*
 * Grid column that shows the "Version" field as unbound string data, using the version-text column
 * it derives from.
 */
namespace QuabeNix.QuaneVik.Library
{
    using QuabeNix.DevEx;
    using DevExpress.Data;

    public sealed class ScheduleVersionColumn : GridColumnVersionText
    {
        public ScheduleVersionColumn()
        {
            UnboundType = UnboundColumnType.String;
            FieldName = "Version";
        }
    }
}
