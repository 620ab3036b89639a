/*
 * Adds TextColorTo extension methods to SearchBar and TimePicker that animate the control's text
 * color toward a target color. Each call splits the target into four child animations, one each
 * for red, green, blue and alpha, all spanning the full 0-to-1 timeline. It then commits them on
 * the element under the name TextColorTo. The returned task ends true when the animation finishes,
 * false if building or committing it throws an ArgumentException, or in cancellation if the token
 * fires while waiting. The two classes differ only in the element type they extend.
 */
namespace Microsoft.Maui.Controls
{
    [global::System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "14.2.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("CodeQuality", "IDE0079:Remove unnecessary suppression")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("CodeQuality", "IDE0060:Remove unused parameter")]
    internal static class ColorAnimationExtensions_SearchBar
    {
        /// <summary>
        /// Rate is the milliseconds between frames and length the total milliseconds, so the
        /// defaults give about 250 / 16 ≈ 15 frames.
        /// </summary>
        public static global::System.Threading.Tasks.Task<bool> TextColorTo(this global::Microsoft.Maui.Controls.SearchBar element, global::Microsoft.Maui.Graphics.Color color, uint rate = 16, uint length = 250, global::Microsoft.Maui.Easing? easing = null, global::System.Threading.CancellationToken token = default)
        {
            // The token is checked before the arguments, so an already cancelled token throws even
            // when element or color is null.
            token.ThrowIfCancellationRequested();

            global::System.ArgumentNullException.ThrowIfNull(element);
            global::System.ArgumentNullException.ThrowIfNull(color);



            // This ArgumentException is thrown straight to the caller, because it comes before the
            // try block whose catch turns failures into a false result.
            if (element is not global::Microsoft.Maui.Controls.ITextStyle s)
            {
                throw new global::System.ArgumentException($"Element must implement ITextStyle", nameof(element));
            }




            // A null TextColor becomes Transparent because the channel animations below read their
            // start values from it. From transparent, the text fades in from alpha 0.
            if (element.TextColor is null)
            {
                element.TextColor = global::Microsoft.Maui.Graphics.Colors.Transparent;
            }



            var animationCompletionSource = new global::System.Threading.Tasks.TaskCompletionSource<bool>();

            try
            {
                // Start values are read from the current TextColor here, when the animation is
                // built, not when it begins. Because every child uses the same 0-to-1 span, all
                // channels reach their targets together.
                var animation = new global::Microsoft.Maui.Controls.Animation
                {
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_SearchBar.CreateTextColorToRedAnimation(element, color.Red) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_SearchBar.CreateTextColorToGreenAnimation(element, color.Green) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_SearchBar.CreateTextColorToBlueAnimation(element, color.Blue) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_SearchBar.CreateTextColorToAlphaAnimation(element, color.Alpha) },
                };



                // The finished callback ignores its arguments and always reports true. The token
                // goes only to the wait below, so cancelling ends the wait without reaching the
                // animation.
                animation.Commit(element, nameof(TextColorTo), rate, length, easing, (double d, bool b) => animationCompletionSource.SetResult(true));
            }
            catch (global::System.ArgumentException exc)
            {
                global::System.Diagnostics.Trace.WriteLine($"{exc.GetType().Name} thrown in {typeof(global::Microsoft.Maui.Controls.ColorAnimationExtensions_SearchBar).FullName}: {exc.Message}");

                // Only ArgumentException is caught. Any other exception escapes from TextColorTo
                // instead of producing a false result.
                animationCompletionSource.SetResult(false);
            }

            // WaitAsync lets the caller stop waiting on cancellation while the completion source
            // is still set by the animation.
            return animationCompletionSource.Task.WaitAsync(token);
        }

        /// <summary>
        /// Each frame re-reads TextColor and replaces only the red channel. This way the four
        /// channel animations, writing the same property in turn, keep each other's latest values
        /// instead of resetting them.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToRedAnimation(global::Microsoft.Maui.Controls.SearchBar element, float targetRed)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithRed(element.TextColor, v), element.TextColor.Red, targetRed);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToGreenAnimation(global::Microsoft.Maui.Controls.SearchBar element, float targetGreen)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithGreen(element.TextColor, v), element.TextColor.Green, targetGreen);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToBlueAnimation(global::Microsoft.Maui.Controls.SearchBar element, float targetBlue)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithBlue(element.TextColor, v), element.TextColor.Blue, targetBlue);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToAlphaAnimation(global::Microsoft.Maui.Controls.SearchBar element, float targetAlpha)
        {
            // Alpha uses the Color type's own WithAlpha and needs the float cast. The other
            // channels go through the toolkit helpers, which accept the animation's double value.
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
        }
    }
}
namespace Microsoft.Maui.Controls
{
    /// <summary>
    /// Same steps as the SearchBar version, applied to TimePicker.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("CommunityToolkit.Maui.SourceGenerators.Generators.TextColorToGenerator", "14.2.0.0")]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("CodeQuality", "IDE0079:Remove unnecessary suppression")]
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("CodeQuality", "IDE0060:Remove unused parameter")]
    internal static class ColorAnimationExtensions_TimePicker
    {
        public static global::System.Threading.Tasks.Task<bool> TextColorTo(this global::Microsoft.Maui.Controls.TimePicker element, global::Microsoft.Maui.Graphics.Color color, uint rate = 16, uint length = 250, global::Microsoft.Maui.Easing? easing = null, global::System.Threading.CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();

            global::System.ArgumentNullException.ThrowIfNull(element);
            global::System.ArgumentNullException.ThrowIfNull(color);



            if (element is not global::Microsoft.Maui.Controls.ITextStyle s)
            {
                throw new global::System.ArgumentException($"Element must implement ITextStyle", nameof(element));
            }




            // As above, a missing color starts from Transparent, so every channel animates up from
            // 0.
            if (element.TextColor is null)
            {
                element.TextColor = global::Microsoft.Maui.Graphics.Colors.Transparent;
            }



            var animationCompletionSource = new global::System.Threading.Tasks.TaskCompletionSource<bool>();

            try
            {
                var animation = new global::Microsoft.Maui.Controls.Animation
                {
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_TimePicker.CreateTextColorToRedAnimation(element, color.Red) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_TimePicker.CreateTextColorToGreenAnimation(element, color.Green) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_TimePicker.CreateTextColorToBlueAnimation(element, color.Blue) },
                    { 0, 1, global::Microsoft.Maui.Controls.ColorAnimationExtensions_TimePicker.CreateTextColorToAlphaAnimation(element, color.Alpha) },
                };



                // Completion reports true whether or not the animation ran to its end. The only
                // false comes from the catch below.
                animation.Commit(element, nameof(TextColorTo), rate, length, easing, (double d, bool b) => animationCompletionSource.SetResult(true));
            }
            catch (global::System.ArgumentException exc)
            {
                global::System.Diagnostics.Trace.WriteLine($"{exc.GetType().Name} thrown in {typeof(global::Microsoft.Maui.Controls.ColorAnimationExtensions_TimePicker).FullName}: {exc.Message}");

                animationCompletionSource.SetResult(false);
            }

            return animationCompletionSource.Task.WaitAsync(token);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToRedAnimation(global::Microsoft.Maui.Controls.TimePicker element, float targetRed)
        {
            // This reads the live TextColor on every tick, so green, blue and alpha progress
            // written by sibling animations is kept.
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithRed(element.TextColor, v), element.TextColor.Red, targetRed);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToGreenAnimation(global::Microsoft.Maui.Controls.TimePicker element, float targetGreen)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithGreen(element.TextColor, v), element.TextColor.Green, targetGreen);
        }

        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToBlueAnimation(global::Microsoft.Maui.Controls.TimePicker element, float targetBlue)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = global::CommunityToolkit.Maui.Core.Extensions.ColorConversionExtensions.WithBlue(element.TextColor, v), element.TextColor.Blue, targetBlue);
        }

        /// <summary>
        /// The start alpha is taken when the animation is built. For a color that was null above,
        /// this gives 0.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.Animation CreateTextColorToAlphaAnimation(global::Microsoft.Maui.Controls.TimePicker element, float targetAlpha)
        {
            return new global::Microsoft.Maui.Controls.Animation(v => element.TextColor = element.TextColor.WithAlpha((float)v), element.TextColor.Alpha, targetAlpha);
        }
    }
}
