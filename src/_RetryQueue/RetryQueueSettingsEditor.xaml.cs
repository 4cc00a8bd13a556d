/*
 * Edits retry-queue settings. It exposes two dependency properties, InheritedFrom and
 * InheritedRetryQueueSettings. When either value changes, WPF calls a static callback, which
 * forwards to an instance method that raises the matching CLR event. Expanding or collapsing the
 * expander raises IsExpandedChanged with a BoolEventArgs holding the new state, and a link click
 * opens a documentation redirect.
 */
#region

using System;
using System.Diagnostics;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.QuaneVik.SchemaCore;

#endregion

namespace QuabeNix.QuaneVik {
	/// <summary>
	/// Interaction logic for RetryQueueSettingsEditor.xaml
	/// </summary>
	public sealed partial class RetryQueueSettingsEditor : AAUserControl {
		#region InheritedFrom
		public string InheritedFrom {
			[DebuggerStepThrough] get { return (string)GetValue(InheritedFromProperty); }
			[DebuggerStepThrough] set { SetValue(InheritedFromProperty, value); }
		}

		public event DependencyPropertyChangedEventHandler InheritedFromChanged;

		/// <summary>
		/// The default is null. The static callback is the only route from a value change to the
		/// InheritedFromChanged event.
		/// </summary>
		[NotNull] public static readonly DependencyProperty InheritedFromProperty = DependencyProperty.Register("InheritedFrom", typeof(string), typeof(RetryQueueSettingsEditor), new FrameworkPropertyMetadata(null, OnInheritedFromChanged));

		private void OnInheritedFromChanged(DependencyPropertyChangedEventArgs e) {
			// Copying the delegate to a local means a subscriber that unsubscribes between the
			// null check and the call cannot cause a null invocation.
			DependencyPropertyChangedEventHandler h = InheritedFromChanged;
			if(h != null)
				h(this,e);
		}

		/// <summary>
		/// The cast holds because the property is registered with this type as its owner.
		/// </summary>
		private static void OnInheritedFromChanged(DependencyObject d,DependencyPropertyChangedEventArgs e) {
			((RetryQueueSettingsEditor)d).OnInheritedFromChanged(e);
		}
		#endregion

		#region IsExpanded
		/// <summary>
		/// Declared as a plain EventHandler, so handlers must cast the args to BoolEventArgs to
		/// read isExpanded.
		/// </summary>
		public event EventHandler IsExpandedChanged;

		private void OnControlExpanded(bool isExpanded) {
			EventHandler handler = IsExpandedChanged;
			if(handler != null)
				handler(this,new BoolEventArgs { isExpanded = isExpanded });
		}
		

		#endregion

		#region InheritedRetryQueueSettings
		public RetryQueueSettingsViewModel InheritedRetryQueueSettings {
			[DebuggerStepThrough] get { return (RetryQueueSettingsViewModel)GetValue(InheritedRetryQueueSettingsProperty); }
			[DebuggerStepThrough] set { SetValue(InheritedRetryQueueSettingsProperty, value); }
		}

		public event DependencyPropertyChangedEventHandler InheritedRetryQueueSettingsChanged;

		private void OnInheritedRetryQueueSettingsChanged(DependencyPropertyChangedEventArgs e) {
			DependencyPropertyChangedEventHandler h = InheritedRetryQueueSettingsChanged;
			if(h != null)
				h(this,e);
		}

		/// <summary>
		/// Uses the same static-to-instance forwarding as InheritedFrom, with a null default.
		/// </summary>
		[NotNull] public static readonly DependencyProperty InheritedRetryQueueSettingsProperty = DependencyProperty.Register("InheritedRetryQueueSettings", typeof(RetryQueueSettingsViewModel), typeof(RetryQueueSettingsEditor), new FrameworkPropertyMetadata(null, OnInheritedRetryQueueSettingsChanged));

		private static void OnInheritedRetryQueueSettingsChanged(DependencyObject d,DependencyPropertyChangedEventArgs e) {
			((RetryQueueSettingsEditor)d).OnInheritedRetryQueueSettingsChanged(e);
		}
		#endregion

		public RetryQueueSettingsEditor() {
			InitializeComponent();
		}
		/// <summary>
		/// Expanded reports true; the collapse handler below reports false.
		/// </summary>
		private void Expander_OnExpanded(object sender,RoutedEventArgs e) {
			OnControlExpanded(true);
		}

		private void Expander_OnCollapse(object sender,RoutedEventArgs e) {
			OnControlExpanded(false);
		}

		private void InventoryLink_Click(object sender,RoutedEventArgs e) {
			// The argument is a redirect key, with null as the second argument.
			QuabeNix.Application.Documentation.OpenRedirect("productinfo-pdqinventory", null);
		}
	}

	/// <summary>
	/// Carries the expander state for IsExpandedChanged. Because it is internal, only code in this
	/// assembly can read it.
	/// </summary>
	internal class BoolEventArgs:EventArgs {
		public bool isExpanded;
	}
}
