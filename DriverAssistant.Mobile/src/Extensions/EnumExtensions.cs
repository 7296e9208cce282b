using System;
using System.Reflection;

namespace DriverAssistant.Mobile.Extensions
{
    public static class EnumExtensions
    {
        public static string DisplayName(this Enum enumValue)
        {
            // A null value yields an empty string instead of throwing.
            if (enumValue == null) return string.Empty;
            // Looks up the field named by ToString; a combined flags value or an undefined number
            // has no matching field and so no Display attribute.
            var displayAttribute = enumValue.GetType()
                             .GetRuntimeField(enumValue.ToString())
                             ?.GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>();
            // Falls back to the member name when no Display attribute is present.
            return displayAttribute != null ? displayAttribute.Name : Enum.GetName(enumValue.GetType(), enumValue);
        }
    }
}
