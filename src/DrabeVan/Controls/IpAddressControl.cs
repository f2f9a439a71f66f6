/*
 * Edits an IPv4-style address as four IntegerUpDown fields taken from the control template, and
 * keeps them in step with the string IpAddress property. OnApplyTemplate finds the four named
 * parts, hooks their input, focus, key and value events, and then pushes the current IpAddress
 * into them. Later changes to IpAddress are split on dots and written back the same way. In the
 * other direction, ConstructIpAddress joins the four texts with dots.
 * SwitchOnSimpleUpdateSorceTrigger, true by default, decides whether that join runs on every value
 * change and focus loss, or only on Return or Space in the last field and when the control loses
 * focus.
 */
namespace DrabeVan.Controls
{
	using System;
	using System.Collections.ObjectModel;
	using System.Linq;

	using Microsoft.Windows.Controls;

	public class IpAddressControl : SolverelControl
	{
		private const string MaxOctetValue = "255";
		/// <summary>
		/// Text written into any octet left empty, whether on leaving it, on Space or Return, or
		/// before the final join.
		/// </summary>
		private const string DefaultOctetValue = "0";

		public static readonly System.Windows.DependencyProperty SwitchOnSimpleUpdateSorceTriggerProperty =
			System.Windows.DependencyProperty.Register(
				"SwitchOnSimpleUpdateSorceTrigger", typeof(bool), typeof(IpAddressControl),
				new System.Windows.UIPropertyMetadata(true));

		public static readonly System.Windows.DependencyProperty IpAddressProperty =
			System.Windows.DependencyProperty.Register(
				"IpAddress", typeof(string), typeof(IpAddressControl),
				new System.Windows.UIPropertyMetadata(OnIpAddressChanged));

		/// <summary>
		/// Starts false, so the first LostFocus reaching OnLostFocus only sets it; after that, a
		/// LostFocus while no octet is focused rebuilds the address.
		/// </summary>
		private bool _notifyValueChanged = false;
		/// <summary>
		/// Last octet to receive focus, set by OnElementGotFocus; OnKeyDown uses it to decide where
		/// focus goes next, and OnGotFocus treats null as no octet focused yet.
		/// </summary>
		private IntegerUpDown _selectedOctet;
		private ObservableCollection<IntegerUpDown> _octets;
		private IntegerUpDown _firstOctet;
		private IntegerUpDown _secondOctet;
		private IntegerUpDown _thirdOctet;
		private IntegerUpDown _fourthOctet;

		public IpAddressControl()
		{
			Style = System.Windows.Application.Current.Resources["IpAddressControlStyle"] as System.Windows.Style;
			this.GotFocus += this.OnGotFocus;
			this.LostFocus += this.OnLostFocus;
		}

		public string IpAddress
		{
			get { return (string)GetValue(IpAddressProperty); }
			set { SetValue(IpAddressProperty, value); }
		}

		public bool SwitchOnSimpleUpdateSorceTrigger
		{
			get { return (bool)this.GetValue(SwitchOnSimpleUpdateSorceTriggerProperty); }
			set { this.SetValue(SwitchOnSimpleUpdateSorceTriggerProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this._firstOctet = this.GetTemplateChild("firstOctet") as IntegerUpDown;
			if (this._firstOctet != null)
			{
				this._firstOctet.PreviewTextInput += this.OnPreviewTextInput;
				this._firstOctet.GotFocus += this.OnElementGotFocus;
				this._firstOctet.ValueChanged += this.OnValueChanged;
				this._firstOctet.PreviewKeyDown += this.OnKeyDown;
				this._firstOctet.LostFocus += this.OnElementLostFocus;
			}

			this._secondOctet = this.GetTemplateChild("secondOctet") as IntegerUpDown;
			if (this._secondOctet != null)
			{
				this._secondOctet.PreviewTextInput += this.OnPreviewTextInput;
				this._secondOctet.GotFocus += this.OnElementGotFocus;
				this._secondOctet.ValueChanged += this.OnValueChanged;
				this._secondOctet.PreviewKeyDown += this.OnKeyDown;
				this._secondOctet.LostFocus += this.OnElementLostFocus;
			}

			this._thirdOctet = this.GetTemplateChild("thirdOctet") as IntegerUpDown;
			if (this._thirdOctet != null)
			{
				this._thirdOctet.PreviewTextInput += this.OnPreviewTextInput;
				this._thirdOctet.GotFocus += this.OnElementGotFocus;
				this._thirdOctet.ValueChanged += this.OnValueChanged;
				this._thirdOctet.PreviewKeyDown += this.OnKeyDown;
				this._thirdOctet.LostFocus += this.OnElementLostFocus;
			}

			this._fourthOctet = this.GetTemplateChild("fourthOctet") as IntegerUpDown;
			if (this._fourthOctet != null)
			{
				this._fourthOctet.PreviewTextInput += this.OnPreviewTextInput;
				this._fourthOctet.GotFocus += this.OnElementGotFocus;
				this._fourthOctet.ValueChanged += this.OnValueChanged;
				this._fourthOctet.PreviewKeyDown += this.OnKeyDown;
				this._fourthOctet.LostFocus += this.OnElementLostFocus;
			}

			// The order here fixes both the navigation order used by OnKeyDown and the order in
			// which SetIpAddress fills the parts.
			this._octets = new ObservableCollection<IntegerUpDown>
							{
								this._firstOctet,
								this._secondOctet,
								this._thirdOctet,
								this._fourthOctet
							};

			// Applies a value that was set before the template existed, because OnIpAddressChanged
			// leaves the octets alone until _octets is built.
			this.SetIpAddress(this.IpAddress);
		}

		private void ConstructIpAddress()
		{
			// Reads Text of all four octets, so each named template part must have been found.
			// Setting IpAddress here raises OnIpAddressChanged, which splits the result and writes
			// the same texts back into the octets.
			this.IpAddress =
				string.Format(
					"{0}.{1}.{2}.{3}",
					this._firstOctet.Text,
					this._secondOctet.Text,
					this._thirdOctet.Text,
					this._fourthOctet.Text);
		}

		/// <summary>
		/// LostFocus bubbles, so this runs when an octet loses focus as well as when the control
		/// itself does.
		/// </summary>
		private void OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			if (SwitchOnSimpleUpdateSorceTrigger)
			{
				this.ConstructIpAddress();
			}

			if (this._octets.Any(s => s.IsFocused) == false && this._notifyValueChanged)
			{
				this.ConstructIpAddress();
				return;
			}

			this._notifyValueChanged = true;
		}

		private void OnElementGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			this._selectedOctet = sender as IntegerUpDown;
		}

