// Stand-in for DevExpress (DevExpress.XtraEditors.Mask), written from this project's callers; not DevExpress code.
using System;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        RegEx
    }

    public enum AutoCompleteType
    {
        Default,
        Strong
    }

    /// <summary>Input mask of a text editor.</summary>
    public class MaskProperties
    {
        // A single character class with an optional quantifier, e.g. \d+ or [0-9]{1,4}: every prefix
        // of a match is itself a match, so such masks can be checked while the user types.
        private static readonly Regex SimpleMask = new Regex(@"^(\\[dDwWsS]|\[[^\]]+\]|\.)([+*]|\{\d+(,\d*)?\})?$");

        private string editMask = string.Empty;
        private MaskType maskType = MaskType.None;

        public string EditMask
        {
            get { return editMask; }
            set { editMask = value ?? string.Empty; }
        }

        public MaskType MaskType
        {
            get { return maskType; }
            set { maskType = value; }
        }

        public AutoCompleteType AutoComplete { get; set; } = AutoCompleteType.Default;

        public char PlaceHolder { get; set; } = '_';

        public void Assign(MaskProperties source)
        {
            if (source == null)
            {
                return;
            }
            editMask = source.editMask;
            maskType = source.maskType;
            AutoComplete = source.AutoComplete;
            PlaceHolder = source.PlaceHolder;
        }

        /// <summary>
        /// Whether text typed by the user may stand. Only regular-expression masks that are checkable
        /// while typing (a single repeated character class) reject input; other masks accept it.
        /// </summary>
        internal bool AcceptsTypedText(string text)
        {
            if (maskType != MaskType.RegEx || editMask.Length == 0 || string.IsNullOrEmpty(text))
            {
                return true;
            }
            if (!SimpleMask.IsMatch(editMask))
            {
                return true;
            }
            try
            {
                if (Regex.IsMatch(text, "^(?:" + editMask + ")$"))
                {
                    return true;
                }
                // A {m,n} quantifier: a shorter prefix of the characters is fine while typing.
                string charClass = SimpleMask.Match(editMask).Groups[1].Value;
                return Regex.IsMatch(text, "^(?:" + charClass + ")*$") && !ExceedsMaximum(text.Length);
            }
            catch (ArgumentException)
            {
                return true;
            }
        }

        private bool ExceedsMaximum(int length)
        {
            Match quantifier = Regex.Match(editMask, @"\{(\d+)(,(\d*))?\}$");
            if (!quantifier.Success)
            {
                return false;
            }
            string max = quantifier.Groups[2].Success ? quantifier.Groups[3].Value : quantifier.Groups[1].Value;
            return max.Length > 0 && length > int.Parse(max);
        }
    }
}
