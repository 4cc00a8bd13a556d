namespace QuabeNix.QuaneVik.Packages.Steps
{
	/// <summary>The view model of a step that shows a message to the user logged on.</summary>
	public sealed class MessageStepViewModel : PackageStepViewModel
	{
		/// <summary>Shows the step of the package.</summary>
		public MessageStepViewModel([NotNull] PackageViewModel package, [NotNull] MessageStep step)
			: base(package, step)
		{
		}

		/// <summary>The step.</summary>
		[NotNull]
		public new MessageStep Model => (MessageStep)base.Model;

		/// <summary>The text shown.</summary>
		[NotNull]
		public string Message
		{
			get => Model.Message;
			set
			{
				Model.Message = value;
				NotifyPropertyChanged(nameof(Message));
			}
		}	}
}
