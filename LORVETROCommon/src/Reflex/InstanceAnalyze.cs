/*
 * Reflection-based setter used to fill objects by property name. The single shared instance holds
 * no state.
 */
using System;
using System.Reflection;

namespace LORVETRO.Common.Reflex
{
    /// <summary>
    /// 按属性名给对象赋值：对象没有该属性时不做任何事，值按属性类型转换。
    /// </summary>
    public class InstanceAnalyze
    {
        private static readonly InstanceAnalyze instance = new InstanceAnalyze();

        public static InstanceAnalyze Instance
        {
            get { return instance; }
        }

        public void SetInstance(object target, string propertyName, object value)
        {
            // The lookup uses the exact, case-sensitive name, so a misspelt or renamed property is
            // skipped with no error.
            PropertyInfo property = target.GetType().GetProperty(propertyName);
            if (property == null || !property.CanWrite)
            {
                return;
            }
            Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            // For example, the string "12" assigned to an int? property is converted to 12. A
            // value that cannot be converted makes ChangeType throw.
            property.SetValue(target, value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
        }
    }
}
