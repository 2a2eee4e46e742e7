/*
 * Pairs a value with optional display text, so a list control shows Text when it is set and Value
 * otherwise.
 */
namespace StepDriver.Definition
{
    class UIItem
    {
        public string Text;
        public object Value;

        /// <summary>
        /// This overload stores the text as Value and leaves Text null.
        /// </summary>
        public UIItem(string text)
        {
            Value = text;
        }

        public UIItem(object value)
        {
            Value = value;
        }

        public UIItem(string text, object value)
        {
            Text = text;
            Value = value;
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Text)) return Text;
            return Value.ToString();
        }
    }
}