		/// <summary>
		/// Space and Return act like a tab to the next octet, filling an empty octet with 0 first;
		/// in the last octet they fill every empty octet and rebuild IpAddress. Marking the event
		/// handled keeps the key from reaching the IntegerUpDown's own handling.
		/// </summary>
		private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == System.Windows.Input.Key.Space || e.Key == System.Windows.Input.Key.Return)
			{
				if (this._selectedOctet.Text == string.Empty)
				{
					this._selectedOctet.Text = DefaultOctetValue;
				}

				if (this._selectedOctet != this._octets.Last())
				{
					// The next octet is found by position in _octets; for example, from
					// _secondOctet (index 1) focus goes to index 2, which is _thirdOctet.
					System.Windows.Input.FocusManager.SetFocusedElement(
						this,
						this._octets.ElementAt(this._octets.IndexOf(this._selectedOctet) + 1));
				}
				else
				{
					// Take last value fix in case its in other textboxes before
					foreach (var octet in this._octets)
					{
						if (octet.Text == string.Empty)
						{
							octet.Text = DefaultOctetValue;
						}
					}

					this.ConstructIpAddress();
				}

				e.Handled = true;
			}
		}

		private void OnPreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			// Only the first character of the composed text is checked, and a non-digit cancels
			// the whole input.
			if (!char.IsDigit(e.Text.First()))
			{
				e.Handled = true;
			}
		}

		private void OnValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
		{
			if (SwitchOnSimpleUpdateSorceTrigger)
			{
				this.ConstructIpAddress();
			}
		}

		/// <summary>
		/// GotFocus also bubbles up from an octet, but that octet's own handler has already set
		/// _selectedOctet by then. So focus is redirected to the first octet only while no octet
		/// has ever been focused.
		/// </summary>
		private void OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			if (this._selectedOctet == null)
			{
				System.Windows.Input.FocusManager.SetFocusedElement(this, this._firstOctet);
			}
		}

		private void SetIpAddress(string address)
		{
			// Null is ignored here; OnIpAddressChanged also filters out empty strings before
			// calling.
			if (address == null)
			{
				return;
			}

			// For example, "10.0.1" gives three parts, so the first three octets get 10, 0 and 1
			// and the fourth keeps its text; parts beyond the fourth are ignored.
			string[] values = address.Split('.');

			int currentOctet = 0;

			foreach (IntegerUpDown octet in this._octets)
			{
				if (values.Count() > currentOctet)
				{
					octet.Text = values.Count() > currentOctet ? values[currentOctet++] : DefaultOctetValue;
				}
			}
		}


		/// <summary>
		/// Runs for every IpAddress change, including the ones made by ConstructIpAddress.
		/// </summary>
		private static void OnIpAddressChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue != null && (string)e.NewValue != string.Empty)
			{
				var control = d as IpAddressControl;

				// Not initialized yet
				if (control != null && control._octets != null)
				{
					control.SetIpAddress(e.NewValue as string);
				}
			}
		}

		private void OnElementLostFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// The address is built from the texts as they stand, before an emptied octet is reset
			// to 0 below.
			if (SwitchOnSimpleUpdateSorceTrigger)
			{
				this.ConstructIpAddress();
			}

			var element = sender as IntegerUpDown;
			if (element.Text == string.Empty)
			{
				element.Text = DefaultOctetValue;
			}
		}
	}
}
