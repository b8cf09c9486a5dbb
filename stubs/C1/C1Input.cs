// Stand-in for ComponentOne's WinForms controls: the input controls (C1.Win.C1Input), built on
// TextBox, Button and CheckBox.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Input
{
    [Flags]
    public enum DropDownControlButtonFlags { None = 0, UpDown = 1 }

    /// <summary>A range of allowed numbers; a null bound is open.</summary>
    public class ValueInterval
    {
        private readonly object min, max;
        private readonly bool includeMin, includeMax;

        public ValueInterval(object min, object max, bool includeMin, bool includeMax)
        {
            this.min = min;
            this.max = max;
            this.includeMin = includeMin;
            this.includeMax = includeMax;
        }

        internal bool Contains(double value)
        {
            if (min != null)
            {
                double low = Convert.ToDouble(min, CultureInfo.InvariantCulture);
                if (value < low || value == low && !includeMin) return false;
            }
            if (max != null)
            {
                double high = Convert.ToDouble(max, CultureInfo.InvariantCulture);
                if (value > high || value == high && !includeMax) return false;
            }
            return true;
        }
    }

    public class PostValidation
    {
        public List<ValueInterval> Intervals { get; } = new List<ValueInterval>();
    }

    public class ErrorInfo
    {
        public bool CanLoseFocus { get; set; }
    }

    /// <summary>
    /// A text box that keeps a number of DataType (double unless set) as Value, DBNull when empty.
    /// Typed text becomes the Value on Enter or on leaving the box, if it parses and lies in one of
    /// the PostValidation intervals; otherwise the text goes back to the current Value. A string
    /// given to Value is taken the same way as typed text.
    /// </summary>
    public class C1NumericEdit : TextBox, ISupportInitialize
    {
        private object value = DBNull.Value;
        private Type dataType = typeof(double);
        private string customFormat;

        public event EventHandler ValueChanged;

        public Type DataType
        {
            get => dataType;
            set { dataType = value ?? typeof(double); SetValue(ToDataType(this.value)); }
        }

        public string CustomFormat { get => customFormat; set { customFormat = value; Text = Format(this.value); } }
        public PostValidation PostValidation { get; } = new PostValidation();
        public ErrorInfo ErrorInfo { get; } = new ErrorInfo();
        public DropDownControlButtonFlags VisibleButtons { get; set; }
        public Label Label { get; set; }
        public Padding ImagePadding { get; set; }
        public bool TrimStart { get; set; }

        public object Value
        {
            get => value;
            set
            {
                if (value is string text) Commit(text);
                else SetValue(ToDataType(value));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Return) Commit(Text);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            Commit(Text);
        }

        private void Commit(string text)
        {
            object parsed = Parse(text);
            if (parsed == null) Text = Format(value);
            else SetValue(parsed);
        }

        /// <summary>The text as a number of DataType, DBNull when blank, or null when it is not an allowed number.</summary>
        private object Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return DBNull.Value;
            if (!double.TryParse(text.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out double number)) return null;
            if (PostValidation.Intervals.Count > 0 && !PostValidation.Intervals.Exists(interval => interval.Contains(number))) return null;
            return ToDataType(number);
        }

        private object ToDataType(object number) =>
            number == null || number is DBNull ? DBNull.Value : Convert.ChangeType(number, dataType, CultureInfo.CurrentCulture);

        private string Format(object number) =>
            number is IFormattable formattable ? formattable.ToString(string.IsNullOrEmpty(customFormat) ? null : customFormat, CultureInfo.CurrentCulture)
            : number is DBNull ? "" : Convert.ToString(number, CultureInfo.CurrentCulture);

        private void SetValue(object number)
        {
            bool changed = !Equals(value, number);
            value = number;
            string text = Format(number);
            if (Text != text) Text = text;
            if (changed) ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class C1Button : Button, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class C1CheckBox : CheckBox, ISupportInitialize
    {
        public BorderStyle BorderStyle { get; set; }

        /// <summary>The Checked state as an object; anything but true unchecks.</summary>
        public object Value { get => Checked; set => Checked = value is bool isChecked && isChecked; }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
