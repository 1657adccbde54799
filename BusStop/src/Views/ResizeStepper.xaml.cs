/*
 * Provides a plus/minus stepper whose button handlers move the bindable Value by one and raise
 * ValueChanged with the old and new values. Both values pass through ValueHelper.Format with Unit
 * before comparing, so the event fires only when they differ. Value binds two-way by default.
 */
using EvroLio.Utils;
using System;

namespace BusStop.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ResizeStepper : ContentView {
    /// <summary>
    /// Passed to ValueHelper.Format for both old and new values so they are compared alike.
    /// </summary>
    private int Unit { get; } = 2;

    public ResizeStepper() {
        InitializeComponent();
    }
    public event EventHandler<ValueChangedEventArgs> ValueChanged;

    public double Value {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    public static readonly BindableProperty ValueProperty = BindableProperty.Create(
    propertyName: "Value",
    returnType: typeof(double),
    declaringType: typeof(ResizeStepper),
    defaultValue: 1.0,
    defaultBindingMode: BindingMode.TwoWay);

    private double OldValueMin { get; set; }
    private double NewValueMin { get; set; }
    private double OldValueMax { get; set; }
    private double NewValueMax { get; set; }
    private void MinusButton_Clicked(object sender, EventArgs e) {
        try {
            OldValueMin = ValueHelper.Format(Value, Unit);
            NewValueMin = OldValueMin;
            // At exactly 1 nothing changes and no event fires, but 1.5 still steps to 0.5.
            if (Value > 1) {
                Value -= 1;
                NewValueMin = ValueHelper.Format(Value, Unit);
            }
            if (NewValueMin != OldValueMin) {
                ValueChangedEventArgs ev = new ValueChangedEventArgs(OldValueMin, NewValueMin);
                ValueChanged?.Invoke(this, ev);
            }
        } catch (Exception) {
        }
    }

    private void PlusButton_Clicked(object sender, EventArgs e) {
        try {
            OldValueMax = ValueHelper.Format(Value, Unit);
            NewValueMax = OldValueMax;
            // 1000 steps to 1001 and then stops, while 1000.5 steps to 1001.5.
            if (Value < 1001) {
                Value += 1;
                NewValueMax = ValueHelper.Format(Value, Unit);
            }
            if (NewValueMax != OldValueMax) {
                ValueChangedEventArgs ev = new ValueChangedEventArgs(OldValueMax, NewValueMax);
                ValueChanged?.Invoke(this, ev);
            }
        } catch (Exception) {
        }
    }
}
