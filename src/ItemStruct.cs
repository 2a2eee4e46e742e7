/*
 * Combo box item pairing display text with a value; ToString returns Name so lists show it, and
 * StrValue is null when Value is null.
 */
namespace StepDriver
{
    /// <summary>
    /// 下拉列表项：显示名称和对应的值
    /// </summary>
    public struct ItemStruct
    {
        public string Name;
        public object Value;

        public ItemStruct(string name, object value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// 值的文本形式
        /// </summary>
        public string StrValue => Value?.ToString();

        public override string ToString()
        {
            return Name;
        }
    }
}
