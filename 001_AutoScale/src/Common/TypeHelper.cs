/*
 * Looks up the text of a DescriptionAttribute on an enum field through GetIns. When a value has no
 * such attribute, or its ToString names no field (for example an undefined number), the value's
 * own text is returned.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Common
{
    /// <summary>
    /// 类型帮助：枚举的说明文字等
    /// </summary>
    public class TypeHelper
    {
        private static readonly TypeHelper ins = new TypeHelper();

        public static TypeHelper GetIns()
        {
            return ins;
        }

        /// <summary>
        /// 取值的 Description 特性文字，没有时为值的名称
        /// </summary>
        public string GetDescription<T>(T value)
        {
            FieldInfo field = typeof(T).GetField(value.ToString());
            DescriptionAttribute attribute = field == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }
    }
}
