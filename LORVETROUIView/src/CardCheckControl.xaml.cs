/*
 * A card-style selector that shows its checked image when Type and CardType have the same string
 * form, and otherwise shows its unchecked image plus a check button. Both property callbacks go
 * through ProxyMethod and end in OnChecked or OnUnChecked, which first hide all three parts and
 * then reveal the parts for that state. Clicking the button does not change the state; it only
 * raises the bubbling Checked event. The state changes only when Type or CardType is later
 * assigned. Image paths are turned into image sources whenever they change.
 */
using LORVETRO.Common.Utility;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LORVETRO.UI.View
{
    public partial class CardCheckControl : UserControl
    {
        /// <summary>
        /// The default -99 differs from CardType's default -98, so two unset properties never
        /// match. The callback runs only when the value changes, so the default alone never updates
        /// the images.
        /// </summary>
        public static readonly DependencyProperty TypeProperty = DependencyProperty.Register("Type", typeof(object), typeof(CardCheckControl), new PropertyMetadata(-99, ProxyMethod(OnTypeChanged)));
        /// <summary>
        /// 依赖属性
        /// 类型
        /// </summary>
        public object Type
        {
            get { return this.GetValue(TypeProperty); }
            set { this.SetValue(TypeProperty, value); }
        }
        /// <summary>
        /// 适用类型值被赋值时执行
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        public static void OnTypeChanged(CardCheckControl control, DependencyPropertyChangedEventArgs e)
        {
            // Compares string forms, so an int 3 and a string "3" count as a match; as in the
            // CardType handler, two null or empty values do not match.
            var isChecked = !string.IsNullOrEmpty(control.Type?.ToString())
                && string.Equals(control.Type?.ToString(), control.CardType?.ToString());
            if (isChecked)
            {
                control.OnChecked();
            }
            else
            {
                control.OnUnChecked();
            }
        }

        /// <summary>
        /// Assigning either Type or CardType re-evaluates the match, so the two can be set in any
        /// order.
        /// </summary>
        public static readonly DependencyProperty CardTypeProperty = DependencyProperty.Register("CardType", typeof(object), typeof(CardCheckControl), new PropertyMetadata(-98, ProxyMethod(OnCardTypeChanged)));
        /// <summary>
        /// 依赖属性
        /// 适用类型（类型值）
        /// </summary>
        public object CardType
        {
            get { return this.GetValue(CardTypeProperty); }
            set { this.SetValue(CardTypeProperty, value); }
        }
        /// <summary>
        /// 对象值更改是执行
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        public static void OnCardTypeChanged(CardCheckControl control, DependencyPropertyChangedEventArgs e)
        {
            var type = control.Type?.ToString();
            var cardType = control.CardType?.ToString();
            // Example: Type = 5 (an int) and CardType = "5" both give "5", so the card is checked.
            // If Type is null, the string is null and the card is unchecked.
            var isChecked = !string.IsNullOrEmpty(type)
                && !string.IsNullOrEmpty(cardType)
                && type == cardType;

            if (isChecked)
            {
                control.OnChecked();
            }
            else
            {
                control.OnUnChecked();
            }
        }
        /// <summary>
        /// 不能赋值成url路径
        /// </summary>
        public static readonly DependencyProperty CheckedImageSourceProperty = DependencyProperty.Register("CheckedImageSource", typeof(string), typeof(CardCheckControl), new PropertyMetadata(null, ProxyMethod(OnCheckedImageSourceChanged)));

        public string CheckedImageSource
        {
            get { return (string)this.GetValue(CheckedImageSourceProperty); }
            set { this.SetValue(CheckedImageSourceProperty, value); }
        }
        /// <summary>
        /// 不能赋值成url路径
        /// </summary>
        public static readonly DependencyProperty UnCheckedImageSourceProperty = DependencyProperty.Register("UnCheckedImageSource", typeof(string), typeof(CardCheckControl), new PropertyMetadata(null, ProxyMethod(OnUnCheckedImageSourceChanged)));

        public string UnCheckedImageSource
        {
            get { return (string)this.GetValue(UnCheckedImageSourceProperty); }
            set { this.SetValue(UnCheckedImageSourceProperty, value); }
        }

        /// <summary>
        /// 未选种状态图片路径被赋值时执行
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        private static void OnUnCheckedImageSourceChanged(CardCheckControl control, DependencyPropertyChangedEventArgs e)
        {
            control.uncheckedImage.Source = ImageSourceHelper.ConvertStringToImage(control.UnCheckedImageSource);
        }
        /// <summary>
        /// 选中状态图片路径被赋值时执行
        /// </summary>
        /// <param name="control"></param>
        /// <param name="e"></param>
        private static void OnCheckedImageSourceChanged(CardCheckControl control, DependencyPropertyChangedEventArgs e)
        {
            // Only the Source is replaced here. Whether this image is visible is still decided by
            // OnChecked and OnUnChecked.
            control.checkedImage.Source = ImageSourceHelper.ConvertStringToImage(control.CheckedImageSource);
        }

        /// <summary>
        /// The event bubbles, so any ancestor element can handle Checked from several cards in one
        /// place.
        /// </summary>
        public static readonly RoutedEvent CheckedEvent = EventManager.RegisterRoutedEvent("Checked", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CardCheckControl));
        //定义传统事件
        public event RoutedEventHandler Checked
        {
            add { this.AddHandler(CheckedEvent, value); }
            remove { this.RemoveHandler(CheckedEvent, value); }
        }



        /// <summary>
        /// Wraps a handler typed for this control into WPF's untyped callback. If the changed
        /// object is not a CardCheckControl, the handler is skipped instead of throwing.
        /// </summary>
        private static PropertyChangedCallback ProxyMethod(Action<CardCheckControl, DependencyPropertyChangedEventArgs> targetMethod)
        {
            return (d, e) =>
            {
                var control = d as CardCheckControl;
                if (control == null) return;
                targetMethod(control, e);
            };
        }


        public CardCheckControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 选中
        /// </summary>
        private void OnChecked()
        {
            // The check button stays hidden in the checked state, so a checked card cannot raise
            // Checked again.
            AllHidden();
            this.checkedImage.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 未选择
        /// </summary>
        private void OnUnChecked()
        {
            AllHidden();
            this.uncheckedImage.Visibility = Visibility.Visible;
            this.checkButton.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        private void AllHidden()
        {
            // Hidden rather than Collapsed keeps each part's layout space, so switching state does
            // not resize the card.
            this.uncheckedImage.Visibility = Visibility.Hidden;
            this.checkedImage.Visibility = Visibility.Hidden;
            this.checkButton.Visibility = Visibility.Hidden;
        }

        private void CheckButton_Click(object sender, RoutedEventArgs e)
        {
            RaiseCustomEvent(CheckedEvent);
        }
        
        private void RaiseCustomEvent(RoutedEvent customEvent)
        {
            // The control itself is the event source, so handlers can tell which card was clicked.
            RoutedEventArgs args = new RoutedEventArgs(customEvent, this);
            this.RaiseEvent(args);
        }
    }
}
