/*
 * Error providers turn a validation result into visible feedback on a control. SetResult takes one
 * object: an Exception marks an error and is kept in ErrorException, any other non-null value goes
 * into Value, and null clears both. Each subclass calls the base SetResult first and then reacts
 * to HasError by blinking, showing an image or tooltip, reverting text or recolouring. GetDefault
 * returns the blinking variant; GetDummy returns one that only records the result.
 */
using System;
using System.Windows.Forms;
using GalviDex.Base.UI.Controls;

namespace GalviDex.Base.UI
{
    public class BaseErrorProvider : IErrorProvider
    {
        protected object Value;

        public static BaseErrorProvider GetDefault(Control ctrl)
        {
            return new BlinkControlErrorProvider(ctrl);
        }

        public static BaseErrorProvider GetDummy()
        {
            return new BaseErrorProvider();
        }

        protected Exception ErrorException { get; set; }

        public void Reset()
        {
            SetResult(null);
        }

        public virtual void SetResult(object result)
        {
            ErrorException = result as Exception;
            // For example, SetResult(new Exception("x")) gives HasError true with Value null.
            // SetResult(5) gives HasError false with Value 5.
            Value = result == null || result is Exception ? null : result;
        }

        public bool HasError { get { return ErrorException != null; } }
    }

    public class BaseControlErrorProvider : BaseErrorProvider
    {
        protected readonly Control Ctrl;
        protected BaseControlErrorProvider(Control ctrl)
        {
            Ctrl = ctrl;
        }
    }

    public class BlinkControlErrorProvider : BaseControlErrorProvider
    {
        public BlinkControlErrorProvider(Control ctrl) : base(ctrl)
        {}

        /// <summary>
        /// Blinks only on error. Ctrl must be a WTTextBox; any other control makes the as cast null
        /// and the call throws.
        /// </summary>
        public override void SetResult(object result)
        {
            base.SetResult(result);
            if (HasError)
            {
                (Ctrl as WTTextBox).Blink(500, true);
            }
        }
    }

    public class ImageControlErrorProvider : BaseControlErrorProvider
    {
        public ImageControlErrorProvider(Control ctrl) : base(ctrl)
        {
        }

        /// <summary>
        /// Ctrl must be an ImageTextBox. On error it shows the exception message; on success it
        /// hides the image.
        /// </summary>
        public override void SetResult(object result)
        {
            base.SetResult(result);
            if (HasError)
            {
                (Ctrl as ImageTextBox).ShowImage((result as Exception).Message);
            }
            else
            {
                (Ctrl as ImageTextBox).HideImage();
            }
        }
    }

    public class ToolTipErrorProvider : BaseControlErrorProvider
    {
        private readonly ToolTip toolTip;

        public ToolTipErrorProvider(Control parentControl, ToolTip toolTip = null) : base(parentControl)
        {
            // If no tooltip is passed, a balloon tooltip with a 500 ms automatic delay is created.
            this.toolTip = toolTip ?? new ToolTip { AutomaticDelay = 500, Active = true, IsBalloon = true };
        }

        public override void SetResult(object result)
        {
            base.SetResult(result);
            // An empty string clears the tooltip text once the result is no longer an error.
            toolTip.SetToolTip(Ctrl, HasError ? ErrorException?.Message ?? "#Error" : "");
        }
    }

    public class WTDebugToolTipErrorProvider : BaseControlErrorProvider
    {
        private readonly WTDebugToolTip toolTip;

        public WTDebugToolTipErrorProvider(WTDebugToolTip toolTip) : base(toolTip?.ParentControl)
        {
            this.toolTip = toolTip ?? new WTDebugToolTip{ShowAlways = true};
        }

        public override void SetResult(object result)
        {
            base.SetResult(result);
            if (HasError)
            {
                // Shown at the tooltip's own X and Y inside its ParentControl.
                toolTip.Show(ErrorException?.Message ?? "#Error", toolTip.ParentControl, toolTip.X, toolTip.Y);
            }
            else
            {
                toolTip.Hide(Ctrl);
            }
        }
    }

    public class UndoLastEnteredCharErrorProvider : BaseControlErrorProvider
    {
        /// <summary>
        /// The text of the last result that was not an error; an error restores this text.
        /// </summary>
        string LastCorrectValue;
        bool AllowEmptyText = true;

        public UndoLastEnteredCharErrorProvider(TextBoxBase ctrl, bool allowEmptyText = true) : base(ctrl)
        {
            // Once every data binding is removed, the remembered text resets to empty.
            Ctrl.DataBindings.CollectionChanged += (a, b) =>
            {
                if (Ctrl.DataBindings.Count == 0)
                {
                    LastCorrectValue = "";
                }
            };
            LastCorrectValue = Ctrl.Text;
            AllowEmptyText = allowEmptyText;
        }

        public override void SetResult(object result)
        {
            base.SetResult(result);
            // When empty text is allowed and the box is empty, nothing is reverted and nothing is
            // remembered.
            if (AllowEmptyText && Ctrl.Text.Length == 0)
            {
                return;
            }
            if (HasError)
            {
                // The rejected text is reverted, and the caret moves to the index
                // StringExtensions.FindFirstDiff returns for the old and new text.
                var erroneousValue = Ctrl.Text;
                Ctrl.Text = LastCorrectValue;
                (Ctrl as TextBoxBase).SelectionStart = StringExtensions.FindFirstDiff(erroneousValue, LastCorrectValue);
            }
            else
            {
                LastCorrectValue = Ctrl.Text;
            }
        }
    }

    public class BGColorErrorProvider : BaseControlErrorProvider
    {
        readonly System.Drawing.Color InitialBGColor;
        readonly System.Drawing.Color ErrorColor;

        public BGColorErrorProvider(Control ctrl, System.Drawing.Color errorColor = default(System.Drawing.Color)) : base(ctrl)
        {
            // Captured once at construction and restored whenever a result is not an error.
            InitialBGColor = ctrl.BackColor;
            // default(Color) stands for no colour given, in which case WTTextBox.ErrorColor is
            // used.
            ErrorColor = errorColor == default(System.Drawing.Color) ? WTTextBox.ErrorColor : errorColor;
        }

        public override void SetResult(object result)
        {
            base.SetResult(result);
            Ctrl.BackColor = HasError ? ErrorColor : InitialBGColor;
        }
    }
}
