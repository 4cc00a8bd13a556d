using QuabeNix.Controls;


namespace QuabeNix.QuaneVik.Schedules
{
    /// <summary>
    /// List of schedules to be deployed.
    /// </summary>
    internal sealed partial class SchedulesEditor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SchedulesEditor" /> class.
        /// </summary>
        public SchedulesEditor()
        {
            // Besides the attribute-free XAML load, this class adds no behaviour.
            InitializeComponent();
        }
    }
}
