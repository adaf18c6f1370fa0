/*
 * Provides a clickable inline text run for WPF documents, plus an observable collection type for
 * holding such runs. A mouse press on the run raises a bubbling routed Click event, and a left
 * press also executes the bound Command with CommandParameter. When the run loads and its Text has
 * no binding, Text is filled from DecorationText. Changes to DecorationText raise a plain CLR
 * event for listeners.
 */
using System;
using System.Windows.Documents;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;

namespace PreUninstall.Controls
{
    public class RichText : Run, ICommandSource
    {
        #region 공개 변수
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(System.Windows.Input.ICommand), typeof(RichText), new FrameworkPropertyMetadata((System.Windows.Input.ICommand)null));

        /// <summary>
        /// Binds two-way by default. The coerce callback turns null into an empty string, and the
        /// change callback notifies DecorationTextChangedEvent subscribers.
        /// </summary>
        public static readonly DependencyProperty DecorationTextProperty = DependencyProperty.Register("DecorationText", typeof(string), typeof(RichText), new FrameworkPropertyMetadata(string.Empty,FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnDecorationTextChanged),new System.Windows.CoerceValueCallback(CoerceDecorationText)));

        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(System.EventHandler<EventArgs>), typeof(RichText));
        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(RichText), new FrameworkPropertyMetadata((object)null));

        public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(RichText), new FrameworkPropertyMetadata((IInputElement)null));
        #endregion

        #region 생성자
        public RichText()
        {
            // Removing the handler before adding it keeps at most one subscription per handler.
            this.Loaded -= RichText_Loaded;
            this.Loaded += RichText_Loaded;

            this.MouseDown -= RichText_MouseDown;
            this.MouseDown += RichText_MouseDown;
        }

        private void RichText_MouseDown(object sender, MouseButtonEventArgs e)
        {
             this.RaiseEvent(new RoutedEventArgs(ClickEvent));
        }

        private void RichText_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once for the same element, so the handler is removed first
            // to avoid executing Command twice per click.
            this.MouseLeftButtonDown -= RichText_MouseLeftButtonDown;
            this.MouseLeftButtonDown += RichText_MouseLeftButtonDown;

            // The copy happens only without a binding, so a bound Text is not replaced by a local
            // value. Later DecorationText changes do not reach Text here.
            if (BindingOperations.GetBinding(this,TextProperty) == null)
            {
                Text = DecorationText;
            }
        }

        private void RichText_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // With no Command set, a left press only raises Click through the MouseDown handler.
            if (Command != null)
            {
                Command.Execute(CommandParameter);
            }
        }
        #endregion
        /// <summary>
        /// Plain CLR properties with no change notification; -1 marks a start index that has not
        /// been set.
        /// </summary>
        public int StartIndex { get; set; } = -1;
        public int Length { get; set; }

        #region public function
        public string DecorationText
        {
            get { return (string)GetValue(DecorationTextProperty); }
            set { SetValue(DecorationTextProperty, value);}
        }

        public System.Windows.Input.ICommand Command
        {
            get { return (System.Windows.Input.ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        private static object CoerceDecorationText(DependencyObject d, object baseValue)
        {
            // For example, assigning null yields an empty string, so the getter never returns
            // null.
            if (baseValue == null)
            {
                baseValue = string.Empty;
            }
            return baseValue;
        }

        private static void OnDecorationTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only for RichText, so the cast succeeds for every
            // instance it sees.
            RichText richText = (RichText)d;
            if (richText != null)
            {
                EventHandler handler = richText.DecorationTextChangedEvent;
                if (handler != null)
                {
                    handler(d, new EventArgs());
                }
            }
        }

        public event EventHandler DecorationTextChangedEvent; 
        #endregion
    }

    /// <summary>
    /// Notifies bindings when RichText items are added or removed.
    /// </summary>
    public class RichTextCollection : System.Collections.ObjectModel.ObservableCollection<RichText>
    {

    }
}
