// Stand-in for DevExpress (DevExpress.XtraEditors.DXErrorProvider), written from this project's callers; not DevExpress code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.DXErrorProvider
{
    /// <summary>Kind of error shown by an error provider.</summary>
    public enum ErrorType
    {
        None,
        Default
    }

    /// <summary>
    /// Shows error icons next to controls (through a System.Windows.Forms.ErrorProvider) and keeps
    /// the error text of each control. SetError with an empty text clears the control's error.
    /// </summary>
    public class DXErrorProvider : Component, ISupportInitialize
    {
        private readonly System.Windows.Forms.ErrorProvider provider = new System.Windows.Forms.ErrorProvider();
        private readonly Dictionary<Control, string> errors = new Dictionary<Control, string>();

        public DXErrorProvider()
        {
            provider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        public DXErrorProvider(IContainer container)
            : this()
        {
            if (container != null)
            {
                container.Add(this);
            }
        }

        public ContainerControl ContainerControl
        {
            set { provider.ContainerControl = value; }
        }

        /// <summary>Whether any control has a non-empty error.</summary>
        [Browsable(false)]
        public bool HasErrors
        {
            get { return errors.Count > 0; }
        }

        public void SetError(Control control, string errorText)
        {
            SetError(control, errorText, ErrorType.Default);
        }

        public void SetError(Control control, string errorText, ErrorType errorType)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            if (string.IsNullOrEmpty(errorText) || errorType == ErrorType.None)
            {
                errors.Remove(control);
                provider.SetError(control, string.Empty);
                return;
            }
            errors[control] = errorText;
            provider.SetError(control, errorText);
        }

        /// <summary>Clears the errors of all controls.</summary>
        public void ClearErrors()
        {
            foreach (Control control in new List<Control>(errors.Keys))
            {
                provider.SetError(control, string.Empty);
            }
            errors.Clear();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                provider.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Comparison used by a ConditionValidationRule.</summary>
    public enum ConditionOperator
    {
        None,
        Greater
    }

    /// <summary>A rule that decides whether a control's value is valid.</summary>
    public abstract class ValidationRuleBase
    {
        protected ValidationRuleBase()
        {
            ErrorType = ErrorType.Default;
        }

        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }

        public abstract bool Validate(Control control, object value);
    }

    /// <summary>Valid when the control's value satisfies ConditionOperator with Value1.</summary>
    public class ConditionValidationRule : ValidationRuleBase
    {
        public ConditionValidationRule()
        {
        }

        public ConditionOperator ConditionOperator { get; set; }

        public object Value1 { get; set; }

        public override bool Validate(Control control, object value)
        {
            return ConditionOperator == ConditionOperator.None || Compare(value, Value1) > 0;
        }

        /// <summary>Compares a value with an operand (converted to the operand's type); null if not comparable.</summary>
        private static int? Compare(object value, object operand)
        {
            if (value == null || operand == null)
            {
                return value == null && operand == null ? 0 : (int?)null;
            }
            try
            {
                object converted = value.GetType() == operand.GetType() ? value : Convert.ChangeType(value, operand.GetType(), System.Globalization.CultureInfo.CurrentCulture);
                return System.Collections.Comparer.Default.Compare(converted, operand);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>Checks controls against validation rules and shows errors for the invalid ones.</summary>
    public class DXValidationProvider : Component
    {
        private readonly Dictionary<Control, ValidationRuleBase> rules = new Dictionary<Control, ValidationRuleBase>();
        private readonly DXErrorProvider errorProvider = new DXErrorProvider();

        public DXValidationProvider()
        {
        }

        public void SetValidationRule(Control control, ValidationRuleBase rule)
        {
            if (control == null)
            {
                return;
            }
            if (rule == null)
            {
                rules.Remove(control);
                errorProvider.SetError(control, string.Empty);
            }
            else
            {
                rules[control] = rule;
            }
        }

        public ValidationRuleBase GetValidationRule(Control control)
        {
            ValidationRuleBase rule;
            return control != null && rules.TryGetValue(control, out rule) ? rule : null;
        }

        /// <summary>Validates every control with a rule; returns whether all are valid.</summary>
        public bool Validate()
        {
            bool valid = true;
            foreach (Control control in new List<Control>(rules.Keys))
            {
                valid &= Validate(control);
            }
            return valid;
        }

        /// <summary>Validates one control; shows or clears its error.</summary>
        public bool Validate(Control control)
        {
            ValidationRuleBase rule = GetValidationRule(control);
            if (rule == null)
            {
                return true;
            }
            BaseEdit edit = control as BaseEdit;
            object value = edit != null ? edit.EditValue : control.Text;
            bool valid = rule.Validate(control, value);
            errorProvider.SetError(control, valid ? string.Empty : (rule.ErrorText ?? string.Empty), rule.ErrorType);
            return valid;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                errorProvider.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
