using System.Linq;
using System.Reflection;
using System.ComponentModel;
public static class Extensions
{
    
/// <summary>
/// Returns the value's [Description] text, or its name when there is none, as for a value with no
/// single named field, such as combined flags.
/// </summary>
public static string GetDescription(this System.Enum e)
    {
        return (e.GetType()
            .GetTypeInfo()
            .GetMember(e.ToString())
            .FirstOrDefault(member => member.MemberType == System.Reflection.MemberTypes.Field)
            ?.GetCustomAttributes(typeof(DescriptionAttribute), false)
            .SingleOrDefault()
            as DescriptionAttribute)
            ?.Description
            ?? e.ToString();
    }
}
