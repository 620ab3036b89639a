/*
 * Helpers that decide whether a binding must be able to write values back from the target to its
 * source.
 */
namespace Microsoft.Maui.Controls.Generated
{
    [global::System.CodeDom.Compiler.GeneratedCode("Microsoft.Maui.Controls.BindingSourceGen, Version=10.0.0.0, Culture=neutral, PublicKeyToken=null", "10.0.0.0")]
    internal static class GeneratedBindingInterceptors
    {
        /// <summary>
        /// True for OneWayToSource or TwoWay. For Default, it defers to the property's own default
        /// mode, so Default on a property that defaults to OneWay gives false.
        /// </summary>
        private static bool ShouldUseSetter(global::Microsoft.Maui.Controls.BindingMode mode, global::Microsoft.Maui.Controls.BindableProperty bindableProperty) => mode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || mode == global::Microsoft.Maui.Controls.BindingMode.TwoWay || (mode == global::Microsoft.Maui.Controls.BindingMode.Default && (bindableProperty.DefaultBindingMode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || bindableProperty.DefaultBindingMode == global::Microsoft.Maui.Controls.BindingMode.TwoWay));
        /// <summary>
        /// With no property to consult, Default is treated as possibly writing back, so it returns
        /// true.
        /// </summary>
        private static bool ShouldUseSetter(global::Microsoft.Maui.Controls.BindingMode mode) => mode == global::Microsoft.Maui.Controls.BindingMode.OneWayToSource || mode == global::Microsoft.Maui.Controls.BindingMode.TwoWay || mode == global::Microsoft.Maui.Controls.BindingMode.Default;
    }
}
